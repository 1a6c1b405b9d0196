/*
 * Holds the jewelry catalog as a ScriptableObject asset: ten lists of entries, each pairing
 * sprites, colors or prefabs with an unlocked flag, plus the code that keeps those flags in
 * PlayerPrefs. SaveDataToPrefs writes the indices of the unlocked entries in each list as a
 * comma-separated string under that list's own key. LoadDataFromPrefs reads the same keys back and
 * marks the matching entries unlocked. Because saved values are list positions, the order of
 * entries in the asset has to stay the same between a save and a later load. A static helper
 * clears the stored per-type selections, separately from the unlock data.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// CreateAssetMenu adds this type to the editor's Create menu, so a JewelryData asset can be made
/// there and filled in the inspector.
/// </summary>
[CreateAssetMenu(menuName = "JewelryData", fileName = "JewelryData")]
public class JewelryData : ScriptableObject
{
    /// <summary>
    /// Each of the four piece lists is saved under its own key: EarringsUnlocked, TiarasUnlocked,
    /// BraceletsUnlocked and NecklacesUnlocked.
    /// </summary>
    public List<JewelryPieceData> earringsPrefabs;
    
    public List<JewelryPieceData> tiarasPrefabs;

    public List<JewelryPieceData> braceletPrefabs;

    public List<JewelryPieceData> necklacePrefabs;

    /// <summary>
    /// Saved under JewelryMainStonePrefabsUnlocked, a different key from the pattern list, so the
    /// two lists never overwrite each other's unlock strings.
    /// </summary>
    public List<JewelryMainStoneData> mainStonesPrefabs;

    public List<JewelryStoneData> sideStones;

    public List<JewelryMainStonePatternData> mainStonePatters;

    public List<JewelryBaseColorData> baseColors;

    public List<JewelryMainStoneStickerData> mainStoneStickers;

    public List<JewelryMainStoneColorData> mainStoneColors;

    /// <summary>
    /// Static, so it runs without an asset instance. It removes each piece type's stored selection
    /// together with that type's two side-stone keys and its base-color key, sixteen keys in all.
    /// The *Unlocked keys written by SaveDataToPrefs are not touched, so unlock progress survives
    /// this call.
    /// </summary>
    public static void DeleteSelectedJewelryItemsFromPrefs()
    {
        PlayerPrefs.DeleteKey("Necklace");
        PlayerPrefs.DeleteKey("Bracelet");
        PlayerPrefs.DeleteKey("Tiara");
        PlayerPrefs.DeleteKey("Earrings");
        PlayerPrefs.DeleteKey("SideStones1Necklace");
        PlayerPrefs.DeleteKey("SideStones2Necklace");
        PlayerPrefs.DeleteKey("BaseColorNecklace");
        PlayerPrefs.DeleteKey("SideStones1Bracelet");
        PlayerPrefs.DeleteKey("SideStones2Bracelet");
        PlayerPrefs.DeleteKey("BaseColorBracelet");
        PlayerPrefs.DeleteKey("SideStones1Tiara");
        PlayerPrefs.DeleteKey("SideStones2Tiara");
        PlayerPrefs.DeleteKey("BaseColorTiara");
        PlayerPrefs.DeleteKey("SideStones1Earrings");
        PlayerPrefs.DeleteKey("SideStones2Earrings");
        PlayerPrefs.DeleteKey("BaseColorEarrings");
    }

    /// <summary>
    /// Each list becomes its unlocked indices, each followed by a comma. For example, four earrings
    /// with entries 0 and 2 unlocked give "0,2,". A list with nothing unlocked stores an empty
    /// string, which still creates the key. Each key is flushed with PlayerPrefs.Save right after
    /// it is set.
    /// </summary>
    public void SaveDataToPrefs()
    {
        string stringToSave = "";
        foreach (var item in earringsPrefabs)
        {
            if (item.unlocked)
            {
                // IndexOf scans from the start of the list, so each list's save grows
                // quadratically with its length. None of these entry classes override Equals, so
                // the match is the entry instance itself.
                stringToSave += earringsPrefabs.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("EarringsUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in tiarasPrefabs)
        {
            if (item.unlocked)
            {
                stringToSave += tiarasPrefabs.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("TiarasUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in braceletPrefabs)
        {
            if (item.unlocked)
            {
                stringToSave += braceletPrefabs.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("BraceletsUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in necklacePrefabs)
        {
            if (item.unlocked)
            {
                stringToSave += necklacePrefabs.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("NecklacesUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in sideStones)
        {
            if (item.unlocked)
            {
                stringToSave += sideStones.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("JewelrySideStonesUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in mainStonePatters)
        {
            if (item.unlocked)
            {
                stringToSave += mainStonePatters.IndexOf(item).ToString() + ",";
            }
        }

        // Pattern unlocks keep the key they have always been saved under.
        PlayerPrefs.SetString("JewelryMainStonesUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in mainStonesPrefabs)
        {
            if (item.unlocked)
            {
                stringToSave += mainStonesPrefabs.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("JewelryMainStonePrefabsUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in baseColors)
        {
            if (item.unlocked)
            {
                stringToSave += baseColors.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("JewelryBaseColorsUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in mainStoneStickers)
        {
            if (item.unlocked)
            {
                stringToSave += mainStoneStickers.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("JewelryMainStoneStickersUnlocked", stringToSave);
        PlayerPrefs.Save();
        stringToSave = "";
        foreach (var item in mainStoneColors)
        {
            if (item.unlocked)
            {
                stringToSave += mainStoneColors.IndexOf(item).ToString() + ",";
            }
        }

        PlayerPrefs.SetString("JewelryMainStoneColorsUnlocked", stringToSave);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only ever sets flags to true. An entry already unlocked in the asset stays unlocked even if
    /// its index is absent from the saved string, and a missing key leaves its list as it is. The
    /// lists must be in the same order as when SaveDataToPrefs ran.
    /// </summary>
    public void LoadDataFromPrefs()
    {
        // \w+ picks out each run of word characters, so "0,2," yields "0" and "2". The commas,
        // including the trailing one, produce no match, and an empty string yields no matches at
        // all.
        Regex reg = new Regex(@"[\w]+");

        if (PlayerPrefs.HasKey("EarringsUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("EarringsUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                // int.Parse throws FormatException if a match contains letters or underscores,
                // which \w also accepts. The list indexer throws ArgumentOutOfRangeException if a
                // saved index is at or past the current Count, for example "5" after the list has
                // shrunk to five entries.
                earringsPrefabs[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("TiarasUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("TiarasUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                tiarasPrefabs[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("BraceletsUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("BraceletsUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                braceletPrefabs[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("NecklacesUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("NecklacesUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                necklacePrefabs[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("JewelrySideStonesUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelrySideStonesUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                sideStones[int.Parse(match.Value)].unlocked = true;
            }
        }

        // Reads the pattern key into mainStonePatters, matching the key the save side uses for
        // that list.
        if (PlayerPrefs.HasKey("JewelryMainStonesUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelryMainStonesUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                mainStonePatters[int.Parse(match.Value)].unlocked = true;
            }
        }

        // Main stone prefabs come back from their own key, independent of the patterns read just
        // above.
        if (PlayerPrefs.HasKey("JewelryMainStonePrefabsUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelryMainStonePrefabsUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                mainStonesPrefabs[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("JewelryBaseColorsUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelryBaseColorsUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                baseColors[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("JewelryMainStoneStickersUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelryMainStoneStickersUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                mainStoneStickers[int.Parse(match.Value)].unlocked = true;
            }
        }

        if (PlayerPrefs.HasKey("JewelryMainStoneColorsUnlocked"))
        {

            string tempString = PlayerPrefs.GetString("JewelryMainStoneColorsUnlocked");
            foreach (Match match in reg.Matches(tempString))
            {
                // This is the last list restored; lists whose keys were never saved keep the flags
                // set in the asset.
                mainStoneColors[int.Parse(match.Value)].unlocked = true;
            }
        }
    }
}

/// <summary>
/// Serializable, so Unity can show these entries and store them inside the JewelryData asset's
/// lists. Each entry class pairs one piece of content with the unlocked flag that the prefs methods
/// read and write.
/// </summary>
[System.Serializable]
public class JewelryPieceData
{
    public Sprite shape;
    public GameObject piece;
    public bool unlocked;
}

/// <summary>
/// Side stone entries are indexed in the same list order under JewelrySideStonesUnlocked.
/// </summary>
[System.Serializable]
public class JewelryStoneData
{
    public Sprite sideStone;
    public bool unlocked;
}

[System.Serializable]
public class JewelryMainStonePatternData
{
    public Sprite stonePattern;
    public bool unlocked;
}

/// <summary>
/// Base colors and main stone colors hold a Color rather than a sprite, but they are saved by index
/// in the same way.
/// </summary>
[System.Serializable]
public class JewelryBaseColorData
{
    public Color baseColor;
    public bool unlocked;
}

[System.Serializable]
public class JewelryMainStoneColorData
{
    public Color mainStoneColor;
    public bool unlocked;
}

[System.Serializable]
public class JewelryMainStoneStickerData
{
    public Sprite mainStoneSticker;
    public bool unlocked;
}

/// <summary>
/// Like JewelryPieceData, this holds a shape sprite beside a GameObject, here named prefab.
/// </summary>
[System.Serializable]
public class JewelryMainStoneData
{
    public Sprite shape;
    public GameObject prefab;
    public bool unlocked;
}
