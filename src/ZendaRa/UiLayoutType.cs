/*
 * Four layouts by button count and style; normal_twoBtn is zero.
 */
namespace ZendaRa
{
    public enum UiLayoutType
    {
        normal_twoBtn,      //普通两个按钮
        special_twoBtn,
        normal_oneBtn,
        special_oneBtn,
    }
}
