/*
 * Shows one level tile with a label, a star that is captured or not, and a lock. The serialized
 * label, complete and locked fields are mirrored in the *Old fields; Update compares each pair
 * every frame and reapplies through the setters, so runtime edits to the serialized fields take
 * effect. Every setter writes both fields of its pair, which stops Update from applying the same
 * change again. A click raises Selected only for an unlocked tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalreLin.AccountServices.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Game.Level.View {
    public class LevelView : MonoBehaviour {
        public Action<LevelView> Selected;
        [SerializeField][Header("Dependencies")] RectTransform content;
        [SerializeField] Text text;
        [SerializeField] Transform notCapturedStar;
        [SerializeField] Transform capturedStar;
        [SerializeField] Transform locker;
        [SerializeField] Button button;
        [SerializeField][Header("Parameters")] string label;
        [SerializeField] bool complete;
        [SerializeField] bool locked;
        /// <summary>
        /// Last applied values, compared against the serialized ones each frame in Update.
        /// </summary>
        string labelOld;
        bool completeOld;
        bool lockedOld;

        public RectTransform Content { get => content; }

        void Start() {
            SetListeners();

            // Applying both states here also syncs lockedOld and completeOld with the serialized
            // values.
            SetLocked(locked);
            SetComplete(complete);
        }

        private void SetListeners() {
            button.onClick.AddListener(OnClicked);
        }

        private void OnClicked() {
            // The button is also made non-interactable while locked; this check guards the event
            // as well.
            if(!locked) {
                Selected?.Invoke(this);
            }
        }

        void Update() {
            UpdateLabel();
            UpdateComplete();
            UpdateLocked();
        }

        void UpdateLabel() {
            if(labelOld != label) {
                SetLabel(label);
            }
        }
        void UpdateComplete() {
            if(complete != completeOld) {
                SetComplete(complete);
            }
        }
        void UpdateLocked() {
            if(locked != lockedOld) {
                SetLocked(locked);
            }
        }

        public void SetLabel(string label) {
            this.label = label;
            labelOld = label;
            text.text = label;
        }
        public string GetLabel() {
            return label;
        }

        public void SetComplete(bool complete) {
            notCapturedStar.gameObject.SetActive(!complete);
            capturedStar.gameObject.SetActive(complete);
            this.complete = complete;
            completeOld = complete;
        }
        public bool GetComplete() {
            return complete;
        }

        public void SetLocked(bool locked) {
            locker.gameObject.SetActive(locked);
            // Hides the star's parent container while locked, whatever the complete state is.
            capturedStar.transform.parent.gameObject.SetActive(!locked);
            button.interactable = !locked;

            this.locked = locked;
            lockedOld = locked;
        }
        public bool GetLocked() {
            return locked;
        }

        /// <summary>
        /// The fields are updated at once so Update does not reapply them, and the visuals change
        /// one frame later.
        /// </summary>
        public IEnumerator SetCompleteAnimated(bool complete) {
            this.complete = complete;
            completeOld = complete;
            yield return null;
            SetComplete(complete);
        }

        public IEnumerator SetLockedAnimated(bool locked) {
            this.locked = locked;
            lockedOld = locked;
            yield return null;
            SetLocked(locked);
        }
    }
}
