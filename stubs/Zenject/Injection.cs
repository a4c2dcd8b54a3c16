// Stand-in for Zenject: attributes, the inject context, lazy injection, factories and the lifecycle interfaces.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public abstract class InjectAttributeBase : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
    }

    public class InjectAttribute : InjectAttributeBase
    {
    }

    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    /// <summary>What is being resolved, with which id, and for which type (WhenInjectedInto looks at ObjectType).</summary>
    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public object Identifier;
        public Type ObjectType;
        public bool Optional;

        public InjectContext(DiContainer container, Type memberType, object identifier = null, Type objectType = null, bool optional = false)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
            ObjectType = objectType;
            Optional = optional;
        }
    }

    /// <summary>Resolves on the first read of Value, once.</summary>
    public class LazyInject<T>
    {
        private readonly DiContainer container;
        private readonly InjectContext context;
        private bool resolved;
        private T value;

        public LazyInject(DiContainer container, InjectContext context)
        {
            this.container = container;
            this.context = context;
        }

        public T Value
        {
            get
            {
                if (!resolved)
                {
                    value = (T)container.Resolve(context);
                    resolved = true;
                }
                return value;
            }
        }
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }

    public interface IFactory<TParam1, TValue>
    {
        TValue Create(TParam1 param1);
    }

    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    // Builds the bound type through its container, with the Create arguments.
    internal class Factory<TParam1, TParam2, TValue> : IFactory<TParam1, TValue>, IFactory<TParam1, TParam2, TValue>
    {
        private readonly DiContainer container;
        private readonly Type type;

        public Factory(DiContainer container, Type type)
        {
            this.container = container;
            this.type = type;
        }

        public TValue Create(TParam1 param1)
        {
            return (TValue)container.Make(type, new List<TypeValuePair> { new TypeValuePair(typeof(TParam1), param1) });
        }

        public TValue Create(TParam1 param1, TParam2 param2)
        {
            return (TValue)container.Make(type, new List<TypeValuePair> { new TypeValuePair(typeof(TParam1), param1), new TypeValuePair(typeof(TParam2), param2) });
        }
    }

    public interface IInstantiator
    {
        T Instantiate<T>();
        GameObject InstantiatePrefab(UnityEngine.Object prefab);
        GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent);
        T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parent);
    }

    internal class TypeValuePair
    {
        public Type Type;
        public object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }
    }
}
