// Stand-in for Zenject: a binding and the fluent binders that fill it.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal class Binding
    {
        public List<Type> Contracts = new List<Type>();
        public object Id;
        public Type Concrete;
        // FromInstance / FromMethod / FromResolve / factories: runs in the owning container.
        public Func<DiContainer, Type, InjectContext, object> Method;
        public bool Single;
        public bool Copy;
        public List<TypeValuePair> Args;
        public Type Into;
        public bool Made;
        public object Instance;

        // The copy a sub-container gets: same recipe, its own single instance.
        public Binding Clone()
        {
            Binding b = (Binding)MemberwiseClone();
            b.Made = false;
            b.Instance = null;
            return b;
        }
    }

    public class ConditionCopyNonLazyBinder
    {
        internal Binding binding;

        internal ConditionCopyNonLazyBinder(Binding binding)
        {
            this.binding = binding;
        }

        /// <summary>Only for injection into T or a subclass of it.</summary>
        public ConditionCopyNonLazyBinder WhenInjectedInto<T>()
        {
            binding.Into = typeof(T);
            return this;
        }

        /// <summary>Every container created later under this one gets its own copy.</summary>
        public ConditionCopyNonLazyBinder CopyIntoAllSubContainers()
        {
            binding.Copy = true;
            return this;
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConditionCopyNonLazyBinder
    {
        internal ConcreteIdBinderGeneric(Binding binding) : base(binding)
        {
        }

        public ConcreteIdBinderGeneric<TContract> WithId(object id)
        {
            binding.Id = id;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract
        {
            return To(typeof(TConcrete));
        }

        public ConcreteIdBinderGeneric<TContract> To(Type concrete)
        {
            binding.Concrete = concrete;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> ToSelf()
        {
            return To(typeof(TContract));
        }

        public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
        {
            binding.Method = (c, t, x) => instance;
            return this;
        }

        /// <summary>Resolves the concrete type (or the contract) with that id in the owning container.</summary>
        public ConcreteIdBinderGeneric<TContract> FromResolve(object id = null)
        {
            binding.Method = (c, t, x) => c.Resolve(new InjectContext(c, binding.Concrete ?? t, id, x.ObjectType, x.Optional));
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            binding.Method = (c, t, x) => method(x);
            return this;
        }

        /// <summary>One instance per container (shared by every AsSingle binding of the same concrete type there).</summary>
        public ConcreteIdBinderGeneric<TContract> AsSingle()
        {
            binding.Single = true;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsTransient()
        {
            binding.Single = false;
            return this;
        }

        /// <summary>Arguments given to the construction by type; one left unused throws.</summary>
        public ConcreteIdBinderGeneric<TContract> WithArguments(params object[] args)
        {
            binding.Args = new List<TypeValuePair>();
            foreach (object arg in args)
            {
                binding.Args.Add(new TypeValuePair(arg.GetType(), arg));
            }
            return this;
        }
    }

    public class FactoryToChoiceBinder
    {
        private readonly Binding binding;
        private readonly Type factory;

        internal FactoryToChoiceBinder(Binding binding, Type factory)
        {
            this.binding = binding;
            this.factory = factory;
        }

        /// <summary>The factory's Create builds TConcrete, which must take every Create argument.</summary>
        public ConditionCopyNonLazyBinder To<TConcrete>()
        {
            binding.Method = (c, t, x) => Activator.CreateInstance(factory, c, typeof(TConcrete));
            return new ConditionCopyNonLazyBinder(binding);
        }
    }
}
