// The start: does the Unity player's part for the game's one scene, and no more. It builds the
// scene's objects with the fields the scripts use, loads them, runs frames on the engine
// stand-in's clock, takes the player's clicks from standard input, one a line, and after each
// line prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    public const float FrameTime = 1 / 30f;

    public readonly List<RawImage> images = new List<RawImage>();
    public readonly List<Text> texts = new List<Text>();
    public readonly FadeBg fade;
    public readonly MemoryUI memory;
    public readonly InferenceUI inference;
    public readonly ResearchUI research;
    public readonly StartMenu startMenu;
    readonly Dictionary<string, (Func<int, RawImage> image, Action<int> click)> buttons;

    public static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Screen());
        for (string line; null != (line = Console.ReadLine());)
        {
            Console.WriteLine("> " + line);
            game.Play(line);
            Console.WriteLine(game.Screen());
        }
    }

    /// <summary>
    /// Builds the scene in the start-menu state and loads it (Awake, Start).
    /// </summary>
    public Game()
    {
        var gameCenter = Add<GameCenter>("GameCenter");
        gameCenter.picture = Image("picture", true);
        gameCenter.picture.texture = Resources.Load<Texture2D>("Textures/召唤纸摆中间");
        gameCenter.endingImg = Image("endingImg", false);

        fade = Add<FadeBg>("FadeBg");
        fade.material = new Material();
        fade.image = new GameObject("fade").AddComponent<RawImage>();
        fade.image.enabled = false;

        var grayMaskImg = Image("grayMask", false);
        grayMaskImg.material = new Material();
        var grayMaskController = grayMaskImg.gameObject.AddComponent<GrayMaskController>();

        memory = Add<MemoryUI>("MemoryUI");
        memory.womanBgImg = Image("womanBg", true);
        memory.womanBgImg.material = new Material();
        memory.manBgImg = Image("manBg", true);
        memory.hands = Image("hands", true).gameObject.AddComponent<ShakeController>();
        memory.picture = gameCenter.picture;
        memory.grayMaskController = grayMaskController;
        memory.text = Label("text", true);
        memory.audioSource = memory.gameObject.AddComponent<AudioSource>();

        inference = Add<InferenceUI>("InferenceUI");
        inference.grayMaskImg = grayMaskImg;
        inference.clueImgs = Enumerable.Range(0, 4).Select(i => Image("clue" + i, false)).ToArray();
        foreach (var clueImg in inference.clueImgs)
        {
            clueImg.gameObject.AddComponent<ShakeController>();
        }
        inference.jumpScareImg = Image("jumpScare", false);
        inference.jumpScareImg.color = new Color(0.019607844f, 0, 0);
        inference.audioSource = inference.gameObject.AddComponent<AudioSource>();
        inference.intro = Label("intro", false);

        research = Add<ResearchUI>("ResearchUI");
        research.itemImgs = Enumerable.Range(0, 3).Select(i => Image("item" + i, false)).ToArray();
        research.leaveBtnImg = Image("leave", false);
        research.desc = Label("desc", false);
        research.audioSource = research.gameObject.AddComponent<AudioSource>();

        startMenu = Add<StartMenu>("StartMenu");
        startMenu.menuImg = Image("menu", true);

        buttons = new Dictionary<string, (Func<int, RawImage>, Action<int>)>
        {
            ["start"] = (i => startMenu.menuImg, i => startMenu.OnStartBtnCall()),
            ["item"] = (i => research.itemImgs.ElementAtOrDefault(i), research.OnItemClicked),
            ["leave"] = (i => research.leaveBtnImg, i => research.OnLeaveBtnCall()),
            ["clue"] = (i => inference.clueImgs.ElementAtOrDefault(i), inference.OnClueClicked),
            ["mask"] = (i => inference.grayMaskImg, i => inference.OnGrayMaskBtnCall()),
            ["memory"] = (i => memory.womanBgImg.enabled ? memory.womanBgImg : memory.manBgImg, i => memory.OnScreenBtnCall()),
        };
        EngineLoop.Frame(FrameTime);
    }

    /// <summary>
    /// One line of the player's: "wait SECONDS", or a click on a button by name, with the index of
    /// an item or a clue image ("item 0", "clue 2"). A click lands only on a button that shows,
    /// and nothing can be clicked while the fade or the ending image covers the screen.
    /// </summary>
    public void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 1 && "wait" == words[0] && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
            return;
        }
        int.TryParse(words.ElementAtOrDefault(1), out int index);
        if (words.Length == 0 || !buttons.TryGetValue(words[0], out var button))
        {
            Console.WriteLine("buttons: " + string.Join(", ", buttons.Keys) + "; or wait SECONDS");
            return;
        }
        RawImage image = button.image(index);
        if (null == image || !image.enabled || fade.image.enabled || GameCenter.Instance.endingImg.enabled)
        {
            Console.WriteLine("nothing to click there");
        }
        else
        {
            button.click(index);
        }
        EngineLoop.Frame(FrameTime);
    }

    public void Wait(float seconds)
    {
        for (float end = Time.timeSinceLevelLoad + seconds; Time.timeSinceLevelLoad < end;)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Each image that shows, with its texture, position and tint; each text that shows; the fade.
    /// </summary>
    public string Screen()
    {
        var lines = new List<string> { FormattableString.Invariant($"[{Time.timeSinceLevelLoad:0.0}s]") };
        foreach (var image in images.Where(image => image.enabled))
        {
            lines.Add("  image " + image.gameObject.name + (null != image.texture ? ": " + image.texture.name : "")
                + (image.transform.localPosition.Equals(new Vector3()) ? "" : " at " + image.transform.localPosition)
                + (image.color.Equals(Color.white) ? "" : " " + image.color));
        }
        foreach (var text in texts.Where(text => text.enabled && "" != text.text))
        {
            lines.Add("  text " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
        }
        if (fade.image.enabled)
        {
            lines.Add("  fade " + fade.material.GetColor(Shader.PropertyToID("_Color"))
                + FormattableString.Invariant($" strength {fade.material.GetFloat(Shader.PropertyToID("_Alpha")):0.00}"));
        }
        return string.Join("\n", lines);
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    RawImage Image(string name, bool shown)
    {
        var image = Add<RawImage>(name);
        image.enabled = shown;
        images.Add(image);
        return image;
    }

    Text Label(string name, bool shown)
    {
        var text = Add<Text>(name);
        text.enabled = shown;
        texts.Add(text);
        return text;
    }
}
