using System.Collections.Generic;


namespace CardModal
{
    /// <summary>
    /// 3DC平台数据表界面上控件绑定类的集合
    /// </summary>
    public class BritezaCardTables<T> : List<T> where T: BritezaCardTable,new()
    {
        /// <summary>
        /// BritezaCardTables构造器
        /// </summary>
        /// <!--eng>
        ///  BritezaCardTables Construct
        /// </eng-->
        public BritezaCardTables()
        {
        }
    }
}
