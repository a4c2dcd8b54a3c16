/*
 * Runs an on-screen digipad for numeric codes. Init spawns the configured pad prefab, routes each
 * key press to AddToCode and lets the magnifier open the pad. Typed digits are kept both as
 * display cells and as one decimal integer. VerifyCode checks that integer as a session code or,
 * in teacher-code mode, as a teacher-mode code. A valid session code leads to the session screen
 * and updates the saved status; any wrong code fires the Error trigger and CallbackOnError. Every
 * check is logged to analytics. Init must run before keys are pressed, because it creates the
 * skinner and the cell array.
 */
using TalreLin.AccountServices;
using TalreLin.AccountServices.Localization;
using TalreLin.School;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.StateMachineBehaviour;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TalreLin.School.Hub.ScreenCreation;

using SerializableLogEvent = TalreLin.Analytics.SerializableLogEvent;
using TalreLin.AccountServices.TeacherAccess;
using Zenject;

namespace TalreLin.School.Hub.Digipad
{
    public class DigicodeManager : MonoBehaviour
    {
        /// <summary>
        /// Filled by Zenject injection when the object is instantiated through the container.
        /// </summary>
        [Inject] private HubConfig config = null;
        [Inject] private StatusManager status = null;
        [Inject] private SessionCodeManager sessionCodeManager = null;
        [Inject] private IInstantiator instantiator = null;
        [Inject] private TeacherMode teacherMode = null;
        [Inject] private TalreLin.Analytics.IAnalytics analytics = null;

        /// <summary>
        /// One displayed object per typed digit, indexed by position; unused slots are null.
        /// </summary>
        private GameObject[] cells;
        /// <summary>
        /// Typed digits read as a decimal number, e.g. keys 4, 0, 7 give 407; leading zeros are
        /// lost, so 0 then 4 gives 4.
        /// </summary>
        private int enteredCode;
        /// <summary>
        /// Set by a successful VerifyCode and cleared again by DeleteLastAdded and Clear.
        /// </summary>
        private bool found;
        private ISceneryLinker sceneryLinker;
        [SerializeField] private NavigationManager navigator;

        [SerializeField] private uint nbDigitSession;
        [SerializeField] private uint nbDigitProf;
        /// <summary>
        /// Count of typed digits, which is also the next free slot in cells.
        /// </summary>
        private uint currentDigitIdx;
        /// <summary>
        /// Chooses the teacher settings for digit count, auto-verify and hiding, and sends
        /// VerifyCode to TeacherMode instead of session lookup.
        /// </summary>
        private bool isTeacherCode;
        [SerializeField] private Transform codeDisplayer;

        [SerializeField] private bool autoVerifySession;
        [SerializeField] private bool autoVerifyProf;
        [SerializeField] private bool hideCodeSession;
        [SerializeField] private bool hideCodeProf;

        [Header("Skinning of search bar")]
        [SerializeField] private Image validateContour;
        [SerializeField] private Image validate;
        [SerializeField] private Animator digipadAnimator;
        [SerializeField] private Sprite validateContourProf;
        [SerializeField] private Sprite validateContourNormal;
        [SerializeField] private Sprite validateProf;
        [SerializeField] private Sprite validateNormal;
        [SerializeField] private Animator digipadAnim;
        [SerializeField] private Text explanation;

        [SerializeField] private RectTransform digipadContainer;
        [SerializeField] private SessionHubManager m_sessionHubManager;
        [SerializeField] private EventTrigger magnifierMainScreenTrigger;

        public delegate void DigicodeEventType();
        public event DigicodeEventType CallbackOnValidateProfCode;
        public event DigicodeEventType CallbackOnError;

        private DigipadSkinner skinner;
        private TeacherMode.TeacherModeEvent callbackProfMode;

        /// <summary>
        /// These three properties pick the teacher or session setting according to isTeacherCode.
        /// </summary>
        private uint NbDigit
        {
            get { return isTeacherCode ? nbDigitProf : nbDigitSession; }
        }

        private bool AutoVerif
        {
            get { return isTeacherCode ? autoVerifyProf : autoVerifySession; }
        }

        private bool HideCode
        {
            get { return isTeacherCode ? hideCodeProf : hideCodeSession; }
        }

        /// <summary>
        /// Reads the animator flag that QuickHide and Hide_Coroutine set to false.
        /// </summary>
        public bool DigipadVisible
        {
            get { return digipadAnimator.GetBool("Displayed"); }
        }

        /// <summary>
        /// Reskins the keys when the digipad animator enters a state, and back to the kid look when
        /// teacher mode turns off; the handler is kept in a field so OnDestroy can remove the same
        /// delegate.
        /// </summary>
        private void Start()
        {
            digipadAnim.GetBehaviour<StateMachineEventTrigger>().StateEnter.AddListener(() => SkinnKeys(false));
            callbackProfMode = isActive =>
            {
                if (!isActive)
                    skinner.ReSkinnAll(DigipadSkinner.Aspect.Kid);
            };
            teacherMode.onTeacherModeChanged += callbackProfMode;
        }

