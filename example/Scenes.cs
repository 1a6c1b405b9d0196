/*
 * Each builder makes GameObjects through Add, which parents them, sizes them and adds their
 * components. A component's Awake therefore runs as soon as it is added, before the builder sets
 * its fields. The jewelry builder lays out a Canvas with three tool items, a manager and two
 * earrings. Their child names (JewBase, MainStones, Impurities/Rust and so on) are the paths that
 * scripts and tests look up. Drag plays the player and the physics together. The JewelryData
 * helpers use reflection to turn unlock flag strings into the asset's lists and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's scenes would hold.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// worldPositionStays is false, and every stub GameObject already has a RectTransform to size,
    /// so sizeDelta gets a square of the given side. A null parent makes a root object, and the
    /// next scene load unloads it.
    /// </summary>
    private static GameObject Add(Transform parent, string name, float size, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    public static LoadingSplash BuildLoading()
    {
        // The bar starts empty, so a fill of 1 after Start can only come from LoadingSplash.
        LoadingSplash splash = Add(null, "Loading", 0, typeof(LoadingSplash)).GetComponent<LoadingSplash>();
        splash.bar = Add(splash.transform, "Bar", 100, typeof(Image)).GetComponent<Image>();
        splash.bar.fillAmount = 0;
        return splash;
    }

    public static QudaoScript BuildMenu()
    {
        QudaoScript qudao = Add(null, "Menu", 0, typeof(QudaoScript)).GetComponent<QudaoScript>();
        qudao.kefu = Add(qudao.transform, "Kefu", 40, typeof(Image));
        // The label starts with the text the tests expect after answers 2 and 3, so only answer 1
        // has to change it.
        Add(qudao.kefu.transform, "Label", 40, typeof(Text)).GetComponent<Text>().text = "更多精彩";
        qudao.yinsi = Add(qudao.transform, "Yinsi", 40, typeof(Image));
        return qudao;
    }

    /// <summary>
    /// The jewelry maker: its menu of tools, its manager with the sticker prefab, and a pair of earrings.
    /// </summary>
    public static JewelryEarring BuildJewelryMaker()
    {
        // Canvas is a root found by name through GameObject.Find, and the tool names under
        // JewelryMakerMenu/Items are the paths looked up.
        Transform canvas = new GameObject("Canvas").transform;
        Transform items = Add(Add(canvas, "JewelryMakerMenu", 0).transform, "Items", 0).transform;
        Add(items, "ItemWelder", 30, typeof(ItemDrag));
        Add(items, "ItemCloth", 30, typeof(ItemDrag));
        // Only the hammer carries an Animator, and the tests count the Rebind lines it logs.
        Add(items, "ItemHammer", 30, typeof(ItemDrag), typeof(Animator));

        JewelryMakerManager manager = Add(canvas, "JewelryMakerManager", 0, typeof(JewelryMakerManager)).GetComponent<JewelryMakerManager>();
        // The sticker prefab is a root outside the Canvas, and the tests expect its Sticker
        // component to be disabled on the placed copies.
        manager.stickerPrefab = Add(null, "StickerPrefab", 20, typeof(Image), typeof(Sticker));

        // The first earring is added as JewelryEarring and the second as plain Jewelry. The tests
        // expect the first to pass its calls on to the second. The cast holds because AddComponent
        // creates the exact type given.
        JewelryEarring earring = (JewelryEarring)BuildEarring(canvas, "Earring", typeof(JewelryEarring));
        earring.secondEarring = BuildEarring(canvas, "SecondEarring", typeof(Jewelry)).gameObject;
        return earring;
    }

    private static GameObject BuildMainStonePrefab()
    {
        // The root has only its RectTransform. Color, Mask/Pattern and Mask/Stickers are the paths
        // by which the placed copies are searched.
        GameObject prefab = Add(null, "MainStonePrefab", 100);
        Add(prefab.transform, "Color", 100, typeof(Image));
        Transform mask = Add(prefab.transform, "Mask", 100).transform;
        Add(mask, "Pattern", 100, typeof(Image));
        Add(mask, "Stickers", 100);
        return prefab;
    }

    /// <summary>
    /// A main stone as the player designs it: a colour, a pattern and one sticker.
    /// </summary>
    public static MainStoneStruct DesignMainStone()
    {
        // The sticker lists are parallel: index i of each list describes sticker i, so all four
        // lists need the same length.
        return new MainStoneStruct
        {
            mainStonePrefab = BuildMainStonePrefab(),
            color = new Color(0.8f, 0.1f, 0.3f, 1),
            pattern = new Sprite { name = "Stripes" },
            stickers = new List<Sprite> { new Sprite { name = "Star" } },
            stickerPositions = new List<Vector3> { new Vector3(20, 10, 0) },
            stickerDeltaSizes = new List<Vector2> { new Vector2(30, 30) },
            stickerRotations = new List<Quaternion> { new Quaternion(0, 0, 0.259f, 0.966f) },
        };
    }

    private static Jewelry BuildEarring(Transform canvas, string name, Type type)
    {
        // AddComponent(type) lets this one builder make either class. The holder fields below are
        // set after the component's Awake has already run.
        Jewelry jewelry = (Jewelry)Add(canvas, name, 200).AddComponent(type);
        Transform jewBase = Add(jewelry.transform, "JewBase", 200, typeof(Image)).transform;
        // Each earring gets two 50-wide main-stone holders and two rows of three 10-wide
        // side-stone holders, all Images under JewBase.
        jewelry.mainStonesHolder = Holders(jewBase, "MainStones", 2, 50, typeof(Image));
        jewelry.sideStones1Holder = Holders(jewBase, "SideStones1", 3, 10, typeof(Image));
        jewelry.sideStones2Holder = Holders(jewBase, "SideStones2", 3, 10, typeof(Image));

        GameObject impurities = Add(jewelry.transform, "Impurities", 200);
        // Impurities start inactive, so GameObject.Find skips them until they are shown. The tests
        // expect RegisterForRepair to activate them.
        impurities.SetActive(false);
        // Each impurity has a Collider2D for ItemDrag to match and a fade-out condition on a white
        // Image whose alpha the fade takes from 1 to 0.
        Holders(impurities.transform, "BrokenPlaces", 2, 15, typeof(Image), typeof(Collider2D), typeof(TargetCondition_FadeOut));
        Holders(impurities.transform, "Rust", 2, 15, typeof(Image), typeof(Collider2D), typeof(TargetCondition_FadeOut));
        Holders(impurities.transform, "Dents", 1, 15, typeof(Image), typeof(Collider2D), typeof(TargetCondition_FadeOut));
        return jewelry;
    }

    private static GameObject Holders(Transform parent, string name, int count, float size, params Type[] components)
    {
        // The row itself has size 0. Child i is named name + i and sits at x = (i + 1) × size, so
        // Rust1 with size 15 lands at x = 30.
        GameObject row = Add(parent, name, 0);
        for (int i = 0; i < count; i++)
            Add(row.transform, name + i, size, components).transform.position = new Vector3((i + 1) * size, 0, 0);
        return row;
    }

    /// <summary>
    /// The player drags a tool onto a target; the engine's physics reports the touch.
    /// </summary>
    public static void Drag(ItemDrag tool, Transform target)
    {
        // OnDrag moves the tool onto the target's position, with z becoming 0. The trigger is then
        // sent by name because the stub has no physics.
        tool.OnDrag(new PointerEventData { position = new Vector2(target.position.x, target.position.y) });
        tool.gameObject.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
    }

    /// <summary>
    /// A jewelry data asset: list i of its fields holds one item a character of flags[i], unlocked where it is 1.
    /// </summary>
    public static JewelryData BuildJewelryData(params string[] flags)
    {
        JewelryData data = new JewelryData();
        // This needs at least one flag string per public field, each field a generic list whose
        // item type has a public bool named unlocked.
        FieldInfo[] fields = typeof(JewelryData).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            // A fresh list replaces whatever the field held. For example, flags "110" make three
            // items: unlocked, unlocked, locked.
            IList list = (IList)Activator.CreateInstance(fields[i].FieldType);
            Type itemType = fields[i].FieldType.GetGenericArguments()[0];
            foreach (char flag in flags[i])
            {
                object item = Activator.CreateInstance(itemType);
                // Any character other than '1' counts as locked.
                itemType.GetField("unlocked").SetValue(item, flag == '1');
                list.Add(item);
            }
            fields[i].SetValue(data, list);
        }
        return data;
    }

    public static string[] UnlockedFlags(JewelryData data)
    {
        // This reads the flags back the same way, one string per field, so an empty list gives an
        // empty string.
        return typeof(JewelryData).GetFields()
            .Select(field => string.Concat(((IEnumerable)field.GetValue(data)).Cast<object>()
                .Select(item => (bool)item.GetType().GetField("unlocked").GetValue(item) ? '1' : '0')))
            .ToArray();
    }
}
