// Stand-in for Unity's UI: UnityEngine.Events, UnityEngine.UI (Text, Image, Button, ScrollRect, layout) and CanvasGroup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> calls = new List<Delegate>();
        protected void Add(Delegate d) => calls.Add(d);
        protected void Remove(Delegate d) => calls.Remove(d);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction d in calls.ToArray()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in calls.ToArray()) d(a); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return m_Interactable;
                }
            return m_Interactable;
        }
        /// <summary>
        /// Empty in this stub; Unity's Selectable also selects the object and plays its state
        /// transition on pointer down and up.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData e)
        {
            // Any pointer button fires onClick here; Unity's Button responds only to the left
            // button.
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        RectTransform View => viewport != null ? viewport : (RectTransform)transform;

        void Span(int a, out float viewMin, out float contentMin, out float hidden)
        {
            Rect v = View.rect, c = content.rect;
            float lo = View.InverseTransformPoint(content.TransformPoint(c.min))[a];
            float hi = View.InverseTransformPoint(content.TransformPoint(c.max))[a];
            viewMin = v.min[a];
            contentMin = lo;
            hidden = hi - lo - v.size[a];
        }
        float Get(int a)
        {
            if (content == null) return 0;
            Span(a, out float v, out float c, out float hidden);
            return hidden <= 0 ? (v > c ? 1 : 0) : (v - c) / hidden;
        }
        void Set(int a, float value)
        {
            if (content == null) return;
            Span(a, out float v, out float c, out float hidden);
            Vector3 d = Vector3.zero;
            d[a] = v - value * hidden - c;
            Move(View.TransformVector(d));
        }
        void Move(Vector3 world)
        {
            Transform p = content.parent;
            content.localPosition += p == null ? world : p.InverseTransformVector(world);
        }
        public float horizontalNormalizedPosition { get => Get(0); set => Set(0, value); }
        public float verticalNormalizedPosition { get => Get(1); set => Set(1, value); }
        public virtual void OnBeginDrag(PointerEventData e) { }
        public virtual void OnEndDrag(PointerEventData e) { }
        public virtual void OnDrag(PointerEventData e)
        {
            // Adds the raw pointer delta to the content with no clamping, elasticity or inertia,
            // and the inertia field is never read; Unity's ScrollRect, with its default elastic
            // movement, pulls the content back inside the viewport and keeps it moving after the
            // drag.
            if (content != null) Move(new Vector3(horizontal ? e.delta.x : 0, vertical ? e.delta.y : 0));
        }
    }

    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutSelfController : ILayoutController { }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] float m_MinWidth = -1, m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
        public virtual float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
        public virtual float minHeight { get => m_MinHeight; set => m_MinHeight = value; }
        public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public virtual float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
        public virtual float flexibleWidth { get => m_FlexibleWidth; set => m_FlexibleWidth = value; }
        public virtual float flexibleHeight { get => m_FlexibleHeight; set => m_FlexibleHeight = value; }
        public virtual int layoutPriority { get; set; } = 1;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform root)
        {
            List<GameObject> all = root.gameObject.Tree(false).ToList();
            IEnumerable<GameObject> up = Enumerable.Reverse(all);
            // Disabled components are called here as well; Unity's LayoutRebuilder leaves disabled
            // behaviours out.
            foreach (ILayoutElement e in up.SelectMany(g => g.GetComponents<ILayoutElement>())) e.CalculateLayoutInputHorizontal();
            foreach (ILayoutController c in all.SelectMany(g => g.GetComponents<ILayoutController>())) c.SetLayoutHorizontal();
            foreach (ILayoutElement e in up.SelectMany(g => g.GetComponents<ILayoutElement>())) e.CalculateLayoutInputVertical();
            foreach (ILayoutController c in all.SelectMany(g => g.GetComponents<ILayoutController>())) c.SetLayoutVertical();
        }
    }
}
