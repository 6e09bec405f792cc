/*
 * Recall screen that reveals memory text one tap at a time. Init picks the woman's or the man's
 * memory list from the current chapter, along with its music. OnScreenBtnCall appends pieces,
 * moves on to the next memory, and after the last one starts a closing sequence chosen by module
 * type. Those sequences run through FadeBg, coroutines and GoNext, and all end by calling the next
 * callback stored in Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MemoryUI : MonoBehaviour
{
    public RawImage womanBgImg;
    public RawImage manBgImg;
    RawImage curBgImg;

    public ShakeController hands;

    public RawImage picture;
    public GrayMaskController grayMaskController;
    
    public Text text;
    public AudioSource audioSource;

    int curTextIndex;
    int[] mIndexArray;
    int curMemoryIndex;
    Memory curMemoryData;
    Chapter chapter;
    System.Action nextClb;

    bool isWomanRecall;

    /// <summary>
    /// Gates taps; false until the woman's recall blur finishes and during the drawing sequence.
    /// </summary>
    bool canResponse;

    void Awake()
    {
        womanBgImg.enabled = false;
        manBgImg.enabled = false;
        text.text = "";
    }

    public void Init(Action nextClb_, bool isWomanRecall_)
    {
        chapter = SceneLogic.Instance.CurChapter;

        isWomanRecall = isWomanRecall_;
        nextClb = nextClb_;

        if (isWomanRecall)
        {
            // _Mask is 1 only in chapter mode, the same rule InferenceUI uses.
            womanBgImg.material.SetFloat("_Mask", SceneLogic.Instance.curModuleType == SceneLogic.ModuleType.Chapter ? 1 : 0);
            curBgImg = womanBgImg;
            canResponse = false;
            // Input stays off until the blur has finished.
            grayMaskController.GoBlur(0.3f, 1, () => { canResponse = true; });

            mIndexArray = chapter.femaleMemoriesIndice;

            // Assigns and restarts the track only when it differs, so music keeps playing between
            // steps that share it.
            if (audioSource.clip != SceneLogic.Instance.GetAudioClip("笔仙游戏+妻子故事"))
            {
                audioSource.clip = SceneLogic.Instance.GetAudioClip("笔仙游戏+妻子故事");
                audioSource.Play();
                audioSource.loop = true;
            }
        }
        else
        {
            curBgImg = manBgImg;
            canResponse = true;
            mIndexArray = chapter.maleMemoriesIndice;
            if (audioSource.clip != SceneLogic.Instance.GetAudioClip("丈夫回忆"))
            {
                audioSource.clip = SceneLogic.Instance.GetAudioClip("丈夫回忆");
                audioSource.Play();
                audioSource.loop = true;
            }
        }
        curBgImg.enabled = true;
        curMemoryIndex = 0;
        // mIndexArray holds indices into the DataCenter memories; display starts at the first
        // piece of the first memory.
        curMemoryData = SceneLogic.Instance.dataCenter.memories[mIndexArray[curMemoryIndex]];
        // The woman's background keeps its texture; only the man's changes with each memory.
        if (!isWomanRecall)
        {
            curBgImg.texture = SceneLogic.Instance.GetTexture(curMemoryData.bg);
        }
        curTextIndex = 0;
        text.text = curMemoryData.textPieces[curTextIndex];
        canResponse = !isWomanRecall;
    }

    public void OnScreenBtnCall()
    {
        if(canResponse)
        {
            // Example with two memories of three pieces each: taps one and two append lines, tap
            // three replaces the text with the second memory, and tap six reaches the closing
            // branch.
            curTextIndex++;
            if (curTextIndex < curMemoryData.textPieces.Length)
            {
                text.text += ("\n" + curMemoryData.textPieces[curTextIndex]);
            }
            else
            {
                if (curMemoryIndex < mIndexArray.Length - 1)
                {
                    curMemoryIndex++;
                    curTextIndex = 0;
                    curMemoryData = SceneLogic.Instance.dataCenter.memories[mIndexArray[curMemoryIndex]];
                    if (!isWomanRecall)
                    {
                        curBgImg.texture = SceneLogic.Instance.GetTexture(curMemoryData.bg);
                    }
                    text.text = curMemoryData.textPieces[curTextIndex];
                }
                else
                {
                    // Woman's recall in a chapter: clear the blur, shake the hands hard, draw the
                    // chapter picture after 3 s and fade to the next step after 4 s.
                    if(isWomanRecall && SceneLogic.ModuleType.Chapter == SceneLogic.Instance.curModuleType)
                    {
                        // Blocks further taps so the sequence starts only once.
                        canResponse = false;
                        womanBgImg.material.SetFloat("_Mask", 0);
                        text.text = "";
                        grayMaskController.GoBlur(0.3f, -1, null);
                        hands.ShakeViolently();
                        audioSource.PlayOneShot(SceneLogic.Instance.GetAudioClip("笔仙抖动作画"));
                        StartCoroutine(HandsDraw(3f));
                        StartCoroutine(WaitForNext(4f));
                    }
                    else if (SceneLogic.ModuleType.Chapter == SceneLogic.Instance.curModuleType)
                    {
                        // Man's recall in a chapter: GoNext runs at the fade's peak.
                        FadeBg.Instance.Fade(5, new Color(1, 0.88f, 0.75f), GoNext, null);
                    }
                    else if (SceneLogic.ModuleType.Prologue == SceneLogic.Instance.curModuleType)
                    {
                        // Prologue recall: black fade, with GoNext at its peak.
                        FadeBg.Instance.Fade(5, Color.black, GoNext, null);
                    }
                    else
                    {
                        // Ending recall: at the black fade's peak, WaitToPlayEndingPicture shows
                        // the ending image.
                        FadeBg.Instance.Fade(5, Color.black, WaitToPlayEndingPicture, null);
                    }
                }
            }
        }

    }


    IEnumerator HandsDraw(float time_)
    {
        yield return new WaitForSeconds(time_);
        hands.ShakeStop();
        picture.texture = SceneLogic.Instance.GetTexture(chapter.picture);
    }

    /// <summary>
    /// Calls nextClb directly at the fade's peak, without GoNext's reset.
    /// </summary>
    IEnumerator WaitForNext(float time_)
    {
        yield return new WaitForSeconds(time_);
        curBgImg.enabled = false;
        FadeBg.Instance.Fade(5, new Color(1, 0.88f, 0.75f), nextClb, null);
    }

    IEnumerator WaitToEndingFadeOut(float time_)
    {
        yield return new WaitForSeconds(time_);
        FadeBg.Instance.Fade(5, Color.white, GoNext, null);
    }

    /// <summary>
    /// Runs at the fade's peak: turns the overlay red, finishes the fade in 0.1 s, shows the ending
    /// image, and after 10 s fades to white with GoNext at the peak.
    /// </summary>
    private void WaitToPlayEndingPicture()
    {
        FadeBg.Instance.SetColor(Color.red);
        FadeBg.Instance.SetNewDuration(0.1f);
        audioSource.PlayOneShot(SceneLogic.Instance.GetAudioClip("结局音效"));
        GameCenter.Instance.DisplayEndingImg(true);
        StartCoroutine(WaitToEndingFadeOut(10f));
    }

    /// <summary>
    /// Resets the screen and resumes normal hand shaking before moving on, and restores the first
    /// music track if another is playing.
    /// </summary>
    private void GoNext()
    {
        manBgImg.texture = null;
        curBgImg.enabled = false;
        text.text = "";
        hands.ShakeNormally();

        if (audioSource.clip != SceneLogic.Instance.GetAudioClip("笔仙游戏+妻子故事"))
        {
            audioSource.clip = SceneLogic.Instance.GetAudioClip("笔仙游戏+妻子故事");
            audioSource.Play();
            audioSource.loop = true;
        }
        nextClb();
    }
}
