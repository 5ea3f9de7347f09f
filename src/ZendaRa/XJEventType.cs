/*
 * Event codes grouped by thousands: 1xxx for game flow, 2xxx for game objects and 4xxx for
 * purchases. No member is zero, so a default value matches none of them.
 */
using System;
namespace ZendaRa
{
    [Serializable]
    public enum XJEventType
    {
        #region 1XXX游戏流程
        GAME_START                  = 1000,     //游戏开始
        GAME_END                    = 1001,     //游戏结束
        GAME_PAUSE                  = 1002,     //游戏暂停
        GAME_DATA_NEED_UPDATE       = 1003,     //游戏数据更新
        GAME_NEXT_WAVE              = 1004,     //开始下一波
        GAME_CLEAR                  = 1005,     //清理战场
        GAME_END_WIN                = 1006,     //播放胜利动画
        GAME_END_FAIL = 1007,     //播放失败画面
        #endregion 1XXX游戏流程

        #region 2XXX游戏对象相关

        /// <summary>
        /// Object events start at 2001; no member takes 2000.
        /// </summary>
        CHARACTER_DEAD              = 2001,     //角色陨落
        #endregion



        #region 4XXX 内购接口
        IAP_EVENT                   = 4000,
        #endregion
    }
}
