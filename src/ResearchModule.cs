/*
 * Starts the research screen on a ResearchUI found once and kept in a public static field.
 */
using UnityEngine;


public class ResearchModule : BxCommonModule
{
    public static ResearchUI ui;
    public override void Begin()
    {
        if(null == ui)
        {
            ui = GameObject.FindObjectOfType<ResearchUI>();
        }
        ui.Init(endCallback);
    }

    public override void Next()
    {
        
    }
}
