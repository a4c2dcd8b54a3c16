/*
 * Level asset holding a display name, an ordered list of steps and a starting heart count; GetStep
 * returns null outside the list, which ends CardLineGame's step loop.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Game.Level {
    [CreateAssetMenu(fileName = "CardLineLevel", menuName = "Game Content/CardLine/CardLineLevel", order = 1)]
    public class Level : ScriptableObject {
        public string name;
        [SerializeField] List<LevelStep> steps;
        [SerializeField] int heartCount;

        public List<LevelStep> Steps { get => steps; }
        public int HeartCount { get => heartCount; }

        public LevelStep GetStep(int step) {
            if(step >= 0 && steps.Count > step) {
                return steps[step];
            }
            return null;
        }
    }
}
