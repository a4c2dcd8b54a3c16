// Stand-in for Zenject: the project context and the scene contexts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>
    /// Run: a new container (its parent given by the context), each installer injected then installed
    /// in list order (mono installers, then scriptable ones), every other behaviour of the context's
    /// objects injected, then queued instances and IInitializables. This component
    /// ticks the container's ITickables each Update, ILateTickables each LateUpdate, and disposes its
    /// IDisposables when destroyed.
    /// </summary>
    public abstract class Context : MonoBehaviour
    {
        private readonly List<IInitializable> initializables = new List<IInitializable>();
        private readonly List<ITickable> tickables = new List<ITickable>();
        private readonly List<ILateTickable> lateTickables = new List<ILateTickable>();
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public IEnumerable<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();

        public IEnumerable<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new List<ScriptableObjectInstaller>();

        public DiContainer Container { get; private set; }

        internal abstract DiContainer ParentContainer { get; }

        internal abstract IEnumerable<GameObject> Roots { get; }

        public void Run()
        {
            Container = new DiContainer(ParentContainer);
            Begin();
            foreach (IInstaller installer in Installers.Cast<IInstaller>().Concat(ScriptableObjectInstallers))
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (GameObject root in Roots.ToList())
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (!(behaviour is IInstaller) && !(behaviour is Context))
                    {
                        Container.Inject(behaviour);
                    }
                }
            }
            Container.Start(initializables, tickables, lateTickables, disposables);
            foreach (IInitializable initializable in initializables)
            {
                initializable.Initialize();
            }
        }

        internal virtual void Begin()
        {
        }

        protected void Update()
        {
            foreach (ITickable tickable in tickables.ToList())
            {
                tickable.Tick();
            }
        }

        protected void LateUpdate()
        {
            foreach (ILateTickable tickable in lateTickables.ToList())
            {
                tickable.LateTick();
            }
        }

        protected virtual void OnDestroy()
        {
            for (int i = disposables.Count - 1; i >= 0; i--)
            {
                disposables[i].Dispose();
            }
            disposables.Clear();
        }
    }

    /// <summary>The app-wide context: parent of every scene context; its scope is its own object tree.</summary>
    public class ProjectContext : Context
    {
        private static ProjectContext instance;

        /// <summary>The project context that ran; null once it is destroyed.</summary>
        public static ProjectContext Instance
        {
            get { return instance == null ? null : instance; }
        }

        internal override DiContainer ParentContainer
        {
            get { return null; }
        }

        internal override IEnumerable<GameObject> Roots
        {
            get { return new[] { gameObject }; }
        }

        internal override void Begin()
        {
            instance = this;
            Container.DefaultParent = transform;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    /// <summary>A scene's context: its container's parent is the project's; its scope is every root object outside the project context.</summary>
    public class SceneContext : Context
    {
        internal override DiContainer ParentContainer
        {
            get { return ProjectContext.Instance?.Container; }
        }

        internal override IEnumerable<GameObject> Roots
        {
            get
            {
                ProjectContext project = ProjectContext.Instance;
                return SceneManager.GetActiveScene().GetRootGameObjects().Where(g => project == null || !project.transform.IsChildOf(g.transform));
            }
        }
    }
}
