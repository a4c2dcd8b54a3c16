using TalreLin.School.Activities.CardLine.Card.View.Deck;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Card.View {
/// <summary>
/// A card on the board. It follows the pointer while its deck is interactable and is dropped
/// through the CardDeckManager above it.
/// </summary>
public class CardView : MonoBehaviour, IDragHandler, IEndDragHandler {

    [SerializeField]
    private Text text;
    [SerializeField]
    private Model.Card card;

    public Model.Card Data {
        get { return card; }
        set { card = value; name = value.name; }
    }

    public void SetFace(bool back) {
        text.text = back ? "?" : card.name;
    }

    public void OnDrag(PointerEventData eventData) {
        if (GetComponentInParent<CardDeck>().Interactable) {
            transform.position = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (GetComponentInParent<CardDeck>().Interactable) {
            GetComponentInParent<CardDeckManager>().Drop(this, eventData.position);
        }
    }
}
}
