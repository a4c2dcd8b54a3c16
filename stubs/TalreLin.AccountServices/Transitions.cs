// Stands in for the account services' scene transitioner: keeps its scene-context loader and settings.
using System;
using TalreLin.Zenject.SceneContextHierarchy;

namespace TalreLin.AccountServices.Transitions
{
    public class SceneContextLoaderSynchronizerTransitioner
    {
        public SceneContextLoaderSynchronizerTransitioner(ISceneContextLoader sceneContextLoader, Settings settings)
        {
        }

        [Serializable]
        public class Settings
        {
        }
    }
}
