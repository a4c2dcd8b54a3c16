/*
 * Level selection carousel built on a HorizontalScrollSnap. Start collects the child LevelViews,
 * labels them "Level N" by position and scrolls to currentLevel. Each frame Update reapplies any
 * changed inspector fields through their setters and copies the scroll's current page back into
 * currentLevel, playing a throttled sound. AddLevel appends a new tile, and SetLevel unlocks tiles
 * up to a given index and marks the earlier ones complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.AccountServices.Utilities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Core.Activities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using valrovia.ViewSystem;

namespace TalreLin.School.Activities.CardLine.Game.Level.View {
    public class LevelViewer : valrovia.ViewSystem.View {
        public Action ButtonBackClick;
        [SerializeField, ReadOnlyInInspector]
        List<LevelView> levels = new List<LevelView>();
        [Header("Dependencies")]
        [SerializeField] HorizontalScrollSnap horizontalScrollSnap;
        [SerializeField] LevelView levelViewPrefab;
        [SerializeField] CanvasGroup buttonsCanvasGroup;
        [SerializeField] CanvasGroup backgroundCanvasGroup;
        [SerializeField] CanvasGroup textCanvasGroup;
        [SerializeField] Text titleText;
        [SerializeField] AudioClip changeLevelSound;
        [SerializeField] TimedButton homeButton;
        [SerializeField, Header("Parameters")] int currentLevel;
        [SerializeField] bool interactable;
        [SerializeField] string title;
        bool interactableOld;
        string titleOld;
        /// <summary>
        /// Starts at -1, which differs from every valid index, so the first comparison in Update
        /// always counts as a change.
        /// </summary>
        int currentLevelOld = -1;

        /// <summary>
        /// Time of the last page-change sound, used to limit how often it plays.
        /// </summary>
        float lastChangeLevelTime;

        public AudioClip ChangeLevelSound { get => changeLevelSound; set => changeLevelSound = value; }

        public override void Start() {
            base.Start();

            // Stored without being shown here; the next Update applies it because titleOld still
            // differs.
            title = LegacyLocalizationManager.Get("Gym.Activity.CardLine.ChooseLevel");

            // Replaces the serialized list with the tiles actually found under this object; labels
            // follow their child order.
            levels = GetComponentsInChildren<LevelView>().ToList();
            for(int i = 0; i < levels.Count; i++) {
                levels[i].SetLabel(LegacyLocalizationManager.Get("Gym.Activity.CardLine.Level") + " " + (i + 1).ToString());
            }

            SetCurrentLevel(currentLevel);
        }

        void Update() {
            UpdateCurrentLevel();
            UpdateTitle();
            UpdateInteractable();
        }

        void UpdateInteractable() {
            if(interactable != interactableOld) {
                SetInteractable(interactable);
            }
        }

        void UpdateTitle() {
            if(title != titleOld) {
                SetTitle(title);
            }
        }

        void UpdateCurrentLevel() {
            if(currentLevel != currentLevelOld) {
                SetCurrentLevel(currentLevel);
            }
            // Follows a swipe: the new page is stored without calling GoToScreen so the scroll is
            // not moved again. The sound plays at most every 0.2 seconds: page changes at 1.0 s
            // and 1.1 s play it once.
            if(currentLevel != horizontalScrollSnap.CurrentPage) {
                SetCurrentLevel(horizontalScrollSnap.CurrentPage, false);
                if(changeLevelSound && (Time.time - lastChangeLevelTime) > 0.2f) {
                    lastChangeLevelTime = Time.time;
                    SoundMgr.PlaySoundOnCam(changeLevelSound, 0.4f, false);
                }
            }
        }

        public void SetTitle(string text) {
            titleText.text = text;
            title = text;
            titleOld = text;
        }
        public string GetTitle() {
            return title;
        }

        public void SetInteractable(bool interactable) {
            this.interactable = interactable;
            interactableOld = interactable;
            this.buttonsCanvasGroup.interactable = interactable;
        }
        public bool GetInteractable() {
            return interactable;
        }

        public LevelView AddLevel(string label, bool complete, bool locked) {
            LevelView newLevel = Instantiate(levelViewPrefab);
            newLevel.SetLabel(LegacyLocalizationManager.Get("Gym.Activity.CardLine.Level") + " " + label);
            newLevel.SetComplete(complete);
            newLevel.SetLocked(locked);
            horizontalScrollSnap.AddChild(newLevel.gameObject);
            levels.Add(newLevel);
            // Refreshes the previous and next buttons for the new count without moving the scroll.
            SetCurrentLevel(currentLevel, false);
            return newLevel;
        }

        public void SetLevel(int level) {
            for(int i = 0; i < levels.Count; i++) {
                LevelView levelView = levels[i];
                // Example with 4 tiles and level 2: tiles 0 to 2 are unlocked and tiles 0 and 1
                // marked complete. Tile 3 keeps its state, as this never locks or clears a tile.
                if(i <= level) {
                    levelView.SetLocked(false);
                }
                if(i < level) {
                    levelView.SetComplete(true);
                }
            }
        }

        public void SetCurrentLevel(int currentLevel, bool gotoScreen = true) {
            this.currentLevel = currentLevel;
            // The raw value is stored; only the local copy used for navigation is clamped, so -1
            // scrolls to page 0 and hides the previous button.
            currentLevelOld = currentLevel;

            currentLevel = currentLevel < 0 ? 0 : currentLevel;
            // Scrolls only to an existing page, while the arrow buttons are updated in every case.
            if(gotoScreen && currentLevel < levels.Count) {
                horizontalScrollSnap.GoToScreen(currentLevel);
            }

            horizontalScrollSnap.PrevButton.SetActive(currentLevel > 0);
            // With no tiles, levels.Count - 1 is -1, so the next button is hidden.
            horizontalScrollSnap.NextButton.SetActive(currentLevel < levels.Count - 1);
        }
        public int GetCurrentLevel() {
            return currentLevel;
        }

        public int GetLevelIndex(LevelView levelView) {
            // Returns -1 for a view that is not in the list.
            return levels.IndexOf(levelView);
        }
    }
}
