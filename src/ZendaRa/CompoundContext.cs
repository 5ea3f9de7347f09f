/*
 * Defines CompoundArgs, which pairs a success flag with a cost, and CompoundContext, which opens
 * the view registered as CompoundView.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class CompoundArgs
    {
        public bool success;
        public int cost;

        public CompoundArgs(bool success, int cost)
        {
            this.success = success;
            this.cost = cost;
        }
    }
    public class CompoundContext : BaseContext
    {
        public CompoundContext() : base(Singleton<UIManager>.Instance.GetUIType("CompoundView"))
        {
        }
    }
}
