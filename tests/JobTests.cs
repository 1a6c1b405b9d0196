/*
 * Runs each game job once against the hierarchies that Scenes builds. Results are read from object
 * state and from the console, which the constructor captures so that Android calls and Rebind
 * lines can be matched. The constructor's scene load unloads roots left by earlier tests, keeping
 * only what DontDestroyOnLoad marked, so each test starts with a fresh Canvas and menu. Dispose
 * restores the console. PlayerPrefs lives in memory across tests, so tests that depend on it clear
 * it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game scripts, through the scenes that the example builds.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Entry 4 holds four items, so the round trip also covers lists of unequal lengths.
    /// </summary>
    private static readonly string[] Unlocks = { "100", "010", "001", "110", "0100", "101", "010", "011", "111", "100" };
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // The load runs before the capture, so its "Scene loaded: Test" line stays out of the log.
        SceneManager.LoadScene("Test");
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    private static ItemDrag Tool(string name)
    {
        return GameObject.Find("Canvas").transform.Find("JewelryMakerMenu/Items/" + name).GetComponent<ItemDrag>();
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so this counts only the current test's Rebind
    /// lines.
    /// </summary>
    private int Rebinds => Regex.Matches(log.ToString(), "Animator.Rebind on ItemHammer").Count;

    [Fact]
    public void LoadingScreenFillsTheBarThenLoadsSplash()
    {
        LoadingSplash splash = Scenes.BuildLoading();
        splash.gameObject.SendMessage("Start");
        Assert.Equal(1f, splash.bar.fillAmount);
        // EndsWith requires the Splash load to be the last thing Start logs.
        Assert.EndsWith("Scene loaded: Splash" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void IntroButtonLoadsSplash()
    {
        new GameObject("Intro").AddComponent<IntroLoading>().LoadSpashScreen();
        Assert.Contains("Scene loaded: Splash", log.ToString());
    }

    [Fact]
    public void AdBridgeIsOneObjectKeptAcrossSceneLoads()
    {
        ADController controller = ADController.instance;
        SceneManager.LoadScene("Splash");
        // The same controller must still be found under AndroidObj after the load, which needs
        // DontDestroyOnLoad, since LoadScene destroys other roots.
        Assert.Same(controller, GameObject.Find("AndroidObj").GetComponent<ADController>());
        Assert.Same(controller, ADController.instance);
    }

    [Fact]
    public void InterstitialAdCallsMove()
    {
        ADController.instance.ShowChaPing();
        // The stub names the activity object "….currentActivity", so the log shows which Java
        // method was called.
        Assert.Contains("currentActivity.Move()", log.ToString());
    }

    [Fact]
    public void RewardVideosCallTheirActivityMethods()
    {
        ADController.instance.OnClickDressVideo();
        ADController.instance.OnClickJewelryVideo();
        ADController.instance.OnClickMakeUpVideo();
        // [\s\S]* spans line breaks, so the pattern checks the order of the three calls and
        // nothing between them.
        Assert.Matches("ClickDressVideo\\(\\)[\\s\\S]*ClickJewelryVideo\\(\\)[\\s\\S]*MakeVideo\\(\\)", log.ToString());
    }

    [Fact]
    public void PrivacySupportAndMoreGamesCallTheActivity()
    {
        QudaoScript menu = Scenes.BuildMenu();
        ADController.instance.YinSi();
        ADController.instance.KeFu();
        ADController.instance.Game();
        menu.Yinsi();
        menu.Kefu();
        // The menu's Yinsi and Kefu are expected to reach the same activity methods as the
        // controller's, after the Gengduo call from Game.
        Assert.Matches("Yinsi\\(\\)[\\s\\S]*Kefu\\(\\)[\\s\\S]*Gengduo\\(\\)[\\s\\S]*Yinsi\\(\\)[\\s\\S]*Kefu\\(\\)", log.ToString());
    }

    [Theory]
    [InlineData("1", "联系客服", true)]
    [InlineData("2", "更多精彩", false)]
    [InlineData("3", "更多精彩", true)]
    public void SalesChannelAnswerSetsTheButtons(string answer, string label, bool shown)
    {
        QudaoScript menu = Scenes.BuildMenu();
        menu.gameObject.SendMessage("Start");
        // Start must ask the activity for the channel before any answer is sent.
        Assert.Contains("currentActivity.Qudao()", log.ToString());

        menu.gameObject.SendMessage("QudaoReward", answer);
        Assert.Equal(label, menu.kefu.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(shown, menu.kefu.activeSelf);
        Assert.Equal(shown, menu.yinsi.activeSelf);
    }

    [Fact]
    public void MainStonesAreFreshCopiesSizedToTheirHolders()
    {
        // The second earring is plain Jewelry, so these calls reach only it.
        Jewelry jewelry = Scenes.BuildJewelryMaker().secondEarring.GetComponent<Jewelry>();
        MainStoneStruct mss = Scenes.DesignMainStone();
        jewelry.SetMainStones(mss);
        // The design is set twice, so the second must replace the first: each holder must end with
        // exactly one stone.
        jewelry.SetMainStones(mss);

        foreach (Transform holder in jewelry.mainStonesHolder.transform)
        {
            // The holder's own Image is expected off once a stone sits on it.
            Assert.False(holder.GetComponent<Image>().enabled);
            Assert.Equal(1, holder.childCount);
            RectTransform stone = (RectTransform)holder.GetChild(0);
            // The copy takes the holder's 50 by 50 size, not the prefab's 100.
            Assert.Equal(new Vector2(50, 50), stone.sizeDelta);
            Assert.Equal(mss.color, stone.Find("Color").GetComponent<Image>().color);
            Assert.Same(mss.pattern, stone.Find("Mask/Pattern").GetComponent<Image>().sprite);

            Assert.Equal(1, stone.Find("Mask/Stickers").childCount);
            RectTransform sticker = (RectTransform)stone.Find("Mask/Stickers").GetChild(0);
            Assert.Same(mss.stickers[0], sticker.GetComponent<Image>().sprite);
            // The designed (20, 10, 0) and the scale come out halved, the same ratio as 50 to 100,
            // while size and rotation stay as designed.
            Assert.Equal(new Vector3(10, 5, 0), sticker.anchoredPosition3D);
            Assert.Equal(mss.stickerDeltaSizes[0], sticker.sizeDelta);
            Assert.Equal(new Vector3(0.5f, 0.5f, 1), sticker.localScale);
            Assert.Equal(mss.stickerRotations[0], sticker.rotation);
            Assert.False(sticker.GetComponent<Sticker>().enabled);
        }
    }

    [Fact]
    public void SideStonesShowTheSpriteInWhite()
    {
        Jewelry jewelry = Scenes.BuildJewelryMaker().secondEarring.GetComponent<Jewelry>();
        Transform[] row1 = jewelry.sideStones1Holder.transform.Cast<Transform>().ToArray();
        Transform[] row2 = jewelry.sideStones2Holder.transform.Cast<Transform>().ToArray();
        foreach (Transform holder in row1.Concat(row2))
            holder.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0);
        Sprite pearl = new Sprite();
        Sprite opal = new Sprite();

        jewelry.SetSideStones1(pearl);
        jewelry.SetSideStones2(opal);
        Assert.All(row1, holder => Assert.Same(pearl, holder.GetComponent<Image>().sprite));
        Assert.All(row2, holder => Assert.Same(opal, holder.GetComponent<Image>().sprite));
        Assert.All(row1.Concat(row2), holder => Assert.Equal(Color.white, holder.GetComponent<Image>().color));
    }

    [Fact]
    public void BaseColourGoesToTheNewOne()
    {
        Jewelry jewelry = Scenes.BuildJewelryMaker().secondEarring.GetComponent<Jewelry>();
        Color gold = new Color(1, 0.84f, 0, 1);
        jewelry.ChangeBaseColor(gold);
        Assert.Equal(gold, jewelry.transform.Find("JewBase").GetComponent<Image>().color);
    }

    [Fact]
    public void RepairToolsFadeTheirOwnTargetsOnceAndFinish()
    {
        Jewelry jewelry = Scenes.BuildJewelryMaker().secondEarring.GetComponent<Jewelry>();
        jewelry.RegisterForRepair();
        // This checks activeSelf because Impurities began inactive, and GameObject.Find would skip
        // it.
        Assert.True(jewelry.transform.Find("Impurities").gameObject.activeSelf);

        foreach ((string tool, string impurity) in new[] { ("ItemWelder", "BrokenPlaces"), ("ItemCloth", "Rust"), ("ItemHammer", "Dents") })
        {
            ItemDrag item = Tool(tool);
            Transform[] targets = jewelry.transform.Find("Impurities/" + impurity).Cast<Transform>().ToArray();
            // Each tool is expected to get the colliders of its own impurity kind, in child order,
            // plus their count.
            Assert.Equal(targets.Select(target => target.GetComponent<Collider2D>()), item.targets);
            Assert.Equal(targets.Length, item.targetsToBeDone);
            foreach (Transform target in targets)
            {
                Assert.True(item.enabled);
                Scenes.Drag(item, target);
                // The second touch finds the target already touched, so the fade and its done
                // event happen only once.
                Scenes.Drag(item, target);
                Assert.Equal(target.position, item.transform.position);
                // The stub's coroutine runs to its end at once, so alpha is already 0 here.
                Assert.Equal(0, target.GetComponent<Image>().color.a);
            }
            Assert.False(item.enabled);
        }
        // One earring has one dent, so the hammer is expected to log Rebind once.
        Assert.Equal(1, Rebinds);
    }

    [Fact]
    public void ToolTouchingAStrangerOrWhenFinishedDoesNothing()
    {
        Jewelry jewelry = Scenes.BuildJewelryMaker().secondEarring.GetComponent<Jewelry>();
        jewelry.RegisterForRepair();
        Transform rust = jewelry.transform.Find("Impurities/Rust").GetChild(0);
        Transform brokenPlace = jewelry.transform.Find("Impurities/BrokenPlaces").GetChild(0);
        ItemDrag welder = Tool("ItemWelder");

        // Rust is not among the welder's targets, so this touch is ignored. The disabled welder
        // then ignores even its own target.
        Scenes.Drag(welder, rust);
        welder.enabled = false;
        Scenes.Drag(welder, brokenPlace);
        Assert.Equal(1, rust.GetComponent<Image>().color.a);
        Assert.Equal(1, brokenPlace.GetComponent<Image>().color.a);
    }

    [Fact]
    public void EarringOverridesReachTheSecondEarring()
    {
        JewelryEarring earring = Scenes.BuildJewelryMaker();
        Jewelry second = earring.secondEarring.GetComponent<Jewelry>();
        Sprite pearl = new Sprite();
        Color gold = new Color(1, 0.84f, 0, 1);

        earring.SetMainStones(Scenes.DesignMainStone());
        earring.SetSideStones1(pearl);
        earring.SetSideStones2(pearl);
        earring.ChangeBaseColor(gold);
        // Registering on the earring must cover both, since the hammer's count below needs both
        // dents.
        earring.RegisterForRepair();

        Assert.All(second.mainStonesHolder.transform.Cast<Transform>(), holder => Assert.Equal(1, holder.childCount));
        Assert.All(second.sideStones1Holder.transform.Cast<Transform>().Concat(second.sideStones2Holder.transform.Cast<Transform>()),
            holder => Assert.Same(pearl, holder.GetComponent<Image>().sprite));
        Assert.Equal(gold, second.transform.Find("JewBase").GetComponent<Image>().color);
        Assert.True(second.transform.Find("Impurities").gameObject.activeSelf);

        ItemDrag hammer = Tool("ItemHammer");
        Transform[] dents = { earring.transform.Find("Impurities/Dents").GetChild(0), second.transform.Find("Impurities/Dents").GetChild(0) };
        Scenes.Drag(hammer, dents[0]);
        // With one of two dents done, the hammer stays enabled.
        Assert.True(hammer.enabled);
        Scenes.Drag(hammer, dents[1]);
        Assert.False(hammer.enabled);
        // Two dents across two earrings give two Rebind lines.
        Assert.Equal(2, Rebinds);
    }

    [Fact]
    public void UnlocksComeBackAfterAReload()
    {
        // Keys from other tests are still in memory, so PlayerPrefs is cleared first.
        PlayerPrefs.DeleteAll();
        Scenes.BuildJewelryData(Unlocks).SaveDataToPrefs();
        // Zeros of each list's own length, so loading must restore every flag.
        JewelryData fresh = Scenes.BuildJewelryData(Unlocks.Select(flags => new string('0', flags.Length)).ToArray());
        fresh.LoadDataFromPrefs();
        Assert.Equal(Unlocks, Scenes.UnlockedFlags(fresh));
    }

    [Fact]
    public void LoadWithNoSavedKeyChangesNothing()
    {
        // With no saved key, loading must leave the built flags as they were.
        PlayerPrefs.DeleteAll();
        JewelryData data = Scenes.BuildJewelryData(Unlocks);
        data.LoadDataFromPrefs();
        Assert.Equal(Unlocks, Scenes.UnlockedFlags(data));
    }

    [Fact]
    public void SelectionClearedKeepsOtherKeys()
    {
        string[] pieces = { "Necklace", "Bracelet", "Tiara", "Earrings" };
        // Each piece adds its own name plus its SideStones1, SideStones2 and BaseColor keys, such
        // as "SideStones1Necklace": 4 + 12 = 16 keys.
        string[] selection = pieces.Concat(pieces.SelectMany(piece => new[] { "SideStones1" + piece, "SideStones2" + piece, "BaseColor" + piece })).ToArray();
        foreach (string key in selection.Append("EarringsUnlocked"))
            PlayerPrefs.SetString(key, "0");

        JewelryData.DeleteSelectedJewelryItemsFromPrefs();
        Assert.All(selection, key => Assert.False(PlayerPrefs.HasKey(key)));
        // EarringsUnlocked shares the Earrings prefix but must survive.
        Assert.True(PlayerPrefs.HasKey("EarringsUnlocked"));
    }
}
