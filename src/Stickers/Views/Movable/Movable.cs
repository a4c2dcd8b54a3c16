/*
 * Moves an object by pointer drag or toward a set target. OnBeginDrag and OnDrag turn the pointer
 * into a world-space target, adding the grab offset. Update eases a hidden virtual position toward
 * that target on each enabled axis, optionally clamped to moveBounds, and copies it to the
 * transform unless dragStationary holds it. SetTarget, SetTargetLocal and ResetToOrigin start a
 * targetting run that ends within 0.01 of the target. The MoveBegin, Move, DragEnd and MoveEnd
 * delegates report these stages to listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TalreLin.School.Utilities;
using System;

namespace TalreLin.School.Stickers.Views.Movable
{
    public class Movable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Header("Drag Parameters")]
        public bool dragEnabled = true;

        public float dragSpeed = 15;

        public bool dragPivotRelative = true;

        public Action<Movable, Vector3> MoveBegin;
        public Action<Movable, Vector3> Move;
        public Action<Movable, Vector3> DragEnd;
        public Action<Movable, Vector3> MoveEnd;

        public bool Moving => dragging || targetting;

        [Header("Targetting Parameters")]
        public float targettingSpeed = 15;
        public float targettingSpeedScale = 1f;
        /// <summary>
        /// OnBeginDrag clears this and each SetTarget call overwrites it, so it only lasts for one
        /// run.
        /// </summary>
        public bool targettingEvents = true;

        /// <summary>
        /// When set, the transform stays put while dragging or resetting, and at arrival, while the
        /// virtual position and events still progress.
        /// </summary>
        public bool dragStationary;

        /// <summary>
        /// dragResetToOrigin sends the object back to its origin when a drag ends;
        /// dragResetToFirstOrigin limits origin capture to the first drag.
        /// </summary>
        public bool dragResetToOrigin, dragResetToFirstOrigin;
        [Header("Move Parameters (Drag && Targetting)")]
        [SerializeField]
        private bool moveAxisX = true;

        [SerializeField]
        private bool moveAxisY = true;

        [SerializeField]
        private bool moveAxisZ;

        public bool moveBoundsEnabled;
        public Bounds moveBounds;

        [Header("Debug")]
        [SerializeField]
        private bool drawGizmos;
        [SerializeField]
        private Color gizmoColor = Color.blue;

        private bool dragging = false;
        private bool targetting = false;

        private bool targettingLocal;

        private bool resetting;

        private bool firstMove = true;

        private Vector3 parentOriginPosition;
        private Vector3 originPosition;
        private Vector3 beginPosition;
        private Vector3 targetPosition;
        private Vector3 targetLocalPosition;
        /// <summary>
        /// The eased position is kept apart from the transform so that the smoothing can continue
        /// while dragStationary pins the object.
        /// </summary>
        private Vector3 virtualPosition;
        /// <summary>
        /// Offset from the pointer's world point to the pivot, captured at drag start and added to
        /// every drag target.
        /// </summary>
        private Vector3 toTransform;

        private void Update()
        {
            // While a local or reset target is active and no drag is running, the target is
            // recomputed every frame: the local target through the parent, or the origin plus the
            // parent's movement since SetOrigin. Example: origin (1,0,0), parent moved from
            // (0,0,0) to (2,0,0), so the reset target is (3,0,0).
            if (targettingLocal || resetting)
            {
                if (!dragging && transform.parent)
                {
                    var parentDelta = transform.parent.position - parentOriginPosition;
                    targetPosition = targettingLocal ? transform.parent.TransformPoint(targetLocalPosition) : originPosition + parentDelta;
                }
            }

            if (dragging || targetting)
            {
                if (moveBoundsEnabled)
                {
                    // Clamping covers only enabled axes, to center minus and plus extents; a
                    // disabled axis is pinned to the virtual position.
                    targetPosition.x = moveAxisX ? Mathf.Clamp(targetPosition.x, moveBounds.center.x - moveBounds.extents.x, moveBounds.center.x + moveBounds.extents.x) : virtualPosition.x;
                    targetPosition.y = moveAxisY ? Mathf.Clamp(targetPosition.y, moveBounds.center.y - moveBounds.extents.y, moveBounds.center.y + moveBounds.extents.y) : virtualPosition.y;
                    targetPosition.z = moveAxisZ ? Mathf.Clamp(targetPosition.z, moveBounds.center.z - moveBounds.extents.z, moveBounds.center.z + moveBounds.extents.z) : virtualPosition.z;
                }

                // Example: dragSpeed 15 and a 0.02 s frame give t = 0.3, which SmoothStep turns
                // into about 22% of the remaining gap per frame.
                var t = (dragging ? dragSpeed : targettingSpeed * targettingSpeedScale) * Time.deltaTime;

                virtualPosition.x = moveAxisX ? Mathf.SmoothStep(virtualPosition.x, targetPosition.x, t) : virtualPosition.x;
                virtualPosition.y = moveAxisY ? Mathf.SmoothStep(virtualPosition.y, targetPosition.y, t) : virtualPosition.y;
                virtualPosition.z = moveAxisZ ? Mathf.SmoothStep(virtualPosition.z, targetPosition.z, t) : virtualPosition.z;

                transform.position = (dragging || resetting) && dragStationary ? transform.position : virtualPosition;

                // Drags always report Move; targetting runs report it only when targettingEvents
                // was passed.
                if ((Move != null) && (!targetting || (targetting && targettingEvents)))
                {
                    Move.Invoke(this, transform.position);
                }

                if (targetting)
                {
                    // Copying disabled axes from the virtual position makes the arrival check
                    // measure enabled axes only.
                    targetPosition.x = moveAxisX ? targetPosition.x : virtualPosition.x;
                    targetPosition.y = moveAxisY ? targetPosition.y : virtualPosition.y;
                    targetPosition.z = moveAxisZ ? targetPosition.z : virtualPosition.z;

                    // On arrival every mode flag and the speed scale are reset and the transform
                    // snaps exactly onto the target.
                    if (Vector3.Distance(virtualPosition, targetPosition) <= .01f)
                    {
                        targetting = false;
                        targettingLocal = false;
                        targettingSpeedScale = 1;
                        resetting = false;
                        dragging = false;

                        transform.position = dragStationary ? transform.position : targetPosition;

                        if ((MoveEnd != null) && targettingEvents)
                        {
                            MoveEnd.Invoke(this, targetPosition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a perspective camera, ScreenToWorldPoint needs a depth, so z becomes the object's
        /// distance along the camera's forward axis; orthographic cameras keep z 0.
        /// </summary>
        private Vector3 GetNormalizedPointer(PointerEventData eventData)
        {
            Vector3 pointer = eventData.position;

            if(!Camera.main.orthographic)
            {
                var camera = Camera.main;

                pointer.z = Vector3.Dot(transform.position - camera.transform.position, camera.transform.forward);
            }

            return pointer;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (dragEnabled)
            {
                beginPosition = Camera.main.ScreenToWorldPoint(GetNormalizedPointer(eventData));

                // Example: object at (2,1,0) grabbed at (1.5,1,0) gives an offset of (0.5,0,0), so
                // beginPosition becomes the object's own position.
                toTransform = dragPivotRelative ? transform.position - beginPosition : Vector3.zero;

                beginPosition += toTransform;
                targetPosition = transform.position;
                virtualPosition = transform.position;

                // The origin is kept while a reset is still running with dragResetToOrigin, and
                // with dragResetToFirstOrigin it is captured only on the first drag.
                if (!dragResetToOrigin || (dragResetToOrigin && !targetting))
                {
                    if (!dragResetToFirstOrigin || (dragResetToFirstOrigin && firstMove))
                    {
                        SetOrigin(transform.position);
                    }
                }

                dragging = true;
                targetting = false;
                resetting = false;
                targettingEvents = false;
                firstMove = false;

                // targetting was cleared just above, so this fires whenever a listener is
                // attached.
                if ((MoveBegin != null) && (!targetting || targettingEvents))
                {
                    MoveBegin.Invoke(this, beginPosition);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!dragEnabled) return;

            targetPosition = Camera.main.ScreenToWorldPoint(GetNormalizedPointer(eventData)) + toTransform;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // dragging is cleared even when dragging is disabled, so a drag cannot stay active
            // after the flag changes mid-drag.
            dragging = false;

            if (!dragEnabled) return;

            if (dragResetToOrigin)
            {
                ResetToOrigin();
            }
            else
            {
                // With no reset, nothing keeps moving, and the end events report where the object
                // now stands.
                targetPosition = transform.position;
            }

            if (DragEnd != null)
                DragEnd.Invoke(this, targetPosition);

            if (MoveEnd != null)
                MoveEnd.Invoke(this, targetPosition);
        }

        public void SetTarget(Vector3 position, bool targettingEvents = false, float targettingSpeedScale = 1)
        {
            targetPosition = position;
            // Smoothing restarts from the current transform position, not from any stale virtual
            // position.
            virtualPosition = transform.position;

            targetting = true;
            targettingLocal = false;

            dragging = false;
            resetting = false;

            this.targettingSpeedScale = targettingSpeedScale;
            this.targettingEvents = targettingEvents;
        }

        public void SetTargetLocal(Vector3 positionLocal, bool targettingEvents = false, float targettingSpeedScale = 1)
        {
            // The world target is computed now; setting the local flag after SetTarget, which
            // clears it, lets Update recompute it through the parent every frame.
            SetTarget(transform.parent ? transform.parent.TransformPoint(positionLocal) : positionLocal, targettingEvents, targettingSpeedScale);

            targettingLocal = true;
            targetLocalPosition = positionLocal;
        }

        public void SetOrigin(Vector3 position, bool first = true)
        {
            originPosition = position;
            // Storing the parent's position lets Update shift a reset target by however far the
            // parent has moved since.
            parentOriginPosition = transform.parent ? transform.parent.position : Vector3.zero;

            // first = true clears firstMove; first = false leaves it unchanged.
            firstMove = !first && firstMove;
        }

        public Vector3 GetOrigin()
        {
            return originPosition;
        }

        public void ResetToOrigin(bool targettingEvents = false, float targettingSpeedScale = 1)
        {
            SetTarget(originPosition, targettingEvents, targettingSpeedScale);

            // Set after SetTarget, which clears it, so Update tracks the parent-relative origin
            // and dragStationary can hold the transform.
            resetting = true;
        }

        public void OnDrawGizmos()
        {
            if (drawGizmos)
            {
                // Green marks the origin, yellow the eased virtual position and red the target.
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(originPosition, .2f);
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(virtualPosition, .2f);
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(targetPosition, .2f);

                if(moveBoundsEnabled)
                    GizmoUtility.DrawBox(moveBounds.center, moveBounds.extents, gizmoColor);
            }
        }
    }
}
