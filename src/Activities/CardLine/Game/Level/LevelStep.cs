/*
 * Settings for one level step: card source, card count, value range and timer, where a timer of
 * exactly zero makes the step untimed.
 */
using UnityEngine;
using Zenject;
using TalreLin.School.Activities.CardLine.Card.Model;

namespace TalreLin.School.Activities.CardLine.Game.Level {
    [System.Serializable]
    public class LevelStep {
        public CardBundle cardBundle;
        public bool IsTimed { get { return timer != 0; } }
        public float timer;
        public int cardCount = 5;
        [Tooltip("If unit system defined, this value is in base unit")]
        public float minValue = float.MinValue;
        [Tooltip("If unit system defined, this value is in base unit")]
        public float maxValue = float.MaxValue;
    }
}
