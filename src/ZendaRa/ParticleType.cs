namespace ZendaRa
{
    /// <summary>
    /// 粒子类型
    /// </summary>
    public enum ParticleType
    {
        //枪口火焰
        DuZiJiYaXue     = 100,      //肚子挤压血骤变
        /// <summary>
        /// Values are explicit and grouped in hundreds by category. No member is 0, so
        /// default(ParticleType) has no name.
        /// </summary>
        DuZiJiYaXue2    = 101,      //肚子挤压血骤变 2(应用于静态手)
        GunZiTuoWei105  = 102,      //枪子拖尾 105
        ChuiZiZaDi      = 103,      //锤子砸地
        JianTuoWei      = 104,      //剑拖尾
        HuiFuJiNeng     = 105,      //回复技能
        HuiFuJiNengFaZhang = 106,   //回复技能法杖粒子
        GunZiZaDi       = 107,      //锤子砸地
        QiangKouHuoMiao = 108,      //枪口火苗
        QiangKouGuang   = 109,      //枪口光
        LvSeQiTi        = 110,      //绿色气体

        //激光射线
        ShanDianQiuXiao = 200,      //闪电球小
        ShanDianQiuDa   = 201,      //闪电球大
        SheXian         = 202,      //射线
        LvSeChangTiao   = 203,      //绿色长条
        JiGuang         = 204,      //激光
        
        //闪电喷射
        ShanDian        = 300,      //闪电
        ShanDian1       = 301,      //闪电1
        ShanDian2       = 302,      //闪电2
        HuoYanPenShe    = 303,      //火焰喷射
        HuoYanPenShe2   = 304,      //火焰喷射2
        ShanDianPenShe  = 305,      //闪电喷射

        //鲜血
        PenXue          = 400,      //喷血
        PenXue2         = 401,      //喷血
        LvSeDeGuang     = 402,      //绿色的光

        //机器人
        LvSeNianYe      = 500,      //绿色的黏液
        LvSeNianYeJiQi  = 501,      //绿色的黏液机器
        LvSeNianYeShiTou= 502,      //绿色的黏液机器石头
        JiQiSiWang      = 503,      //机器死亡
        /// <summary>
        /// Max is 999, a ceiling above every block, not the member count, which is 29.
        /// </summary>
        Max             = 999,
    }
}
