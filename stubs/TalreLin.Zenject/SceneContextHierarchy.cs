// Stands in for the maker's scene context hierarchy: loads a scene through the engine's scene manager and returns the loader for the next one.
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace TalreLin.Zenject.SceneContextHierarchy
{
    public enum LoadSceneRelationship
    {
        Sibling,
        Child
    }

    public interface ISceneContextLoader
    {
        UniTask<ISceneContextLoader> LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single, LoadSceneRelationship relationship = LoadSceneRelationship.Sibling);
    }

    public class SceneContextLoader : ISceneContextLoader
    {
        public UniTask<ISceneContextLoader> LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single, LoadSceneRelationship relationship = LoadSceneRelationship.Sibling)
        {
            SceneManager.LoadScene(sceneName, mode);
            return UniTask.FromResult<ISceneContextLoader>(this);
        }
    }
}
