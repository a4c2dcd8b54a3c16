// Stands in for VALROVIA.Entities: scriptable entities made of attached component assets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ScriptableEntityComponent : ScriptableObject
    {
    }

    public class ScriptableEntity<T> : ScriptableObject where T : ScriptableEntityComponent
    {
        [SerializeField] private List<T> components;

        public IEnumerable<TI> GetComponents<TI>() => components.OfType<TI>();
    }
}
