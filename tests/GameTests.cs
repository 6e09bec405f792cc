/*
 * Drives the game through the same Game object and line commands a console player uses, and checks
 * the printed screen and sounds at each stage: start menu, prologue recall, research, inference,
 * the wife's and the husband's recalls, later chapters and the ending. The helpers chain into
 * longer routes: Fresh resets the scene, ToResearch reaches chapter one's research, and
 * FindAllAndLeave, InOrder and Recall finish single stages, which PlayChapter joins into one whole
 * chapter. A few tests drive FadeBg, GrayMaskController and ShakeController directly, frame by
 * frame, and one checks texture and clip lookup. All tests share one static scene and clock, so
 * parallel runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts keep their UIs in statics, as in one Unity scene, so every test plays in the one
/// scene that the start program builds, and each starts the game afresh from the start menu.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Built once, when the class is first used; the constructor already runs the first frame, so
    /// the scene is loaded and on the start menu.
    /// </summary>
    static readonly Game game = new Game();
    /// <summary>
    /// Taken before any test plays, so the start-menu test can check the true opening screen even
    /// after other tests have run.
    /// </summary>
    static readonly string opening = game.Screen();
    /// <summary>
    /// Records which images and texts show right after load, for Fresh to restore;
    /// Concat&lt;Behaviour&gt; lets RawImage and Text share one dictionary.
    /// </summary>
    static readonly Dictionary<Behaviour, bool> shownAtLoad = game.images.Concat<Behaviour>(game.texts).ToDictionary(b => b, b => b.enabled);
    static DataCenter Data { get { return SceneLogic.Instance.dataCenter; } }

    /// <summary>
    /// Plays the lines through the start program; returns what they printed and the screen after.
    /// </summary>
    static string Do(params string[] lines)
    {
        var output = new StringWriter();
        // Each call gets its own writer, so the returned text holds only what these lines printed
        // (sounds, "nothing to click there"), followed by the screen.
        Console.SetOut(output);
        foreach (var line in lines)
        {
            game.Play(line);
        }
        return output + game.Screen();
    }

    static void Fresh()
    {
        // Gives timed work already under way 600 frames (20 s at 1/30 s) to run on before the
        // shown flags are put back.
        Do("wait 20");
        foreach (var (behaviour, shown) in shownAtLoad)
        {
            behaviour.enabled = shown;
        }
        GameCenter.Instance.ResetRes();
    }

    /// <summary>
    /// Clicks the memory screen until the recall ends; returns all that it printed.
    /// </summary>
    static string Recall()
    {
        string printed = "";
        // Stops when the fade appears, when the memory text is empty, or after 20 clicks, so a
        // recall that never ends cannot loop forever.
        for (int i = 0; i < 20 && !game.fade.image.enabled && "" != game.memory.text.text; i++)
        {
            printed += Do("memory");
        }
        return printed;
    }

    static void ToResearch()
    {
        Fresh();
        // Start, click through the prologue, then 6 s for the fade into chapter one's research, as
        // the prologue test checks.
        Do("start");
        Recall();
        Do("wait 6");
    }

    /// <summary>
    /// The clue image that shows the chapter's clue of event order n.
    /// </summary>
    static int ClueImage(int n)
    {
        // First throws when the chapter has no clue with event order n.
        Clue clue = SceneLogic.Instance.CurChapter.cluesIndice.Select(c => Data.clues[c]).First(c => c.index == n);
        // Gives -1 when no shown image carries either of the clue's pictures; Play then finds no
        // image at index -1 and prints "nothing to click there".
        return Array.FindIndex(game.inference.clueImgs, img => img.enabled && (img.texture.name == clue.activedSpName || img.texture.name == clue.deactivedSpName));
    }

    /// <summary>
    /// Clicks the shown clues in the order the events happened; returns what the last click printed.
    /// </summary>
    static string InOrder()
    {
        string printed = "";
        // With three valid clues this clicks orders 1, 2 and 3; only the last click's output is
        // kept.
        for (int n = 1; n <= SceneLogic.Instance.CurChapter.validClueCount; n++)
        {
            printed = Do("clue " + ClueImage(n));
        }
        return printed;
    }

    static void FindAllAndLeave()
    {
        for (int i = 0; i < SceneLogic.Instance.CurChapter.itemsIndice.Length; i++)
        {
            Do("item " + i);
        }
        Do("leave");
    }

    static void PlayChapter()
    {
        // Research and inference, the wife's recall, 10 s for her drawing and the fade, the
        // husband's recall, then 6 s into the next chapter.
        FindAllAndLeave();
        InOrder();
        Recall();
        Do("wait 10");
        Recall();
        Do("wait 6");
    }

    /// <summary>
    /// Counts the hops that end within the time: a hop ends when neither flag is set any more.
    /// </summary>
    static int Hops(ShakeController shake, float seconds)
    {
        int hops = 0;
        for (float end = Time.timeSinceLevelLoad + seconds; Time.timeSinceLevelLoad < end;)
        {
            // The flags are read before the frame and again after it, so one hop counts on the
            // frame where the controller stops both leaving and entering.
            bool hopping = shake.isLeaving || shake.isEntering;
            EngineLoop.Frame(Game.FrameTime);
            hops += hopping && !shake.isLeaving && !shake.isEntering ? 1 : 0;
        }
        return hops;
    }

    [Fact]
    public void StartMenu_OpensTheGameAndStartBeginsThePrologue()
    {
        Assert.Contains("image picture: 召唤纸摆中间", opening);
        Assert.Contains("image menu", opening);
        Assert.DoesNotContain("womanBg", opening);

        Fresh();
        string screen = Do("start");
        Assert.DoesNotContain("image menu", screen);
        Assert.Contains("text text: 深夜，我和丈夫在客厅里摊开了召唤纸。", screen);
        // The menu image is hidden now, so a second start lands on nothing.
        Assert.Contains("nothing to click there", Do("start"));
    }

    [Fact]
    public void Prologue_ShowsAPieceAClickThenFadesToBlackIntoChapterOnesResearch()
    {
        Fresh();
        Do("start", "wait 0.5");
        // The text's newline shows as " / " on the screen, so this is two lines of one piece.
        Assert.Contains("text text: 深夜，我和丈夫在客厅里摊开了召唤纸。 / 我们的手叠在一起，握住同一支笔。", Do("memory"));
        Assert.Contains("text text: 笔尖自己动了起来。", Do("memory", "memory"));
        Recall();
        // The last click brings up the fade in black at full strength.
        Assert.Contains("fade RGBA(0.00, 0.00, 0.00, 1.00)", game.Screen());

        string screen = Do("wait 6");
        Assert.Contains("image item0: 相册 at (-300, 120, 0)", screen);
        Assert.Contains("image item2: 挂号单", screen);
        Assert.DoesNotContain("womanBg", screen);
    }

    [Fact]
    public void Research_ClickFindsTheItemAndLeavingOpensInference()
    {
        ToResearch();
        string screen = Do("item 1");
        Assert.Contains("sound: 拾起物品 (once)", screen);
        Assert.Contains("image item1: 发卡_已调查", screen);
        Assert.Contains("text desc: 一枚红色发卡，上面缠着几根长发。", screen);
        Assert.True(SceneLogic.Instance.curItemList.Single(item => item.itemIndex == 1).active);
        Assert.False(SceneLogic.Instance.curItemList.Single(item => item.itemIndex == 0).active);

        screen = Do("leave");
        Assert.DoesNotContain("image item", screen);
        // With one item found, clue2 shows but clue3 does not.
        Assert.Contains("image clue2", screen);
        Assert.DoesNotContain("image clue3", screen);
    }

    [Fact]
    public void Inference_FoundCluesInOrderLeadToTheWifesRecall()
    {
        ToResearch();
        FindAllAndLeave();
        string screen = game.Screen();
        // Every item found: three shown lines carry the lit clue texture.
        Assert.Equal(3, screen.Split('\n').Count(line => line.Contains("_亮")));
        Assert.Contains("text intro: 找出美美的经历,按照发生顺序点击。", screen);

        int image = ClueImage(1);
        screen = Do("clue " + image);
        Assert.Contains("sound: 文字片段点击消失 (once)", screen);
        // A right click plays its sound and takes that clue image off the screen.
        Assert.DoesNotContain("image clue" + image, screen);

        screen = InOrder();
        Assert.DoesNotContain("image clue", screen);
        Assert.DoesNotContain("text intro", screen);
        Assert.Contains("text text: 那年春天，我们在照相馆拍了结婚照。", screen);
    }

    [Fact]
    public void Inference_WrongClickScaresAndTheMaskReturnsToResearch()
    {
        ToResearch();
        Do("item 0", "leave");
        Assert.Contains("text intro: 调查物品，唤起美美的回忆。", game.Screen());
        // Only item 0 was found, and order 2 is clicked first, which is the wrong click.
        string screen = Do("clue " + ClueImage(2), "wait 1");
        Assert.Contains("sound: 女鬼尖叫 (once)", screen);
        // Within a second the jump scare's red has risen from the near-black set in Game to 0.96.
        Assert.Contains("image jumpScare RGBA(0.96, 0.00, 0.00", screen);
        Assert.Contains("image item0: 相册_已调查", screen);
        Assert.DoesNotContain("image clue", screen);
        Assert.DoesNotContain("jumpScare", Do("wait 1"));

        Do("leave");
        // The mask sends the player back to research, where item 1 is still unfound, with no
        // suffix after its name.
        screen = Do("mask", "wait 1");
        Assert.Contains("image item1: 发卡 at", screen);
        Assert.DoesNotContain("image clue", screen);
        Assert.DoesNotContain("grayMask", screen);
    }

    [Fact]
    public void WifesRecall_HandsShakeViolentlyThenDrawThePictureAndFadeToTheHusband()
    {
        ToResearch();
        FindAllAndLeave();
        InOrder();
        Assert.Contains("sound: 笔仙抖动作画 (once)", Recall());
        Assert.DoesNotContain("text text", game.Screen());
        // The hop under way when the drawing starts may last up to 1.5 s; a violent hop, 0.15 s.
        Assert.True(Hops(game.memory.hands, 2.9f) > 4);

        Assert.Contains("image picture: 画_结婚照", Do("wait 0.2"));
        Do("wait 0.5");
        // Once the drawing is done the hands hold still: the position after another 0.5 s is the
        // same.
        Vector3 stopped = game.memory.hands.transform.localPosition;
        Assert.Contains("fade RGBA(1.00, 0.88, 0.75, 1.00)", Do("wait 0.5"));
        Assert.Equal(stopped, game.memory.hands.transform.localPosition);
        Assert.Contains("image manBg: 丈夫回忆_客厅", Do("wait 2.5"));
    }

    [Fact]
    public void HusbandsRecall_ShowsEachBgThenFadesToTheNextChapterAndAfterTheLastToTheEnding()
    {
        ToResearch();
        FindAllAndLeave();
        InOrder();
        Recall();
        Do("wait 10");
        // Two clicks into the husband's recall switch his background.
        Assert.Contains("image manBg: 丈夫回忆_医院", Do("memory", "memory"));
        Recall();
        string screen = Do("wait 6");
        Assert.Contains("image item0: 手机 at", screen);
        // The next chapter's items all start unfound.
        Assert.DoesNotContain("_已调查", screen);
        Assert.DoesNotContain("manBg", screen);

        screen = Do("leave");
        Assert.DoesNotContain("_亮", screen);
        Assert.DoesNotContain("text intro", screen);

        // Leaving with nothing found shows no lit clue and no intro, and the mask returns to
        // research.
        Do("mask");
        PlayChapter();
        Assert.Contains("image item1: 召唤纸 at (200, 60, 0)", game.Screen());
    }

    [Fact]
    public void Ending_ShowsTheEndingImageThenReturnsToTheStartMenuAndPlaysAgain()
    {
        ToResearch();
        PlayChapter();
        PlayChapter();
        Assert.Contains("text text: 你终于想起来了。", Do("item 0", "leave"));
        Recall();
        string screen = Do("wait 2.5");
        Assert.Contains("sound: 结局音效 (once)", screen);
        Assert.Contains("image endingImg", screen);
        Assert.Contains("fade RGBA(1.00, 0.00, 0.00, 1.00)", screen);

        // The red fade is gone 0.2 s later; about 10 s on, a white fade comes, and 5 s after that
        // the start menu is back.
        Assert.DoesNotContain("fade", Do("wait 0.2"));
        Assert.Contains("fade RGBA(1.00, 1.00, 1.00, 1.00)", Do("wait 9.9"));
        screen = Do("wait 5");
        Assert.Contains("image picture: 召唤纸摆中间", screen);
        Assert.Contains("image menu", screen);
        Assert.DoesNotContain("endingImg", screen);
        // Start works again after the ending, opening the same prologue line as the first play.
        Assert.Contains("text text: 深夜，我和丈夫在客厅里摊开了召唤纸。", Do("start"));
    }

    [Fact]
    public void FadeBg_CallsMidOnceAtThePeakAndEndAtTheEnd()
    {
        Fresh();
        var calls = new List<string>();
        // A one-second fade: mid must come between 0.45 and 0.55 s, end at 1 s or later, and then
        // the fade image is hidden.
        game.fade.Fade(1, Color.black, () => calls.Add("mid " + Time.timeSinceLevelLoad), () => calls.Add("end " + Time.timeSinceLevelLoad));
        float start = Time.timeSinceLevelLoad;
        Do("wait 0.45");
        Assert.Empty(calls);
        Do("wait 0.1");
        Assert.Equal(new[] { "mid" }, calls.Select(call => call.Split(' ')[0]));
        Do("wait 1");
        Assert.Equal(new[] { "mid", "end" }, calls.Select(call => call.Split(' ')[0]));
        Assert.True(float.Parse(calls[1].Split(' ')[1]) - start >= 1);
        Assert.False(game.fade.image.enabled);
    }

    [Fact]
    public void GrayMaskController_ReachesItsTargetAndCallsBackOnce()
    {
        var image = new GameObject("blur").AddComponent<RawImage>();
        image.material = new Material();
        var controller = image.gameObject.AddComponent<GrayMaskController>();
        // One frame first, so the new controller gets its Awake and Start before GoBlur.
        EngineLoop.Frame(Game.FrameTime);
        int calls = 0;
        controller.GoBlur(0.3f, 1, () => calls++);
        Do("wait 1");
        Assert.Equal(3, image.material.GetFloat(Shader.PropertyToID("_Size")));
        // Many frames passed after arrival, yet the callback ran once.
        Assert.Equal(1, calls);

        // A null callback is accepted; this goal brings _Size back to 0 within half a second.
        controller.GoBlur(0, -1, null);
        Do("wait 0.5");
        Assert.Equal(0, image.material.GetFloat(Shader.PropertyToID("_Size")));
    }

    [Fact]
    public void ShakeController_ARadiusAwayHeadsBackNearTheAnchor()
    {
        var shake = new GameObject("shaken").AddComponent<ShakeController>();
        shake.ShakeViolently();
        // Placed 200 units from the anchor at the origin, where it stood when the shaking began.
        shake.transform.localPosition = new Vector3(200, 0);
        EngineLoop.Frame(Game.FrameTime);
        Assert.True(shake.isEntering);
        for (int i = 0; i < 30 && shake.isEntering; i++)
        {
            EngineLoop.Frame(Game.FrameTime);
        }
        Assert.False(shake.isEntering);
        // Within 30 frames it arrives no more than 85 × 0.2 × 1.5 = 25.5 units from the anchor.
        Assert.True(Vector3.Distance(shake.transform.localPosition, new Vector3()) <= 85 * 0.2f * 1.5f);
    }

    [Fact]
    public void GetTexture_KeepsAMissingNameAsNullAndAFoundOneAsItIs()
    {
        Assert.Null(SceneLogic.Instance.GetTexture("不存在的图"));
        // Asked twice, so a missing name still gives null on the second lookup.
        Assert.Null(SceneLogic.Instance.GetTexture("不存在的图"));
        Texture2D found = SceneLogic.Instance.GetTexture("画_雨夜");
        Assert.Equal("画_雨夜", found.name);
        // A repeated lookup returns the same Texture2D object.
        Assert.Same(found, SceneLogic.Instance.GetTexture("画_雨夜"));
        // A texture's name does not load as an audio clip.
        Assert.Null(SceneLogic.Instance.GetAudioClip("画_雨夜"));
    }
}
