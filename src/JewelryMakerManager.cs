using UnityEngine;

/// <summary>
/// The jewelry maker's manager; holds the prefab that stickers are made from.
/// </summary>
public class JewelryMakerManager : MonoBehaviour
{
    public static JewelryMakerManager Instance;

    public GameObject stickerPrefab;

    void Awake()
    {
        Instance = this;
    }
}
