using System;

namespace ZendaRa {

    /// <summary>
    /// 货币类型。
    /// </summary>
    [Serializable]
    public enum GameCashType {

        /// <summary>
        /// Serializable with explicit values, so keep 0 and 1 fixed for stored data.
        /// </summary>
        GOLD = 0,

        /// <summary>
        /// 金币
        /// </summary>
        SLIVER = 1
    }

}
