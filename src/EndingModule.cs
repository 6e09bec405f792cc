/*
 * Runs the ending as two steps, research then the woman's recall, using the ending chapter's data.
 * Next moves from research to the recall, and any later call ends the module through its end
 * callback.
 */
using UnityEngine;

public class EndingModule : BxCommonModule
{
    ResearchModule research;
    WomanRecallModule womanRecall;
    SceneLogic.ModuleType curModuleType;

    public override void Begin()
    {
        Debug.Log("In EndingModule");
        chapter.DebugLog();

        research = new ResearchModule();
        research.Init(Next, null, chapter);

        womanRecall = new WomanRecallModule();
        womanRecall.Init(Next, null, chapter);

        curModuleType = SceneLogic.ModuleType.Research;
        research.Begin();
    }

    public override void Next()
    {
        switch (curModuleType)
        {
            case SceneLogic.ModuleType.Research:
                curModuleType = SceneLogic.ModuleType.WomanRecall;
                womanRecall.Begin();
                break;
            // Reached when the recall finishes.
            default:
                endCallback();
                break;
        }
    }
}
