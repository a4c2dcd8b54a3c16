using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.View.Deck {
/// <summary>
/// Turns a card dropped onto another of its decks into a candidate operation.
/// </summary>
public class CardDeckManager : MonoBehaviour {

    public event Action<CardDeckOperation> onCandidateOperation;

    public IEnumerable<CardDeck> Decks { get { return GetComponentsInChildren<CardDeck>(); } }

    /// <summary>
    /// A drop outside every other deck puts the card back in its place.
    /// </summary>
    public void Drop(CardView card, Vector2 screenPoint) {
        CardDeck source = card.GetComponentInParent<CardDeck>();
        CardDeck target = Decks.FirstOrDefault(d => d != source && d.Contains(screenPoint));
        if (target == null) {
            source.Layout();
        } else if (onCandidateOperation != null) {
            onCandidateOperation(new CardDeckOperation(card, source, target, target.IndexAt(screenPoint)));
        }
    }
}
}
