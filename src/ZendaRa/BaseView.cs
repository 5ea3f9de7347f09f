using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of every view driven by ContextManager. InitOnce runs once, when the view is made
    /// for a push; the other callbacks follow the context stack.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void InitOnce()
        {
        }

        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
