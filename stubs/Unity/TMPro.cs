// Stand-in for TextMesh Pro (TMPro), part of the Unity engine: TMP_Text, TextMeshProUGUI and
// TMP_FontAsset. Plain replacement that lets the game's scripts run without Unity; it renders nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public Material fontMaterial;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
