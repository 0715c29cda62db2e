/*
 * Carries where data was located in an UltraGrid (the grid, row and cell) plus integer filters
 * used for grid, row and cell lookups.
 */
using System;

using Infragistics.Win.UltraWinGrid;

namespace CardModal
{
    /// <summary>
    /// 查找数据所在部位或操作GRID的属性
    /// </summary>
    public class FcxFindPara
    {
        public UltraGrid FindGrid;//所在GRID
        public UltraGridRow FindRow;//所在GRIDROW
        public UltraGridCell FindCell;//所在GRIDCELL 
        //查找部件所用到的过滤条件
        public Int32 FindGridFilter;
        public Int32 FindRowFilter;
        public Int32 FindCellFilter;
    }
}
