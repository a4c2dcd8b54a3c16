/*
 * Drives the hub's sandbox screens: a slate button that launches one fixed sandbox activity, a
 * list of default sandboxes loaded from product resources, and a list of curriculum sandboxes the
 * learner already has progress in. Init sets each trigger's visibility from config and creates one
 * builder per list. The started list gets a hierarchical instantiator and the default list a
 * simple one. Each builder's exit callback stores its own list's scroll position in status, and
 * the matching construct method restores it. The labs trigger rebuilds the default list after
 * navigating; ConstructStartedSandboxList is public and is not wired to a trigger here.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Products;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	public class SandboxListManager : ScreenViewList
	{
		/// <summary>
		/// Activity name launched directly by the slate button.
		/// </summary>
		private const string SlateActivityName = "Gym_Slate_Sandbox";

		[Inject]
		private IProductResourceLoader resourceLoader;
		
		[Inject]
		private HubConfig hubConfig;
		
		[SerializeField]
		private EventTrigger slateTrigger;

		[SerializeField]
		private EventTrigger sandboxListTrigger;
		
		[SerializeField, Header("SandBoxes List")]
		private RectTransform startedSandboxesListContainer;

		[SerializeField]
		private ScrollRect startedSandboxesListScrollRect;
		
		[SerializeField]
		private RectTransform defaultSandboxesListContainer;

		[SerializeField]
		private ScrollRect defaultSandboxesListScrollRect;

		private ActivityScreenBuilder allSandboxInDefaultConfigList;

		private StartedSandbox startedSandbox;

		public void Init(HubConfig config)
		{
			slateTrigger.gameObject.SetActive(config.slateInHub);
			sandboxListTrigger.gameObject.SetActive(config.displayStartedLabs);
			
			IViewInstantiator startedInstantiator = new HierarchicalViewInstantiator();
			startedInstantiator.Init(this.instantiator, startedSandboxesListContainer, startedSandboxesListScrollRect);

			// This local shadows the inherited injected field, which is why the next line reaches
			// the injected IInstantiator through this.instantiator.
			IViewInstantiator instantiator = new SimpleViewInstantiator();
			instantiator.Init(this.instantiator, defaultSandboxesListContainer, defaultSandboxesListScrollRect);
			
			allSandboxInDefaultConfigList = new ActivityScreenBuilder(activityManager, instantiator, settings,
				StatusInfo.FromPath.AllSandboxInDefaultConfigList, () => status.AllSandboxInDefaultConfigListScroll = defaultSandboxesListScrollRect.verticalNormalizedPosition);

			startedSandbox = new StartedSandbox(activityManager, startedInstantiator, settings,
				StatusInfo.FromPath.StartedSandboxList, () => status.StartedSandboxListScroll = startedSandboxesListScrollRect.verticalNormalizedPosition);
			
			InitTriggers();
		}

		private void InitTriggers()
		{
			var openSlate = new EventTrigger.Entry();
			openSlate.eventID = EventTriggerType.PointerClick;
			// Launches with the "Default" configuration, basic advancement and tracking disabled,
			// and passes Main as the path the activity comes from.
			openSlate.callback.AddListener(data => activityManager.LaunchActivity(new ActivityInfo(
				SlateActivityName, "Default", ActivityAdvancementType.Basic,
				ActivityToolType.Sandbox, ActivityTrackingMode.Disabled), StatusInfo.FromPath.Main));
			
			slateTrigger.triggers.Add(openSlate);
			
			var openLabs = new EventTrigger.Entry();
			openLabs.eventID = EventTriggerType.PointerClick;
			openLabs.callback.AddListener(data => navigator
				.ChangeScreen(ScreenType.DefaultSandboxes, -1,  ConstructDefaultSandboxList));

			sandboxListTrigger.triggers.Add(openLabs);
		}

		public void ConstructDefaultSandboxList()
		{
			// The default list is rebuilt from product resources each time the screen opens, not
			// from the curriculum.
			allSandboxInDefaultConfigList.Create(SandboxUtility.GetLabScreenSandboxActivityInfos(resourceLoader));
			
			StartCoroutine(UpdateResizingAtEndOfFrame(defaultSandboxesListContainer.gameObject, defaultSandboxesListScrollRect, status.AllSandboxInDefaultConfigListScroll));
		}

		public void ConstructStartedSandboxList()
		{
			List<ActivityViewInfo> aggregatedList = new List<ActivityViewInfo>();
			foreach (var chapter in this.curriculum.Chapters)
			{
				foreach (var theme in chapter.Themes)
				{
					foreach (var session in theme.Sessions)
					{
						foreach (var activity in session.Activities)
						{
							// Keeps only sandbox activities for which progression is stored under
							// the activity's fully qualified name, so sandboxes that were never
							// started are left out.
							if (activity.ToolType != ActivityToolType.Sandbox || !progressionStatusManager.HasProgression(activity.FullyQualifiedName())) continue;
							
							aggregatedList.Add(new ActivityViewInfo(activity, session.GetHumanName(hubConfig)));
						}
					}
				}
			}

			// Groups by tool, so started sandboxes of the same tool are listed together whatever
			// session they come from.
			var groups = aggregatedList.GroupBy(aggregated =>
				aggregated.tool, (aggregated) => aggregated);
		
			startedSandbox.Create(groups);
			
			StartCoroutine(UpdateResizingAtEndOfFrame(startedSandboxesListContainer.gameObject, startedSandboxesListScrollRect, status.StartedSandboxListScroll));
		}
	}
}
