using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// Stack of contexts. The top context's view is the active one: a push pauses it and enters
    /// the new one, a pop exits it and resumes the one below. Views are kept per UI type.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private Stack<BaseContext> contextStack = new Stack<BaseContext>();

        private Dictionary<string, BaseView> viewDictionary = new Dictionary<string, BaseView>();

        /// <summary>
        /// Called by each scene manager: the views of the last scene are gone with it.
        /// </summary>
        public void Init()
        {
            contextStack.Clear();
            viewDictionary.Clear();
        }

        /// <summary>
        /// The context is on the stack before OnEnter runs, so a push from inside OnEnter pauses
        /// the view that is entering.
        /// </summary>
        public void Push(BaseContext nextContext)
        {
            if (contextStack.Count != 0)
            {
                BaseContext curContext = contextStack.Peek();
                BaseView curView = GetView(curContext.ViewType);
                if (curView != null)
                {
                    curView.OnPause(curContext);
                }
            }

            contextStack.Push(nextContext);
            BaseView nextView = GetView(nextContext.ViewType);
            if (nextView == null)
            {
                nextView = CreateView(nextContext.ViewType);
                nextView.InitOnce();
            }
            // Drawn above the views made or entered before it.
            nextView.transform.SetAsLastSibling();
            nextView.gameObject.SetActive(true);
            nextView.OnEnter(nextContext);
        }

        /// <summary>
        /// A view below that was destroyed while paused is made again, without InitOnce.
        /// </summary>
        public void Pop()
        {
            BaseContext curContext = contextStack.Pop();
            BaseView curView = GetView(curContext.ViewType);
            if (curView != null)
            {
                curView.OnExit(curContext);
            }

            if (contextStack.Count != 0)
            {
                BaseContext lastContext = contextStack.Peek();
                BaseView lastView = GetView(lastContext.ViewType);
                if (lastView == null)
                {
                    lastView = CreateView(lastContext.ViewType);
                }
                lastView.OnResume(lastContext);
            }
        }

        /// <summary>
        /// The cached view, or null when there is none or it has been destroyed.
        /// </summary>
        private BaseView GetView(UIType uiType)
        {
            BaseView view;
            if (viewDictionary.TryGetValue(uiType.Name, out view) && view != null)
            {
                return view;
            }
            return null;
        }

        private BaseView CreateView(UIType uiType)
        {
            BaseView view = Singleton<UIManager>.Instance.CreateView(uiType);
            viewDictionary[uiType.Name] = view;
            return view;
        }
    }
}
