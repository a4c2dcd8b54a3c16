/*
 * Operand view that shows a sprite; Image and Color pass straight through to the serialized Image
 * component, which image definitions fill in while views are built.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeOperandImage : AlgoCodeNodeView
    {
        [SerializeField] private Image image;

        public Sprite Image
        {
            get { return image.sprite; }
            set { image.sprite = value; }
        }

        public Color Color
        {
            get { return image.color; }
            set { image.color = value; }
        }
    }
}
