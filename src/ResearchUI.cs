using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chapter's items. Clicking one marks it active in SceneLogic.curItemList, which the
/// inference reads to tell found clues, and shows its description. Leaving hands on to the next step.
/// </summary>
public class ResearchUI : MonoBehaviour {
    public RawImage[] itemImgs;
    public RawImage leaveBtnImg;
    public Text desc;
    public AudioSource audioSource;

    private int[] cur_items;
    private Action nextClb;

    public void Init(Action nextClb_)
    {
        nextClb = nextClb_;
        cur_items = SceneLogic.Instance.CurChapter.itemsIndice;
        Item[] itemDatas = SceneLogic.Instance.dataCenter.items;

        // Extra images beyond the item count are hidden.
        for (int i = 0, iLen = itemImgs.Length; i < iLen; i++)
        {
            itemImgs[i].enabled = i < cur_items.Length;
            if (itemImgs[i].enabled)
            {
                Item data = itemDatas[cur_items[i]];
                SceneLogic.CurrentItem curItem = FindCurrentItem(cur_items[i]);
                bool hasFound = null != curItem && curItem.active;
                itemImgs[i].texture = SceneLogic.Instance.GetTexture(hasFound ? data.pic_name_clicked : data.pic_name_init);
                itemImgs[i].gameObject.transform.localPosition = data.position;
            }
        }
        desc.enabled = false;
        leaveBtnImg.enabled = true;
    }

    public void OnItemClicked(int index_)
    {
        Item data = SceneLogic.Instance.dataCenter.items[cur_items[index_]];
        // The ending's research finds nothing: its items have no entry in the list.
        SceneLogic.CurrentItem curItem = FindCurrentItem(cur_items[index_]);
        if (null != curItem)
        {
            curItem.active = true;
        }

        itemImgs[index_].texture = SceneLogic.Instance.GetTexture(data.pic_name_clicked);
        desc.text = data.desc;
        desc.gameObject.transform.localPosition = data.desc_position;
        desc.enabled = true;
        audioSource.PlayOneShot(SceneLogic.Instance.GetAudioClip(data.sfx));
    }

    public void OnLeaveBtnCall()
    {
        for (int i = 0, iLen = itemImgs.Length; i < iLen; i++)
        {
            itemImgs[i].enabled = false;
        }
        desc.enabled = false;
        leaveBtnImg.enabled = false;
        nextClb();
    }

    private SceneLogic.CurrentItem FindCurrentItem(int itemIndex_)
    {
        return SceneLogic.Instance.curItemList.Find(curItem => curItem.itemIndex == itemIndex_);
    }
}
