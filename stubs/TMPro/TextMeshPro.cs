// Stand-in for TextMesh Pro's 3D text component: the text a player reads, printed when it is set.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        string m_text = "";

        public string text
        {
            get => m_text;
            set { m_text = value; Engine.Print($"text {name} = \"{value}\""); }
        }
    }
}
