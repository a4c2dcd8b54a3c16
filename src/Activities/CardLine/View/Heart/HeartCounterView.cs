using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.CardLine.View.Heart {
/// <summary>
/// Shows the level's hearts, full ones first.
/// </summary>
public class HeartCounterView : MonoBehaviour {

    [SerializeField]
    private Text text;
    private int count;
    private int health;

    public void SetHeartCount(int count, bool animate) {
        this.count = count;
        Show();
    }

    public void SetHealthFromHeartCount(int health, bool animate) {
        this.health = health;
        Show();
    }

    public void Bump(float strength) {
        // A strength of 2 gives a start scale of 1.2, eased back to 1. StartCoroutine fails while
        // the GameObject is inactive.
        StartCoroutine(AnimationUtils.Scale(transform, 1 + strength / 10, 1, 0.3F, Ease.OutQuad, Ease.OutQuad, Ease.OutQuad));
    }

    private void Show() {
        // Health above count is capped. 5 health with 3 hearts shows ♥♥♥, and 1 health with 3
        // hearts shows ♥♡♡. A negative health or count makes the string constructor throw.
        int full = Mathf.Min(health, count);
        text.text = new string('♥', full) + new string('♡', count - full);
    }
}
}
