/*
 * Serializable records linking a character's generated id and model id to a Location, which names
 * a side's list (belongTo) and an index in that list.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Location
{
    public BelongTo belongTo;//玩家或者敌方列表
    public int index;//数组下标
    public Location(BelongTo belongTo, int index)
    {
        this.belongTo = belongTo;
        this.index = index;
    }
}
/// <summary>
/// 英雄数据 ,挂载在英雄的,当新增英雄时,动态创建出来
/// </summary>
[Serializable]
public class MC_CharacterData
{
    /// <summary>
    /// 所有英雄的唯一Id,程序生成
    /// </summary>
    public string id;
    //在模型数据表中的ID
    public string modelId;
    /// <summary>
    /// 描述自己在哪
    /// </summary>
    public Location location;

    /// <summary>
    /// Location is a class, so after Clone both objects share one Location instance rather than
    /// each holding a copy.
    /// </summary>
    public void Clone(MC_CharacterData source)
    {
        this.id = source.id;
        this.modelId = source.modelId;
        this.location = source.location;
    }
}
