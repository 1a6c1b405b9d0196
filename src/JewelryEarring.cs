/*
 * Extends Jewelry for earrings, which come as a pair. Each override first lets the base class
 * apply the change to this earring, then repeats it on the secondEarring object. Side stones are
 * set on child Images found by fixed paths, main stones by calling the second earring's own
 * Jewelry component, and the base color through a short fade. RegisterForRepair adds the second
 * earring's impurities as extra targets for three drag tools found under the Canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JewelryEarring : Jewelry
{
    /// <summary>
    /// Must be assigned and must contain the JewBase, JewBase/SideStones1, JewBase/SideStones2 and
    /// Impurities children that are looked up by path below.
    /// </summary>
    public GameObject secondEarring;

    public override void SetSideStones1(Sprite sprite)
    {
        base.SetSideStones1(sprite);

        foreach (Transform child in secondEarring.transform.Find("JewBase/SideStones1"))
        {
            // Every child of the group gets the same sprite, so each child needs an Image
            // component.
            child.GetComponent<Image>().sprite = sprite;
        }
    }

    public override void SetSideStones2(Sprite sprite)
    {
        base.SetSideStones2(sprite);

        foreach (Transform child in secondEarring.transform.Find("JewBase/SideStones2"))
        {
            child.GetComponent<Image>().sprite = sprite;
        }
    }

    public override void SetMainStones(MainStoneStruct mss)
    {
        base.SetMainStones(mss);
        secondEarring.GetComponent<Jewelry>().SetMainStones(mss);
    }

    public override void ChangeBaseColor(Color color)
    {
        base.ChangeBaseColor(color);
        // The fade starts from the second earring's current JewBase color and runs on this
        // component's coroutine runner.
        StartCoroutine(ChangeColor(secondEarring.transform.Find("JewBase").GetComponent<Image>(), secondEarring.transform.Find("JewBase").GetComponent<Image>().color, color));
    }

    public override void RegisterForRepair()
    {
        base.RegisterForRepair();

        GameObject canvas = GameObject.Find("Canvas");
        ItemDrag itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemWelder").GetComponent<ItemDrag>();
        secondEarring.transform.Find("Impurities").gameObject.SetActive(true);
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform brokenPlace in secondEarring.transform.Find("Impurities/BrokenPlaces"))
        {
            // The count of marks this tool must finish grows by one for each broken place, and the
            // matching collider is added to the tool's targets.
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(brokenPlace.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemCloth").GetComponent<ItemDrag>();
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform rust in secondEarring.transform.Find("Impurities/Rust"))
        {
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(rust.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemHammer").GetComponent<ItemDrag>();
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform dent in secondEarring.transform.Find("Impurities/Dents"))
        {
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(dent.GetComponent<Collider2D>());
            // The lambda captures the itemDrag variable itself, not its current value. It still
            // refers to the hammer because itemDrag is not reassigned afterwards. Each call to
            // this method adds another listener per dent.
            dent.GetComponent<TargetCondition_FadeOut>().event_TargetDone.AddListener(() => itemDrag.GetComponent<Animator>().Rebind());
        }
    }

    /// <summary>
    /// Adds 0.05 per step, giving about twenty steps, each waiting at least 0.01 s. Color.Lerp
    /// clamps t to the 0..1 range, so a last progress value slightly above 1 still lands exactly on
    /// endColor.
    /// </summary>
    IEnumerator ChangeColor(Image image, Color startColor, Color endColor)
    {
        float progress = 0;

        while (progress < 1)
        {
            progress += 0.05f;
            yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, progress);
        }
    }
}
