/*
 * Starts the inference screen, finding its InferenceUI once and sharing it across all instances
 * through a static field.
 */
using UnityEngine;

public class InferenceModule : BxCommonModule {
    static InferenceUI ui;
    public override void Begin()
    {
        if (null == ui)
        {
            ui = GameObject.FindObjectOfType<InferenceUI>();
        }
        ui.Init(endCallback, preCallback);
    }

    public override void Next()
    {
    }
}
