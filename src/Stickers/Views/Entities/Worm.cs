/*
 * Drives an eye built from three images. Each frame it aims an offset vector at the pointer in
 * world space, or eases that offset back to zero while the injected touch manager reports
 * ROTATION_TRANSLATION_SCALED. The iris image is then eased toward the object's position plus the
 * offset, and the open-eye image toward a shorter share of it. A timer toggles the eye, and
 * comparing against the previous frame's state picks a randomized duration and swaps which images
 * are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Stickers.Views.Entities
{
    public class Worm : MonoBehaviour
    {
        [Inject]
        private MultiTouchMgr touchMgr;

        [Header("Dependencies")]
        [SerializeField]
        private Image eyeOpenedImage;
        [SerializeField]
        private Image eyeClosedImage;
        [SerializeField]
        private Image eyeIrisImage;
        [SerializeField]
        private Movable.Movable iris;

        [Header("Parameters")]
        [SerializeField]
        private Vector3 irisDirection = Vector3.zero;
        [SerializeField]
        private float irisRadius;
        [SerializeField]
        private float irisSpeed;
        [SerializeField]
        private float eyeOpenDuration = 1;
        [SerializeField]
        private float eyeOpenDurationVariance = .5f;
        [SerializeField]
        private float eyeCloseDuration = .2f;
        [SerializeField]
        private float eyeCloseDurationVariance = .5f;
        [SerializeField]
        private float eyeOpenDirectionRatio = .25f;
        [SerializeField]
        private float openRadius;

        private bool eyeOpenOld;
        private bool eyeOpen = true;

        private float elapsed;
        private float duration;

        private void Update()
        {
            //pointer based iris direction, or back to the center
            if(touchMgr.CurrentState != MultiTouchMgr.TouchState.ROTATION_TRANSLATION_SCALED)
            {
                // The first touch wins over the mouse, and its screen position gets z 0, as
                // Input.mousePosition has.
                var pos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y) : Input.mousePosition;
                pos = Camera.main.ScreenToWorldPoint(pos);
                // Flattening z keeps the direction in the object's plane, so after normalizing the
                // iris target sits irisRadius from the centre toward the pointer.
                pos.z = transform.position.z;

                irisDirection = pos - transform.position;
                irisDirection.Normalize();
                irisDirection *= irisRadius;
            }
            else if (Vector3.Distance(irisDirection, Vector3.zero) > .01f)
            {
                // SmoothStep clamps t to 0..1, so each frame covers part of the remaining gap:
                // with irisSpeed 10 and a 0.016 s frame, t is 0.16 and the step is about 7%.
                irisDirection.x = Mathf.SmoothStep(irisDirection.x, 0, irisSpeed * Time.deltaTime);
                irisDirection.y = Mathf.SmoothStep(irisDirection.y, 0, irisSpeed * Time.deltaTime);
            }

            {//update iris position
                // Only x and y are eased here; the iris image keeps its own z.
                var currentPosition = eyeIrisImage.transform.position;
                var finalPosition = transform.position + irisDirection;

                if(Vector3.Distance(currentPosition, finalPosition) > .01f)
                {
                    currentPosition.x = Mathf.SmoothStep(currentPosition.x, finalPosition.x, irisSpeed * Time.deltaTime);
                    currentPosition.y = Mathf.SmoothStep(currentPosition.y, finalPosition.y, irisSpeed * Time.deltaTime);

                    eyeIrisImage.transform.position = currentPosition;
                }
            }

            //update eye direction
            {
                var currentPositionEye = eyeOpenedImage.transform.position;
                // With ratio 0.25 and irisRadius 0.4, the open-eye image leans 0.1 toward the
                // pointer while the iris leans 0.4.
                var finalPositionEye = transform.position + (irisDirection * eyeOpenDirectionRatio);

                if(Vector3.Distance(currentPositionEye, finalPositionEye) > .01f)
                {
                    currentPositionEye.x = Mathf.SmoothStep(currentPositionEye.x, finalPositionEye.x, irisSpeed * Time.deltaTime);
                    currentPositionEye.y = Mathf.SmoothStep(currentPositionEye.y, finalPositionEye.y, irisSpeed * Time.deltaTime);

                    eyeOpenedImage.transform.position = currentPositionEye;
                }
            }

            elapsed += Time.deltaTime;

            // duration starts at 0, so the first frame closes the eye without either edge firing
            // and the second reopens it, which assigns the first real open duration.
            if (elapsed > duration) eyeOpen = !eyeOpen;

            //on eye open
            if(EyeJustOpened)
            {
                elapsed = 0;
                duration = eyeOpenDuration + Random.Range(-eyeOpenDurationVariance, eyeOpenDurationVariance);
                eyeOpenedImage.enabled = true;
                eyeIrisImage.enabled = true;
                eyeClosedImage.enabled = false;
            }

            //on eye close
            if(EyeJustClosed)
            {
                elapsed = 0;
                // Variance can exceed the base time: 0.2 plus or minus 0.5 gives -0.3 to 0.7, and
                // a value below the next frame's elapsed toggles the eye straight back.
                duration = eyeCloseDuration + Random.Range(-eyeCloseDurationVariance, eyeCloseDurationVariance);
                eyeOpenedImage.enabled = false;
                eyeIrisImage.enabled = false;
                eyeClosedImage.enabled = true;
            }

            // Because the state is stored last, the edge properties can be true only between the
            // toggle and this line inside Update.
            eyeOpenOld = eyeOpen;
        }

        public bool EyeJustOpened => eyeOpen && !eyeOpenOld;
        public bool EyeJustClosed => !eyeOpen && eyeOpenOld;
    }
}
