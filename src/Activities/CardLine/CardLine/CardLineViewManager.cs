using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.CardLine {
/// <summary>
/// The board: the game deck, the player's hand, and the drops of hand cards onto the game deck.
/// </summary>
public class CardLineViewManager : MonoBehaviour {

    /// <summary>
    /// A drop onto the game deck: its cards before the drop, the index the card would take, and
    /// the operation that moves it there or sends it back.
    /// </summary>
    public class CardDeckOperationWrapper {
        /// <summary>
        /// A copy taken when the wrapper is made, so later changes to the deck do not alter it.
        /// </summary>
        public IEnumerable<Card.Model.Card> targetDeck;
        /// <summary>
        /// Position among targetDeck that the candidate would take.
        /// </summary>
        public int index;
        public Card.Model.Card candidate;
        public CardDeckOperation operation;

        public void Accept() {
            operation.Accept();
        }

        public void Refuse() {
            operation.Refuse();
        }
    }

    [SerializeField]
    private CardDeckManager deckManager;
    [SerializeField]
    private CardDeck gameDeck;
    [SerializeField]
    private CardDeck playerDeck;
    [SerializeField]
    private CardView cardPrefab;
    [SerializeField]
    private Image boardIcon;
    public event Action<CardDeckOperationWrapper> OnPlayerCandidateOperation;
    public CardDeck GameDeck { get { return gameDeck; } }
    public CardDeck PlayerDeck { get { return playerDeck; } }

    void Start() {
        deckManager.onCandidateOperation += OnCandidateOperation;
    }

    /// <summary>
    /// Wraps each candidate drop from the deck manager. With no subscriber, no wrapper is made.
    /// </summary>
    private void OnCandidateOperation(CardDeckOperation operation) {
        if (OnPlayerCandidateOperation != null) {
            OnPlayerCandidateOperation(new CardDeckOperationWrapper {
                targetDeck = operation.transition.target.Cards.ToList(),
                index = operation.index, candidate = operation.card.Data, operation = operation
            });
        }
    }

    public void StopCardDrag() {
        playerDeck.Layout();
    }

    public IEnumerator AnimatePlayerDeckOut() {
        // Waits 0.3 s before hiding. AnimatePlayerDeckIn shows first and then waits, so callers
        // yield the same 0.3 s either way.
        yield return new WaitForSeconds(0.3F);
        playerDeck.gameObject.SetActive(false);
    }

    public IEnumerator AnimatePlayerDeckIn() {
        playerDeck.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3F);
    }

    public void DestroyGameDeck() {
        gameDeck.Clear();
    }

    public void DestroyPlayerDeck() {
        playerDeck.Clear();
    }

    public void SetBoardIcon(Sprite icon) {
        boardIcon.sprite = icon;
    }

    public void CreateGameDeck(List<Card.Model.Card> cards, bool faceUp) {
        Fill(gameDeck, cards);
        // ShowBack is the inverse of faceUp.
        gameDeck.ShowBack = !faceUp;
    }

    public void CreatePlayerDeck(List<Card.Model.Card> cards) {
        Fill(playerDeck, cards);
    }

    public IEnumerator AnimateGameDeckDeal(CardBundle bundle, Card.Model.Card card, float minValue, float maxValue) {
        // Callers get a fixed 0.5 s pause.
        yield return new WaitForSeconds(0.5F);
    }

    private void Fill(CardDeck deck, List<Card.Model.Card> cards) {
        foreach (var card in cards) {
            // A fresh view is made for each card model.
            CardView view = Instantiate(cardPrefab);
            view.Data = card;
            // Inserting at CardCount appends, so the deck keeps the list's order.
            deck.Insert(view, deck.CardCount);
        }
    }
}
}
