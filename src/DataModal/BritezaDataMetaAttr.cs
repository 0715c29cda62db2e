using System;

namespace DataModal
{
    /// <summary>
    /// 数据表属性元类
    /// </summary>
    /// <!--eng>
    ///  DataTable Attribute Meta Class
    /// </eng-->
    public class BritezaDataMetaAttr
    {
        /// <summary>
        /// 属性名称(数据库字段名)
        /// </summary>
        /// <!--eng>
        /// Attribute Name (field name in the database)
        /// </eng-->
        public string AttrName = "";
        /// <summary>
        /// 属性显示名称(数据表列名)
        /// </summary>
        /// <!--eng>
        /// Attribute Display Name (column name of the DataTable)
        /// </eng-->
        public string AttrDisplayName = "";
        /// <summary>
        /// 属性类型 0-字符串 1-整型 2-浮点型 3-布尔型
        /// </summary>
        /// <!--eng>
        /// Attribute Type 0:string 1:int 2:double 3:bool
        /// </eng-->
        public string AttrType = "0";
        /// <summary>
        /// 查询别名前缀
        /// </summary>
        /// <!--eng>
        /// Prefix of the alias in a query
        /// </eng-->
        public string IndexName = "ATTR";
    }
}
