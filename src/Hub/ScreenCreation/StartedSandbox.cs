/*
 * Rebuilds a grouped list of small cards, passing true for the star. Each group key goes to the
 * view instantiator's AddGroup, and each card's label gets its session's name appended, so
 * "Shapes" in session "Week 1" reads "Shapes - Week 1". With withToggle set, a card also shows an
 * on/off toggle. The toggle's starting state comes from getToggleActivityState, and its clicks
 * report to toggleActivity; both use the activity's fully qualified name as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Progression;
using UnityEngine;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>
	/// A grouped list of small cards, each with its session's name and, withToggle, the teacher's
	/// on/off toggle of its activity.
	/// </summary>
	public class StartedSandbox : ScreenBuilderBase
	{
		private readonly bool withToggle;
		private readonly Action<string, bool> toggleActivity;
		private readonly Func<string, bool> getToggleActivityState;

		public StartedSandbox(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator, HubPresset presets, StatusInfo.FromPath screenType, Action onExit,
			bool withToggle = false, Action<string, bool> toggleActivity = null, Func<string, bool> getToggleActivityState = null)
			: base(activityViewManager, viewInstantiator, presets, screenType, onExit)
		{
			this.withToggle = withToggle;
			this.toggleActivity = toggleActivity;
			this.getToggleActivityState = getToggleActivityState;
		}

		public void Create(IEnumerable<IGrouping<string, ActivityViewInfo>> groups)
		{
			ViewInstantiator.Clear();
			foreach (IGrouping<string, ActivityViewInfo> group in groups)
			{
				// With SimpleViewInstantiator this is the list's own container;
				// HierarchicalViewInstantiator returns a new object titled with the key instead.
				RectTransform container = ViewInstantiator.AddGroup(group.Key);
				foreach (ActivityViewInfo info in group)
				{
					// This name is computed for each card and captured, so each card's toggle
					// reports its own activity. The toggle's starting state is read only once,
					// when the card is built.
					string activity = info.activity.FullyQualifiedName();
					InstantiateSmallActivityCard(container, info.activity, ViewInstantiator, true, card =>
					{
						card.Label.text += " - " + info.sessionName;
						if (withToggle)
							card.SetToggle(getToggleActivityState(activity), on => toggleActivity(activity, on));
					});
				}
			}
		}
	}
}
