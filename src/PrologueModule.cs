/// <summary>
/// Runs the prologue as the woman's recall alone, then calls its end callback if one was given.
/// </summary>
public class PrologueModule : BxCommonModule {
    WomanRecallModule womanRecall;
    public override void Begin()
    {
        womanRecall = new WomanRecallModule();
        womanRecall.Init(Next, null, chapter);
        womanRecall.Begin();
    }

    public override void Next()
    {
        if(null != endCallback)
        {
            endCallback();
        }
    }
}
