using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Model {
/// <summary>
/// A themed set of cards that CardManager draws from.
/// </summary>
public class CardBundle : ScriptableObject {
    [SerializeField]
    private Sprite icon;
    [SerializeField]
    private List<Card> cards;
    public Sprite Icon { get { return icon; } }
    public List<Card> Cards { get { return cards; } }
}
}
