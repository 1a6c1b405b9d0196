/*
 * Fills a jewelry UI object from the player's choices and prepares it for a repair minigame.
 * SetMainStones swaps a freshly built stone into every main-stone slot, copying color, pattern and
 * stickers with their positions rescaled to the slot. The two side-stone methods reskin their
 * slots, and ChangeBaseColor fades the base image to a new color through the ChangeColor
 * coroutine. RegisterForRepair shows the impurities and points the welder, cloth and hammer tools
 * at its broken places, rust and dents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Jewelry : MonoBehaviour {

    /// <summary>
    /// Each child of this object is one slot, and each slot receives its own stone.
    /// </summary>
    public GameObject mainStonesHolder;
    public GameObject sideStones1Holder;
    public GameObject sideStones2Holder;

    public virtual void SetMainStones(MainStoneStruct mss) {
        // Only the first child of each slot is removed, so the method expects at most one earlier
        // stone per slot.
        foreach (Transform holder in this.mainStonesHolder.transform)
            if (holder.childCount > 0)
                Destroy(holder.GetChild(0).gameObject);



        foreach (Transform holder in this.mainStonesHolder.transform) {
            // The slot's placeholder image is hidden so that only the new stone shows.
            holder.GetComponent<Image>().enabled = false;
            GameObject mainStone = Instantiate(mss.mainStonePrefab);

            mainStone.transform.SetParent(holder, false);

            float ratio;

            float prefabWidth = mainStone.GetComponent<RectTransform>().rect.width;
            // The prefab's width is read before sizeDelta is changed, so the ratio compares the
            // slot with the prefab's original size. For example, a 200-wide slot and a 100-wide
            // prefab give a ratio of 2.
            ratio = holder.GetComponent<RectTransform>().rect.width / prefabWidth;

            mainStone.GetComponent<RectTransform>().sizeDelta = holder.GetComponent<RectTransform>().sizeDelta;
            mainStone.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            mainStone.transform.Find("Color").GetComponent<Image>().color = mss.color;
            mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite = mss.pattern;

            // Index i walks stickerPositions, stickerDeltaSizes and stickerRotations in step with
            // stickers, so each of those lists needs at least as many entries as there are
            // stickers.
            int i = 0;
            foreach (Sprite s in mss.stickers) {
                GameObject newSticker = Instantiate(JewelryMakerManager.Instance.stickerPrefab);
                newSticker.transform.SetParent(mainStone.transform.Find("Mask/Stickers"), false);

                newSticker.GetComponent<Image>().sprite = s;
                Vector3 stickerPosition = mss.stickerPositions[i];
                // Stored positions are multiplied by the ratio. With a ratio of 2, a sticker
                // stored at (10, 5) is placed at (20, 10).
                newSticker.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(stickerPosition.x * ratio, stickerPosition.y * ratio, 0);
                newSticker.GetComponent<RectTransform>().sizeDelta = mss.stickerDeltaSizes[i];
                newSticker.GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, 1);
                newSticker.GetComponent<RectTransform>().rotation = mss.stickerRotations[i];
                // The copy's Sticker behaviour is switched off, so the placed stickers take no
                // input.
                newSticker.GetComponent<Sticker>().enabled = false;

                ++i;
            }
        }
    }

    public virtual void SetSideStones1(Sprite sprite) {
        foreach (Transform holder in this.sideStones1Holder.transform) {
            // The color is set to white so the new sprite shows without a tint.
            holder.GetComponent<Image>().color = Color.white;
            holder.GetComponent<Image>().sprite = sprite;
        }

    }

    public virtual void SetSideStones2(Sprite sprite) {
        foreach (Transform holder in this.sideStones2Holder.transform) {
            holder.GetComponent<Image>().color = Color.white;
            holder.GetComponent<Image>().sprite = sprite;
        }
    }

    public virtual void ChangeBaseColor(Color color) {
        // The fade starts from the base image's current color.
        StartCoroutine(ChangeColor(transform.Find("JewBase").GetComponent<Image>(), transform.Find("JewBase").GetComponent<Image>().color ,color));
    }

    public virtual void RegisterForRepair() {
        GameObject canvas = GameObject.Find("Canvas");
        ItemDrag itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemWelder").GetComponent<ItemDrag>();
        gameObject.transform.Find("Impurities").gameObject.SetActive(true);

        // Each tool's targets, count and done state are reset first, so targets from an earlier
        // registration do not remain.
        itemDrag.targets.Clear();
        itemDrag.targetsToBeDone = 0;
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();

        foreach (Transform place in transform.Find("Impurities/BrokenPlaces")) {
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemCloth").GetComponent<ItemDrag>();

        itemDrag.targets.Clear();
        itemDrag.targetsToBeDone = 0;
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();

        foreach (Transform place in transform.Find("Impurities/Rust")) {
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemHammer").GetComponent<ItemDrag>();

        itemDrag.targets.Clear();
        itemDrag.targetsToBeDone = 0;
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();

        foreach (Transform place in transform.Find("Impurities/Dents")) {
            itemDrag.targetsToBeDone++;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());

            // When a dent is finished, the hammer's Animator is rebound, which returns it to its
            // default pose.
            place.GetComponent<TargetCondition_FadeOut>().event_TargetDone.AddListener(() => itemDrag.GetComponent<Animator>().Rebind());
        }
    }

    private IEnumerator ChangeColor(Image image, Color startColor, Color endColor) {

        // Progress rises by 0.05 per step, about 20 steps with at least 0.01 s each. Color.Lerp
        // clamps t, so ending slightly above 1 still gives endColor.
        float progress = 0;
        while (progress < 1) {
            progress += 0.05f;
            yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, progress);
        }
    }

}
