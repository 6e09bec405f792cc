/*
 * Animates the _Size property of its RawImage's material. GoBlur starts a move from the current
 * value to 3 or to 0, and Update interpolates linearly until progress passes 1, then calls the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GrayMaskController : MonoBehaviour {
    private Material blurMat;
    int pSizeID;

    private float timeStamp;
    private float duration;
    private bool goBlur = false;
    private float from;
    private float to;
    private Action callback;

    private bool hasInit;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        pSizeID = Shader.PropertyToID("_Size");
        goBlur = false;
        blurMat = GetComponent<RawImage>().material;
        hasInit = true;
    }

    /// <summary>
    /// Positive dir_ blurs toward 3, and zero or negative toward 0. A duration of zero or less
    /// becomes 0.1 s so the division in Update stays finite. Init runs here too in case Awake has
    /// not run yet.
    /// </summary>
    public void GoBlur(float duration_, float dir_, Action callback_)
    {
        if (!hasInit)
        {
            Init();
        }

        timeStamp = Time.timeSinceLevelLoad;
        duration = duration_ <= 0 ? 0.1f : duration_;
        goBlur = true;
        callback = callback_;
        from = blurMat.GetFloat(pSizeID);
        to = dir_ > 0 ? 3 : 0;
    }

    private void Update()
    {
        if(goBlur)
        {
            float progress = (Time.timeSinceLevelLoad - timeStamp) / duration;
            
            if (progress > 1)
            {
                progress = 1;
                goBlur = false;

                if(null != callback)
                {
                    callback();
                }
            }
            blurMat.SetFloat(pSizeID, Mathf.Lerp(from, to, progress));
        }
    }
}
