using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play scene's canvas. It registers itself in Awake, so that HintController's Start finds it.
/// </summary>
public class CanvasRoot : MonoBehaviour
{
    public Text hintTxt;

    private void Awake()
    {
        Global.canvasRoot = this;
    }
}