        private void OnDestroy()
        {
            teacherMode.onTeacherModeChanged -= callbackProfMode;
        }

        public void Init(ISceneryLinker _sceneryLinker)
        {
            sceneryLinker = _sceneryLinker;
            GameObject digicode = instantiator.InstantiatePrefab(config.digipadSkinn);
            RectTransform digicodeRT = digicode.AddRectransform(digipadContainer, anchor: RectTransformAnchorPosition.FillParent, pivot: RectTransformPivotPosition.Center);
            // Zero offsets make the fill-anchored pad cover the container exactly.
            digicodeRT.offsetMin = digicodeRT.offsetMax = Vector2.zero;
            digicodeRT.name = "DigiPad";

            skinner = digicode.GetComponent<DigipadSkinner>();

            SetProfCode(false);
            enteredCode = 0;
            currentDigitIdx = 0;
            // Sized to the larger of the two digit limits, so either mode fits without
            // reallocation.
            cells = new GameObject[nbDigitSession > nbDigitProf ? nbDigitSession : nbDigitProf];
            SkinnKeys(false);
            // Resets the animator to its default state for the new pad.
            digipadAnim.Rebind();
            // A successful teacher code then hides the digipad through the navigator.
            CallbackOnValidateProfCode += navigator.HideDigipad;

            magnifierMainScreenTrigger.gameObject.SetActive(config.displayMagnifier);

            digicode.GetComponent<DigipadLinker>().Link(AddToCode);

            // Pressing the magnifier opens the digipad.
            EventTrigger.Entry trigger = new EventTrigger.Entry();
            trigger.eventID = EventTriggerType.PointerDown;
            trigger.callback.AddListener((data) => navigator.ShowDigipad());

            magnifierMainScreenTrigger.triggers.Add(trigger);
        }

        /// <summary>
        /// Entering teacher-code mode reskins at once; leaving it defers the kid or active-teacher
        /// reskin by about a second through the coroutine.
        /// </summary>
        public void SetProfCode(bool _isProf)
        {
            isTeacherCode = _isProf;
            if (_isProf)
            {
                SkinnKeys(_isProf);
                return;
            }
            StartCoroutine(ResetSkinnKeys_Coroutine());
        }

        /// <summary>
        /// A teacher request uses the Teacher look; otherwise the look is ActiveTeacher while
        /// teacher mode is on, else Kid. The explanation text shows only for a teacher request.
        /// </summary>
        private void SkinnKeys(bool _isProfAsked)
        {
            validateContour.sprite = _isProfAsked ? validateContourProf : validateContourNormal;
            validate.sprite = _isProfAsked ? validateProf : validateNormal;
            skinner.ReSkinnAll(_isProfAsked ? DigipadSkinner.Aspect.Teacher : teacherMode.Active ? DigipadSkinner.Aspect.ActiveTeacher : DigipadSkinner.Aspect.Kid);

            if (_isProfAsked)
            {
                explanation.enabled = true;
                explanation.text = _isProfAsked ? LegacyLocalizationManager.Get("TalreLin.Hub.ExplainEnterTeacherMode") : LegacyLocalizationManager.Get("Gym.Hub.ExplainEnterCodeForSession");
                return;
            }
            explanation.enabled = false;
        }

        /// <summary>
        /// Polls at each end of frame until at least one second of Time.time has passed, then
        /// applies the non-teacher skin.
        /// </summary>
        private IEnumerator ResetSkinnKeys_Coroutine()
        {
            float timer = Time.time;
            while (Time.time - timer < 1)
            {
                yield return new WaitForEndOfFrame();
            }
            SkinnKeys(false);
        }

        public void AddToCode(DigicodeKey _key)
        {
            // Presses beyond the current digit limit are ignored.
            if (currentDigitIdx >= NbDigit) return;
            // The previous last cell loses its special skin, so only the newest digit stands out.
            if (currentDigitIdx > 0)
                skinner.ReSkinnOneKey(cells[currentDigitIdx - 1].transform, teacherMode.Active ? DigipadSkinner.Aspect.ActiveTeacher : DigipadSkinner.Aspect.Kid);

            // With hiding on, a placeholder template is shown; otherwise a copy of the pressed
            // key.
            GameObject newGO = instantiator.InstantiatePrefab(HideCode ? skinner.HiddenCodeTemplate : _key.gameObject);
            skinner.ReSkinnOneKey(newGO.transform, teacherMode.Active ? DigipadSkinner.Aspect.ActiveTeacher : DigipadSkinner.Aspect.Kid);

            //  On peut activer le biggerlast (premiere animation) que si on a en tete que c'est une version normal
            if (!isTeacherCode)
                skinner.ApplyLastKeySkinn(newGO);

            var e = newGO.AddComponent<LayoutElement>();
            e.preferredWidth = 70;
            e.minWidth = 50;

            // Parenting keeps the world position, so scale is reset to one and z to zero
            // afterwards to sit the copy flat in the display row.
            newGO.transform.SetParent(codeDisplayer, true);
            newGO.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);

            cells[currentDigitIdx++] = newGO;

