/*
 * Drives the level-selection screen. It builds one LevelView per bundle level through LevelViewer
 * and keeps two dictionaries so levels and views can be looked up in both directions. Clicks on
 * unlocked views are forwarded as onLevelSelected, and the back button raises onBackToMainMenu.
 * Three coroutines animate launching a level, completing one and shutting a session down.
 * Launching hides the viewer and swaps the app-exit button for the session-exit button; completing
 * and shutting down reverse that swap and show the viewer again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Game.Level.View {
public class LevelViewSystem : MonoBehaviour {

	[Header("Dependencies")]
	[SerializeField]
	private LevelViewer levelViewer;
	[SerializeField]
	private GameObject shutDownAppButton;
	[SerializeField]
	private Button shutDownLevelSessionButton;

	[Header("Parameters")]
	[Tooltip("Beware this can be overriden by injection")]
	[SerializeField][InjectOptional]
	private Settings settings;

	[Serializable]
	public class Settings {

		public AudioClip changeLevel;
		public AudioClip launchLevel;

	}

	public event Action<Level> onLevelSelected;
	public event Action onBackToMainMenu;
	private LevelBundle levelBundle;
	private readonly Dictionary<LevelView, Level> levelViewMap = new Dictionary<LevelView, Level>();
	private readonly Dictionary<Level, LevelView> viewLevelMap = new Dictionary<Level, LevelView>();

	private void Start() {
		shutDownLevelSessionButton.onClick.AddListener(ShutDownLevelSessionButtonClick);
		shutDownLevelSessionButton.gameObject.SetActive(false);

		// Settings are dereferenced here, so they must come from the inspector or from injection
		// before Start runs.
		levelViewer.ChangeLevelSound = settings.changeLevel;
	}

	/// <summary>
	/// The third AddLevel argument is true for every level except the first; CompleteLevelAnimation
	/// later calls SetLocked(false) on each following level in turn.
	/// </summary>
	public void	SetLevelBundle(LevelBundle levelBundle) {
		this.levelBundle = levelBundle;
        int i = 0;
		foreach (var level in levelBundle.levels) {
			LevelView levelView = levelViewer.AddLevel(level.name, false, i > 0);
			levelViewMap[levelView] = level;
			viewLevelMap[level] = levelView;
            levelView.Selected += OnLevelSelected;
            i++;
		}
	}

	public void SetLevel(int level) {
		levelViewer.SetLevel(level);
	}

	public void GoToLevel(int level) {
		levelViewer.SetCurrentLevel(level, true);
	}

	private void OnLevelSelected(LevelView levelView) {
        // Clicks on locked views are dropped here, so listeners only ever receive levels that can
        // be played.
        if (!levelView.GetLocked() && onLevelSelected != null) {
			onLevelSelected(GetLevel(levelView));
        }
    }

	private void ShutDownLevelSessionButtonClick() {
		if (onBackToMainMenu != null) {
			onBackToMainMenu();
		}
	}

	/// <summary>
	/// Returns null for a view that has no mapping instead of throwing.
	/// </summary>
	private Level GetLevel(LevelView levelView) {
		if (!levelViewMap.ContainsKey(levelView)) {
			return null;
		}
		return levelViewMap[levelView];
	}

	private LevelView GetLevelView(Level level) {
		if (!viewLevelMap.ContainsKey(level)) {
			return null;
		}
		return viewLevelMap[level];
	}

	public IEnumerator LaunchLevelAnimation(Level level) {
		// The first yield defers the rest of the work by one frame.
		yield return null;
        var levelView = GetLevelView(level);
		// The viewer scrolls to the launched level only if it isn't already current, and the 0.5 s
		// wait lets that scroll play before the viewer hides.
		if (levelViewer.GetLevelIndex(levelView) != levelViewer.GetCurrentLevel()) {
			levelViewer.SetCurrentLevel(levelViewer.GetLevelIndex(levelView), true);
			yield return new WaitForSeconds(.5F);
		}
        if (shutDownAppButton) {
            shutDownAppButton.SetActive(false);
        }
        if (shutDownLevelSessionButton) {
            shutDownLevelSessionButton.gameObject.SetActive(true);
        }
        SoundMgr.PlaySoundOnCam(settings.launchLevel);
		// Hiding is skipped when the viewer is inactive or disabled.
		if (levelViewer.isActiveAndEnabled) {
			yield return levelViewer.SetVisibleAsync(false);
		}
	}

    public IEnumerator CompleteLevelAnimation(Level level) {
        if (shutDownAppButton) {
            shutDownAppButton.SetActive(true);
        }
        if (shutDownLevelSessionButton) {
            shutDownLevelSessionButton.gameObject.SetActive(false);
        }
        yield return levelViewer.SetVisibleAsync(true);
		LevelView levelView = GetLevelView(level);
		yield return new WaitForSeconds(.2F);
        levelView.SetComplete(true);
        yield return new WaitForSeconds(.6F);
		// Finds the next level by its bundle position. Example: completing index 2 of 5 scrolls to
		// index 3 and unlocks it, while completing index 4 gives 5, which is not below 5, so
		// nothing is unlocked.
		int levelIndex = levelBundle.levels.IndexOf(level);
		if (++levelIndex < levelBundle.levels.Count) {
			levelViewer.SetCurrentLevel(levelIndex, true);
			yield return new WaitForSeconds(.5F);
			levelView = GetLevelView(levelBundle.levels[levelIndex]);
			levelView.SetLocked(false);
        }
    }

    public IEnumerator ShutDownLevelAnimation() {
        if (shutDownAppButton) {
            shutDownAppButton.SetActive(true);
        }
        if (shutDownLevelSessionButton) {
            shutDownLevelSessionButton.gameObject.SetActive(false);
        }
        yield return levelViewer.SetVisibleAsync(true);
    }

}
}
