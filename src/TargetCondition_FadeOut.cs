/*
 * Fades its Image to transparent once: the first TargetCondition starts the coroutine and later
 * calls return at once. When the fade ends, TargetEffects_Stop raises event_TargetDone for
 * ItemDrag to count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A repair target that fades out when its tool touches it; faded, it is done.
/// </summary>
public class TargetCondition_FadeOut : TargetConditionBase
{
    private bool touched;

    public override void TargetCondition()
    {
        if (touched)
            return;
        touched = true;
        TargetEffects_Start();
    }

    public override void TargetEffects_Start()
    {
        StartCoroutine(FadeOut(GetComponent<Image>()));
    }

    public override void TargetEffects_Stop()
    {
        event_TargetDone.Invoke();
    }

    private IEnumerator FadeOut(Image image)
    {
        Color startColor = image.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

        // Color.Lerp clamps t to 1, so even if float drift adds one step past 1, alpha still ends
        // at 0.
        for (float progress = 0.05f; progress < 1.05f; progress += 0.05f)
        {
            yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, progress);
        }
        TargetEffects_Stop();
    }
}
