/*
 * Plays the card-line activity through its scenes with clicks, drags and waits. Play builds the
 * level selector with some saved progress, clicks a level and waits for the deal. Drop drags one
 * hand card to a spot that keeps or breaks the line's order, PlayStep plays a whole hand, and Lose
 * spends all three tries. The static properties read the manager, hand, texts and saved level
 * index straight from scene objects, reaching the game's private storage by reflection. Fresh
 * gives each test a new persistent folder, so saved progress only comes from Play's seeding or
 * from the test's own play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VALROVIA.Persistence;
using Xunit;
using Object = UnityEngine.Object;

namespace School.Tests.CardLine
{
    public class CardLineTests
    {
        static CardLineManager Manager => GameObject.Find("Game").GetComponent<CardLineManager>();
        static CardDeck Hand => Manager.ViewManager.PlayerDeck;
        /// <summary>
        /// The game's storage field is private, so it is read by reflection from the CardLineGame
        /// component on Game.
        /// </summary>
        static IFullDataStorage Storage => (IFullDataStorage)typeof(CardLineGame)
            .GetField("dataStorage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameObject.Find("Game").GetComponent<CardLineGame>());
        /// <summary>
        /// Reads the saved level index; when nothing has been saved, a new state with index 0 is
        /// returned.
        /// </summary>
        static int Saved => Storage.GetOrCreateSafe<CardLineGame.State>(CardLineGame.StorageKey).levelIndex;
        static GameObject Find(string name) => GameObject.Find(name);
        static string Text(string name) => Find(name).GetComponent<Text>().text;
        static LevelView Level(int i) => Find("Level" + i).GetComponent<LevelView>();
        /// <summary>
        /// Cards are sorted left to right by world x, which is the order Drop works with.
        /// </summary>
        static CardView[] Cards(CardDeck deck) => deck.GetComponentsInChildren<CardView>().OrderBy(c => c.transform.position.x).ToArray();

        static void Fresh()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cardline-" + Guid.NewGuid()));
        }

        // The card-line scene with this saved progress, then the level clicked and dealt.
        static void Play(int progress, int level)
        {
            Fresh();
            CardLineScene.Build();
            // Progress is seeded only when positive, after the scene is built and before the
            // engine runs it.
            if (progress > 0) Storage.Set(CardLineGame.StorageKey, new CardLineGame.State { levelIndex = progress });
            EngineLoop.RunUntilIdle();
            EngineInput.Click(Find("Level" + level));
            EngineLoop.Wait(5);
        }

        // Drops the card where it keeps the line in order, or (fits false) where it breaks it.
        static void Drop(CardView card, bool fits = true)
        {
            CardView[] line = Cards(Manager.ViewManager.GameDeck);
            // v is the card's value; first and last are the x positions of the leftmost and
            // rightmost cards in the line.
            float v = card.Data.value, first = line[0].transform.position.x, last = line[^1].transform.position.x;
            // i counts the line cards smaller than v, which is the slot where the card belongs.
            int i = line.Count(c => c.Data.value < v);
            // A fitting card goes 50 left of the first card when it is the smallest, otherwise 50
            // right of card i-1. For example, with line values 2, 5, 9 and v = 6, i is 2 and the
            // drop lands 50 right of the 5. A breaking card goes right of the last card when v is
            // below the largest value, otherwise left of the first.
            float x = fits ? (i == 0 ? first - 50 : line[i - 1].transform.position.x + 50) : (v < line[^1].Data.value ? last + 50 : first - 50);
            EngineInput.Drag(card.gameObject, new Vector2(x, 400));
        }

        static void PlayStep()
        {
            // Every hand card is dropped into place, then a 7-second wait lets the step finish.
            foreach (CardView card in Cards(Hand)) Drop(card);
            EngineLoop.Wait(7);
        }

        static void Lose()
        {
            // The leftmost hand card is dropped out of order three times, one drop per try.
            for (int i = 0; i < 3; i++) Drop(Cards(Hand)[0], false);
            EngineLoop.Wait(4);
        }

        [Fact]
        public void Session_AcceptsDropsInOrder_RefusesOthersAtATry_IsWonWithTheHandEmpty()
        {
            Play(0, 1);
            CardView[] hand = Cards(Hand);
            Assert.Equal(3, hand.Length);
            // The wrong drop leaves the card in the hand and costs one try, shown as one empty
            // heart.
            Drop(hand[0], false);
            Assert.Equal(3, Hand.CardCount);
            Assert.Equal(2, Manager.PlaySessionRemainingTries);
            Assert.Equal("♥♥♡", Text("Hearts"));
            foreach (CardView card in hand) Drop(card);
            // After the three good drops the line holds the starting card plus three more, in
            // ascending order.
            float[] line = Manager.ViewManager.GameDeck.Cards.Select(c => c.value).ToArray();
            Assert.Equal(4, line.Length);
            Assert.Equal(line.OrderBy(v => v), line);
            Assert.True(Manager.PlayerHasWon);
            EngineLoop.Wait(7);
            // After the win and a 7-second wait, the second step of level 1 is shown.
            Assert.Equal("Level 1\t\tStep 2 / 2", Text("Step"));
        }

        [Fact]
        public void Selector_UnlocksUpToTheSavedLevel_AndLockedLevelsIgnoreClicks()
        {
            // Saved progress 1 marks level 1 complete and unlocks level 2. Level 3 stays locked,
            // so the click opens no session and the step text stays empty.
            Play(1, 3);
            Assert.True(Level(1).GetComplete());
            Assert.False(Level(2).GetLocked());
            Assert.True(Level(3).GetLocked());
            Assert.Equal(1, Find("Pages").GetComponent<HorizontalScrollSnap>().CurrentPage);
            Assert.False(Manager.PlaySession);
            Assert.Equal("", Text("Step"));
        }

        [Fact]
        public void Level_PlayedToItsEnd_SavesAndUnlocksTheNext_AcrossARestart()
        {
            Play(0, 1);
            Assert.Equal("♥♥♥", Text("Hearts"));
            PlayStep();
            Assert.Equal(20, Find("Feedback").GetComponent<ParticleSystem>().particleCount);
            PlayStep();
            // Finishing both steps of level 1 saves progress 1.
            Assert.Equal(1, Saved);
            Assert.True(Level(1).GetComplete());
            Assert.False(Level(2).GetLocked());
            // The reset keeps the persistent path set by Fresh, so the rebuilt scene reads the
            // same saved file.
            EngineLoop.Reset();
            CardLineScene.Build();
            EngineLoop.RunUntilIdle();
            Assert.False(Level(2).GetLocked());
            Assert.True(Level(3).GetLocked());
        }

        [Fact]
        public void LostStep_ShowsThePopUp_ItsButtonReplaysFromStepZero_WithTheHandlersOnce()
        {
            Play(0, 1);
            PlayStep();
            Lose();
            Assert.NotNull(Find("Popup"));
            Assert.Equal("♡♡♡", Text("Hearts"));
            EngineInput.Click(Find("Replay"));
            EngineLoop.Wait(6);
            Assert.Null(Find("Popup"));
            Assert.Equal("Level 1\t\tStep 1 / 2", Text("Step"));
            Assert.Equal("♥♥♥", Text("Hearts"));
            Assert.Equal(3, Hand.CardCount);
            // OnCardRefused is private and read by reflection; one handler after the replay means
            // the replay did not subscribe a second time.
            var refused = (Delegate)typeof(CardLineManager).GetField("OnCardRefused", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager);
            Assert.Single(refused.GetInvocationList());
        }

        [Fact]
        public void Back_SavesStopsTheSessionAndShowsTheSelector()
        {
            Play(0, 1);
            EngineInput.Click(Find("Back"));
            EngineLoop.Wait(2);
            Assert.False(Manager.PlaySession);
            // Back empties both the hand and the line.
            Assert.Equal(0, Hand.CardCount + Manager.ViewManager.GameDeck.CardCount);
            Assert.NotNull(Find("Viewer"));
            Assert.Null(Find("Back"));
            // Back also writes profile.json under the persistent data folder.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "data", "profile.json")));
        }

        [Fact]
        public void Example_AcceptsDropsOnHouseOnly_AndCelebrates2sAfterTheOtherDecksEmpty()
        {
            Fresh();
            CardLineExampleScene.Build();
            EngineLoop.RunUntilIdle();
            CardDeck house = Find("House").GetComponent<CardDeck>();
            // Dropping Dog at this point leaves Garden's three cards in place; the three drops at
            // x 250 then land on House.
            EngineInput.Drag(Find("Dog"), new Vector2(750, 450));
            Assert.Equal(3, Find("Garden").GetComponent<CardDeck>().CardCount);
            foreach (string name in new[] { "Cat", "Dog", "Cow" }) EngineInput.Drag(Find(name), new Vector2(250, 450));
            Assert.Equal(3, house.CardCount);
            // At 1.8 seconds the house is still at scale 1; by 2.2 seconds it has grown.
            EngineLoop.Wait(1.8f);
            Assert.Equal(1f, house.transform.localScale.x);
            EngineLoop.Wait(0.4f);
            Assert.True(house.transform.localScale.x > 1f);
        }

        [Fact]
        public void CardManager_DrawsDistinctCardsInRange_AndOrderIsAscendingValues()
        {
            Fresh();
            var manager = new CardManager();
            manager.SetCardBundle(ScriptableObject.CreateInstance<CardBundle>()
                .Set("cards", Enumerable.Range(1, 10).Select(i => new Card { value = i }).ToList()));
            // Four distinct cards drawn from values 3 to 6 must be exactly 3, 4, 5 and 6. After
            // that no card in range is left, and GetRandomCard returns null.
            List<Card> deck = manager.GetRandomDeck(4, new List<Card>(), 3, 6);
            Assert.Equal(new float[] { 3, 4, 5, 6 }, deck.Select(c => c.value).OrderBy(v => v));
            Assert.Null(manager.GetRandomCard(deck, 3, 6));
            // IsDeckOrdered accepts rising values and rejects a sequence where a value drops.
            Assert.True(manager.IsDeckOrdered(new[] { 2f, 5, 7, 9 }.Select(v => new Card { value = v }).ToList()));
            Assert.False(manager.IsDeckOrdered(new[] { 2f, 5, 1, 9 }.Select(v => new Card { value = v }).ToList()));
        }

        [Fact]
        public void TimedStep_RunningOut_IsLost_WithTheHeartsEmptied()
        {
            // Progress 2 lets level 3 open, and it is timed: there is no loss at 295 seconds, but
            // by 305 the popup is shown and all hearts are empty.
            Play(2, 3);
            Assert.NotNull(Find("Timer"));
            EngineLoop.Wait(295);
            Assert.Null(Find("Popup"));
            EngineLoop.Wait(10);
            Assert.NotNull(Find("Popup"));
            Assert.Equal("♡♡♡", Text("Hearts"));
        }

        [Fact]
        public void ReplayOfAnEarlierLevel_LossRestartsThatLevel_AndFinishingKeepsTheProgress()
        {
            // Level 1 is replayed with saved progress 3. The loss restarts level 1 at step 1, and
            // finishing it leaves the saved index at 3 rather than lowering it.
            Play(3, 1);
            Lose();
            EngineInput.Click(Find("Replay"));
            EngineLoop.Wait(6);
            Assert.Equal("Level 1\t\tStep 1 / 2", Text("Step"));
            PlayStep();
            PlayStep();
            Assert.Equal(3, Saved);
        }
    }
}
