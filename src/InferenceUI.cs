/*
 * Clue-ordering puzzle screen. Init blurs the background, shuffles the chapter's clues into the
 * clue image slots, and shows each clue as found or not found according to the items marked active
 * in SceneLogic. The player must click clues in rising order of their index. Reaching the
 * chapter's validClueCount calls the next callback, while a wrong click plays a jump scare and
 * returns to the previous step through OnGrayMaskBtnCall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InferenceUI : MonoBehaviour {
    public RawImage grayMaskImg;
    public RawImage[] clueImgs;
    public RawImage jumpScareImg;
    public AudioSource audioSource;
    public Text intro;

    private Chapter chapter;
    private Action nextClb;
    private Action previousClb;
    
    /// <summary>
    /// Number of clues already clicked in the correct order; the next expected clue index is
    /// clue_found + 1.
    /// </summary>
    private int clue_found;
    private int[] cur_clues;

	public void Init(Action nextClb_, Action previousClb_)
    {
        chapter = SceneLogic.Instance.CurChapter;
        clue_found = 0;
        nextClb = nextClb_;
        previousClb = previousClb_;

        grayMaskImg.enabled = true;
        grayMaskImg.gameObject.GetComponent<GrayMaskController>().GoBlur(0.5f, 1, ()=> { });
        grayMaskImg.material.SetFloat("_Mask", SceneLogic.ModuleType.Chapter == SceneLogic.Instance.curModuleType ? 1 : 0);

        Clue[] clueDatas = SceneLogic.Instance.dataCenter.clues;
        // Shuffles a copy so the chapter's stored clue order stays unchanged across visits.
        cur_clues = chapter.cluesIndice.Clone() as int[];
        Shuffle(cur_clues);
        // Stays true only while every clue's matching item is active; clues with no matching item
        // leave it unchanged.
        bool correct = true; 

        for (int i = 0, iLen = clueImgs.Length; i < iLen; i++)
        {
            clueImgs[i].enabled = true;
            if (i < chapter.cluesIndice.Length)
            {

                Clue clueData = clueDatas[cur_clues[i]];

                if (clueData != null)
                {
                    bool hasFound = false;
                    // If several items share the clue's itemIndex, the last one decides the sprite
                    // while all of them count toward correct.
                    for (int j = 0; j < SceneLogic.Instance.curItemList.Count; j++)
                    {
                        if (SceneLogic.Instance.curItemList[j].itemIndex == clueData.itemIndex)
                        {
                            hasFound = SceneLogic.Instance.curItemList[j].active;
                            correct &= hasFound;
                        }
                    }

                    if (hasFound)
                    {
                        clueImgs[i].texture = SceneLogic.Instance.GetTexture(clueData.activedSpName); 
                        clueImgs[i].SetNativeSize();
                    }
                    else
                    {
                        clueImgs[i].texture = SceneLogic.Instance.GetTexture(clueData.deactivedSpName); 
                        clueImgs[i].SetNativeSize();
                    }

                    // Stacks slots downward from 340 units above the panel, 85 apart: slot 0 sits
                    // at +340 and slot 2 at +170.
                    var offset = new Vector3(0, i * 85, 0);
                    clueImgs[i].gameObject.transform.position = (gameObject.transform.position + new Vector3(0, 340, 0) - offset);

                    clueImgs[i].gameObject.GetComponent<ShakeController>().ShakeWord();

                    clueImgs[i].enabled = true;
                }
                else
                {
                    Debug.LogWarning("线索信息不存在，本场景:" + SceneLogic.Instance.curChapterIndex + ",线索index:" + cur_clues[i]);
                }
            }
            else
            {
                clueImgs[i].enabled = false;
            }
        }

        // Hint text appears only in chapter index 1, chosen by whether all clue items were found.
        if (SceneLogic.Instance.curChapterIndex == 1)
        {
            if (correct)
            {
                intro.text = "找出美美的经历,按照发生顺序点击。";
                intro.enabled = true;
            }
            else
            {
                intro.text = "调查物品，唤起美美的回忆。";
                intro.enabled = true;
            }
        }
        else
        {
            intro.enabled = false;
        }
    }

    /// <summary>
    /// index_ is a slot number, so it goes through cur_clues to reach the clue data. Example with
    /// validClueCount 3: clicking index 1 and then 2 hides both, and clicking 3 next finishes the
    /// puzzle; clicking 4, or clicking 3 before 2, fails.
    /// </summary>
    public void OnClueClicked(int index_)
    {
        Clue[] clueDatas = SceneLogic.Instance.dataCenter.clues;
        if (clue_found + 1 == clueDatas[cur_clues[index_]].index && clueDatas[cur_clues[index_]].index != chapter.validClueCount)
        {
            clueImgs[index_].enabled = false;
            clue_found++;
            AudioClip clip = SceneLogic.Instance.GetAudioClip("文字片段点击消失");
            if (clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
            else
            {
                Debug.Log("audio not found ");
            }
        }
        else if (clue_found + 1 == clueDatas[cur_clues[index_]].index && clueDatas[cur_clues[index_]].index == chapter.validClueCount)
        {
            // Hides only the slots that held clues in Init.
            for (int j = 0, jLen = chapter.cluesIndice.Length; j < jLen; j++)
            {
                clueImgs[j].enabled = false;
            }
            intro.enabled = false;
            nextClb();
        }
        else if(clue_found + 1 != clueDatas[cur_clues[index_]].index)
        {
            intro.enabled = false;
            StartCoroutine(CoJumpAndFail());
        }
    }

    /// <summary>
    /// Hides all clues, clears the blur and disables the mask image once the blur ends, then hands
    /// control to the previous callback.
    /// </summary>
    public void OnGrayMaskBtnCall()
    {
        for (int i = 0, iLen = clueImgs.Length; i < iLen; i++)
        {
            clueImgs[i].enabled = false;
        }

        grayMaskImg.gameObject.GetComponent<GrayMaskController>().GoBlur(0.5f, -1, ()=> { grayMaskImg.enabled = false; });
        intro.enabled = false;
        previousClb();
    }

    /// <summary>
    /// Called on a wrong click, so the return to the previous step starts before the scare plays.
    /// </summary>
    IEnumerator CoJumpAndFail()
    {
        OnGrayMaskBtnCall();
        jumpScareImg.enabled = true;

        // Raises red by about 0.047 twenty times, adding about 0.94 over at least 0.2 s.
        for (int i = 0; i < 20; i++)
        {
            jumpScareImg.color += new Color(0.047058824f, 0, 0);
            yield return new WaitForSeconds(0.01f);
        }
        audioSource.PlayOneShot(SceneLogic.Instance.GetAudioClip("女鬼尖叫"));
        yield return new WaitForSeconds(0.5f);
        // Resets the color so the next scare ramps up from the same start.
        jumpScareImg.color = new Color(0.019607844f, 0, 0);
        jumpScareImg.enabled = false;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. Random.Range with ints leaves out its upper end, so r stays
    /// below i.
    /// </summary>
    private T[] Shuffle<T>(T[] array)
    {
        for (int i = array.Length; i > 1; i--)
        {
            int r = UnityEngine.Random.Range(0, i);
            T temp = array[r];
            array[r] = array[i - 1];
            array[i - 1] = temp;
        }
        return array;
    }

}
