using System.Collections;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.CardLine.View.Timer {
/// <summary>
/// Shows the seconds left in a timed step. The limit itself is kept by CardLineManager.
/// </summary>
public class TimerView : MonoBehaviour {

    [SerializeField]
    private Text text;

    /// <summary>
    /// The text is set before the scale-in, so the right number is shown as the timer appears.
    /// </summary>
    public IEnumerator SpawnAnimation(float duration, float time) {
        Show(time);
        yield return AnimationUtils.Scale(transform, 0, 1, duration, Ease.OutBounce, Ease.OutBounce, Ease.OutBounce);
    }

    public void Run(float time) {
        // Time.time is scaled game time, so the countdown stops while Time.timeScale is 0.
        StartCoroutine(Countdown(Time.time + time));
    }

    public IEnumerator DestroyAnimation(float duration, bool success) {
        yield return AnimationUtils.Scale(transform, 1, 0, duration, Ease.QUAD_IN, Ease.QUAD_IN, Ease.QUAD_IN);
        // Deactivating the GameObject also stops any Countdown still running on this object.
        gameObject.SetActive(false);
    }

    private IEnumerator Countdown(float end) {
        while (Time.time < end) {
            Show(end - Time.time);
            yield return null;
        }
        // The loop can end with a fraction left that was never shown. This pins the last shown
        // value to 0.
        Show(0);
    }

    private void Show(float time) {
        // Rounds up: with 2.1 seconds left the timer shows 3. It reads 0 only once time is up.
        text.text = Mathf.CeilToInt(time).ToString();
    }
}
}
