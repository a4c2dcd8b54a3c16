/*
 * Builds activity cards from the hub's card prefab and launches activities by scene name. A click
 * on a card runs the caller's onExit, then LaunchActivity, which records progress under the
 * activity's fully qualified name before loading its scene. The star on small cards checks that
 * same name, so once a tracked activity is launched, cards built for it afterwards show the star.
 */
using System;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.ScreenCreation;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Hub
{
    /// <summary>Builds activity cards and launches activities.</summary>
    public class ActivityViewManager
    {
        /// <summary>
        /// Zenject fills these fields from the bindings HubInstaller sets up.
        /// </summary>
        [Inject] private HubPresset presets = null;
        [Inject] private ProgressionStatusManager progression = null;
        [Inject] private ISceneContextLoader sceneContextLoader = null;

        /// <summary>A tracked activity has progress from its launch on. The activity's scene bears its name.</summary>
        public void LaunchActivity(IActivityInfo activity, StatusInfo.FromPath from)
        {
            Debug.Log("Launch " + activity.FullyQualifiedName() + " from " + from);
            // An activity with tracking disabled launches without adding any progression, so
            // launching it never marks it.
            if (activity.TrackingMode != ActivityTrackingMode.Disabled)
                progression.AddProgression(activity.FullyQualifiedName());
            // The from value only reaches the log above; the scene loaded is the one named like
            // the activity.
            sceneContextLoader.LoadSceneAsync(activity.Name);
        }

        public RectTransform InstantiateActivityCard(RectTransform container, IActivityInfo activity, IViewInstantiator instantiator, StatusInfo.FromPath from, Action<CardConfigurator> configure, Action onExit)
        {
            return InstantiateSmallActivityCard(container, activity, instantiator, from, false, configure, onExit);
        }

        /// <summary>The star marks an activity with progress. A click runs onExit, then launches.</summary>
        public RectTransform InstantiateSmallActivityCard(RectTransform container, IActivityInfo activity, IViewInstantiator instantiator, StatusInfo.FromPath from, bool withStar, Action<CardConfigurator> configure, Action onExit)
        {
            GameObject card = instantiator.Add(presets.activityCard, container);
            card.name = activity.Name;
            CardConfigurator configurator = card.GetComponent<CardConfigurator>();
            // The star needs both withStar and recorded progress, so InstantiateActivityCard,
            // which passes false, never shows it.
            configurator.Set(activity.Name, withStar && progression.HasProgression(activity.FullyQualifiedName()), () =>
            {
                if (onExit != null)
                    onExit();
                LaunchActivity(activity, from);
            });
            // configure runs after Set, so it can amend the label that Set wrote.
            if (configure != null)
                configure(configurator);
            // The cast throws InvalidCastException if the prefab's root has a plain Transform
            // rather than a RectTransform.
            return (RectTransform)card.transform;
        }
    }
}
