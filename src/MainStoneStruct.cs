using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A designed main stone, as Jewelry.SetMainStones puts it on each holder.
/// </summary>
[System.Serializable]
public struct MainStoneStruct
{
    public GameObject mainStonePrefab;
    public Color color;
    public Sprite pattern;
    public List<Sprite> stickers;
    public List<Vector3> stickerPositions;
    public List<Vector2> stickerDeltaSizes;
    public List<Quaternion> stickerRotations;
}
