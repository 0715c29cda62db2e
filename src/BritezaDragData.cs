using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace CardModal
{
    /// <summary>
    /// 拖放操作数据类
    /// </summary>
    /// <!--eng>
    ///  Drag and drop data class
    /// </eng-->
    public class BritezaDragData
    {
        /// <summary>
        /// 拖放源表格
        /// </summary>
        /// <!--eng>
        ///  The source grid of the drag
        /// </eng-->
        public UltraGrid Grid;
        /// <summary>
        /// 拖放的表格选中行
        /// </summary>
        /// <!--eng>
        ///  The selected grid rows being dragged
        /// </eng-->
        public SelectedRowsCollection SelectedRows;
        /// <summary>
        /// 拖放源树
        /// </summary>
        /// <!--eng>
        ///  The source tree of the drag
        /// </eng-->
        public UltraTree Tree;
        /// <summary>
        /// 拖放的树选中节点
        /// </summary>
        /// <!--eng>
        ///  The selected tree nodes being dragged
        /// </eng-->
        public SelectedNodesCollection SelectedNodes;

        /// <summary>
        /// 拖放操作数据类构造器
        /// </summary>
        /// <!--eng>
        ///  Drag and drop data class Construct
        /// </eng-->
        public BritezaDragData()
        {
        }
    }
}
