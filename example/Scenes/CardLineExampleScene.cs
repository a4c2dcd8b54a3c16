/*
 * Builds a three-deck card scene around a deck manager and the example manager, using the
 * card-line scene's helpers through a static import. Only Garden is made interactable. It is
 * filled with three text cards, each backed by a new card model that carries its name. The scene
 * context runs last with no installers.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Activities.CardLine.Examples;
using UnityEngine;
using UnityEngine.UI;
using static Example.CardLineScene;
using Card = TalreLin.School.Activities.CardLine.Card.Model.Card;

namespace Example
{
    // The card-line example: Cat, Dog and Cow in the Garden deck at (500, 150); drops on House (250, 450)
    // are accepted, drops on Street (750, 450) are refused.
    public static class CardLineExampleScene
    {
        public static void Build()
        {
            AppScene.StartProject();
            MakeCamera();
            GameObject root = Make("Decks");
            CardDeckManager decks = root.AddComponent<CardDeckManager>();
            root.AddComponent<CardLineExampleManager>().Set("deckManager", decks);
            CardDeck garden = Deck("Garden", root, 500, 150).Set("interactable", true);
            // House and Street are 400 wide, against the 1000-wide default Garden gets. Every deck
            // is 150 tall.
            Deck("House", root, 250, 450, 400);
            Deck("Street", root, 750, 450, 400);
            var cards = new List<CardView>();
            foreach (string name in new[] { "Cat", "Dog", "Cow" })
            {
                GameObject card = Make(name, garden.gameObject);
                // Each card is a child of the Garden object, and the same views are also listed in
                // the deck's cards field.
                cards.Add(card.AddComponent<CardView>().Set("text", card.AddComponent<Text>()).Set("card", new Card { name = name }));
            }
            garden.Set("cards", cards);
            Run(Make("Context"));
        }
    }
}
