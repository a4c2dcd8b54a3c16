/*
 * Runs the card-line activity: it loads saved progress from the "Profile" storage, hands a level
 * bundle to the level selection system, and plays a selected level's steps one after another
 * through cardLineManager. For each step it subscribes to the manager's refused, won, lost and
 * complete events, waits for StartPlaySession to finish, then unsubscribes. A lost step shows a
 * retry popup and restarts the whole level from step zero. Finishing the last step raises the
 * saved unlocked level index and saves it. levelStepIndex and playedLevel are shared between
 * LevelPlaySession and OnLevelStepLost.
 */
using System.Collections;
using Zenject;
using TalreLin.AccountServices.Utilities;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game.Level;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using TalreLin.School.Activities.CardLine.View.Heart;
using TalreLin.School.Activities.CardLine.View.Timer;
using TalreLin.School.Core.Activities;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Persistence;
using TalreLin.AccountServices.Localization;

namespace TalreLin.School.Activities.CardLine.Game {

    public class CardLineGame : ActivityController {
        /// <summary>
        /// Key under which State is kept in profile storage; changing it leaves previously saved
        /// progress unread.
        /// </summary>
        public const string StorageKey = "CardLineGameLevel";
        [SerializeField] int numberOfHeartsPerLevel = 3;
        [Header("Dependencies")]
        [Inject(Id = "Profile")]
        IFullDataStorage dataStorage;
        [SerializeField] LevelViewSystem levelViewSystem;
        [SerializeField] CardLineManager cardLineManager;
        [SerializeField] AudioSource music;
        [SerializeField] Core.Menus.SuccessfulFeedback.FeedbackPlayer animEnd;
        [SerializeField] HeartCounterView heartCounter;
        [SerializeField] LevelFailedPopUp levelFailedPopUp;
        [SerializeField] Text stepText;
        [SerializeField] TimerView timer;
        [Header("Parameters")]
        [SerializeField, Tooltip("Warn: might be overriden by injection"), Inject(Optional = true)] Settings settings;
        /// <summary>
        /// When left empty in the inspector, Start loads the "LevelBundle" resource instead.
        /// </summary>
        [SerializeField] LevelBundle levelBundle;
        [SerializeField] bool unblockLevels;

        /// <summary>
        /// Persisted progress; levelIndex is the bundle index of the furthest unlocked level and is
        /// only ever raised, in LevelPlaySession.
        /// </summary>
        State state;
        /// <summary>
        /// Index into playedLevel of the step being played; OnLevelStepLost reads it to decide
        /// whether the lost step was timed.
        /// </summary>
        int levelStepIndex;
        Level.Level playedLevel;

        void Load() {
            // Must run before anything reads state; Start calls it first.
            state = dataStorage.GetOrCreateSafe<State>(StorageKey);
        }

        void Save() {
            dataStorage.Set(StorageKey, state);
        }

        public void Start() {
            Load();
            
            // Stays hidden until a timed step activates it.
            timer.gameObject.SetActive(false);

            // Default
            levelBundle = levelBundle ? levelBundle : Resources.Load<LevelBundle>("LevelBundle");
            levelViewSystem.SetLevelBundle(levelBundle);
            levelViewSystem.onLevelSelected += OnLevelSelected;
            levelViewSystem.onBackToMainMenu += OnBackToMainMenu;

            // The saved index is passed both to set the unlocked levels and to move the view onto
            // that level.
            levelViewSystem.SetLevel(state.levelIndex);
            levelViewSystem.GoToLevel(state.levelIndex);
        }

        void OnBackToMainMenu() {
            // Saving first keeps progress, and StopAllCoroutines halts any running
            // LevelPlaySession before teardown begins.
            Save();
            StopAllCoroutines();
            StartCoroutine(BackToMainMenuAnimation());
        }

