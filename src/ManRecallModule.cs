/*
 * Starts the man's recall on the shared MemoryUI, found once and kept in a static field.
 */
using UnityEngine;

public class ManRecallModule : BxCommonModule {
    static MemoryUI ui;
    public override void Begin()
    {
        if (null == ui)
        {
            ui = GameObject.FindObjectOfType<MemoryUI>();
        }
        ui.Init(endCallback, false);
    }

    public override void Next()
    {
    }
}
