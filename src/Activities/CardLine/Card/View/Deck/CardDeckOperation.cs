namespace TalreLin.School.Activities.CardLine.Card.View.Deck {
/// <summary>
/// A card dropped from one deck onto another, waiting to be accepted or refused.
/// </summary>
public class CardDeckOperation {

    public class Transition {
        public CardDeck source;
        public CardDeck target;
    }

    public readonly Transition transition;
    public readonly CardView card;
    public readonly int index;

    public CardDeckOperation(CardView card, CardDeck source, CardDeck target, int index) {
        transition = new Transition { source = source, target = target };
        this.card = card;
        this.index = index;
    }

    public void Accept() {
        transition.source.Remove(card);
        transition.target.Insert(card, index);
    }

    public void Refuse() {
        transition.source.Layout();
    }
}
}
