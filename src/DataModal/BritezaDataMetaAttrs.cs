using System;
using System.Collections.Generic;

namespace DataModal
{
    /// <summary>
    /// 数据表属性元类列表
    /// </summary>
    /// <!--eng>
    ///  DataTable Attribute Meta Class List
    /// </eng-->
    public class BritezaDataMetaAttrs<T> : List<T> where T : BritezaDataMetaAttr
    {
    }
}
