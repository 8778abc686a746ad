// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI: plain, enough for the game's code to run.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
