/*
 * Builds a teacher-facing list of quiz activities and of activities that have achievements,
 * grouped under a shared default activity name. Initialize shows the open trigger only while
 * teacher mode is active and the config allows teacher quizzes, and it keeps that visibility in
 * step with teacher-mode changes. It also creates the StartedSandbox builder, so it must run
 * before the trigger is clicked or ConstructQuizList is called. A click changes to the quiz
 * screen, then ConstructQuizList walks the curriculum, groups the matches, hands them to the
 * builder and restores the saved scroll position.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Navigation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	public class QuizListManager : ScreenViewList
	{
		[SerializeField]
		private EventTrigger quizListTrigger;

		[SerializeField, Header("Quizz List")]
		private RectTransform quizzListContainer;

		[SerializeField]
		private ScrollRect quizzListScrollRect;
		
		private StartedSandbox allUsedQuizInLdList;
		
		private HubConfig hubConfig;

		public void Initialize(HubConfig settings)
		{
			hubConfig = settings;

			// Teacher mode activation
			quizListTrigger.gameObject.SetActive(teacherMode.Active && settings.ShowProfQuizzes);

			// Stored in the inherited field so ScreenViewList.OnDestroy can unsubscribe this same
			// delegate.
			addedOnProfModChange = (activated) => 
				quizListTrigger.gameObject.SetActive(activated && settings.ShowProfQuizzes);
			this.teacherMode.onTeacherModeChanged += addedOnProfModChange;
			
			IViewInstantiator instantiator = new HierarchicalViewInstantiator();
			instantiator.Init(this.instantiator, quizzListContainer, quizzListScrollRect);
			
			// The exit callback saves the list's current scroll position into status, which
			// ConstructQuizList reads back when it rebuilds the list.
			allUsedQuizInLdList = new StartedSandbox(activityManager, instantiator, this.settings, 
				StatusInfo.FromPath.AllUsedQuizzesInLDList, () => status.AllUsedQuizInLDListScroll = quizzListScrollRect.verticalNormalizedPosition,
				true, status.ToggleActivity, status.GetToggleActivityState);
			
			InitTriggers();
		}

		private void InitTriggers()
		{
			var openQuiz = new EventTrigger.Entry();
			openQuiz.eventID = EventTriggerType.PointerClick;
			openQuiz.callback.AddListener(data => navigator
				.ChangeScreen(ScreenType.AllUsedQuizzesInLD, -1, () =>
				{
					ConstructQuizList();
				}));

			quizListTrigger.triggers.Add(openQuiz);
		}

		public void ConstructQuizList()
		{
			List<ActivityViewInfo> allQuiz = new List<ActivityViewInfo>();
			foreach (var chapter in this.curriculum.Chapters)
			{
				foreach (var theme in chapter.Themes)
				{
					foreach (var session in theme.Sessions)
					{
						foreach (var activity in session.Activities)
						{
							if (activity.ToolType == ActivityToolType.Quiz || activity.HasAchievements())
							{
								// Activities named "UNDEFINED" are dropped even if they are
								// quizzes or have achievements.
								if (activity.Name == "UNDEFINED") continue;
								allQuiz.Add(new ActivityViewInfo(activity, session.GetHumanName(hubConfig)));
							}
						}
					}
				}
			}

			// Activities whose names map to the same value from
			// HubLocalizationUtility.GetDefaultActivity share one group, and each element is kept
			// as is. For example, two activities whose names resolve to the same default name
			// appear under one entry.
			var allAggregated = allQuiz.GroupBy(aggregated =>
				HubLocalizationUtility.GetDefaultActivity(aggregated.activity.Name),
				(aggregated) => aggregated);
			
			allUsedQuizInLdList.Create(allAggregated);
			
			// Waits for the end of the frame, then forces a layout refresh and reapplies the saved
			// scroll position.
			StartCoroutine(UpdateResizingAtEndOfFrame(quizzListContainer.gameObject, quizzListScrollRect, status.AllUsedQuizInLDListScroll));
		}
	}
}
