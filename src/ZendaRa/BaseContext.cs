namespace ZendaRa
{
    /// <summary>
    /// An entry of the ContextManager stack. ViewType says which view shows it.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
