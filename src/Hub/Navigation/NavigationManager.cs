using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Hub.Navigation
{
    /// <summary>
    /// Shows one screen at a time (one object per ScreenType, in enum order) and the digipad over it.
    /// </summary>
    public class NavigationManager : MonoBehaviour
    {
        [SerializeField] private List<GameObject> screens;
        [SerializeField] private GameObject digipad;
        [SerializeField] private Animator digipadAnimator;
        [SerializeField] private int transitionMilliseconds = 300;

        private readonly Stack<ScreenType> history = new Stack<ScreenType>();

        public ScreenType CurrentScreen { get; private set; }

        /// <summary>The callback runs after the transition; -1 waits the default transition time.</summary>
        public void ChangeScreen(ScreenType screen, int waitForAnimation = -1, Action callback = null, bool storeScreenBeforeTransition = true)
        {
            if (storeScreenBeforeTransition)
                history.Push(CurrentScreen);
            screens[(int)CurrentScreen].SetActive(false);
            CurrentScreen = screen;
            screens[(int)screen].SetActive(true);
            if (callback != null)
                StartCoroutine(AfterTransition(waitForAnimation < 0 ? transitionMilliseconds : waitForAnimation, callback));
        }

        private IEnumerator AfterTransition(int milliseconds, Action callback)
        {
            yield return new WaitForSeconds(milliseconds / 1000f);
            callback();
        }

        /// <summary>Back to the stored screen, or to the map.</summary>
        public void Back()
        {
            ChangeScreen(history.Count > 0 ? history.Pop() : ScreenType.Main, storeScreenBeforeTransition: false);
        }

        public void ShowDigipad() => digipadAnimator.SetBool("Displayed", true);

        public void HideDigipad() => digipadAnimator.SetBool("Displayed", false);

        /// <summary>The digipad shows while the animator's "Displayed" is on, as its animation (run before LateUpdate) would show it.</summary>
        private void LateUpdate() => digipad.SetActive(digipadAnimator.GetBool("Displayed"));
    }
}
