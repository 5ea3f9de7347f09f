/*
 * Serializable object kinds; CHARACTER is the only member, with value zero.
 */
using System;
namespace ZendaRa
{
    //游戏对象类型
    [Serializable]
    public enum ZendaRaObjectType
    {
        CHARACTER,//角色
    }
}