        IEnumerator BackToMainMenuAnimation() {
            // Handlers are removed before the session is stopped, so events raised while it shuts
            // down no longer reach this controller.
            cardLineManager.OnCardRefused -= OnCardRefused;
            cardLineManager.OnPlaySessionWin -= OnLevelStepWon;
            cardLineManager.OnPlaySessionLost -= OnLevelStepLost;
            cardLineManager.OnPlaySessionComplete -= OnLevelStepComplete;

            if(cardLineManager.PlaySession) {
                StartCoroutine(cardLineManager.StopPlaySession());
            }

            StartCoroutine(levelFailedPopUp.SetVisibleAsync(false));
            StartCoroutine(levelViewSystem.ShutDownLevelAnimation());
            heartCounter.SetHeartCount(0, false);
            
            if(timer.gameObject.activeInHierarchy) {
                timer.StopAllCoroutines();
                timer.StartCoroutine(timer.DestroyAnimation(0.5f, false));
            }

            // All teardown is started synchronously above; the started coroutines then run on
            // their own.
            yield break;
        }

        public void OnLevelSelected(Level.Level level) {
            StartCoroutine(LevelSelectedAnimation(level));
        }

        IEnumerator LevelSelectedAnimation(Level.Level level) {
            ResetStepText();

            yield return levelViewSystem.LaunchLevelAnimation(level);

            // Short pause between the launch animation and the first step.
            yield return new WaitForSeconds(1f);

            yield return LevelPlaySession(level);
        }

        IEnumerator LevelPlaySession(Level.Level level) {
            // Always starts at step zero, and OnLevelStepLost reuses this method, so a lost level
            // replays from its first step.
            levelStepIndex = 0;
            playedLevel = level;
            // GetStep returns null for an out-of-range index, so a level with no steps skips the
            // loop and is marked complete right away.
            LevelStep levelStep = level.GetStep(levelStepIndex);

            SoundMgr.PlaySoundOnCam(settings.audioSpawnHearts, 0.4f, false);

            heartCounter.SetHeartCount(level.HeartCount, true);
            heartCounter.SetHealthFromHeartCount(level.HeartCount, false);
            heartCounter.Bump(0);

            // Ends once GetStep runs past the last step and returns null.
            while (levelStep != null) {
                UpdateStepText(level, levelStepIndex);

                // Each step shows or hides the timer according to its own IsTimed.
                timer.gameObject.SetActive(levelStep.IsTimed);
                if(levelStep.IsTimed) {
                    yield return timer.SpawnAnimation(1f, levelStep.timer);
                }

                // Started without waiting, so the music fades up to full volume over 2 seconds
                // while the session starts.
                StartCoroutine(Utilities.AnimationUtils.Fade(music, music.volume, 1f, 2f, VALROVIA.Core.Math.Ease.QUAD_IN_OUT));

                if(levelStep.IsTimed) {
                    timer.Run(levelStep.timer);
                }

                // These handlers are added for each step and removed after it, so they never stack
                // across steps. Keep these lines matched with the removals below and in
                // BackToMainMenuAnimation and OnLevelStepLost.
                cardLineManager.OnCardRefused += OnCardRefused;
                cardLineManager.OnPlaySessionWin += OnLevelStepWon;
                cardLineManager.OnPlaySessionLost += OnLevelStepLost;
                cardLineManager.OnPlaySessionComplete += OnLevelStepComplete;

                // Blocks until the card manager's session ends; the step's bundle, card count,
                // value range and timer configure it.
                yield return cardLineManager.StartPlaySession(
                    levelStep.cardBundle, levelStep.cardCount,
                    levelStep.minValue, levelStep.maxValue,
                    3, levelStep.timer
                );

                cardLineManager.OnCardRefused -= OnCardRefused;
                cardLineManager.OnPlaySessionWin -= OnLevelStepWon;
                cardLineManager.OnPlaySessionLost -= OnLevelStepLost;
                cardLineManager.OnPlaySessionComplete -= OnLevelStepComplete;

                // Only a timed step has an active timer to remove here.
                if(timer.gameObject.activeInHierarchy) {
                    yield return timer.DestroyAnimation(1f, false);
                }

                yield return new WaitForSeconds(1.2f);

                levelStepIndex++;
                levelStep = level.GetStep(levelStepIndex);
            }

            // Example: finishing the level at bundle index 2 with levelIndex 1 gives Max(1, 3) =
            // 3; replaying index 0 afterwards gives Max(3, 1) = 3, so progress never goes back. A
            // level missing from the bundle gives IndexOf -1, adding 0.
            state.levelIndex = Mathf.Max(state.levelIndex, levelBundle.levels.IndexOf(level) + 1);
            Save();

            yield return levelViewSystem.CompleteLevelAnimation(level);
        }

