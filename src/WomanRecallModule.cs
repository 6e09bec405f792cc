/*
 * Starts the woman's recall on the shared MemoryUI, found once and kept in a static field.
 */
using UnityEngine;

public class WomanRecallModule : BxCommonModule
{
    static MemoryUI ui;
    public override void Begin()
    {
        if (null == ui)
        {
            ui = GameObject.FindObjectOfType<MemoryUI>();
        }
        ui.Init(endCallback, true);
    }

    public override void Next()
    {
    }
}
