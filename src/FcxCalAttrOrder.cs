/*
 * Orders BritezaDataAttr items by ascending CalOrder, so a sort puts lower calculation orders
 * first.
 */
using System;
using System.Collections.Generic;

namespace CardModal
{
    /// <summary>比较函数
    /// </summary>
    public class FcxCalAttrOrder : IComparer<BritezaDataAttr>
    {
        /// <summary>比较函数
        /// </summary>
        public Int32 Compare(BritezaDataAttr b1, BritezaDataAttr b2)
        {
            return b1.CalOrder.CompareTo(b2.CalOrder);
        }
    }
}
