/*
 * Full-screen fade overlay driven through a shader material. Fade raises the _Alpha property from
 * 0 to 1 and back to 0 over the given duration, calling the middle callback at the peak and the
 * end callback when done. Update does the work each frame while goFade is set. The instance is
 * stored in Awake for global use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeBg : MonoBehaviour
{
    private static FadeBg _instance;
    public Material material;
    public RawImage image;

    int pColorID;
    int pAlphaID;

    private float timeStamp;
    private float duration;
    private bool goFade;
    private Action midClb;
    private Action endClb;
    private bool hasMidClbCall;

    public static FadeBg Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        pColorID = Shader.PropertyToID("_Color");
        pAlphaID = Shader.PropertyToID("_Alpha");
        goFade = false;
        _instance = this;
    }

    public void SetColor(Color color_)
    {
        material.SetColor(pColorID, color_);
    }

    /// <summary>
    /// Jumps a running fade to its peak and finishes it in duration_ seconds: with 0.1, duration
    /// becomes 0.2 and the start moves 0.1 s back, so progress reads 0.5 at once.
    /// </summary>
    public void SetNewDuration(float duration_)
    {
        duration = duration_ * 2;
        timeStamp = Time.timeSinceLevelLoad - duration_;
    }

    public void Fade(float duration_, Color color_, Action midClb_, Action endClb_)
    {
        material.SetColor(pColorID, color_);
        timeStamp = Time.timeSinceLevelLoad;
        duration = duration_;

        midClb = midClb_;
        endClb = endClb_;

        image.enabled = true;

        goFade = true;
        hasMidClbCall = false;
    }

    void Update()
    {
        if (goFade)
        {
            float progress = (Time.timeSinceLevelLoad - timeStamp) / duration;

            if (progress >= 1)
            {
                progress = 1;
                goFade = false;
                image.enabled = false;
                if (null != endClb)
                {
                    endClb();
                    // The end callback started a new fade: that fade runs from the next frame.
                    if (goFade)
                    {
                        return;
                    }
                }
            }

            // Runs once per fade, and also on the last frame if a long frame skipped past the
            // midpoint.
            if(!hasMidClbCall && progress >= 0.5f)
            {
                hasMidClbCall = true;
                if(null != midClb)
                {
                    midClb();
                }
            }
            
            // Triangle curve: progress 0, 0.25, 0.5 and 1 give 0, 0.5, 1 and 0 before smoothing.
            float curData = 1 - Mathf.Abs(1 - progress * 2);
            curData = Mathf.SmoothStep(0, 1, curData);
            material.SetFloat(pAlphaID, curData);
        }
    }
}
