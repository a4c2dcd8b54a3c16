/*
 * Shows a sticker-pack button: the zero-packs or the packs state is enabled by the count, with the
 * number as text, and a background rotates each frame. Clicks go to the Click action when one is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Navigation
{
    public class StickerZoneButton : MonoBehaviour
    {
        public Action Click;

        [SerializeField]
        private Button button;

        [SerializeField]
        private Transform ZeroPacksState;

        [SerializeField]
        private Transform MultiplePacksState;

        [SerializeField]
        private Transform rotatingBackground;

        [SerializeField]
        private Text text;

        [SerializeField]
        private float rotationSpeed;

        [SerializeField]
        private int packCount;
        /// <summary>
        /// Last applied count; Update compares it with packCount so edits to the serialized field
        /// still refresh the display.
        /// </summary>
        private int packCountOld;

        public void Start()
        {
            SetPackCount(packCount);
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (Click != null)
                Click();
        }

        public void SetPackCount(int count)
        {
            ZeroPacksState.gameObject.SetActive(count == 0);
            MultiplePacksState.gameObject.SetActive(count > 0);
            text.text = count.ToString();
            packCount = count;
            packCountOld = count;
        }

        /// <summary>
        /// Rotation is rotationSpeed degrees per frame around z.
        /// </summary>
        public void Update()
        {
            UpdatePackCountOld();
            rotatingBackground.Rotate(0, 0, rotationSpeed);
        }

        private void UpdatePackCountOld()
        {
            if (packCount != packCountOld)
            {
                SetPackCount(packCount);
            }
        }
    }
}
