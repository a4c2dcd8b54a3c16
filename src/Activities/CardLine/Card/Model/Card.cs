using System;

namespace TalreLin.School.Activities.CardLine.Card.Model {
/// <summary>
/// One card: the name shown on its face and the value the line is ordered by.
/// </summary>
[Serializable]
public class Card {
    public string name;
    public float value;
}
}
