/*
 * Lazily created singleton that drives the whole game and caches loaded assets. Init loads the
 * DataCenter asset and builds one module for the prologue, one for each middle chapter and one for
 * the ending. Begin starts the prologue, and every module's end callback is Next, which steps
 * curChapterIndex and starts the matching module. It also keeps the per-chapter item list and
 * loads textures and sounds from Resources by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLogic {
    private static SceneLogic _instance;
    public List<CurrentItem> curItemList;
    public int curClueIndex;
    public int curMemoryIndex;
    public int curChapterIndex;
    public ModuleType curModuleType;
    public DataCenter dataCenter;

    private PrologueModule prologue;
    private ChapterModule[] chapters;
    public EndingModule ending;

    private Dictionary<string, Texture2D> texDic;
    private Dictionary<string, AudioClip> audioDic;

    public static SceneLogic Instance
    {
        get
        {
            if(null == _instance)
            {
                _instance = new SceneLogic();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Before Begin runs, curChapterIndex is -1 and this index is out of range.
    /// </summary>
    public Chapter CurChapter
    {
        get
        {
            return dataCenter.chapters[curChapterIndex];
        }
    }

    public void Init()
    {
        dataCenter = Resources.Load<DataCenter>("BiXianData");

        curItemList = new List<CurrentItem>();
        curClueIndex = -1;
        curMemoryIndex = -1;
        curChapterIndex = -1;
        curModuleType = ModuleType.Prologue;

        texDic = new Dictionary<string, Texture2D>();
        audioDic = new Dictionary<string, AudioClip>();

        prologue = new PrologueModule();
        // Data entry 0 is the prologue and the last entry is the ending, so only the entries
        // between them get a ChapterModule; fewer than two entries gives a negative array size and
        // throws.
        chapters = new ChapterModule[dataCenter.chapters.Length - 2];
        for(int i = 0, count = chapters.Length; i < count; i++)
        {
            chapters[i] = new ChapterModule();
        }
        ending = new EndingModule();

    }

    /// <summary>
    /// Rebuilds the item list with every item of the current chapter marked inactive; InferenceUI
    /// reads the active flags.
    /// </summary>
    public void UpdateOnEveryChapter()
    {
        curItemList.Clear();
        int[] items = dataCenter.chapters[curChapterIndex].itemsIndice;
        for(int i = 0, iLen = items.Length; i < iLen; i++)
        {
            var curItem = new CurrentItem();
            curItem.active = false;
            curItem.itemIndex = items[i];
            curItemList.Add(curItem);
        }
    }

    public void Begin()
    {
        curChapterIndex = 0;
        curModuleType = ModuleType.Prologue;
        prologue.Init(Next, null, dataCenter.chapters[curChapterIndex]);
        prologue.Begin();
    }
    
    /// <summary>
    /// Example with 5 data entries: indices 1 to 3 run ChapterModules 0 to 2, index 4 runs the
    /// ending, and index 5 resets the scene and calls StartMenu.Init.
    /// </summary>
    public void Next()
    {
        int totalChapters = dataCenter.chapters.Length;
        curChapterIndex++;

        if (curChapterIndex < (totalChapters - 1))
        {
            UpdateOnEveryChapter();
            curModuleType = ModuleType.Chapter;
            chapters[curChapterIndex - 1].Init(Next, null, dataCenter.chapters[curChapterIndex]);
            chapters[curChapterIndex - 1].Begin();
        }
        else if(curChapterIndex == (totalChapters - 1))
        {
            curItemList.Clear();
            curModuleType = ModuleType.Ending;
            ending.Init(Next, null, dataCenter.chapters[curChapterIndex]);
            ending.Begin();
        }
        else
        {
            GameCenter.Instance.ResetRes();
            GameObject.FindObjectOfType<StartMenu>().Init();
        }
    }

    /// <summary>
    /// Results are cached per name, including null when Resources finds nothing, so each name is
    /// loaded at most once.
    /// </summary>
    public Texture2D GetTexture(string name_)
    {
        Texture2D tex;
        if (!texDic.ContainsKey(name_))
        {
            tex = Resources.Load<Texture2D>("Textures/" + name_);
            texDic.Add(name_, tex);
        }
        else
        {
            tex = texDic[name_];
        }
        return tex;
    }

    public AudioClip GetAudioClip(string name_)
    {
        AudioClip clip;
        if (!audioDic.ContainsKey(name_))
        {
            clip = Resources.Load<AudioClip>("Sounds/" + name_);
            audioDic.Add(name_, clip);
        }
        else
        {
            clip = audioDic[name_];
        }
        return clip;
    }

    public class CurrentItem
    {
        public int itemIndex;
        public bool active;
    }

    public enum ModuleType
    {
        Research,
        Inference,
        WomanRecall,
        ManRecall,
        Prologue,
        Chapter,
        Ending
    }
}
