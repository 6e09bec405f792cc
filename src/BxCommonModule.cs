/*
 * Base for the game's step modules: Init stores the finish callback, the go-back callback and the
 * chapter data, and must run before Begin.
 */
using System;
using UnityEngine;

public abstract class BxCommonModule {
    protected Action endCallback;
    protected Action preCallback;

    protected Chapter chapter;
    public abstract void Begin();
    public abstract void Next();

    public void Init(Action endCallback_, Action preCallback_, Chapter chapter_)
    {
        endCallback = endCallback_;
        preCallback = preCallback_;
        chapter = chapter_;
    }
}
