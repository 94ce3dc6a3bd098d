// Stand-in for the bought EasyFontTextMesh text component, written for this project: state only.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text = "";
    public float Size = 1f;
    public int FontSize = 16;
    public Font FontType;

    /// <summary>Rebuilds the text mesh in the real component; nothing to do here.</summary>
    public void RefreshMeshEditor() { }
}