        /// <summary>
        /// Fades the music out over 0.3 seconds when a session completes.
        /// </summary>
        IEnumerator OnLevelStepComplete() {
            yield return Utilities.AnimationUtils.Fade(music, 1f, 0f, 0.3f, VALROVIA.Core.Math.Ease.QUAD_IN);
        }

        IEnumerator OnLevelStepLost() {
            Level.Level level = playedLevel;

            // Only a timed step that ran out of time plays the lose sound and empties the hearts;
            // otherwise the hearts already show the refused cards.
            if(level.GetStep(levelStepIndex).IsTimed && !cardLineManager.PlayerHasTimeLeft) {
                SoundMgr.PlaySoundOnCam(settings.audioLose, 0.4f, false);
                heartCounter.SetHealthFromHeartCount(0, true);
            }

            yield return levelFailedPopUp.SetVisibleAsync(true);
            // JustClicked is cleared whenever the popup animates its visibility, so only a click
            // during this showing ends the wait.
            yield return new WaitUntil(() => levelFailedPopUp.JustClicked);
            yield return levelFailedPopUp.SetVisibleAsync(false);

            if(timer.gameObject.activeInHierarchy) {
                yield return timer.DestroyAnimation(0.5f, false);
            }

            // Handlers are removed before the restart because LevelPlaySession adds them again for
            // each step; without this they would be registered twice.
            cardLineManager.OnCardRefused -= OnCardRefused;
            cardLineManager.OnPlaySessionWin -= OnLevelStepWon;
            cardLineManager.OnPlaySessionLost -= OnLevelStepLost;
            cardLineManager.OnPlaySessionComplete -= OnLevelStepComplete;
            // Stops the interrupted LevelPlaySession loop on this component before a fresh one
            // starts.
            StopAllCoroutines();
            StartCoroutine(LevelPlaySession(level));
        }

        void OnCardRefused() {
            // Hearts mirror the tries the session still has left.
            heartCounter.SetHealthFromHeartCount(cardLineManager.PlaySessionRemainingTries, true);
            heartCounter.Bump(2f);
        }

        IEnumerator OnLevelStepWon() {
            animEnd.Play();
            yield break;
        }

        void UpdateStepText(Level.Level level, int levelStep) {
            // Clamps the index to the last step: with 3 steps, index 3 still shows "3 / 3".
            levelStep = levelStep < level.Steps.Count ? levelStep : level.Steps.Count - 1;
            // Shows the level name and a one-based step count, such as step index 0 of 3 appearing
            // as "1 / 3".
            stepText.text = LegacyLocalizationManager.Get("Gym.Activity.CardLine.Level") + " " + level.name + "\t\t" + LegacyLocalizationManager.Get("Gym.Activity.CardLine.Step") + " " + (levelStep + 1).ToString() + " / " + level.Steps.Count.ToString();
        }

        void ResetStepText() {
            stepText.text = "";
        }

        [System.Serializable]
        public class Settings {
            public AudioClip audioLose;
            public AudioClip audioSpawnHearts;
            public AudioClip audioWin;
        }

        [System.Serializable]
        public class State : System.IEquatable<State> {
            [SerializeField] public int levelIndex;

            public bool Equals(State other) {
                if(other == null) {
                    return false;
                }

                if(ReferenceEquals(this, other)) {
                    return true;
                }

                return levelIndex == other.levelIndex;
            }

            public override bool Equals(object obj) {
                if(ReferenceEquals(null, obj)) {
                    return false;
                }
                if(ReferenceEquals(this, obj)) {
                    return true;
                }
                // Requires the exact same runtime type, so an instance of a subclass never equals
                // a State.
                if(obj.GetType() != GetType()) {
                    return false;
                }

                return Equals((State) obj);
            }

            public override int GetHashCode() {
                return levelIndex;
            }
        }
    }
}
