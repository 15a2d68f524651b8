using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved record. A new record holds fresh progress for every image of both image
/// containers, normal keys first, so that a lookup by any key finds an entry and the difficulty
/// counts that stop at the first story key see every normal key.
/// </summary>
public class UserData
{
    public bool bAutoLogin;
    public bool bEnding;
    public bool bNoAds;
    public Dictionary<int, MapData> mapData = new Dictionary<int, MapData>();

    // Index = chapter - 1; true means the chapter's animation is still to play.
    public List<bool> chapterClearAnimList = new List<bool>();
    public List<bool> chapterEntranceAnimList = new List<bool>();

    public UserData()
    {
        AddMapData(Singleton<ImageInfoManager>.Instance.normalImageInfoContainer);
        AddMapData(Singleton<ImageInfoManager>.Instance.bigImageInfoContainer);

        // The first stage is the tutorial stage: only its boards 11, 12 and 13 are left to play.
        if (mapData.ContainsKey(10001))
        {
            for (int i = 0; i < mapData[10001].completeDivision.Count; i++)
            {
                mapData[10001].completeDivision[i] = i < 11 || i > 13;
            }
        }

        for (int i = 0; i < 7; i++)
        {
            chapterClearAnimList.Add(true);
            chapterEntranceAnimList.Add(true);
        }
    }

    private void AddMapData(Dictionary<int, ImageInfo> container)
    {
        foreach (KeyValuePair<int, ImageInfo> pair in container)
        {
            MapData data = new MapData();
            int divisionCount = (int)pair.Value.gridByCellCount.x * (int)pair.Value.gridByCellCount.y;
            if (divisionCount > 1)
            {
                for (int i = 0; i < divisionCount; i++)
                {
                    data.completeDivision.Add(false);
                }
            }
            mapData.Add(pair.Key, data);
        }
    }
}
