using System;
using System.Collections.Generic;

namespace DataModal
{
    /// <summary>
    /// 数据表元类列表
    /// </summary>
    /// <!--eng>
    ///  DataTable Meta Class List
    /// </eng-->
    public class BritezaDataMetaTables<T> : List<T> where T : BritezaDataMetaTable
    {
    }
}
