// Stand-in for Zenject: installers (plain, MonoBehaviour and ScriptableObject ones).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        void InstallBindings();
    }

    public abstract class InstallerBase : IInstaller
    {
        [Inject]
        private DiContainer container = null;

        protected DiContainer Container
        {
            get { return container; }
        }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        /// <summary>Builds the installer in the container (so it is injected), then installs.</summary>
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    public abstract class Installer<TParam1, TDerived> : InstallerBase where TDerived : Installer<TParam1, TDerived>
    {
        /// <summary>As Install(container), with param1 handed to the installer's construction (it must take it).</summary>
        public static void Install(DiContainer container, TParam1 param1)
        {
            ((TDerived)container.Make(typeof(TDerived), new List<TypeValuePair> { new TypeValuePair(typeof(TParam1), param1) })).InstallBindings();
        }
    }

    public abstract class MonoInstallerBase : MonoBehaviour, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual void Start()
        {
        }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException();
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public abstract class ScriptableObjectInstallerBase : ScriptableObject, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException();
        }
    }

    public class ScriptableObjectInstaller : ScriptableObjectInstallerBase
    {
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
