using System;

namespace MacMBoxExport
{
    // Check box state of a Tab 2 row; Mixed is a folder with some of its children checked
    public enum TreeViewItemState
    {
        Off = 0,
        Mixed = 1,
        On = 2
    }
}
