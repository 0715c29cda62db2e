using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using DataModal;
using Infragistics.Win.UltraWinGrid;
namespace CardModal
{
    /// <summary>
    /// Orders grid rows by their grandparent's index when the grandparents differ, else by their
    /// parent's index, else by their own index.
    /// </summary>
    public class BritezaSelectedRows : IComparer<UltraGridRow>
    {
        #region IComparer<UltraGridRow> 成员
        public int Compare(UltraGridRow b1, UltraGridRow b2)
        {
            UltraGridRow r1 = b1.ParentRow;
            UltraGridRow r2 = b2.ParentRow;
            int intResult = 0;
            // Rows with no parent, or with the same parent, are ordered by their own index.
            if (r1 != null && r2 != null && r1 != r2)
            {
                UltraGridRow p1 = r1.ParentRow;
                UltraGridRow p2 = r2.ParentRow;
                if (p1 != null && p2 != null && p1 != p2)
                {
                    intResult = p1.Index.CompareTo(p2.Index);
                }
                else
                {
                    intResult = r1.Index.CompareTo(r2.Index);
                }
            }
            else
            {
                intResult = b1.Index.CompareTo(b2.Index);
            }
            return intResult;
        }
        #endregion
    }
}
