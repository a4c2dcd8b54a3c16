/*
 * Base for builders that fill a list screen with activity cards. It holds the card factory, the
 * view instantiator, the presets, the screen type and an exit callback, all fixed at construction.
 * Its two helpers forward to ActivityViewManager and add the stored screen type and exit callback,
 * so a subclass supplies only the container, the activity and per-card options.
 */
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	public abstract class ScreenBuilderBase
	{
		private readonly ActivityViewManager activityViewManager;
        
		protected readonly HubPresset presets;
		
		private readonly StatusInfo.FromPath screenType;
		
		private readonly System.Action onExit;
		
		/// <summary>
		/// Public so the owner can reach the instantiator a builder was created with.
		/// </summary>
		public IViewInstantiator ViewInstantiator { get; }

		protected ScreenBuilderBase(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator, HubPresset presets, StatusInfo.FromPath screenType, System.Action onExit)
		{
			this.activityViewManager = activityViewManager;
			this.presets = presets;
			this.screenType = screenType;
			this.onExit = onExit;
			ViewInstantiator = viewInstantiator;
		}

		protected UnityEngine.RectTransform InstantiateActivityCard(UnityEngine.RectTransform container, IActivityInfo activityInfo, IViewInstantiator instantiator,  System.Action<CardConfigurator> AddMoreConfiguration = null)
		{
			return activityViewManager.InstantiateActivityCard(container, activityInfo, instantiator, screenType, AddMoreConfiguration, onExit);
		}
		
		/// <summary>
		/// A star is shown unless withStar is false. An optional callback can configure the card
		/// further.
		/// </summary>
		protected UnityEngine.RectTransform InstantiateSmallActivityCard(UnityEngine.RectTransform container, IActivityInfo activityInfo, IViewInstantiator instantiator, bool withStar = true, System.Action<CardConfigurator> AddMoreConfiguration = null)
		{
			return activityViewManager.InstantiateSmallActivityCard(container, activityInfo, instantiator, screenType, withStar, AddMoreConfiguration, onExit);
		}
	}
}
