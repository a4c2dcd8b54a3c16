using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School
{
    /// <summary>
    /// Reads the touches each Tick: one touch is a translation, two or more a rotate/translate/scale gesture.
    /// </summary>
    public class MultiTouchMgr
    {
        public enum TouchState { NONE, TRANSLATION, ROTATION_TRANSLATION_SCALED }

        private readonly List<string> ignoredLayers = new List<string>();

        public TouchState CurrentState { get; private set; }

        public void RegisterIgnoredLayer(params string[] layers)
        {
            ignoredLayers.AddRange(layers);
        }

        public void Tick()
        {
            CurrentState = Input.touchCount > 1 ? TouchState.ROTATION_TRANSLATION_SCALED
                : Input.touchCount == 1 ? TouchState.TRANSLATION : TouchState.NONE;
        }
    }
}
