using UnityEngine;

/// <summary>
/// The component on the sticker prefab; Jewelry disables it on finished stones.
/// </summary>
public class Sticker : MonoBehaviour
{
}
