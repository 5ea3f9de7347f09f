/*
 * Two ways a view was entered; HomeButton is zero and the default.
 */
namespace ZendaRa
{
    public enum LastViewEnterType
    {
        HomeButton, //关闭回到主界面
        NoCoin,     //没钱购买
    }

}
