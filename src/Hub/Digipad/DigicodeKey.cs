/*
 * Marks a digipad key and holds the digit it enters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Digipad
{
    public class DigicodeKey : MonoBehaviour
    {
        public uint keyValue;
    }
}
