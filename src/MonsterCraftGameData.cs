/*
 * Serializable data asset holding UI sprite arrays and trophy entries, each with a day range and a
 * PlayerPrefs key; Init runs the base Init and then publishes the asset as the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using ZendaRa;

[System.Serializable]
public class DisplayUISprite
{   
    public Sprite[] JobSpriteArray;
    public Sprite[] QualityBoxSpriteArray;
    public Sprite[] trophySpriteArray;
    public Sprite[] BloodBarSpriteArray;
    public Sprite[] TabspecSpriteArray;
}
[System.Serializable]
public class TrophyDataList {
    public int id;
    public int startDay;
    public int endDay;
    public string playerPrefsKey;
}

public class MonsterCraftGameData : WriteableScriptableObject
{
    public static MonsterCraftGameData Instance;

    public DisplayUISprite UISpriteArray;
    public List<TrophyDataList> trophyDataList;

    /// <summary>
    /// Instance stays null until Init has run.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
    }

}
