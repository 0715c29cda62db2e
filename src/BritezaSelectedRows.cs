/*
 * Orders Infragistics UltraGridRow objects by where they sit in the grid hierarchy, for any sort
 * that takes an IComparer<UltraGridRow>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using DataModal;
using Infragistics.Win.UltraWinGrid;
namespace CardModal
{
    public class BritezaSelectedRows : IComparer<UltraGridRow>
    {
        #region IComparer<UltraGridRow> 成员
        /// <summary>
        /// Rows under different parents compare by their grandparents' Index when both grandparents
        /// exist and differ, and otherwise by their parents' Index; rows under the same parent, or
        /// with a null parent on either side, compare by their own Index.
        /// </summary>
        public int Compare(UltraGridRow row1, UltraGridRow row2)
        {
            UltraGridRow parent1 = row1.ParentRow;
            UltraGridRow parent2 = row2.ParentRow;
            int intResult = 0;
            if (parent1 != null && parent2 != null && parent1 != parent2)
            {
                UltraGridRow grandParent1 = parent1.ParentRow;
                UltraGridRow grandParent2 = parent2.ParentRow;
                if (grandParent1 != null && grandParent2 != null && grandParent1 != grandParent2)
                {
                    intResult = grandParent1.Index.CompareTo(grandParent2.Index);
                }
                else
                {
                    intResult = parent1.Index.CompareTo(parent2.Index);
                }
            }
            else
            {
                intResult = row1.Index.CompareTo(row2.Index);
            }
            return intResult;
        }
        #endregion
    }
}
