// Stands in for the account services' teacher mode: the teacher code and the mode's state live in the "App" store, where a user sets the code.
using System;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.TeacherAccess
{
    public class TeacherMode
    {
        public delegate void TeacherModeEvent(bool active);
        public event TeacherModeEvent onTeacherModeChanged;

        private const string Key = "TeacherMode";
        private readonly IFullDataStorage storage;

        [Serializable]
        public class State
        {
            public int code;
            public bool active;
        }

        public TeacherMode(IFullDataStorage storage)
        {
            this.storage = storage;
        }

        public bool Active => storage.GetOrCreateSafe<State>(Key).active;

        /// <summary>A store with no code set (0) accepts no code.</summary>
        public bool TryToActivate(int code)
        {
            State state = storage.GetOrCreateSafe<State>(Key);
            if (state.code == 0 || code != state.code) return false;
            Set(state, true);
            return true;
        }

        public void Deactivate() => Set(storage.GetOrCreateSafe<State>(Key), false);

        private void Set(State state, bool active)
        {
            state.active = active;
            storage.Set(Key, state);
            onTeacherModeChanged?.Invoke(active);
        }
    }
}
