/*
 * Demo handler that accepts any card moved onto a deck named "House" and refuses every other
 * target. Once no other deck holds cards, it plays the House deck's success animation after two
 * seconds.
 */
using System.Collections;
using System.Linq;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Examples {
public class CardLineExampleManager : MonoBehaviour {

    [SerializeField]
    private CardDeckManager deckManager;

    public void Start() {
        deckManager.onCandidateOperation += OnCandidateOperation;
	}

    private void OnCandidateOperation(CardDeckOperation operation) {
        if (operation.transition.target.name == "House") {
            operation.Accept();
            if (deckManager.Decks.Where(d => d.name != "House" && d.CardCount > 0).Count() == 0) {
                // The animation enumerator is created here but only advances after Delay's wait
                // ends.
                StartCoroutine(Delay(2F, operation.transition.target.AnimateSuccess()));
            }
        } else {
            operation.Refuse();
        }
    }

    private IEnumerator Delay(float delay, IEnumerator routine) {
        yield return new WaitForSeconds(delay);
        yield return routine;
    }

}
}
