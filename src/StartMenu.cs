using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game opens on the start menu, and SceneLogic shows it again after the ending. Only the menu
/// image is hidden, never this object, so that FindObjectOfType still finds it.
/// </summary>
public class StartMenu : MonoBehaviour
{
    public RawImage menuImg;

    public void Init()
    {
        menuImg.enabled = true;
    }

    public void OnStartBtnCall()
    {
        menuImg.enabled = false;
        SceneLogic.Instance.Begin();
    }
}
