// Stand-in for the Infragistics.Win.UltraWinTree library (the vendor's WinForms tree), which cannot be
// had here: only the members CardModal names, on System.Windows.Forms.TreeView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    // Only named as field types in BritezaDragData.cs (a class nothing uses); no member is touched.
    public class UltraTree : TreeView { }
    public class SelectedNodesCollection : List<TreeNode> { }
}
