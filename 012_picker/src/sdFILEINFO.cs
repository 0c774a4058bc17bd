using System.Windows.Controls;

namespace picker
{
    public enum IconType
    {
        OTHERS
    }

    /// <summary>
    /// One entry of the file list: the name shown and the full path returned.
    /// </summary>
    public class sdFILEINFO
    {
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public IconType Icon { get; private set; }

        public sdFILEINFO(string name, string fullName, IconType icon)
        {
            Name = name;
            FullName = fullName;
            Icon = icon;
        }
    }

    /// <summary>
    /// Placeholder child that gives a folder item its expander until the folder is read.
    /// </summary>
    public class DummyTreeViewItem : TreeViewItem
    {
    }
}
