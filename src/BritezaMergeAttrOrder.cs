/*
 * Supplies four comparers that each order BritezaDataAttr objects ascending by one property
 * (Order, ExcelOrder, ExcelOrderP or OrderP), using that property's CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CardModal
{
    public class BritezaMergeAttrOrder: IComparer<BritezaDataAttr>
    {
        #region IComparer 成员

        public int Compare(BritezaDataAttr b1, BritezaDataAttr b2)
        {
            return b1.Order.CompareTo(b2.Order);
        }

        #endregion
    }

   

    public class BritezaMergeAttrExcelOrder: IComparer<BritezaDataAttr>
    {
        #region IComparer 成员

        public int Compare(BritezaDataAttr b1, BritezaDataAttr b2)
        {
            return b1.ExcelOrder.CompareTo(b2.ExcelOrder);
        }

        #endregion
    }

    /// <summary>
    /// In the card export, ExcelOrderP has the same role for values copied into a parent table: any
    /// value above 0 is held back for merging instead of being written as a column.
    /// </summary>
    public class BritezaMergeAttrExcelOrderP: IComparer<BritezaDataAttr>
    {
        #region IComparer 成员

        public int Compare(BritezaDataAttr b1, BritezaDataAttr b2)
        {
            return b1.ExcelOrderP.CompareTo(b2.ExcelOrderP);
        }

        #endregion
    }

    public class BritezaMergeAttrOrderP : IComparer<BritezaDataAttr>
    {
        #region IComparer 成员

        public int Compare(BritezaDataAttr b1, BritezaDataAttr b2)
        {
            return b1.OrderP.CompareTo(b2.OrderP);
        }

        #endregion
    }
}
