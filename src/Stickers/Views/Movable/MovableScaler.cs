/*
 * Scales the object up while its Movable is moving and back down afterwards. Awake takes the
 * native scale from the x of localScale, and Start subscribes to the Movable's MoveBegin and
 * MoveEnd. Each event sets the moving flag and starts a uniform scale coroutine toward native
 * times moveScaleFactor, or back to native. An inactive object gets the end scale at once instead.
 * SetNativeScale changes the base and, if asked, animates to the scale matching the current moving
 * state.
 */
using UnityEngine;
using TalreLin.School.Utilities;
using VALROVIA.Core.Math;

namespace TalreLin.School.Stickers.Views.Movable
{
    [RequireComponent(typeof(Movable))]
    public class MovableScaler : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField]
        private Movable movable;
        public Movable Movable => movable;

        [Header("Parameters")]
        [SerializeField]
        private float moveScaleFactor = 1.5f;
        [SerializeField]
        private float moveBeginScaleDuration = .2f;
        [SerializeField]
        private float moveEndScaleDuration = .2f;
        [SerializeField]
        private Ease moveBeginScaleEase = Ease.OutBounce;
        [SerializeField]
        private Ease moveEndScaleEase = Ease.OutQuad;
        [SerializeField]
        private float moveScaleSpeed = 10f;

        private float nativeScale;
        private float targetScale;
        private float moveScale;
        private float moveScaleOrigin;

        private bool moving;
        private bool movingOld;

        private float elapsed;
        private bool MoveBegin => moving && !movingOld;
        private bool MoveEnd => !moving && movingOld;

        private void Awake()
        {
            nativeScale = transform.localScale.x;
        }

        private void Start()
        {
            movable.MoveBegin += OnBeginMove;
            movable.MoveEnd += OnEndMove;
        }

        /// <summary>
        /// Calls with an unchanged scale are ignored; with animate false only the stored base
        /// changes, and the transform follows at the next move event.
        /// </summary>
        public void SetNativeScale(float scale, bool animate = true)
        {
            if (scale != nativeScale)
            {
                SetOriginalScaleInternal(scale, animate);
            }
        }

        public void SetOriginalScaleInternal(float scale, bool animate)
        {
            nativeScale = scale;

            if (animate)
            {
                // While moving, the target is the grown size: native 2 with factor 1.5 gives 3.
                // Both branches use the begin duration and ease.
                if (moving)
                {
                    // Unity cannot start coroutines on an inactive GameObject, so the end scale is
                    // applied directly.
                    if (gameObject.activeInHierarchy)
                        ScaleAnimation(transform.localScale.x, nativeScale * moveScaleFactor, moveBeginScaleDuration, moveBeginScaleEase);
                    else
                        transform.localScale = new Vector3(nativeScale * moveScaleFactor, nativeScale * moveScaleFactor, nativeScale * moveScaleFactor);
                }
                else
                {
                    if (gameObject.activeInHierarchy)
                        ScaleAnimation(transform.localScale.x, nativeScale, moveBeginScaleDuration, moveBeginScaleEase);
                    else
                        transform.localScale = new Vector3(nativeScale, nativeScale, nativeScale);
                }
            }
        }

        public float GetOriginalScale()
        {
            return nativeScale;
        }

        private void OnBeginMove(Movable m, Vector3 p)
        {
            moving = true;

            // The same active check decides between animating and setting the grown scale
            // directly.
            if (gameObject.activeInHierarchy)
                GrowAnimation();
            else
                transform.localScale = new Vector3(nativeScale * moveScaleFactor, nativeScale * moveScaleFactor, nativeScale * moveScaleFactor);
        }

        private void OnEndMove(Movable m, Vector3 p)
        {
            moving = false;

            if (gameObject.activeInHierarchy)
                ShrinkAnimation();
            else
                transform.localScale = new Vector3(nativeScale, nativeScale, nativeScale);
        }

        private void GrowAnimation()
        {
            ScaleAnimation(transform.localScale.x, nativeScale * moveScaleFactor, moveBeginScaleDuration, moveBeginScaleEase);
        }

        private void ShrinkAnimation()
        {
            ScaleAnimation(transform.localScale.x, nativeScale, moveEndScaleDuration, moveEndScaleEase);
        }

        /// <summary>
        /// Stopping all coroutines first lets a new animation replace a running one, starting from
        /// the current x scale; the same ease goes into all three ease slots.
        /// </summary>
        private void ScaleAnimation(float origin, float target, float duration, Ease ease)
        {
            StopAllCoroutines();
            StartCoroutine(AnimationUtils.Scale(transform, origin, target, duration, ease, ease, ease));
        }

    }
}
