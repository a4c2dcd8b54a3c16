using System.Collections.Generic;
using TalreLin.School.Hub.Digipad;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Customizable
{
    /// <summary>Colours the keys and the code cells of the digipad skin for who is typing.</summary>
    public class DigipadSkinner : MonoBehaviour
    {
        public enum Aspect { Kid, Teacher, ActiveTeacher }

        [SerializeField] private GameObject hiddenCodeTemplate;
        [SerializeField, Tooltip("One colour per Aspect, in enum order")] private List<Color> aspectColors;
        [SerializeField] private Color lastKeyColor;

        /// <summary>The cell shown instead of the digit when the code is hidden.</summary>
        public GameObject HiddenCodeTemplate => hiddenCodeTemplate;

        public void ReSkinnAll(Aspect aspect)
        {
            foreach (DigicodeKey key in GetComponentsInChildren<DigicodeKey>(true))
                ReSkinnOneKey(key.transform, aspect);
        }

        public void ReSkinnOneKey(Transform key, Aspect aspect)
        {
            key.GetComponent<Image>().color = aspectColors[(int)aspect];
        }

        /// <summary>Marks the last typed cell.</summary>
        public void ApplyLastKeySkinn(GameObject cell)
        {
            cell.GetComponent<Image>().color = lastKeyColor;
        }
    }
}
