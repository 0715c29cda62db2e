/*
 * Pairs a DataRow with its part and process object IDs.
 */
using System;
using System.Data;

namespace CardModal
{
    /// <summary>行属性
    /// </summary>
    public class FcxDataRowAttr
    {
        public Int32 PartObjID;
        public Int32 ProcessObjID;
        public DataRow Row;
    }
}
