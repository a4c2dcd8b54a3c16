/*
 * Retry popup exposing a JustClicked flag that is cleared whenever its visibility animates and set
 * when its button is clicked, so a caller can show it and then wait on the flag.
 */
using System;
using System.Collections;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Activities;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;

namespace TalreLin.School.Activities.CardLine.Game.Level.View {
    public class LevelFailedPopUp : valrovia.ViewSystem.View {
        public Action Click;
        [Header("Dependencies")]
        [SerializeField] Text text;
        [SerializeField] Button button;
        [SerializeField] CanvasGroup canvasGroup;
        /// <summary>
        /// Serialized so it can be seen in the inspector; only the reset below and OnClick change
        /// it at runtime.
        /// </summary>
        [SerializeField] bool justClicked;

        public bool JustClicked { get => justClicked; }

        public override void Start() {
            base.Start();

            button.onClick.AddListener(OnClick);

            text.text = LegacyLocalizationManager.Get("Gym.Activity.CardLine.Replay");
        }

        public override IEnumerator SetVisibleAnimation(bool visible) {
            // Reset before either show or hide, so a click from an earlier showing cannot satisfy
            // a new wait.
            justClicked = false;
            yield return base.SetVisibleAnimation(visible);
        }

        void OnClick() {
            // Listeners run before the flag is set.
            Click?.Invoke();
            justClicked = true;
        }
    }
}
