/*
 * Keeps a short trail of world positions sampled from a Movable. Start routes the serialized
 * Movable through SetMovable so that its listeners get attached. MoveBegin clears the trail and
 * resets the sampling timer. Update then appends a timestamped position at most once per
 * trackFrequency while the Movable is moving, drops the oldest entries beyond trackMaxCount, and
 * removes at most one expired entry per frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Stickers.Views.Movable
{
    [RequireComponent(typeof(Movable))]
    public class MovableTracker : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField]
        private Movable movable;

        /**
         *  Tracking
         **/
        public List<TrackPosition> TrackPositions => trackPositions;

        [Header("Parameters")]
        [SerializeField] private float trackFrequency = .01f;
        [SerializeField] private int trackMaxCount = 100;
        [SerializeField] private float trackLifeTime = 2f;
        [SerializeField] private bool drawGizmos = true;
        private float trackRecordTimer;
        private List<TrackPosition> trackPositions = new List<TrackPosition> ();

        private void Start()
        {
            // Clearing the field first makes the inequality check in SetMovable pass, so the
            // listeners are actually attached.
            Movable held = movable;
            movable = null;
            SetMovable(held);
        }

        private void SetMovable(Movable movable)
        {
            // first, remove old event listeners
            if(this.movable && this.movable != movable)
            {
                this.movable.MoveBegin -= OnMoveBegin;
                this.movable.Move -= OnMove;
                this.movable.MoveEnd -= OnMoveEnd;
            }

            // setup new ones
            if (movable && this.movable != movable)
            {
                this.movable = movable;
                this.movable.MoveBegin += OnMoveBegin;
                this.movable.Move += OnMove;
                this.movable.MoveEnd += OnMoveEnd;
            }
        }

        private void OnMoveBegin(Movable m, Vector3 p)
        {
            trackPositions.Clear();

            // Resetting the timer here means the first sample arrives one trackFrequency after the
            // move begins.
            trackRecordTimer = Time.time;
        }

        private void OnMove(Movable m, Vector3 p)
        {

        }

        private void OnMoveEnd(Movable m, Vector3 p)
        {

        }

        private void Update()
        {
            //track the original movable position
            if (movable && movable.Moving && (Time.time - trackRecordTimer >= trackFrequency))
            {
                //record a new position
                trackRecordTimer = Time.time;
                // Sampling is checked once per Update, so with 0.01 s at 60 fps a sample is taken
                // every frame, not every 0.01 s.
                trackPositions.Add(new TrackPosition (movable.transform.position, Time.time));

                if (trackPositions.Count > trackMaxCount)
                {
                    // Only one entry is dropped, since each pass adds just one.
                    trackPositions.RemoveAt(0);
                }
            }

            //delete expired positions
            if (trackPositions.Count > 0)
            {
                // Only the oldest entry is checked and at most one is removed per frame, so a long
                // expired trail drains over several frames.
                if (((Time.time - trackPositions[0].time) > trackLifeTime))
                {
                    trackPositions.RemoveAt(0);
                }
            }
        }

        private void OnDrawGizmos()
        {
            if (drawGizmos)
            {
                foreach (TrackPosition p in trackPositions)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawSphere(p.position, .1f);
                }
            }
        }

        /// <summary>
        /// One trail sample, holding the world position and the Time.time at which it was recorded.
        /// </summary>
        public struct TrackPosition
        {
            public Vector3 position;
            public float time;

            public TrackPosition (Vector3 position, float time)
            {
                this.position = position;
                this.time = time;
            }
        }
    }
}
