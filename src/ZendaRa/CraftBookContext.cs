/*
 * Context whose UI type is looked up by the name "CraftBookView".
 */
using UnityEngine;

namespace ZendaRa
{
    public  class  CraftBookContext: BaseContext
    {
        public CraftBookContext( ) : base(Singleton<UIManager>.Instance.GetUIType("CraftBookView"))
        {
           
        }
        
    }
}
