// Stands in for the maker's view base class (valrovia.ViewSystem.View): a view shows or hides its object.
using System.Collections;
using UnityEngine;

namespace valrovia.ViewSystem
{
    public class View : MonoBehaviour
    {
        public virtual void Start() { }

        /// <summary>Shows or hides at once; subclasses wrap their own animation around it.</summary>
        public virtual IEnumerator SetVisibleAnimation(bool visible)
        {
            gameObject.SetActive(visible);
            yield break;
        }

        public IEnumerator SetVisibleAsync(bool visible)
        {
            yield return SetVisibleAnimation(visible);
        }
    }
}
