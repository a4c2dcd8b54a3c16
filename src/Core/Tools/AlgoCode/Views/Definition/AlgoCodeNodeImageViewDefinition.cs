/*
 * Definition component holding a sprite and a tint, white by default, that it applies to image
 * operand views during a build. Views of any other type passed to the interface entry are left
 * unchanged.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views.Definition
{
    public class AlgoCodeNodeImageViewDefinition : AlgoCodeNodeViewDefinitionComponent,
        IAlgoCodeNodeViewInitializer<AlgoCodeOperandImage>
    {
        [SerializeField] public Sprite image;

        [SerializeField] public Color color = Color.white;

        public Sprite Image => image;
        public Color Color => color;

        /// <summary>
        /// Generic entry called by the builder for every view of this definition; it acts only on
        /// AlgoCodeOperandImage.
        /// </summary>
        public void Initialize(IAlgoCodeNodeView nodeView)
        {
            if (nodeView is AlgoCodeOperandImage imageView)
            {
                Initialize(imageView);
            }
        }

        public void Initialize(AlgoCodeOperandImage node)
        {
            node.Image = image;
            node.Color = color;
        }
    }
}
