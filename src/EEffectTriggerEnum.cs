/// <summary>
/// Kinds of target effect trigger; no code reads a value yet.
/// </summary>
public enum EEffectTriggerEnum
{
}
