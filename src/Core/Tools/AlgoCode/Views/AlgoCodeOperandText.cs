/*
 * Operand view whose token is shown in a Text component, so the builder writes the token text into
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeOperandText : AlgoCodeNodeView, IAlgoCodeTokenDisplayer
    {
        [SerializeField] private Text text;

        public string TokenText
        {
            get { return text.text; }
            set { text.text = value; }
        }
    }
}
