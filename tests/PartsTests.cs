/*
 * Exercises components directly rather than through whole screens. PartsRules builds an atlas
 * sprite, a rank row, the Android sound player and the config tables without booting the game. The
 * GameTests half mostly boots first and steps time with Game.Run waits to drive the countdown
 * label, the image button, the Atween helpers, ad messages, the ready countdown and shared
 * resource loading. Tests that create root GameObjects destroy them at the end. Game.Printed
 * captures what calls write, so sound and load messages can be compared as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using GameConfigData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The parts no screen of the run reaches, driven the way their users drive them.</summary>
public class PartsRules
{
    /// <summary>Opens the protected trim step, as a derived sprite would use it.</summary>
    class TrimSprite : UISymmetricSprite
    {
        /// <summary>
        /// TrimSpriteRect sets TrimOuter from leftTrim, bottomTrim and trimValue; returning it lets
        /// the test read the trimmed rect.
        /// </summary>
        public Rect Trim() { TrimSpriteRect(); return TrimOuter; }
    }

    [Fact]
    public void F1_SymmetricSpriteMirrorsItsAtlasSprite()
    {
        UIAtlas atlas = new GameObject("atlas").AddComponent<UIAtlas>();
        atlas.texture = new Texture { width = 64, height = 64 };
        atlas.spriteList.Add(new UISpriteData { name = "s", outer = new Rect(10, 20, 20, 16), inner = new Rect(13, 24, 12, 8), paddingLeft = 0.2f, paddingTop = 0.2f });
        TrimSprite sprite = atlas.gameObject.AddComponent<TrimSprite>();
        (sprite.atlas, sprite.spriteName) = (atlas, "s");
        var (verts, uvs, cols) = (new BetterList<Vector3>(), new BetterList<Vector2>(), new BetterList<Color32>());
        // Sizes are reset before each OnFill, so index 0 onward always belongs to the latest fill.
        Action fill = () => { verts.size = uvs.size = cols.size = 0; sprite.OnFill(verts, uvs, cols); };
        fill();
        // Left: x 10..30 inset to 11..29, y 20..36 is 28..44 (of 64) upwards; the left half mirrors.
        Func<int, string> px = i => uvs[i].x * 64 + " " + uvs[i].y * 64;
        // Eight vertices are two quads; vertex 4 starts the mirrored half at x 11 where vertex 0
        // sits at 29.
        Assert.Equal((8, 8, "29 44", "11 44", "29 28"), (verts.size, cols.size, px(0), px(4), px(6)));
        sprite.transform.localScale = new Vector3(-1, 1, 1);
        sprite.transform.localPosition = new Vector3(3.2f, 4.2f, 0.6f);
        // The negative x scale keeps its sign, giving -18.
        sprite.MakePixelPerfect();
        // 18 x 16 pixels, 22 x 19 with padding: the odd centred height goes to a half pixel.
        Assert.Equal((new Vector3(-18, 16, 1), new Vector3(3, 4.5f, 1)), (sprite.transform.localScale, sprite.transform.localPosition));
        sprite.pivot = UIWidget.Pivot.BottomRight;
        // The border is the inner rect's inset within the outer, in left, bottom, right, top
        // order: 13 - 10 = 3, 24 - 20 = 4, 30 - 25 = 5 and 36 - 32 = 4.
        Assert.Equal((new Vector4(3, 4, 5, 4), new Vector2(-1, 1)), (sprite.border, sprite.pivotOffset));
        (sprite.leftTrim, sprite.bottomTrim, sprite.trimValue) = (true, true, 2);
        // A trimValue of 2 moves x from 11 to 13 and takes 2 off both sizes: width 18 to 16,
        // height 16 to 14.
        Assert.Equal(new Rect(13, 20, 16, 14), sprite.Trim());
        sprite.Style = UISymmetricSprite.Direction.Up;
        fill();
        // Up: y inset to 21..35, x kept; the bottom half mirrors.
        Assert.Equal(("10 43", "10 29", -0.5f), (px(0), px(4), verts[5].y));
        sprite.m_Symmetric = false;
        fill();
        // Without m_Symmetric a single quad of four vertices is filled.
        Assert.Equal((4, 4), (verts.size, cols.size));
        // The sprite sits on the atlas's GameObject, so this removes both.
        Object.Destroy(atlas.gameObject);
    }

    [Fact]
    public void F3_RankRowShowsIconNumberOwnRowAndUnranked()
    {
        var parent = new GameObject("ranks");
        // Built from the UI/UI_RankItem prefab, so its labels and sprites are wired as in the
        // game.
        UI_RankItem row = NGUITools.AddChild(parent, Resources.Load("UI/UI_RankItem") as GameObject).GetComponent<UI_RankItem>();
        Func<string> shown = () => string.Join("|", row.u_rankLable.text, row.u_nameLable.text, row.u_scoreLable.text, row.u_rankIcon.gameObject.activeSelf, row.u_bg.gameObject.activeSelf);
        row.UpdateItem(new RankData { uname = "ann", score = 900 }, 2);
        // Rank 2 uses the RankIcon_2 sprite and leaves the rank text empty.
        Assert.Equal(("|ann|900|True|True", "RankIcon_2"), (shown(), row.u_rankIcon.spriteName));
        row.UpdateItem(new RankData { uname = "me", score = 5 }, 7, true);
        // The third argument marks the player's own row: the name gets a suffix, the background
        // hides and the name colour has blue 83/255.
        Assert.Equal(("7|me[自己]|5|False|False", 83 / 255f), (shown(), row.u_nameLable.color.b));
        row.UpdateItem(null, 4);
        // Null data still shows the rank number but blanks the name and score.
        Assert.Equal("4|||False|True", shown());
        row.UpdateItem(new RankData { uname = "bob", score = 1 }, 11);
        // Rank 11 shows a fixed text instead of its number, at font size 36 and x 30, while rank 7
        // still showed 7.
        Assert.Equal(("未上榜|bob|1|False|False", 36, 30f, Color.white), (shown(), row.u_rankLable.fontSize, row.u_rankLable.transform.localPosition.x, row.u_nameLable.color));
        Object.Destroy(parent);
    }

    [Fact]
    public void F6_AndroidSoundPlaysAndUnloadsByTypeAndName()
    {
        string printed = Game.Printed(() =>
        {
            AndroidSoundPlay.PlaySound("hit", "sfx");
            AndroidSoundPlay.PlaySound("btn", "ui", 0.5f);
            // PlaySound takes name then type, but UnLoadSound takes type then name; a type alone
            // unloads every sound of that type.
            AndroidSoundPlay.UnLoadSound("sfx", "hit");
            AndroidSoundPlay.UnLoadSound("ui");
            AndroidSoundPlay.PlaySound("hit", "sfx", 1, true);
            AndroidSoundPlay.ReleaseAllSound();
        });
        // Each play loads first and defaults to volume 1; sfx/hit loads again after its unload,
        // and ReleaseAllSound unloads only what is still loaded.
        Assert.Equal(new[] { "load sfx/hit", "play sfx/hit at 1", "load ui/btn", "play ui/btn at 0.5", "unload sfx/hit",
            "unload ui/btn", "load sfx/hit", "play sfx/hit at 1 looping", "unload sfx/hit" },
            printed.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("SoundPlayForAndroid: ", "")));
    }

    [Fact]
    public void F8_ConfigDataFillsIdTablesFromShippedBytes()
    {
        byte[] bytes = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "ConfDataList.bytes"));
        ConfigData.Deserialize(bytes);
        // The same bytes read directly through protobuf-net give the rows each table should hold.
        ConfDataList file = ProtoBuf.Serializer.Deserialize<ConfDataList>(new MemoryStream(bytes));
        // Assert.Equal compares the sequences in order, so the keys must run 1 to 14 ascending.
        Assert.Equal(Enumerable.Range(1, 14).Select(i => (uint)i), ConfigData.CFG_CarData.Keys);
        Assert.Equal(file.CarStoreList.Select(r => (uint)r.id), ConfigData.CFG_CarStore.Keys);
        // Six const entries; the map and strengthen tables hold one entry per row of the file.
        Assert.Equal((6, file.MapDataList.Count, file.StrengthenList.Count), (ConfigData.CFG_ConstData.Count, ConfigData.CFG_MapData.Count, ConfigData.CFG_Strengthen.Count));
    }
}

public partial class GameTests
{
    [Fact]
    public void F2_CountdownLabelCountsInRealTimeAndCallsBack()
    {
        Game.Boot();
        UI_CountdownLabel count = new GameObject("count").AddComponent<UI_CountdownLabel>();
        count.label = count.gameObject.AddComponent<UILabel>();
        int steps = 0, done = 0;
        count.stepCallBack = new EventDelegate(() => steps++);
        count.callBack = new EventDelegate(() => done++);
        count.StartGo(3);
        Game.Run("wait 1.1");
        // After 1.1 s one step has passed: label 2, one step callback, no finish yet.
        Assert.Equal(("2", 1, 0), (count.label.text, steps, done));
        Game.Run("wait 2.5");
        // By 3.6 s the label has reached 0 after three steps, and callBack has run once.
        Assert.Equal(("0", 3, 1), (count.label.text, steps, done));
        (count.prefix, count.showType) = ("T{0}", UI_CountdownLabel.CountDownType.timeHHMMSS);
        count.StartGo(3725);
        // 3725 s is 1 h 2 min 5 s, shown at once through the prefix format.
        Assert.Equal("T01:02:05", count.label.text);
        count.showType = UI_CountdownLabel.CountDownType.timeMMSS;
        Game.Run("wait 1.1");
        // 3724 s is 62 min 4 s, and the minutes are shown within the hour as 02.
        Assert.Equal("T02:04", count.label.text);
        count.showType = UI_CountdownLabel.CountDownType.timeSS;
        Game.Run("wait 1");
        // 3723 s shows only its seconds within the minute, 03.
        Assert.Equal("T03", count.label.text);
        Object.Destroy(count.gameObject);
    }

    [Fact]
    public void F4_ImageButtonScalesPlaysSoundAndFadesCue()
    {
        Game.Boot();
        var go = new GameObject("button");
        UIC_ImgBtn btn = go.AddComponent<UIC_ImgBtn>();
        btn.cue = new GameObject("cue").AddComponent<UISprite>();
        btn.cue.transform.parent = go.transform;
        // Sent the way NGUI reports a press on the object.
        go.SendMessage("OnPress", true);
        Game.Run("wait 0.1");
        // While pressed the button shrinks to 0.9, its cue is fully shown and the btn clip plays.
        Assert.Equal((Vector3.one * 0.9f, 1f), (go.transform.localScale, btn.cue.alpha));
        Assert.Contains(Game.Find<SoundManager>().gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "btn");
        go.SendMessage("OnPress", false);
        Game.Run("wait 0.16");
        // On release the scale returns to 1 and the cue fades to 0 within 0.16 s.
        Assert.Equal((Vector3.one, 0f), (go.transform.localScale, btn.cue.alpha));
        Object.Destroy(go);
    }

    [Fact]
    public void F5_AtweenMovesTargetsOverTime()
    {
        Game.Boot();
        UIWidget[] w = Enumerable.Range(0, 4).Select(i => new GameObject("w").AddComponent<UIWidget>()).ToArray();
        Transform a = w[0].transform, p = w[1].transform, r = w[2].transform, f = w[3].transform;
        r.localPosition = new Vector3(10, 0, 0);
        w[1].leftAnchor.target = a;
        int calls = 0;
        Func<Transform, string> at = t => FormattableString.Invariant($"{t.localScale.x:0.##} {t.localPosition.y:0.##} {t.GetComponent<UIWidget>().alpha:0.##} {calls}");
        // The fade waits 0.5 s, runs for 0.5 s, and then calls back.
        Atween.toAlpha(a, 0, 0.5f, () => calls++, delay: 0.5f);
        Atween.toPosition(p, new Vector3(100.4f, 50, 0), 0.5f);
        Atween.rltToPosition(r, new Vector3(0, 50, 0), 0.5f);
        Atween.rltFromPosition(f, new Vector3(0, -40, 0), 0.5f);
        Atween.toScale(a, Vector3.one * 2, 0.5f);
        Atween.toRotation(r, new Vector3(0, 0, 90), 0.5f);
        Game.Run("wait 0.55");
        // At 0.55 s the fade is 0.05 s in, so alpha is 1 - 0.05 / 0.5 = 0.9, and the scale has
        // finished; f, started 40 below, is back at 0.
        Assert.Equal(("2 0 0.9 0", "1 0 1 0"), (at(a), at(f)));
        // r moves relative to its start, from (10, 0, 0) to (10, 50, 0), and turns 90 degrees.
        Assert.Equal((new Vector3(100, 50, 0), new Vector3(10, 50, 0), 90f), (p.localPosition, r.localPosition, MathF.Round(r.eulerAngles.z, 2)));
        Game.Run("wait 0.5");
        // By 1.05 s the fade is done and its callback has run once.
        Assert.Equal("2 0 0 1", at(a));

        // The second of the pair starts 0.5 s after the first; positions come from 20 above.
        var pair = new List<Transform> { a, f };
        Atween.toScale_Seq(pair, Vector3.one * 3, 0.5f, Ease.Linear, 0.5f, 0, false, () => calls++);
        Atween.toPosition_Seq(pair, new Vector3(0, 20, 0), 0.5f, Ease.Linear, 0.5f, 0, true, () => calls++);
        Atween.toAlpha_Seq(pair, 0.5f, 0.5f, Ease.Linear, 0.5f, 0, false, () => calls++);
        Game.Run("wait 0.3");
        // At 0.3 s a is 60% through: scale 2 + 0.6 = 2.6, y 20 × 0.4 = 8, alpha 0.5 × 0.6 = 0.3; f
        // already sits at its from-height of 20, but its scale and alpha have not moved.
        Assert.Equal(("2.6 8 0.3 1", "1 20 1 1"), (at(a), at(f)));
        Game.Run("wait 0.8");
        // At 1.1 s both have finished, and calls has gone from 1 to 4, so each sequence calls back
        // once, not once per target.
        Assert.Equal(("3 0 0.5 4", "3 0 0.5 4"), (at(a), at(f)));
        foreach (UIWidget x in w) Object.Destroy(x.gameObject);
    }

    [Fact]
    public void F7_AdMessagesReachThePendingCallback()
    {
        MangerInstance messages = Game.Find<MangerInstance>();
        string got = "";
        // Sets GAVidSDKManger's private callBack through reflection so that every value it
        // receives is appended to got.
        Action pend = () => typeof(GAVidSDKManger).GetField("callBack", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GAVidSDKManger.Instance, (Action<string>)(v => got += v));
        pend();
        foreach (string m in new[] { "onAdClick", "onAdLoadSuccess", "onAdVideoPlay", "onAdVideoStop", "onAdClose", "onAdLoadFailed" }) messages.SendMessage(m, "x");
        // Of the six messages only one reaches the callback, passing 5; onAdLoadFailed after it
        // adds nothing, so the callback is spent after one use.
        Assert.Equal("5", got);
        pend();
        messages.SendMessage("onAdLoadFailed", "x");
        // With the callback set again, onAdLoadFailed alone passes 0.
        Assert.Equal("50", got);
    }

    [Fact]
    public void F9_ReadyCountsDownAndStartsTheRun()
    {
        Game.Boot();
        GameManager game = GameManager.Instance;
        // Keeps only the bracketed header lines of a show, in order.
        Func<string> screens = () => string.Join(" ", Game.Run("show").Split('\n').Where(l => l.StartsWith("[")));
        game.ChangeGameState(GameState.StateType.Ready);
        UIManager.CloseUI("UI/UI_LoginUI");
        foreach (string n in new[] { "3", "2", "1" })
        {
            // The first number shows at 0.5 s, and each later one a second after the last.
            Game.Run(n == "3" ? "wait 0.5" : "wait 1");
            Assert.Equal(n, Game.Labels("UI_ReadyUI")["u_readyLabel"]);
        }
        // A second after 1 the run begins, and holding for 0.5 s moves the car.
        Game.Run("wait 1", "hold u_screenEvent", "wait 0.5", "release u_screenEvent");
        Assert.Equal(("[UI_MainUI(Clone)]", GameState.StateType.Game, true), (screens().Split(' ')[0], game.gameState.curState, game.myCar.mileage > 1));
        game.ChangeGameState(GameState.StateType.GameOver);
        Game.Run("wait 1", "tap u_reStartBtn", "wait 2");
        game.gameState.curState = GameState.StateType.Login;
        // After u_reStartBtn only the menu and UI_Clew are listed, and the car is back at its
        // start position.
        Assert.Equal(("[UI_LoginUI(Clone)] [UI_Clew]", MyCar.initPlayerPos), (screens(), game.myCar.transform.localPosition));
    }

    [Fact]
    public void F10_LoadsOfOneNameShareOneRequest()
    {
        Game.Boot();
        var got = new List<string>();
        ResourcesLoadManager.UILoadCompleteFun a = (obj, url) => got.Add("a " + obj.name), b = (obj, url) => got.Add("b " + url);
        foreach (var fun in new[] { a, b, a }) ResourcesLoadManager.Load("Game/effect/Effect_baozha01", fun);
        // Nothing is called back inside Load; results arrive on a later frame.
        Assert.Empty(got);
        // A static method is called back too; a missing resource gives null and clones nothing.
        var parent = new GameObject("parent");
        ResourcesLoadManager.Load("Game/effect/Effect_baozha02", StaticLoaded, parent);
        ResourcesLoadManager.Load("Game/effect/none", (obj, url) => got.Add("c " + (obj == null)), parent);
        string printed = Game.Printed(() => Game.Run("wait 0.1"));
        // a was passed twice for the same path but is called once, alongside b, from the one
        // shared request.
        Assert.Equal(new[] { "a Effect_baozha01", "b Game/effect/Effect_baozha01", "c True" }, got);
        // The static callback gets the url and parent gets one clone; the missing path gets null
        // and adds no child.
        Assert.Equal(("Game/effect/Effect_baozha02", 1), (staticLoaded, parent.transform.childCount));
        Assert.DoesNotContain("Exception", printed);
        Object.Destroy(parent);
    }

    /// <summary>
    /// Holds the url that StaticLoaded last received, for F10 to check.
    /// </summary>
    static string staticLoaded;

    static void StaticLoaded(GameObject obj, string url)
    {
        staticLoaded = url;
    }
}
