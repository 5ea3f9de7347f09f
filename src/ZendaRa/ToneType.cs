namespace ZendaRa
{
    public enum ToneType
    {
        UI_Click,
        UI_ComposeSuccess,          //合成成功
        UI_ComposeFail,             //合成失败
        UI_Warning,                 //警告
        UI_CloseDoor,               //关门了
        UI_GameWin,                 //赢得游戏
        UI_GameLose,                //输掉游戏

        UI_RoundStart,              //回合开始
        UI_ReleaseMonster,          //释放小怪声音

        /// <summary>
        /// The numbers in tone_NNN names are labels only; tone_101's value is 9 and tone_118's is
        /// 18.
        /// </summary>
        tone_101,                   //3个人输光 
        tone_103,                   //输防御--玩家
        tone_104,                   //输攻击--玩家
        tone_106,                   //输血--玩家
        tone_110,                   //鬼的声音
        tone_111,                   //输血--电脑
        tone_113,                   //输攻击--电脑
        tone_115,                   //输防御--电脑
        tone_117,                   //僵尸攻
        tone_118,                   //死记攻击
        tone_feixingjizhong,        //flight机器射击
        tone_hen,
        tone_huo,                   //火声音在燃烧
        tone_lei,                   //雷声
        tone_qing,                  //枪声
        tone_si,                    //死亡声音
        tone_zhiliao,               //治疗声

        /// <summary>
        /// Max is 26, the number of tones declared before it, so keep it last when adding tones.
        /// </summary>
        Max
    }


}
