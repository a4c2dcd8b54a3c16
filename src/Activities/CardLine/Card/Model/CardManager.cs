using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Model {
/// <summary>
/// Draws distinct cards in a value range from the current bundle and checks a line for order.
/// </summary>
public class CardManager {

    private CardBundle bundle;

    public CardBundle SetCardBundle(CardBundle bundle) {
        this.bundle = bundle;
        return bundle;
    }

    /// <summary>
    /// Adds up to count cards to deck, fewer when the range runs out.
    /// </summary>
    public List<Card> GetRandomDeck(int count, List<Card> deck, float minValue, float maxValue) {
        Card card;
        while (deck.Count < count && (card = GetRandomCard(deck, minValue, maxValue)) != null) {
            deck.Add(card);
        }
        return deck;
    }

    /// <summary>
    /// Null when every card in the range is excluded.
    /// </summary>
    public Card GetRandomCard(List<Card> exclude, float minValue, float maxValue) {
        var choices = bundle.Cards.Where(c => c.value >= minValue && c.value <= maxValue && !exclude.Contains(c)).ToList();
        return choices.Count == 0 ? null : choices[Random.Range(0, choices.Count)];
    }

    public bool IsDeckOrdered(List<Card> deck) {
        for (int i = 1; i < deck.Count; i++) {
            if (deck[i - 1].value > deck[i].value) {
                return false;
            }
        }
        return true;
    }
}
}
