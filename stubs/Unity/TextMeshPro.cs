// Stand-in for TextMeshPro (TMPro): a plain replacement with the members the game calls, not the
// package. Text is not drawn: the player's `show` command prints it.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}
