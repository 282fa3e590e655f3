using System;
using System.Collections.Generic;
using Foundation;

namespace MacMBoxExport
{
    // One row of the Tab 2 tree: the root (itemFlag 0), a folder (1) or a file (2)
    public class Node : NSObject
    {
        public string Name { get; set; }

        //Full path of a file
        public string FullName { get; set; }

        //Folder path of a file below the destination folder
        public string RootName { get; set; }

        public long Id { get; set; }
        public long ParentId { get; set; }
        public int itemFlag { get; set; }

        //Check box state, a TreeViewItemState
        public int State { get; set; }

        public Node Parent { get; set; }
        public List<Node> NodeList { get; } = new List<Node>();

        public List<Node> leaf
        {
            get { return NodeList; }
        }

        public bool HasChildren
        {
            get { return NodeList.Count > 0; }
        }

        public Node(string strName, string strFullName, string strRootName, long iId, long iParentId, int iItemFlag, int iState)
        {
            Name = strName;
            FullName = strFullName;
            RootName = strRootName;
            Id = iId;
            ParentId = iParentId;
            itemFlag = iItemFlag;
            State = iState;
        }
    }
}
