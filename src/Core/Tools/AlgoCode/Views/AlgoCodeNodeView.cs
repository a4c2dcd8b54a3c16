/*
 * Abstract base for all code node views. It stores a serialized id and token, exposes the
 * RectTransform and the nearest enclosing node view, and lists the typed children found in a given
 * container.
 */
using System.Collections.Generic;
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public abstract class AlgoCodeNodeView : View, IAlgoCodeNodeView
    {
        [SerializeField] [Header("AlgoNode")] private int id;
        [SerializeField] private string token;

        public RectTransform RectTransform => transform as RectTransform;

        /// <summary>
        /// GetComponentInParent starts at the parent transform, so this view is skipped and the
        /// closest enclosing node view is returned; the result is null at the hierarchy root.
        /// </summary>
        public IAlgoCodeNodeView Parent => transform.parent ? transform.parent.GetComponentInParent<AlgoCodeNodeView>() : null;

        public virtual string Token
        {
            get { return token; }
            set { token = value; }
        }

        /// <summary>
        /// Visits only the direct children, lazily, and skips any child without a T component.
        /// </summary>
        protected IEnumerable<T> GetChildren<T>(RectTransform container) where T : IAlgoCodeNodeView
        {
            foreach (Transform transform in container)
            {
                T component = transform.GetComponent<T>();
                if (component != null)
                {
                    yield return component;
                }
            }
        }
    }
}
