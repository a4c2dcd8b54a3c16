/*
 * Ordered list of levels whose positions are the progress indices CardLineGame saves; GetLevel
 * returns null for any index outside the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Game.Level {
    [CreateAssetMenu(fileName = "CardLineLevelData", menuName = "Game Content/CardLine/LevelBundle", order = 1)]
    public class LevelBundle : ScriptableObject {
        public List<Level> levels;

        public Level GetLevel(int level) {
            if(level >= 0 && levels.Count > level) {
                return levels[level];
            }
            return null;
        }
    }
}
