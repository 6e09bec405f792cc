/*
 * Runs one chapter as a fixed chain of four submodules: research, inference, the woman's recall
 * and the man's recall. Begin builds fresh submodules that all report to Next. Next advances
 * curModuleType one step and starts the following submodule, and after the man's recall it calls
 * the chapter's own end callback. Inference alone also gets Previous, which sends play back to
 * research.
 */
using UnityEngine;

public class ChapterModule : BxCommonModule
{
    ResearchModule research;
    InferenceModule inference;
    WomanRecallModule womanRecall;
    ManRecallModule manRecall;
    
    /// <summary>
    /// Step tracker local to this chapter, separate from SceneLogic's curModuleType.
    /// </summary>
    SceneLogic.ModuleType curModuleType;

    public override void Begin()
    {
        research = new ResearchModule();
        research.Init(Next, null, chapter);

        inference = new InferenceModule();
        inference.Init(Next, Previous, chapter);

        womanRecall = new WomanRecallModule();
        womanRecall.Init(Next, null, chapter);

        manRecall = new ManRecallModule();
        manRecall.Init(Next, null, chapter);

        curModuleType = SceneLogic.ModuleType.Research;
        research.Begin();
    }

    public override void Next()
    {
        switch(curModuleType)
        {
            case SceneLogic.ModuleType.Research:
                curModuleType = SceneLogic.ModuleType.Inference;
                inference.Begin();
                break;
            case SceneLogic.ModuleType.Inference:
                curModuleType = SceneLogic.ModuleType.WomanRecall;
                womanRecall.Begin();
                break;
            case SceneLogic.ModuleType.WomanRecall:
                curModuleType = SceneLogic.ModuleType.ManRecall;
                manRecall.Begin();
                break;
            case SceneLogic.ModuleType.ManRecall:
                endCallback();
                break;
        }
    }

    public void Previous()
    {
        curModuleType = SceneLogic.ModuleType.Research;
        research.Begin();
    }
}
