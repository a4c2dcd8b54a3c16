/*
 * Wraps a draggable sticker. It forwards its Movable's begin, move and end events with itself as
 * sender; a Container subscribes to these in Add to run its hover and drop logic. It also raises
 * onTap on a click whose count matches tapClickCount, unless a drag started since the last click.
 * The owning container is kept in Parent and assigned by Container.
 */
using TalreLin.Entities.Attributes;
using TalreLin.School.Stickers.Views.Movable;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Stickers.Views.Desktop
{
    [RequireComponent(typeof(Movable.Movable))]
    public class Element : MonoBehaviour, IPointerClickHandler
    {
        [Header("Dependencies")]
        [SerializeField] private Movable.Movable movable = null;

        /// <summary>
        /// Previous container, recorded whenever Parent is cleared.
        /// </summary>
        private Container parentPast;

        [SerializeField, ReadOnlyInInspector, Header("Parameters")] private Container parent = null;

        [SerializeField] private int tapClickCount = 2;
        private RectTransform widthProvider;
        /// <summary>
        /// Set when a drag begins, so the first click reported afterwards is not taken as a tap.
        /// That click clears the flag again.
        /// </summary>
        private bool cancelClick;

        public delegate void ElementEvent(Element element);
        public event ElementEvent onTap;

        public delegate void ElementPositionEvent(Element element, Vector3 position);
        public event ElementPositionEvent onMoveBegin;
        public event ElementPositionEvent onMove;
        public event ElementPositionEvent onMoveEnd;

        public Movable.Movable Movable => movable;

        public RectTransform WidthProvider
        {
            get { return widthProvider; }
            set { widthProvider = value; }
        }

        public Container Parent
        {
            get { return parent; }
            set
            {
                // Only clearing the parent records the old one; assigning another container
                // directly overwrites it without saving.
                if(value == null)
                {
                    parentPast = parent;
                }
                parent = value;
            }
        }
        
        public void Start()
        {
            SetUpMovable();
        }

        private void SetUpMovable()
        {
            movable.MoveBegin += OnMoveBegin;
            movable.Move += OnMove;
            movable.MoveEnd += OnMoveEnd;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(!cancelClick && eventData.clickCount == tapClickCount && onTap != null)
            {
                onTap(this);
            }
            cancelClick = false;
        }

        private void OnMoveBegin(Movable.Movable m, Vector3 p)
        {
            cancelClick = true;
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

        private void OnMoveEnd(Movable.Movable m, Vector3 p)
        {
            if(onMoveEnd != null)
            {
                onMoveEnd(this, p);
            }
        }

        /// <summary>
        /// Same computation as Container.GetWidth, but it always uses Camera.main and falls back to
        /// this element's own RectTransform. A rect half as wide as the root canvas yields half of
        /// the camera's visible world width.
        /// </summary>
        public float GetWidth()
        {
            RectTransform c = widthProvider ? widthProvider : transform as RectTransform;
            float p = c.rect.width / (c.root as RectTransform).rect.width;
            return Camera.main.orthographicSize * 2f * Camera.main.aspect * p;
            
        }
    }
}
