/*
 * Runs a drag-and-drop canvas of stickers. It keeps the Element children under elementContainer
 * and treats any nested Containers among them as sub-containers. It re-raises their element events
 * upward, so a listener on the top container hears drags from any depth. While an element is
 * dragged, OnElementMove searches from Root down for the deepest container under it, previews that
 * container's scale and fires roll-in and roll-out. OnElementMoveEnd then calls Add on that
 * container, which detaches the element from its old container first. Each nesting level's scale
 * is its parent's scale times subContainerScaleFactor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.Entities.Attributes;
using TalreLin.School.Stickers.Views.Movable;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace TalreLin.School.Stickers.Views.Desktop
{
    public class Container : MonoBehaviour, IPointerClickHandler
    {
        [Header("Dependencies")]
        [SerializeField] private Movable.Movable movable = null;
        [SerializeField] private UnityEngine.UI.Image background = null;
        [SerializeField] private Transform elementContainer = null;
        [SerializeField] private CanvasGroup canvasGroup = null;
        [SerializeField] private Camera camera = null;
        /// <summary>
        /// Top container of the tree, set by Add and cleared by Remove. When it is null, the drop
        /// search runs over this container's own transform siblings instead (see
        /// GetDeepestIntersectingContainer).
        /// </summary>
        [SerializeField, ReadOnlyInInspector] private Container root = null;
        [SerializeField, ReadOnlyInInspector] private Container parent = null;
        /// <summary>
        /// Every Element tracked under elementContainer, sub-containers included. Add and Remove
        /// keep it free of duplicates and pair each entry with its event subscriptions.
        /// </summary>
        [SerializeField, ReadOnlyInInspector] private List<Element> elements = null;
        [SerializeField, ReadOnlyInInspector] private List<Container> subContainers = null;
        /// <summary>
        /// Optional rect used instead of this object's RectTransform, both for the hit test in
        /// Contains and for the width fraction in GetWidth.
        /// </summary>
        [SerializeField] private RectTransform widthProvider = null;
        /// <summary>
        /// When true, dragged elements are never handed to another container; OnElementMoveEnd only
        /// restores their scale.
        /// </summary>
        [SerializeField] private bool preventElementRemove = false;
        /// <summary>
        /// When true, elements that are themselves Containers get no hover tracking and are never
        /// re-added on drop.
        /// </summary>
        [SerializeField] private bool preventRecursiveSubContainers = false;

        /// <summary>
        /// Exact clickCount that counts as a tap: with 2, a double click fires onTap but a triple
        /// click does not.
        /// </summary>
        [Header("Parameters")][SerializeField] private int tapClickCount = 2;
        [SerializeField] private float elementScale = 1f;
        /// <summary>
        /// Scale multiplier per nesting level. With elementScale 1 and factor 0.5, stickers in a
        /// sub-container get 0.5 and those one level deeper get 0.25.
        /// </summary>
        [SerializeField, FormerlySerializedAs("subDesktopElementScaleFactor")] private float subContainerScaleFactor = 0.5f;
        [SerializeField] private bool setUpElementsAtStart = true;

        /// <summary>
        /// Container the dragged element was last over. It is reset to this at drag start, so
        /// roll-in and roll-out fire only when the hovered container changes.
        /// </summary>
        private Container lastHit;
        private List<Container> neighbourContainers = new List<Container>();

        /// <summary>
        /// Last scale pushed to the elements. It starts at 0, so the first Update applies any
        /// nonzero elementScale.
        /// </summary>
        private float elementScaleOld;

        public delegate void ContainerEvent(Container container);
        /// <summary>
        /// These are public delegate fields, not events, like onMoveBegin through onMoveEnd below,
        /// so outside code can replace or invoke them as well as subscribe.
        /// </summary>
        public ContainerEvent onTap;

        public delegate void ContainerPositionEvent(Container container, Vector3 position);
        public ContainerPositionEvent onMoveBegin;
        public ContainerPositionEvent onMove;
        public ContainerPositionEvent onDragEnd;
        public ContainerPositionEvent onMoveEnd;

        public delegate void ContainerElementPositionEvent(Container container, Element element, Vector3 position);
        /// <summary>
        /// Raised for this container's own elements and re-raised for sub-container elements; the
        /// container argument names where the element lives.
        /// </summary>
        public event ContainerElementPositionEvent onElementMoveBegin;
        public event ContainerElementPositionEvent onElementMove;
        public event ContainerElementPositionEvent onElementMoveEnd;
        /// <summary>
        /// Raised from OnElementMove while a drag enters or leaves a container.
        /// </summary>
        public event ContainerElementPositionEvent onElementRollIn;
        public event ContainerElementPositionEvent onElementRollOut;

        public delegate void ContainerElementEvent(Container container, Element element);
        public event ContainerElementEvent onElementAdded;
        public event ContainerElementEvent onElementRemoved;
        
        public Movable.Movable Movable => movable;

        public IEnumerable<Element> Elements => elements;

        public IEnumerable<Container> SubContainers => subContainers;

        public Camera Camera
        {
            // Falls back to Camera.main and caches it, so a serialized camera is optional.
            get
            {
                if (camera == null)
                {
                    camera = Camera.main;
                }
                return camera;
            }
            set
            {
                camera = value;
            }
        }

        public Container Parent
        {
            get { return parent; }
            protected set { parent = value; }
        }

        public RectTransform WidthProvider
        {
            get { return widthProvider; }
            set { widthProvider = value; }
        }

        public Container Root
        {
            get { return root; }
            // Pushes the new root down the subtree. Clearing it makes this container the root of
            // its own sub-containers, which is how Remove detaches a branch.
            set
            {
                if(root != value)
                {
                    root = value;
                    subContainers.ForEach(sc => sc.Root = root ? root : this);
                }
            }
        }
        
        public void Start()
        {
            if(setUpElementsAtStart)
            {
                SetUpElements();
            }
            SetUpMovable();
        }

        public void Update()
        {
            UpdateElementScale();
        }

        private void UpdateElementScale()
        {
            // Catches changes to elementScale made without SetElementScale, such as in the
            // Inspector, once per frame.
            if(elementScale != elementScaleOld)
            {
                SetElementScale(elementScale);
            }
        }

        public float GetElementScale()
        {
            return elementScale;
        }
        
        /// <summary>
        /// Recurses through the tree: each nested container gets this scale times
        /// subContainerScaleFactor and applies it to its own elements.
        /// </summary>
        public void SetElementScale(float elementScale)
        {
            this.elementScale = elementScale;
            foreach(Element element in elements)
            {
                // Nested canvases pass the scale on to their stickers, as in Add. Every other
                // element here needs a MovableScaler; without one GetComponent returns null and
                // this throws.
                Container container = element.GetComponent<Container>();
                if(container)
                {
                    container.SetElementScale(elementScale * subContainerScaleFactor);
                }
                else
                {
                    element.GetComponent<MovableScaler>().SetNativeScale(elementScale, true);
                }
            }
            // Recorded last, so UpdateElementScale sees no change and does not reapply on the next
            // frame.
            elementScaleOld = elementScale;
        }

        /// <summary>
        /// Converts the orthographic camera's visible world width (orthographicSize * 2 * aspect)
        /// into this container's share of it. Example: orthographicSize 5 and aspect 16:9 give
        /// about 17.78 units. A width provider 960 wide on a 1920-wide root canvas gives p = 0.5,
        /// so the result is about 8.89 units. Without a width provider the full camera width is
        /// returned.
        /// </summary>
        public float GetWidth()
        {
            if(widthProvider)
            {
                RectTransform c = widthProvider ? widthProvider : transform as RectTransform;
                // The root transform must be a RectTransform; otherwise the cast yields null and
                // this throws.
                float p = c.rect.width / (c.root as RectTransform).rect.width;
                return Camera.orthographicSize * 2.0f * Camera.aspect * p;
            }

            return Camera.orthographicSize * 2.0f * Camera.aspect;
        }

        public int GetRootContainerIndex()
        {
            // A container with no root reports its own place among its siblings. Nested ones
            // report their root's place, so every container in one tree shares an index.
            if(!root)
            {
                return transform.GetSiblingIndex();
            }
            else
            {
                return root.transform.GetSiblingIndex();
            }
        }

        public void SetBackgroundImage(Sprite sprite)
        {
            // Reset to white so the sprite is shown untinted.
            background.color = Color.white;
            background.sprite = sprite;
        }
        
        public Sprite GetBackgroundImage()
        {
            // Without a sprite, the first child of the background's parent serves as the fallback
            // image, and it must carry an Image component.
            if(background.sprite != null)
            {
                return background.sprite;
            }
            return background.transform.parent.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;
        }

        public Color GetBackgroundColor()
        {
            // Same fallback as GetBackgroundImage: the background's own color counts only when it
            // has a sprite.
            if(background.sprite != null)
            {
                return background.color;
            }
            return background.transform.parent.GetChild(0).GetComponent<UnityEngine.UI.Image>().color;
        }
        
        public void SetLeftRightMargin(float left, float right)
        {
            RectTransform backgroundTransform = background.GetComponent<RectTransform>();
            // Insets the background from its anchors. offsetMin.x is the left gap and offsetMax.x
            // is the negated right gap; the vertical offsets stay unchanged.
            backgroundTransform.offsetMin = new Vector2(left, backgroundTransform.offsetMin.y);
            backgroundTransform.offsetMax = new Vector2(-right, backgroundTransform.offsetMax.y);
        }

        public void SetPreventElementRemove(bool preventElementRemove)
        {
            this.preventElementRemove = preventElementRemove;
        }

        /// <summary>
        /// Wraps any transform as a sticker by adding an Element when one is missing. Because
        /// Element requires Movable, Unity adds that component too.
        /// </summary>
        public void Add(Transform transform, bool worldPositionStays = true, bool applyScale = true)
        {
            Element element = transform.GetComponent<Element>();

            if(!element) {
                element = transform.gameObject.AddComponent<Element>();
            }
            
            Add(element, worldPositionStays, applyScale);
        }

        /// <summary>
        /// Repeating the call for an element already held here is harmless. The lists and
        /// subscriptions are guarded by Contains checks, so a second Add only reparents, rescales
        /// and resets Parent.
        /// </summary>
        public void Add(Element element, bool worldPositionStays = true, bool applyScale = true)
        {
            // The element must leave its old container before it is reparented. Remove only acts
            // while the transform is still under that container's elementContainer, so the reverse
            // order would leave the old lists and handlers in place.
            if(element.Parent)
            {
                if(element.Parent != this)
                {
                    element.Parent.Remove(element);
                }
            }

            if(element.transform.parent != elementContainer)
            {
                // worldPositionStays keeps the element where it was dropped, instead of moving it
                // to the same local position inside the new container.
                element.transform.SetParent(elementContainer, worldPositionStays);
            }

            Container container = element.GetComponent<Container>();
            // A nested container becomes a sub-container. It takes this tree's root and the
            // reduced scale, and it forwards its element events here so they keep bubbling up.
            if(container && !subContainers.Contains(container))
            {
                container.Parent = this;
                container.Root = root ? root : this;
                container.SetElementScale(elementScale * subContainerScaleFactor);
                container.onElementMoveBegin += OnElementMoveBegin;
                container.onElementMove += OnElementMove;
                container.onElementMoveEnd += OnElementMoveEnd;
                container.onElementAdded += OnElementAdded;
                container.onElementRemoved += OnElementRemoved;
                subContainers.Add(container);
            }

            if(!elements.Contains(element))
            {
                elements.Add(element);
                element.onTap += OnElementTap;
                element.onMoveBegin += OnElementMoveBegin;
                element.onMove += OnElementMove;
                element.onMoveEnd += OnElementMoveEnd;

                if(onElementAdded != null)
                {
                    onElementAdded(this, element);
                }
            }

            // Nested containers were already scaled through SetElementScale. Plain elements need a
            // MovableScaler, which receives this container's scale; passing applyScale false
            // leaves their size as it is.
            if(!container && applyScale)
            {
                element.GetComponent<MovableScaler>().SetNativeScale(elementScale, true);
            }

            // Set last so the Parent check at the top still sees the previous container.
            element.Parent = this;
        }

        public void Remove(Element element)
        {
            // Does nothing for elements whose transform is not under elementContainer, including
            // elements not held here.
            if(element.transform.parent == elementContainer) {
                elements.Remove(element);
                element.onTap -= OnElementTap;
                element.onMoveBegin -= OnElementMoveBegin;
                element.onMove -= OnElementMove;
                element.onMoveEnd -= OnElementMoveEnd;
                // Clearing Parent makes the element record this container as its previous parent.
                element.Parent = null;

                Container container = element.GetComponent<Container>();
                if(container && subContainers.Contains(container))
                {
                    subContainers.Remove(container);
                    container.Parent = this;
                    // Clearing Root makes the removed container the root of its own subtree,
                    // through the Root setter.
                    container.Root = null;
                    container.onElementMoveBegin -= OnElementMoveBegin;
                    container.onElementMove -= OnElementMove;
                    container.onElementMoveEnd -= OnElementMoveEnd;
                    container.onElementAdded -= OnElementAdded;
                    container.onElementRemoved -= OnElementRemoved;
                }

                if(onElementRemoved != null)
                {
                    onElementRemoved(this, element);
                }
            }
        }

        /// <summary>
        /// Projects the element's world position to screen space with Camera. It then tests that
        /// point against the width provider's rect, or this container's own rect when none is set.
        /// </summary>
        public bool Contains(Element e)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(
                widthProvider ? widthProvider : GetComponent<RectTransform>(),
                RectTransformUtility.WorldToScreenPoint(Camera, e.transform.position),
                Camera);
        }

        /// <summary>
        /// Called from Start, so this container's own move events are forwarded only after Start
        /// has run.
        /// </summary>
        private void SetUpMovable()
        {
            movable.MoveBegin += OnMoveBegin;
            movable.Move += OnMove;
            movable.MoveEnd += OnMoveEnd;
            movable.DragEnd += OnDragEnd;
        }

        private void SetUpElements()
        {
            // Rebuilds both lists from the hierarchy, ignoring children without an Element. Each
            // child is already under elementContainer, so Add does not reparent it.
            elements.Clear();
            subContainers.Clear();

            foreach(Transform child in elementContainer)
            {
                Element element = child.GetComponent<Element>();
                if(element) {
                    Add(element);
                }
            }
        }

        private void SetUpNeighbourDesktops()
        {
            neighbourContainers.Clear();

            // 1. add all subDesktops in ascending z order
            neighbourContainers
                .AddRange(subContainers.OrderByDescending(d => d.transform.GetSiblingIndex()));

            // 2. add self
            neighbourContainers.Add(this);

            Container parent = Parent;
            Container child = this;

            // 3) check parent's other subdesktops
            while(parent)
            {
                foreach(Container container in parent.subContainers.OrderByDescending(d => d.transform.GetSiblingIndex()))
                {
                    if(container != this)
                    {
                        neighbourContainers.Add(container);
                    }
                }

                // add parent
                neighbourContainers.Add(parent);
                parent = Parent.Parent;
                if(parent != null)
                {
                    child = Parent;
                }
            }

            // lowest container tree has child on top of its parent
            foreach(Transform transform in child.transform.parent)
            {
                neighbourContainers.Add(transform.GetComponent<Container>());
            }
        }

        /// <summary>
        /// Returns the innermost container whose rect holds the element, or null. When c is null,
        /// every Container among this container's siblings is tried from the last sibling index to
        /// the first, so the one drawn on top wins. Otherwise c counts only if it contains e; its
        /// sub-containers are then searched the same way, top first, and the first hit replaces c.
        /// A dragged container never matches itself, so its own subtree is never offered as a drop
        /// target.
        /// </summary>
        private Container GetDeepestIntersectingContainer(Container c, Element e)
        {
            Container deepestIntersectingNeighbourContainer = null;

            // check against all desktops on the child's level first:
            if(c == null)
            {
                for (int i = transform.parent.childCount - 1; i >= 0; i--)
                {
                    Container desktop = transform.parent.GetChild(i).GetComponent<Container>();
                    if (desktop)
                    {
                        deepestIntersectingNeighbourContainer = GetDeepestIntersectingContainer(desktop, e);
                        if (deepestIntersectingNeighbourContainer)
                        {
                            break;
                        }

                    }
                }
            } else if (c.transform != e.transform) // don't search against self
            {
                // does this container 'c' contain the element 'e'?
                if (c.Contains(e))
                {
                    // try all sub-containers:
                    deepestIntersectingNeighbourContainer = c;
                    Container subDesktopHit = null;
                    foreach (Container sc in c.subContainers.OrderByDescending(sc => sc.transform.GetSiblingIndex()))
                    {
                        subDesktopHit = GetDeepestIntersectingContainer(sc, e);
                        if (subDesktopHit)
                        {
                            deepestIntersectingNeighbourContainer = subDesktopHit;
                            break;
                        }
                    }
                }
            }

            return deepestIntersectingNeighbourContainer;
        }

        private void SetInteractable(bool interactable)
        {
            canvasGroup.interactable = interactable;
        }
        
        /// <summary>
        /// Handles drag start for this container's own elements.
        /// </summary>
        private void OnElementMoveBegin(Element e, Vector3 p)
        {
            if(preventElementRemove)
            {
                // With removal blocked, the element's Movable is flagged with dragResetToOrigin.
                e.Movable.dragResetToOrigin = true;
            }
            // Moving this container and the element to the last sibling index draws them above
            // their siblings during the drag.
            if(Parent && Parent.SubContainers.Count() > 0)
            {
                transform.SetAsLastSibling();
            }
            e.transform.SetAsLastSibling();
            if(onElementMoveBegin != null)
            {
                onElementMoveBegin(this, e, p);
            }

            // Starting from this container means that hovering over its own area fires no roll-in.
            lastHit = this;
        }
        
        private void OnElementMove(Element e, Vector3 p)
        {
            if(onElementMove != null)
            {
                onElementMove(this, e, p);
            }

            // The move event is forwarded first, so listeners see every move even when the hover
            // logic below is skipped for nested containers.
            if(preventRecursiveSubContainers)
            {
                if(e.GetComponent<Container>())
                {
                    return;
                }
            }
            // Root is null on a container not added to another, so the search then starts from
            // this container's siblings.
            Container c = GetDeepestIntersectingContainer(Root, e);
            if(c)
            {
                // Previews the target's size while hovering: an element at scale 1 dragged over a
                // sub-container with factor 0.5 shrinks to 0.5.
                e.GetComponent<MovableScaler>().SetNativeScale(c.elementScale, true);
                if(lastHit && lastHit != c && lastHit.onElementRollOut != null)
                {
                    // Roll-out passes this container as its argument, while roll-in passes the
                    // container being entered.
                    lastHit.onElementRollOut(this, e, p);
                }
                if(c != lastHit && c.onElementRollIn != null)
                {
                    c.onElementRollIn(c, e, p);
                }
                lastHit = c;
            }
            else if(lastHit && lastHit.onElementRollOut != null)
            {
                // Hovering over nothing ends the roll state, and the block below restores this
                // container's scale.
                lastHit.onElementRollOut(this, e, p);
                lastHit = null;
            }

            // if this was a child desktop we've just left, revert to this elements' scale
            if(!c)
            {
                e.GetComponent<MovableScaler>().SetNativeScale(elementScale, true);
            }
        }

        private void OnElementMoveEnd(Element e, Vector3 p)
        {
            if(onElementMoveEnd != null)
            {
                onElementMoveEnd(this, e, p);
            }

            // With removal blocked, the drop restores this container's scale, undoing any hover
            // preview, and skips the transfer. The scaler is optional here.
            if(preventElementRemove)
            {
                MovableScaler scaler = e.GetComponent<MovableScaler>();
                if(scaler)
                {
                    scaler.SetNativeScale(elementScale, true);
                }
                return;
            }
            
            if(preventRecursiveSubContainers)
            {
                if(e.GetComponent<Container>())
                {
                    return;
                }
            }
            // Dropping over no container leaves the element tracked here. Dropping back onto this
            // container goes through Add, whose duplicate checks reduce it to a reparent and
            // rescale.
            Container c = GetDeepestIntersectingContainer(Root, e);
            if(c)
            {
                c.Add(e);
            }
        }

        private void OnElementTap(Element e)
        {
            // Tapping a sticker brings it to the front of its container.
            e.transform.SetAsLastSibling();
        }

        /// <summary>
        /// These overloads are subscribed to sub-containers in Add. They re-raise each event with
        /// the original container argument, so a listener on the root learns which nested container
        /// holds the element.
        /// </summary>
        private void OnElementAdded(Container d, Element e)
        {
            if(onElementAdded != null)
            {
                onElementAdded(d, e);
            }
        }

        private void OnElementRemoved(Container d, Element e)
        {
            if(onElementRemoved != null)
            {
                onElementRemoved(d, e);
            }
        }

        private void OnElementMoveBegin(Container d, Element e, Vector3 p)
        {
            if(onElementMoveBegin != null)
            {
                onElementMoveBegin(d, e, p);
            }
        }

        private void OnElementMove(Container d, Element e, Vector3 p)
        {
            if(onElementMove != null)
            {
                onElementMove(d, e, p);
            }
        }

        private void OnElementMoveEnd(Container d, Element e, Vector3 p)
        {
            if(onElementMoveEnd != null)
            {
                onElementMoveEnd(d, e, p);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(eventData.clickCount == tapClickCount && onTap != null)
            {
                onTap(this);
            }
        }

        /// <summary>
        /// These four forward this container's own Movable events, hooked up in SetUpMovable,
        /// swapping the Movable argument for the container.
        /// </summary>
        private void OnMoveBegin(Movable.Movable m, Vector3 p)
        {
            if(onMoveBegin != null)
            {
                onMoveBegin(this, p);
            }
        }

        private void OnMove(Movable.Movable m, Vector3 p)
        {
            if(onMove != null)
            {
                onMove(this, p);
            }
        }

        private void OnDragEnd(Movable.Movable m, Vector3 p)
        {
            if(onDragEnd != null)
            {
                onDragEnd(this, p);
            }
        }

        private void OnMoveEnd(Movable.Movable m, Vector3 p)
        {
            if(onMoveEnd != null)
            {
                onMoveEnd(this, p);
            }
        }
    }
}
