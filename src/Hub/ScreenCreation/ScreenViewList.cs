/*
 * Base MonoBehaviour for hub list managers that receive shared services through injection. It also
 * unsubscribes the teacher-mode handler a subclass registered and provides a coroutine that
 * refreshes a list's layout and restores its scroll position once the list has been built.
 */
using System.Collections;
using System.Collections.Generic;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Core.Progression;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	public class ScreenViewList : MonoBehaviour
	{
		[Inject]
		protected ICurriculum curriculum;
		
		[Inject]
		protected HubManager hubManager;

		[Inject]
		protected ActivityViewManager activityManager;

		[Inject]
		protected readonly TeacherMode teacherMode;

		[Inject]
		protected IInstantiator instantiator;
        
		[Inject]
		protected StatusManager status;

		[Inject]
		protected ProgressionStatusManager progressionStatusManager;
		
		[Inject]
		protected HubPresset settings;
		
		[SerializeField]
		protected ScrollRect startedSessionListScrollRect;
		
		[SerializeField]
		protected NavigationManager navigator;

		/// <summary>
		/// Set by a subclass when it subscribes, so OnDestroy can remove the same delegate.
		/// </summary>
		protected TeacherMode.TeacherModeEvent addedOnProfModChange;
		
		protected bool setBookDownloadable = false;
		
		void OnDestroy(){
			this.teacherMode.onTeacherModeChanged -= addedOnProfModChange;
		}
		
		/// <summary>
		/// Waits one frame end, toggles the object off and on to make its layout recompute, then
		/// sets the vertical position on three frame ends in a row so later layout passes do not
		/// leave it elsewhere. Unity reads 1 as the top and 0, the default, as the bottom.
		/// </summary>
		protected IEnumerator UpdateResizingAtEndOfFrame(GameObject _toReactivate, ScrollRect _scrollRect, float _value = 0){
			yield return new WaitForEndOfFrame();
			_toReactivate.SetActive(false);
			_toReactivate.SetActive(true);

            if(_scrollRect != null){
                yield return new WaitForEndOfFrame();
			    _scrollRect.verticalNormalizedPosition = _value;
                yield return new WaitForEndOfFrame();
			    _scrollRect.verticalNormalizedPosition = _value;
                yield return new WaitForEndOfFrame();
			    _scrollRect.verticalNormalizedPosition = _value;
            }
		}
	}
}
