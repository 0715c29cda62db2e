using System.Collections.Generic;


namespace CardModal
{
    /// <summary>
    /// 3DC平台数据属性与界面上控件绑定集合类
    /// </summary>
    public class BritezaCardAttrs<T> : List<T> where T: BritezaCardAttr,new()
    {
          /// <summary>
        /// BritezaCardAttrs构造器
        /// </summary>
        /// <!--eng>
        ///  BritezaCardAttrs Construct
        /// </eng-->
        public BritezaCardAttrs()
        {
        }
    }
}
