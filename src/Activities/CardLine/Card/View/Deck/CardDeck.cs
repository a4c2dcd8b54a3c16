using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.CardLine.Card.View.Deck {
/// <summary>
/// A row of cards, left to right, spread around the deck's centre or stacked when collapsed.
/// Screen points are the overlay canvas's, so a card's world x is its screen x.
/// </summary>
public class CardDeck : MonoBehaviour {

    [SerializeField]
    private List<CardView> cards = new List<CardView>();
    [SerializeField]
    private float spacing = 100;
    [SerializeField]
    private bool interactable;
    private bool collapsed;
    private bool showBack;

    public int CardCount { get { return cards.Count; } }
    public IEnumerable<Model.Card> Cards { get { return cards.Select(c => c.Data); } }
    public bool Interactable { get { return interactable; } set { interactable = value; } }
    public bool ShowBack { set { showBack = value; Layout(); } }

    void Start() {
        Layout();
    }

    public void Collapse() {
        collapsed = true;
        Layout();
    }

    public void Expand() {
        collapsed = false;
        Layout();
    }

    public IEnumerator CollapseAsync() {
        Collapse();
        yield return new WaitForSeconds(0.3F);
    }

    public IEnumerator AnimateSuccess() {
        yield return AnimationUtils.Scale(transform, 1, 1.2F, 0.3F, Ease.OutQuad, Ease.OutQuad, Ease.OutQuad);
        yield return AnimationUtils.Scale(transform, 1.2F, 1, 0.5F, Ease.OutBounce, Ease.OutBounce, Ease.OutBounce);
    }

    public void Insert(CardView card, int index) {
        index = Mathf.Min(index, cards.Count);
        cards.Insert(index, card);
        card.transform.SetParent(transform, false);
        card.transform.SetSiblingIndex(index);
        Layout();
    }

    public void Remove(CardView card) {
        cards.Remove(card);
        Layout();
    }

    public void Clear() {
        foreach (var card in cards) {
            Destroy(card.gameObject);
        }
        cards.Clear();
    }

    public bool Contains(Vector2 screenPoint) {
        return RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, screenPoint, null);
    }

    /// <summary>
    /// The number of cards left of the point: for cards at x 350 and 450, x 400 gives 1.
    /// </summary>
    public int IndexAt(Vector2 screenPoint) {
        return cards.Count(c => c.transform.position.x < screenPoint.x);
    }

    /// <summary>
    /// Puts every card back in its place, which also ends a card left where a drag stopped.
    /// </summary>
    public void Layout() {
        for (int i = 0; i < cards.Count; i++) {
            cards[i].transform.localPosition = new Vector3(collapsed ? 0 : (i - (cards.Count - 1) / 2F) * spacing, 0, 0);
            cards[i].SetFace(showBack);
        }
    }
}
}
