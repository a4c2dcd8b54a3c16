/*
 * Fills a list screen with one card per activity, in the order given, through the base builder's
 * InstantiateActivityCard.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>A flat list of activity cards.</summary>
	public class ActivityScreenBuilder : ScreenBuilderBase
	{
		public ActivityScreenBuilder(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator, HubPresset presets, StatusInfo.FromPath screenType, Action onExit)
			: base(activityViewManager, viewInstantiator, presets, screenType, onExit)
		{
		}

		public void Create(IEnumerable<IActivityInfo> activities)
		{
			// The old cards are removed first, so a rebuild replaces the list; an empty sequence
			// leaves it empty.
			ViewInstantiator.Clear();
			foreach (IActivityInfo activity in activities)
				InstantiateActivityCard(ViewInstantiator.Container, activity, ViewInstantiator);
		}
	}
}
