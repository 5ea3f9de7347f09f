namespace ZendaRa
{
    /// <summary>
    /// A view of the UI config: its name, which also names the view object, and the Resources
    /// path of its prefab.
    /// </summary>
    public class UIType
    {
        public string Name { get; private set; }

        public string Path { get; private set; }

        public UIType(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
}
