// The start: does the engine's part, then plays once through as a player would.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Debug.Log("== Loading screen");
// The bar starts at 0, so the line logged after Start shows only what LoadingSplash filled.
LoadingSplash splash = Scenes.BuildLoading();
Image bar = splash.bar;
// The stub's SendMessage reaches private methods too. The tests expect Start to leave the bar at 1
// and then load the Splash scene.
splash.gameObject.SendMessage("Start");
Debug.Log("bar.fillAmount = " + bar.fillAmount);

Debug.Log("== Menu: channel, ads, privacy, support");
QudaoScript menu = Scenes.BuildMenu();
menu.gameObject.SendMessage("Start");
// Answers arrive as strings. The tests expect "1" to show both buttons and switch the support
// label.
menu.gameObject.SendMessage("QudaoReward", "1");    // the activity's answer
Debug.Log("support label = " + menu.kefu.transform.GetChild(0).GetComponent<Text>().text);
menu.Kefu();
menu.Yinsi();
// Each ad call is expected to log a call on the Android activity, because the Java side only
// writes a line.
ADController.instance.ShowChaPing();
ADController.instance.OnClickDressVideo();
ADController.instance.OnClickJewelryVideo();
ADController.instance.OnClickMakeUpVideo();
ADController.instance.YinSi();
ADController.instance.KeFu();
ADController.instance.Game();
// The tests expect "2" to hide both buttons, so the log below shows False, False.
menu.gameObject.SendMessage("QudaoReward", "2");
Debug.Log("buttons shown = " + menu.kefu.activeSelf + ", " + menu.yinsi.activeSelf);

Debug.Log("== Intro button");
// The tests expect this to load Splash, which unloads every root that DontDestroyOnLoad did not
// mark. The next line checks that AndroidObj survived and still holds the instance.
new GameObject("Intro").AddComponent<IntroLoading>().LoadSpashScreen();
Debug.Log("AndroidObj kept = " + (GameObject.Find("AndroidObj").GetComponent<ADController>() == ADController.instance));

Debug.Log("== Jewelry maker: design the earrings");
JewelryEarring earring = Scenes.BuildJewelryMaker();
// The earring and the Jewelry on its second earring are checked together, because the tests expect
// the earring's setters to reach both.
Jewelry[] pair = { earring, earring.secondEarring.GetComponent<Jewelry>() };
earring.SetMainStones(Scenes.DesignMainStone());
earring.SetSideStones1(new Sprite { name = "Pearl" });
earring.SetSideStones2(new Sprite { name = "Opal" });
earring.ChangeBaseColor(new Color(1, 0.84f, 0, 1));
foreach (Jewelry jewelry in pair)
{
    // The tests expect this design's sticker at (20, 10, 0) to land at (10, 5, 0) with scale 0.5
    // on these 50-wide holders.
    Transform stone = jewelry.mainStonesHolder.transform.GetChild(0).GetChild(0);
    RectTransform sticker = (RectTransform)stone.Find("Mask/Stickers").GetChild(0);
    Debug.Log(jewelry.name + ": main stone " + stone.Find("Color").GetComponent<Image>().color + " pattern " + stone.Find("Mask/Pattern").GetComponent<Image>().sprite.name
        + ", sticker at " + sticker.anchoredPosition3D + " scale " + sticker.localScale + ", side stones " + jewelry.sideStones1Holder.transform.GetChild(0).GetComponent<Image>().sprite.name
        + "/" + jewelry.sideStones2Holder.transform.GetChild(0).GetComponent<Image>().sprite.name + ", base " + jewelry.transform.Find("JewBase").GetComponent<Image>().color);
}

Debug.Log("== Jewelry maker: repair them");
// This must precede the drags. The tests expect it to give each tool its targets and
// targetsToBeDone, and ItemDrag ignores any collider not in targets.
earring.RegisterForRepair();
Transform items = GameObject.Find("Canvas").transform.Find("JewelryMakerMenu/Items");
foreach ((string tool, string impurity) in new[] { ("ItemWelder", "BrokenPlaces"), ("ItemCloth", "Rust"), ("ItemHammer", "Dents") })
{
    ItemDrag itemDrag = items.Find(tool).GetComponent<ItemDrag>();
    // Both earrings' targets are dragged in turn, so each tool finishes only on the second
    // earring's last impurity.
    foreach (Transform target in pair.SelectMany(jewelry => jewelry.transform.Find("Impurities/" + impurity).Cast<Transform>()))
    {
        Scenes.Drag(itemDrag, target);
        Debug.Log(tool + " on " + target.name + ": alpha " + target.GetComponent<Image>().color.a);
    }
    Debug.Log(tool + " finished = " + !itemDrag.enabled);
}

Debug.Log("== Unlocks kept");
// This needs one flag string per public field of JewelryData.
JewelryData data = Scenes.BuildJewelryData("100", "010", "001", "110", "010", "101", "010", "011", "111", "100");
data.SaveDataToPrefs();
// The zero flags have the same lengths as the saved ones, so the log shows exactly what loading
// restored.
JewelryData fresh = Scenes.BuildJewelryData("000", "000", "000", "000", "000", "000", "000", "000", "000", "000");
fresh.LoadDataFromPrefs();
Debug.Log("saved  " + string.Join(" ", Scenes.UnlockedFlags(data)));
Debug.Log("loaded " + string.Join(" ", Scenes.UnlockedFlags(fresh)));

Debug.Log("== Selection cleared");
// The tests expect only selection keys to be removed and the unlock key to survive.
PlayerPrefs.SetString("Earrings", "0");
JewelryData.DeleteSelectedJewelryItemsFromPrefs();
Debug.Log("Earrings selected = " + PlayerPrefs.HasKey("Earrings") + ", unlocks kept = " + PlayerPrefs.HasKey("EarringsUnlocked"));
