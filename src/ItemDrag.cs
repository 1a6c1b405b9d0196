/*
 * Counts a tool's progress over its repair targets. A touch on a listed collider subscribes once
 * to that target's done event, then asks the target to check its condition. Each done event from a
 * target with countTarget set raises targetsDone, and reaching targetsToBeDone disables the tool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A repair tool that the player drags onto its targets.
/// </summary>
public class ItemDrag : MonoBehaviour, IDragHandler
{
    public List<Collider2D> targets = new List<Collider2D>();
    public int targetsToBeDone;

    private List<TargetConditionBase> touchedTargets = new List<TargetConditionBase>();
    private int targetsDone;

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void ResetDoneTargets()
    {
        touchedTargets.Clear();
        targetsDone = 0;
    }

    public void EnableItem()
    {
        enabled = true;
    }

    // Trigger callbacks reach disabled behaviours too, so a finished tool checks itself.
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!enabled || !targets.Contains(other))
            return;

        TargetConditionBase target = other.GetComponent<TargetConditionBase>();
        if (!touchedTargets.Contains(target))
        {
            touchedTargets.Add(target);
            // The listener is added only on the first touch, so repeated touches never count a
            // target twice.
            target.event_TargetDone.AddListener(() => TargetDone(target));
        }
        target.TargetCondition();
    }

    private void TargetDone(TargetConditionBase target)
    {
        if (target.countTarget)
            targetsDone++;
        // For example, with targetsToBeDone 2, the second counted target disables the tool.
        if (targetsDone == targetsToBeDone)
            enabled = false;
    }
}
