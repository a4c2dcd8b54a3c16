/*
 * Binds the hub's services into the scene container: the serialized config, presets and hub
 * manager as instances, the managers as shared singletons, and the curriculum as a single loaded
 * object.
 */
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Products;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Hub
{
    public class HubInstaller : MonoInstaller
    {
        [SerializeField] private HubConfig config;
        [SerializeField] private HubPresset presets;
        [SerializeField] private HubManager hubManager;

        public override void InstallBindings()
        {
            Container.BindInstance(config);
            Container.BindInstance(presets);
            Container.Bind<StatusManager>().AsSingle();
            Container.Bind<SessionCodeManager>().AsSingle();
            // Curriculum.Load runs here, while the bindings install, and every ICurriculum
            // consumer gets that one object.
            Container.Bind<ICurriculum>().FromInstance(Curriculum.Load());
            Container.Bind<ProgressionStatusManager>().AsSingle();
            Container.Bind<ActivityViewManager>().AsSingle();
            Container.BindInstance(hubManager);
            Container.Bind<IProductResourceLoader>().To<ProductResourceLoader>().AsSingle();
            // FromResolve hands out whatever SceneContextLoader the container resolves, instead of
            // creating a new one for this interface.
            Container.Bind<ISceneContextLoader>().To<SceneContextLoader>().FromResolve();
        }
    }
}
