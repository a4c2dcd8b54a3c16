/*
 * Draws a dotted path as particles along a spline through control points. Draw takes the points
 * either from the given list or from the world positions of the passed transforms. It passes them
 * with the dot spacing to SplineUtil.CreateSpline, then emits one particle per resulting point.
 * Each particle is placed, coloured, sized and stopped by hand. OnEnable redraws the last computed
 * points once a particle system has been found.
 */
using System;
using System.Collections.Generic;
using VALROVIA.Core.Math;
using UnityEngine;

namespace TalreLin.School.Hub.Navigation
{
    public class SplineDotDrawer : MonoBehaviour
    {
        private List<Vector2> points;
        [Tooltip("Only used if UseGivenControlPoint is checked")]
        public List<Vector2> controlPoints;
        [Tooltip("Used to determine ControlPoints if UseGivenControlPoint unchecked")]
        public Transform parentTransforms;
        [Tooltip("Use ControlPoints if checked. Otherwise use child position of ParentTransform")]
        public bool useGivenControlPoint = true;

        public float radius = 3;
        public float distBetweenDot = 10;
        public Color color;
        /// <summary>
        /// Negative world position of parentTransforms, added to each point so dots are placed
        /// relative to that transform.
        /// </summary>
        private Vector2 particleSystemOffset = Vector2.zero;

        private ParticleSystem particleSystem;
        private ParticleSystem.Particle[] particles;

        public void Draw(List<Transform> transformList)
        {
            if (!useGivenControlPoint)
            {
                controlPoints = new List<Vector2>(transformList.Count);
                foreach (var t in transformList)
                {
                    controlPoints.Add(t.position);
                }
            }
            points = SplineUtil.CreateSpline(controlPoints, distBetweenDot);
            particleSystemOffset = -(Vector2)parentTransforms.position;

            CreateParticleSystem();
            DrawDotsWithParticleSystem();

        }

        private void CreateParticleSystem()
        {
            if (particleSystem == null)
            {

                particleSystem = GetComponent<ParticleSystem>();
                if (particleSystem == null)
                {
                    Debug.LogError("SplineDotDrawer need a Particule system if not in GL mode.");
                    return;
                }
            }
            // The buffer is sized to the point count of each Draw.
            particles = new ParticleSystem.Particle[points.Count];
        }

        private void DrawDotsWithParticleSystem()
        {
            // Emits the needed particles, then reads them back so their fields can be overwritten.
            particleSystem.Emit(new ParticleSystem.EmitParams(), points.Count);
            particleSystem.GetParticles(particles);

            for (int i = 0; i < points.Count; i++)
            {
                particles[i].position = points[i] + particleSystemOffset;
                particles[i].startColor = color;
                particles[i].startSize = radius;
                // Zero velocity keeps each dot where it is placed.
                particles[i].velocity = Vector3.zero;
            }
            particleSystem.SetParticles(particles, points.Count);
        }

        /// <summary>
        /// Re-emits the stored points, e.g. when the object becomes active again.
        /// </summary>
        private void OnEnable()
        {
            if (particleSystem != null)
                DrawDotsWithParticleSystem();
        }
    }
}
