using UnityEngine;

/// <summary>
/// Subclasses define when a goal is met and how its effects start and stop.
/// </summary>
public abstract class TargetConditionBase : MonoBehaviour
{

    /// <summary>
    /// ture of false
    /// </summary>
    public bool countTarget = true;


    /// <summary>
    /// divide different target effect triggers
    /// </summary>
    public EEffectTriggerEnum effectTriggerEnum;

    /// <summary>
    /// Target condition is finished then call target effects
    /// </summary>
    public abstract void TargetCondition();

    public abstract void TargetEffects_Start();

    public abstract void TargetEffects_Stop();

    /// <summary>
    /// 任务条件 其他部分调用,创建新效果的话添加一个函数
    /// </summary>
    public UnityEngine.Events.UnityEvent event_TargetDone;
}
