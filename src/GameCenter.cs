/*
 * Scene singleton holding the main picture and the ending image; ResetRes puts a fixed texture
 * back on the picture and hides the ending image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCenter : MonoBehaviour
{
    private static GameCenter _instance;

    public RawImage picture;
	public RawImage endingImg;

    public static GameCenter Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void ResetRes()
    {
        picture.texture = SceneLogic.Instance.GetTexture("召唤纸摆中间");
		DisplayEndingImg(false);
    }
	
	public void DisplayEndingImg(bool show_)
	{
		endingImg.enabled = show_;
	}
}
