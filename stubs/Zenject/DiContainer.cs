// Stand-in for Zenject: the container (bindings, resolution, construction and member injection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Resolution looks in this container, then its parents; the nearest container with a match wins.
    /// There, bindings whose WhenInjectedInto matches come before plain ones; two left is an error
    /// unless a List is injected (then all of them). The container binds itself as DiContainer and IInstantiator.
    /// </summary>
    public class DiContainer : IInstantiator
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const BindingFlags Unwrapped = BindingFlags.DoNotWrapExceptions;
        private readonly DiContainer parent;
        private readonly List<Binding> bindings = new List<Binding>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        private readonly List<object> queued = new List<object>();
        private Transform defaultParent;
        private bool hasDefaultParent;

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            this.parent = parent;
            if (parent != null)
            {
                bindings.AddRange(parent.bindings.Where(b => b.Copy).Select(b => b.Clone()));
            }
            Add(new Binding { Method = (c, t, x) => this }, typeof(DiContainer), typeof(IInstantiator));
        }

        /// <summary>Where prefabs go when no parent is given; inherited from the parent container unless set.</summary>
        public Transform DefaultParent
        {
            get { return hasDefaultParent || parent == null ? defaultParent : parent.DefaultParent; }
            set
            {
                defaultParent = value;
                hasDefaultParent = true;
            }
        }

        private Binding Add(Binding binding, params Type[] contracts)
        {
            binding.Contracts.AddRange(contracts);
            bindings.Add(binding);
            return binding;
        }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(Add(new Binding(), typeof(TContract)));
        }

        public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        public ConcreteIdBinderGeneric<T> BindInterfacesTo<T>()
        {
            return new ConcreteIdBinderGeneric<T>(Add(new Binding { Concrete = typeof(T) }, typeof(T).GetInterfaces()));
        }

        public ConcreteIdBinderGeneric<T> BindInterfacesAndSelfTo<T>()
        {
            return new ConcreteIdBinderGeneric<T>(Add(new Binding { Concrete = typeof(T) }, typeof(T).GetInterfaces().Append(typeof(T)).ToArray()));
        }

        public FactoryToChoiceBinder BindIFactory<TParam1, TValue>()
        {
            return new FactoryToChoiceBinder(Add(new Binding(), typeof(IFactory<TParam1, TValue>)), typeof(Factory<TParam1, object, TValue>));
        }

        public FactoryToChoiceBinder BindIFactory<TParam1, TParam2, TValue>()
        {
            return new FactoryToChoiceBinder(Add(new Binding(), typeof(IFactory<TParam1, TParam2, TValue>)), typeof(Factory<TParam1, TParam2, TValue>));
        }

        /// <summary>A plain binding (no id, no condition) here or in a parent.</summary>
        public bool HasBinding<TContract>()
        {
            for (DiContainer c = this; c != null; c = c.parent)
            {
                if (c.bindings.Any(b => b.Id == null && b.Into == null && b.Contracts.Contains(typeof(TContract))))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Injected on its first resolve, or when the context starts.</summary>
        public void QueueForInject(object instance)
        {
            queued.Add(instance);
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(new InjectContext(this, typeof(TContract)));
        }

        public object Resolve(InjectContext context)
        {
            object value;
            if (!TryResolve(context, out value) && !context.Optional)
            {
                throw new ZenjectException("Unable to resolve '" + context.MemberType + "' with id '" + context.Identifier + "' while building object with type '" + context.ObjectType + "'");
            }
            return value;
        }

        private bool TryResolve(InjectContext context, out object value)
        {
            Type type = context.MemberType;
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            Type item = list ? type.GetGenericArguments()[0] : type;
            // In this stub a List takes its items from the nearest container that has a match, and
            // there only from the WhenInjectedInto bindings when any of them fit. Zenject fills a
            // List with every binding of this container and its parents whose condition passes,
            // plain bindings included.
            for (DiContainer c = this; c != null; c = c.parent)
            {
                List<Binding> found = c.bindings.Where(b => Equals(b.Id, context.Identifier) && b.Contracts.Contains(item)).ToList();
                List<Binding> matches = found.Where(b => b.Into != null && context.ObjectType != null && b.Into.IsAssignableFrom(context.ObjectType)).ToList();
                if (matches.Count == 0)
                {
                    matches = found.Where(b => b.Into == null).ToList();
                }
                if (matches.Count == 0)
                {
                    continue;
                }
                if (list)
                {
                    var all = (System.Collections.IList)Activator.CreateInstance(type);
                    foreach (Binding b in matches)
                    {
                        all.Add(c.Build(b, item, context));
                    }
                    value = all;
                    return true;
                }
                if (matches.Count > 1)
                {
                    throw new ZenjectException("Found multiple matches when only one was expected for type '" + item + "' while building object with type '" + context.ObjectType + "'");
                }
                value = c.Build(matches[0], item, context);
                return true;
            }
            if (list)
            {
                value = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(LazyInject<>))
            {
                value = Activator.CreateInstance(type, this, new InjectContext(this, type.GetGenericArguments()[0], context.Identifier, context.ObjectType, context.Optional));
                return true;
            }
            value = null;
            return false;
        }

        private object Build(Binding b, Type contract, InjectContext context)
        {
            object value;
            if (b.Method != null)
            {
                if (b.Single && b.Made)
                {
                    return b.Instance;
                }
                value = b.Method(this, contract, context);
                if (b.Single)
                {
                    b.Instance = value;
                    b.Made = true;
                }
            }
            else if (!b.Single)
            {
                value = Make(b.Concrete ?? contract, b.Args);
            }
            else if (!singles.TryGetValue(b.Concrete ?? contract, out value))
            {
                value = singles[b.Concrete ?? contract] = Make(b.Concrete ?? contract, b.Args);
            }
            if (value != null && queued.Remove(value))
            {
                Inject(value);
            }
            return value;
        }

        // Extra arguments are matched by type, before the container is asked; one left unused throws.
        private object Value(Type type, InjectAttributeBase attribute, bool optional, Type into, List<TypeValuePair> args, out bool found)
        {
            TypeValuePair arg = args.FirstOrDefault(a => type.IsAssignableFrom(a.Type));
            found = args.Remove(arg);
            if (found)
            {
                return arg.Value;
            }
            var context = new InjectContext(this, type, attribute?.Id, into, optional);
            object value;
            found = TryResolve(context, out value);
            return found ? value : Resolve(context);
        }

        private object[] Parameters(MethodBase method, Type into, List<TypeValuePair> args)
        {
            return method.GetParameters().Select(p =>
            {
                InjectAttributeBase attribute = p.GetCustomAttribute<InjectAttributeBase>();
                bool found;
                object value = Value(p.ParameterType, attribute, p.HasDefaultValue || attribute != null && attribute.Optional, into, args, out found);
                return found || !p.HasDefaultValue ? value : p.DefaultValue;
            }).ToArray();
        }

        /// <summary>Builds with the [Inject] constructor or the one with the most parameters, then injects its members.</summary>
        internal object Make(Type type, List<TypeValuePair> extraArgs)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            if (constructors.Length == 0)
            {
                constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            }
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase)))
                ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (type.IsAbstract || constructor == null)
            {
                throw new ZenjectException("Unable to construct '" + type + "'");
            }
            var args = new List<TypeValuePair>(extraArgs ?? new List<TypeValuePair>());
            // A constructor's exception reaches the caller as it was thrown, because the call asks
            // for no wrapping; Zenject catches such an exception and throws a ZenjectException
            // saying that the type could not be instantiated.
            object instance = constructor.Invoke(Unwrapped, null, Parameters(constructor, type, args), null);
            InjectMembers(instance, args);
            if (args.Count > 0)
            {
                throw new ZenjectException("Unused arguments (" + string.Join(", ", args.Select(a => a.Type.Name)) + ") when building '" + type + "'");
            }
            return instance;
        }

        public void Inject(object injectable)
        {
            InjectMembers(injectable, new List<TypeValuePair>());
        }

        /// <summary>[Inject] fields and properties (an optional one keeps its value when nothing matches), then [Inject] methods, base class first.</summary>
        private void InjectMembers(object instance, List<TypeValuePair> args)
        {
            Type into = instance.GetType();
            var types = new List<Type>();
            for (Type t = into; t != null && t != typeof(object); t = t.BaseType)
            {
                types.Insert(0, t);
            }
            foreach (Type t in types)
            {
                foreach (MemberInfo member in t.GetFields(Members).Cast<MemberInfo>().Concat(t.GetProperties(Members)))
                {
                    InjectAttributeBase attribute = member.GetCustomAttribute<InjectAttributeBase>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    var field = member as FieldInfo;
                    var property = member as PropertyInfo;
                    bool found;
                    object value = Value(field != null ? field.FieldType : property.PropertyType, attribute, attribute.Optional, into, args, out found);
                    if (!found)
                    {
                        continue;
                    }
                    if (field != null)
                    {
                        field.SetValue(instance, value);
                    }
                    else
                    {
                        property.SetValue(instance, value, Unwrapped, null, null, null);
                    }
                }
            }
            foreach (Type t in types)
            {
                foreach (MethodInfo method in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttributeBase))))
                {
                    method.Invoke(instance, Unwrapped, null, Parameters(method, into, args), null);
                }
            }
        }

        public T Instantiate<T>()
        {
            return (T)Make(typeof(T), null);
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            return InstantiatePrefab(prefab, DefaultParent);
        }

        /// <summary>Clones the prefab's object inactive, injects every behaviour of the clone's tree, then restores its active state.</summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent)
        {
            GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool active = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try
            {
                clone = UnityEngine.Object.Instantiate(source, parent);
            }
            finally
            {
                source.SetActive(active);
            }
            InjectGameObject(clone);
            clone.SetActive(active);
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parent)
        {
            return InstantiatePrefab(prefab, parent).GetComponent<T>();
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }

        /// <summary>Context start: queued instances injected, then this container's lifecycle objects.</summary>
        internal void Start(List<IInitializable> initializables, List<ITickable> tickables, List<ILateTickable> lateTickables, List<IDisposable> disposables)
        {
            foreach (object instance in queued.ToList())
            {
                queued.Remove(instance);
                Inject(instance);
            }
            initializables.AddRange(Local<IInitializable>());
            tickables.AddRange(Local<ITickable>());
            lateTickables.AddRange(Local<ILateTickable>());
            disposables.AddRange(Local<IDisposable>());
        }

        private IEnumerable<T> Local<T>()
        {
            return bindings.Where(b => b.Into == null && b.Id == null && b.Contracts.Contains(typeof(T))).ToList()
                .Select(b => (T)Build(b, typeof(T), new InjectContext(this, typeof(T)))).Where(o => o != null).Distinct().ToList();
        }
    }
}