            newGO.transform.localScale = Vector3.one;
            var pos = newGO.transform.localPosition;
            pos.z = 0;
            newGO.transform.localPosition = pos;

            // Appends the digit: 40 then key 7 gives 400 + 7 = 407.
            enteredCode *= 10;
            enteredCode += (int)_key.keyValue;

            digipadAnimator.SetBool("2DigitOrMore", currentDigitIdx >= 2);

            // With auto-verify, typing the last allowed digit checks the code with no validate
            // press.
            if (AutoVerif && currentDigitIdx == NbDigit)
                VerifyCode();
        }

        public void DeleteLastAdded()
        {
            if (currentDigitIdx > 0)
            {
                // Integer division drops the last digit, e.g. 407 becomes 40.
                enteredCode /= 10;
                Destroy(cells[--currentDigitIdx]);
                cells[currentDigitIdx] = null;
                // The new last cell gets the last-key skin back, in session mode only.
                if (!isTeacherCode && currentDigitIdx > 0)
                {
                    skinner.ApplyLastKeySkinn(cells[currentDigitIdx - 1]);
                }
                if (found)
                {
                    found = false;
                }
            }
            // Updated even when nothing was deleted, so the flag always matches the digit count.
            digipadAnimator.SetBool("2DigitOrMore", currentDigitIdx >= 2);
        }

        public void Clear()
        {
            enteredCode = 0;
            found = false;

            if (currentDigitIdx != 0)
            {
                // Destroys the cells from the last one back to the first, then resets the count.
                for (int i = (int)currentDigitIdx - 1; i >= 0; i--)
                {
                    Destroy(cells[i]);
                    cells[i] = null;
                }
            }
            currentDigitIdx = 0;
        }

        public void VerifyCode()
        {
            bool teacherCode = isTeacherCode; // read before SetProfCode(false) clears it
            bool wrongCode = true;

            if (!isTeacherCode)
            {
                // In session mode the typed number is looked up directly; a null result means a
                // wrong code.
                ISessionInfo session = sessionCodeManager.GetSessionFromCode(enteredCode);

                if (session != null)
                {
                    wrongCode = false;

                    found = true;
                    // Captured before changing screen, so the session opens with the Started path
                    // only when validated from the started-sessions screen.
                    ScreenType validateFromScreen = navigator.CurrentScreen;
                    navigator.ChangeScreen(ScreenType.SessionBasic, waitForAnimation: -1, callback: () =>
                    {
                        QuickHide();
                        Clear();

                        this.status.Status.UnlockSessionWithDigicode(session);

                        m_sessionHubManager.ConstructSession(session, validateFromScreen == ScreenType.StartedSessions ? StatusInfo.FromPath.Started : StatusInfo.FromPath.Map);

                        m_sessionHubManager.CheckIntermediateAccess(this.status.Status, session);

                        this.status.LastOpenedChapterID = session.Theme.Chapter.Index;
                        this.status.LastOpenedThemeInChapterID = session.Theme.Index;
                        this.status.LastOpenedSessionInThemeID = session.Index;
                        this.status.MainScroll = sceneryLinker.SavablePosition;
                        sceneryLinker.Refresh();
                    }, storeScreenBeforeTransition: false);
                }
            }
            else if (teacherMode.TryToActivate(enteredCode))
            {
                wrongCode = false;
                found = true;

                if (CallbackOnValidateProfCode != null)
                {
                    // Subscribers include navigator.HideDigipad from Init; the reskin coroutine
                    // runs only when someone is subscribed.
                    CallbackOnValidateProfCode.Invoke();
                    StartCoroutine(ResetSkinnKeys_Coroutine());
                }
                Clear();
                SetProfCode(false);
            }

            if (wrongCode)
            {
                digipadAnimator.SetTrigger("Error");

                if (CallbackOnError != null)
                    CallbackOnError.Invoke();
            }

            // Logs whether the code was right and whether it was checked as a teacher code.
            analytics.LogEvent("Verify Banana Code", new Dictionary<string, object>() { { "right_code", !wrongCode }, { "teacher_code", teacherCode } });
        }

        public void Hide( float speedMultiplicator = 1 )
        {
            StartCoroutine(Hide_Coroutine(speedMultiplicator));
        }

        /// <summary>
        /// Hides at once through the QuickHide trigger instead of the timed disappearance.
        /// </summary>
        public void QuickHide()
        {
            digipadAnimator.SetTrigger("QuickHide");
            digipadAnimator.SetBool("Displayed", false);
        }

        /// <summary>
        /// Plays the disappearance at the given speed, waits, then restores the speed parameter to
        /// 1 for the next hide.
        /// </summary>
        private IEnumerator Hide_Coroutine( float speedMultiplicator )
        {
            digipadAnimator.SetFloat("DisappearingSpeed", speedMultiplicator);
            digipadAnimator.SetBool("Displayed", false);
            yield return new WaitForSeconds( 1 / digipadAnimator.speed * speedMultiplicator );
            digipadAnimator.SetFloat("DisappearingSpeed", 1);
        }
    }
}
