/*
 * Runs one card-ordering round. A coroutine resets the session state, clears the board, deals a
 * random player hand and a single game card through the view manager, then waits until the player
 * wins or runs out of tries or time. Each attempted placement is judged by copying the target
 * deck, inserting the candidate and asking the card manager whether the result is ordered. A
 * refused placement costs one try, and an empty source deck wins the round. The placement handler
 * is subscribed only once dealing finishes and is removed on restart or stop, so only moves made
 * during play are judged.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TalreLin.School.Activities.CardLine.Card.Model;

namespace TalreLin.School.Activities.CardLine.CardLine {
public class CardLineManager : MonoBehaviour {

    [Inject]
    private CardManager cardManager;

    [System.Serializable]
    public class Settings {

        public bool winAudioEnabled = true;
        public AudioClip audioLose;
        public AudioClip audioWin;

    }

    /// <summary>
    /// Whichever value ends up here is read when a round is won (winAudioEnabled, audioWin), so it
    /// must be set either in the inspector or by injection before then.
    /// </summary>
    [InjectOptional]
    [Tooltip("Warn: might be overriden by injection")]
    [SerializeField]
    private Settings settings;

    [SerializeField]
    private CardLineViewManager viewManager;
    private List<Card.Model.Card> initialPlayerDeck = new List<Card.Model.Card>();
    private readonly List<Card.Model.Card> initialGameDeck = new List<Card.Model.Card>();
    private readonly List<Card.Model.Card> computeDeck = new List<Card.Model.Card>();
    public event Action OnCardRefused;
    public event Action OnCardAccepted;
    /// <summary>
    /// Handlers return an IEnumerator so that StartPlaySession can yield them in turn and wait for
    /// their animations before going on; each event is invoked only when it has subscribers.
    /// </summary>
    public delegate IEnumerator PlaySessionEventHandler();
    public event PlaySessionEventHandler OnPlaySessionBegin;
    public event PlaySessionEventHandler OnPlaySessionComplete;
    public event PlaySessionEventHandler OnPlaySessionLost;
    public event PlaySessionEventHandler OnPlaySessionWin;
    public event PlaySessionEventHandler OnPlaySessionEnd;
    public bool PlaySession { get; private set; }
    public bool PlaySessionComplete { get; private set; }
    public int PlaySessionAvailableTries { get; private set; }
    public int PlaySessionRemainingTries { get; private set; }
    public float PlaySessionTimer { get; private set; }
    public float PlaySessionTime { get; private set; }
    /// <summary>
    /// A timer of 0 means no time limit; a positive timer is compared with the time elapsed since
    /// dealing ended, and a negative one never has time left. Example: timer 30 and dealing ended
    /// at 100 gives true at 125 (25 &lt; 30) and false at 131.
    /// </summary>
    public bool PlayerHasTimeLeft { get {
        return PlaySessionTimer == 0 || (PlaySessionTimer > 0 && Time.time - PlaySessionTime < PlaySessionTimer);
    } }
    public bool PlayerHasWon { get; private set; }
    /// <summary>
    /// Tries drop by one per refused card, so with availableTries 3 the third refusal reaches 0 and
    /// loses; an availableTries of 0 counts as lost as soon as the wait begins.
    /// </summary>
    public bool PlayerHasLost { get {
        return PlaySessionRemainingTries == 0 || !PlayerHasTimeLeft;
    } }
    public CardLineViewManager ViewManager {
        get { return viewManager; }
    }
    public Settings CardLineSettings {
        get { return settings; }
    }

    /// <summary>
    /// minValue and maxValue bound the random cards drawn for both decks, and a timer of 0 leaves
    /// the round untimed.
    /// </summary>
    public IEnumerator StartPlaySession(CardBundle bundle, int playerDeckCount = 1, float minValue = float.MinValue, float maxValue = float.MaxValue, int availableTries = 1, float timer = 0) {
        PlaySession = true;
        PlaySessionComplete = false;
        PlaySessionAvailableTries = availableTries;
        PlaySessionRemainingTries = availableTries;
        PlaySessionTimer = timer;
        PlayerHasWon = false;
        // Unsubscribing first means no move is judged while the old hand leaves and the new one is
        // dealt, and it prevents a second subscription when DealHand adds the handler again.
        viewManager.OnPlayerCandidateOperation -= OnPlayerCandidateOperation;
        viewManager.GameDeck.Collapse();
        viewManager.PlayerDeck.Collapse();
        yield return new WaitForSeconds(0.45F);
        viewManager.GameDeck.ShowBack = true;
        if (viewManager.PlayerDeck.CardCount > 0) {
            yield return viewManager.AnimatePlayerDeckOut();
        }
        yield return new WaitForSeconds(0.8F);
        yield return DealHand(bundle, playerDeckCount, minValue, maxValue);
        // The clock starts only after the deal animations, so their duration does not count
        // against the timer.
        PlaySessionTime = Time.time;
        // The condition is polled every frame, which is also how a timeout is noticed, since
        // nothing else checks the timer.
        yield return new WaitUntil(() => { return PlayerHasLost || PlayerHasWon; });
        PlaySessionComplete = true;
        viewManager.PlayerDeck.Interactable = false;
        viewManager.StopCardDrag();
        if (OnPlaySessionComplete != null) {
            yield return OnPlaySessionComplete();
        }
        // The loss check runs before the win flag is considered, so if both hold, the lost branch
        // runs.
        if (PlayerHasLost) {
            yield return new WaitForSeconds(1F);
            viewManager.GameDeck.ShowBack = true;
            viewManager.GameDeck.Collapse();
            yield return new WaitForSeconds(0.5F);
            yield return viewManager.AnimatePlayerDeckOut();
            yield return new WaitForSeconds(0.25F);
            if (OnPlaySessionLost != null) {
                yield return OnPlaySessionLost();
            }

        } else {
            yield return viewManager.AnimatePlayerDeckOut();
            yield return new WaitForSeconds(0.15F);
            if (settings.winAudioEnabled) {
                SoundMgr.PlaySoundOnCam(settings.audioWin);
            }
            yield return viewManager.GameDeck.AnimateSuccess();
            if (OnPlaySessionWin != null) {
                yield return OnPlaySessionWin();
            }
            yield return viewManager.GameDeck.CollapseAsync();
        }
        if (OnPlaySessionEnd != null) {
            yield return OnPlaySessionEnd();
        }
        // The session flag stays true through all end animations and handlers, and is cleared only
        // here.
        PlaySession = false;
    }

    /// <summary>
    /// Tears down a running round at once: it blocks dragging and judging, collapses both decks,
    /// animates the hand out and destroys both decks.
    /// </summary>
    public IEnumerator StopPlaySession() {
        if (!PlaySession) {
            throw new InvalidOperationException("You must have started a play session in order to stop it");
        }
        PlaySession = false;
        viewManager.StopCardDrag();
        viewManager.OnPlayerCandidateOperation -= OnPlayerCandidateOperation;
        viewManager.PlayerDeck.Interactable = false;
        viewManager.GameDeck.Collapse();
        viewManager.PlayerDeck.Collapse();
        yield return viewManager.AnimatePlayerDeckOut();
        viewManager.DestroyGameDeck();
        viewManager.DestroyPlayerDeck();
    }

    /// <summary>
    /// The bundle returned by SetCardBundle replaces the argument and is used for the board icon
    /// and the deal animation. The player hand is drawn first, then passed to GetRandomCard when
    /// the single game card is picked.
    /// </summary>
    private IEnumerator DealHand(CardBundle bundle, int playerDeckCount, float minValue, float maxValue) {
        bundle = cardManager.SetCardBundle(bundle);
        viewManager.SetBoardIcon(bundle.Icon);
        initialPlayerDeck.Clear();
        initialPlayerDeck = cardManager.GetRandomDeck(playerDeckCount, initialPlayerDeck, minValue, maxValue);
        initialGameDeck.Clear();
        initialGameDeck.Add(cardManager.GetRandomCard(initialPlayerDeck, minValue, maxValue));
        if (initialGameDeck.Count == 0) {
            Debug.LogError("Impossible to create a initial game deck with given constraints");
        }

        viewManager.DestroyGameDeck();
        viewManager.DestroyPlayerDeck();
        viewManager.CreateGameDeck(initialGameDeck, true);
        viewManager.CreatePlayerDeck(initialPlayerDeck);
        yield return new WaitForEndOfFrame();
        yield return viewManager.AnimateGameDeckDeal(bundle, initialGameDeck[0], minValue, maxValue);
        yield return viewManager.AnimatePlayerDeckIn();
        yield return new WaitForSeconds(0.15F);
        viewManager.PlayerDeck.Expand();
        viewManager.GameDeck.Expand();
        // Subscribing and enabling interaction only after both decks have expanded keeps the
        // player from moving cards during the deal.
        viewManager.OnPlayerCandidateOperation += OnPlayerCandidateOperation;
        viewManager.PlayerDeck.Interactable = true;
    }

    /// <summary>
    /// Tests a placement on a copy of the target deck. Example: target [2, 5, 9] with candidate 7
    /// at index 2 gives [2, 5, 7, 9], which is accepted if IsDeckOrdered treats ascending values as
    /// ordered. An index at or past the end appends the candidate.
    /// </summary>
    private void OnPlayerCandidateOperation(CardLineViewManager.CardDeckOperationWrapper operation) {
        computeDeck.Clear();
        foreach(var card in operation.targetDeck) {
            computeDeck.Add(card);
        }
        if (operation.index < computeDeck.Count) {
            computeDeck.Insert(operation.index, operation.candidate);
        } else {
            computeDeck.Add(operation.candidate);
        }
        if (cardManager.IsDeckOrdered(computeDeck)) {
            operation.Accept();
            if (OnCardAccepted != null) {
                OnCardAccepted();
            }
        } else {
            PlaySessionRemainingTries--;
            operation.Refuse();
            if (OnCardRefused != null) {
                OnCardRefused();
            }
        }
        // Winning is checked after either outcome, and it depends only on the source deck having
        // no cards left.
        if (operation.operation.transition.source.CardCount == 0) {
            PlayerHasWon = true;
        }
    }

}
}
