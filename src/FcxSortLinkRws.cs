/*
 * Compares DataRows by their OrderNo column, so sorting orders the cards for Excel export.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CardModal
{
    /// <summary>根据行中的次序属性排序(排序后的顺序决定导出Excel中操作卡片的排序)
    /// </summary>
    public class FcxSortLinkRws : IComparer<DataRow>
    {
        /// <summary>比较函数
        /// </summary>
        public Int32 Compare(DataRow drw1, DataRow drw2)
        {

            // DBNull or empty text counts as 0, so such rows sort before positive numbers; for
            // example, "2" compared with DBNull returns 1. Non-numeric text makes Int32.Parse
            // throw.
            Int32 iOrderNo1 = 0;
            object oNo1 = drw1["OrderNo"];
            if (oNo1 != DBNull.Value && (oNo1.ToString() != string.Empty))
            {
                iOrderNo1 = Int32.Parse(oNo1.ToString());
            }

            Int32 iOrderNo2 = 0;
            object oNo2 = drw2["OrderNo"];
            if (oNo2 != DBNull.Value && (oNo2.ToString() != string.Empty))
            {
                iOrderNo2 = Int32.Parse(oNo2.ToString());
            }

            return iOrderNo1.CompareTo(iOrderNo2);
        }
    }
}
