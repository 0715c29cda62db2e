/*
 * Shows one table of the process data set in an Infragistics UltraGrid and edits it.
 * ReadCardTableConfigNode or OpenCardTable stores the table name and size and creates the grid.
 * InitForm then binds the grid to ProcessData.ProcessDataSet, sets up each band from its
 * BritezaDataTable and attaches the event handlers. Editing code finds a band's table through
 * DtTable.GetBandTable and maps a grid column to an attribute by subtracting SysAttrCount. After a
 * change the code raises ProcessData.IsUpdate and flags changed ancestor rows; clear and paste set
 * _IsPaste and switch auto-save off until their finally blocks.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Text.RegularExpressions;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using DataModal;

namespace CardModal
{
	/// <summary>
	/// 卡片表格控件类
	/// </summary>
	public class BritezaCardTable : System.Windows.Forms.UserControl
	{
        #region 定义成员变量
        /// <summary>
        /// 表名
        /// </summary>
        public string TabName = "";
        /// <summary>
        /// 表对齐方式
        /// </summary>
        public string TabAlign = "";
        /// <summary>
        /// 表宽度
        /// </summary>
        public string TabWidth = "";
        /// <summary>
        /// 表高度
        /// </summary>
        public string TabHeight = "";
        /// <summary>
        /// 模板名
        /// </summary>
        private string _TemplateName = "";
        /// <summary>
        /// 当前编辑数据的ID
        /// </summary>
        private int _CurrentMainObjID = 2;													// 当前编辑的ID
        /// <summary>
        /// Band, row and main-row positions that SaveCardTable writes and OpenCardTable reads back,
        /// in that order. Nothing else in this class reads or changes them, so they only travel
        /// through the saved stream.
        /// </summary>
        private int _CurrentBandIndex;
        private int _CurrentRowIndex;
        private int _CurrentMainRowIndex;
        /// <summary>
        /// 最后一次编辑数据的ID
        /// </summary>
        private int _LastMainObjID = 0;
        /// <summary>
        /// 当前编辑数据的ID
        /// </summary>
        private int _CurrentSubObjID;
        /// <summary>
        /// 最后一次编辑数据的ID
        /// </summary>
        private int _LastSubObjID = 0;
        /// <summary>
        /// 当前工序模型ID
        /// </summary>
        private int _CurrentMainModalID;
        /// <summary>
        /// 关联的工序模型ID
        /// </summary>
        private int _CurrentRelateModalID;
        private bool _InitFinish = false;
        /// <summary>
        /// True while a bulk edit (ClearContent, Paste, FillKnowRowData) is writing cells. While it
        /// is set, AfterCellUpdate, AfterRowUpdate and InsertObject return before their per-edit
        /// IsUpdate marking, because the bulk method marks the affected rows once itself. Each of
        /// those three bulk methods resets it in a finally block.
        /// </summary>
        private bool _IsPaste = false;
        /// <summary>
        /// Row of the main object worked out by BeforeRowUpdate. That is the new row itself in band
        /// 0, its parent for child types 2, 3 and 5, and its grandparent for type 4. The model menu
        /// handlers write RelateID and other cells into this row. BeforeRowUpdate sets it back to
        /// null each time it runs with an active row.
        /// </summary>
        private UltraGridRow _CurrentMainRow = null;
        private UltraGridCell _CurrentActiveCell = null;
        /// <summary>
        /// 流程数据管理对象
        /// </summary>
        public BritezaProcessData ProcessData = null;
        /// <summary>
        /// 流程数据窗体接口
        /// </summary>
        public IBritezaProcessDataForm IProcessDataForm = null;
        /// <summary>
        /// 要编辑数据的Datatable
        /// </summary>
        public BritezaDataTable DtTable = null;
        /// <summary>
        /// 控件的Grid
        /// </summary>
        public UltraGrid ultraGrid1;
        /// <summary>
        /// 查找参数类
        /// </summary>
        public FcxFindPara FindPara = null;
        /// <summary>
        /// 文本控件
        /// </summary>
        public FcxTextEditorObject TextEditorObject = null;
        #endregion

        #region 构造与析构函数
        /// <summary>
		/// 构造函数
		/// </summary>
		public BritezaCardTable()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menus and image lists built in InitializeComponent, so
            // disposing it releases them together with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 卡片属性设置
        /// <summary>
        /// 从节点XmlNode中读取卡片信息
        /// </summary>
        /// <param name="parentNode"></param>
        public int ReadCardTableConfigNode(XmlNode parentNode, string tempName, int locX, int locY, int tabIndex)
        {
            // Reads the four layout attributes of parentNode by exact, case-sensitive name,
            // ignores any other attribute, and then builds the grid through CreateCardTable. A
            // missing attribute leaves its field as it was. tempName is only used in the error
            // message for an empty table name.
            try
            {
                XmlAttributeCollection attrColl = parentNode.Attributes;
                string attrName = "";
                string attrValue = "";
                for (int i = 0; i < attrColl.Count; i++)
                {
                    XmlAttribute attr = attrColl[i];
                    attrName = attr.Name;
                    attrValue = attr.Value;
                    if (attrName == "TabName")
                    {
                        TabName = attrValue;
                    }
                    else if (attrName == "TabAlign")
                    {
                        TabAlign = attrValue;
                    }
                    else if (attrName == "TabWidth")
                    {
                        TabWidth = attrValue;
                    }
                    else if (attrName == "TabHeight")
                    {
                        TabHeight = attrValue;
                    }
                }
                // The grid is created with the values just read. Its Name becomes TabName, which
                // later code uses as the key into ProcessData.GetDataTable.
                CreateCardTable(tempName, locX, locY, tabIndex);
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 创建卡片表格
        /// </summary>
        /// <param name="tempName"></param>
        /// <param name="locX"></param>
        /// <param name="locY"></param>
        /// <param name="tabIndex"></param>
        /// <returns></returns>
        private int CreateCardTable(string tempName, int locX, int locY, int tabIndex)
        {
            try
            {
                // A template table without a name is reported and no grid is made, leaving
                // ultraGrid1 as it was. InitForm returns 0 while ultraGrid1 is still null.
                if (TabName == string.Empty)
                {
                    MessageBox.Show("模板" + tempName + "中存在名称为空的表！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return 0;
                }
                int success = 0;
                // Both sizes share one success flag that is never examined; only the returned
                // number matters. A width or height that comes back as 0 is replaced by 850 or 60,
                // so TabWidth "600" with TabHeight "0" gives a 600 by 60 grid.
                int controlWidth = BritezaDataType.StringToInt(TabWidth, ref success);
                int controlHeight = BritezaDataType.StringToInt(TabHeight, ref success);
                if (controlWidth == 0)
                {
                    controlWidth = 850;
                }
                if (controlHeight == 0)
                {
                    controlHeight = 60;
                }
                // Each call builds a new grid object. Because Dock is Fill, once the grid sits in
                // a parent its bounds follow that parent, and the Location and Size below only
                // hold until layout runs.
                this.ultraGrid1 = new UltraGrid();
                ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
                this.ultraGrid1.Dock = DockStyle.Fill;
                this.ultraGrid1.Location = new System.Drawing.Point(locX, locY);
                // The grid's Name is the table key. InitForm and the lazy DtTable lookups
                // throughout this class pass ultraGrid1.Name to ProcessData.GetDataTable.
                this.ultraGrid1.Name = TabName;
                this.ultraGrid1.Size = new System.Drawing.Size(controlWidth, controlHeight);
                this.ultraGrid1.TabIndex = tabIndex;
                ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 得到第一张表的行数
        /// </summary>
        /// <returns></returns>
        public int GetFirstTableRows()
        {
            try
            {
                // Counts only top-level rows. If ultraGrid1 is null or the call fails, the
                // exception is swallowed and 0 is returned.
                return ultraGrid1.Rows.Count;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// 卡片表格置为只读
        /// </summary>
        public int SetReadOnly(int readOnly)
        {
            try
            {
                // readOnly 1 locks editing, adding and dropping and swaps in contextMenuStrip5,
                // which has no items. Any other value re-enables editing with undo and redo,
                // attaches contextMenuStrip6 and puts the fixed add row at the top. The text
                // editor gets the same flag. A failure after the grid settings, such as a null
                // TextEditorObject, leaves those settings in place and returns 0.
                if (readOnly == 1)
                {
                    ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
                    ultraGrid1.AllowDrop = false;
                    ultraGrid1.ContextMenuStrip = this.contextMenuStrip5;
                    ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                }
                else
                {
                    ultraGrid1.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Undo |
                                    Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Redo;
                    ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
                    ultraGrid1.AllowDrop = false;
                    ultraGrid1.ContextMenuStrip = this.contextMenuStrip6;
                    ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
                }
                TextEditorObject.SetTextEditorReadOnly(readOnly);
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// 卡片表格置可扩充
        /// </summary>
        /// <param name="allowAddNew"></param>
        /// <returns></returns>
        public int SetAllowAddNew(int allowAddNew)
        {
            try
            {
                // DtTable is resolved lazily from the grid name while it is still null, the same
                // pattern many handlers here use. If the name matches no table the method returns
                // 0.
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return 0;
                    }
                }

                // A single-band table (TabType "0") never gets an add row, so the request is
                // accepted with 1 and nothing changes.
                if (this.DtTable.TabType == "0")
                {
                    return 1;
                }
                if (allowAddNew == 1)
                {
                    ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
                }
                else
                {
                    ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// 卡片表格结束编辑
        /// </summary>
        /// <returns></returns>
        public int EndCellEdit()
        {
            try
            {
                // Clearing the active cell and row takes the grid out of the current edit. The
                // Ctrl+A handler calls this before it selects every top-level row.
                ultraGrid1.ActiveCell = null;
                ultraGrid1.ActiveRow = null;
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        public int SetPasteEnable()
        {
            try
            {
                // Enables the overwrite and insert paste entries of contextMenuStrip6, looked up
                // by item name. If either name is missing the indexer gives null, the exception is
                // swallowed and 0 is returned.
                this.contextMenuStrip6.Items["menuItemPasteRow6"].Enabled = true;
                this.contextMenuStrip6.Items["menuItemAddPasteRow6"].Enabled = true;
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// 显示操作信息
        /// </summary>
        /// <param name="operObjID"></param>
        /// <param name="operClassName"></param>
        /// <returns></returns>
        public int DisplayOperation(int operObjID, string operClassName)
        {
            try
            {
                // Shows only band-0 rows whose roleB_id equals operObjID. FilterConditions.Add
                // appends to the column's existing conditions rather than replacing them, so
                // conditions build up across calls until DisplayProcess clears all filters of band
                // 0. A grid without a roleB_id column makes the lookup throw and the method return
                // 0.
                ultraGrid1.DisplayLayout.Bands[0].Columns["roleB_id"].AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Bands[0].ColumnFilters["roleB_id"].FilterConditions.Add(FilterComparisionOperator.Equals, operObjID);
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        public int DisplayProcess()
        {
            try
            {
                // Removes every column filter on band 0, undoing all DisplayOperation calls at
                // once.
                ultraGrid1.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        public int FillProcessRouteNode(string routeAttrName, string routeAttrValueList)
        {
            try
            {
                // An empty value list or attribute name returns 0 before any table lookup. A null
                // DtTable is resolved from the grid name, and a failed lookup also returns 0.
                if (routeAttrValueList == string.Empty) return 0;
                if (routeAttrName == string.Empty) return 0;
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return 0;
                    }
                }

                string[] valueArray = routeAttrValueList.Split(new[] { ',' });
                foreach (string routValue in valueArray)
                {
                }
                for (int i = 0; i < 30; i++)
                {
                    DtTable.NewObject(ProcessData.ProcessObjID);
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        #endregion

        #region 卡片表格的初始化

        /// <summary>
        /// 工序卡片表格初始化
        /// </summary>
        /// <returns></returns>
        public int InitForm(string tempName)
        {
            // Expects CreateCardTable to have run and ProcessData, IProcessDataForm and
            // TextEditorObject to be set. Returns 0 without changes when no grid exists, 0 with a
            // message when the grid name matches no table, and 1 after a full setup. The per-band
            // loop has to follow SetDataBinding, because the bands it walks only exist once the
            // grid is bound.
            if (this.ultraGrid1 == null)
            {
                return 0;
            }
            _TemplateName = tempName;
            try
            {
                //初始化表
                string gridName = this.ultraGrid1.Name;
                DtTable = ProcessData.GetDataTable(gridName);
                if (DtTable == null)
                {
                    MessageBox.Show("二次开发模板" + _TemplateName + "中表名" + gridName + "不存在！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return 0;
                }
                // A table whose data set is missing is left unbound and reports 0 without a
                // message.
                if (DtTable.ProcessDataSet == null)
                {
                    return 0;
                }
                IProcessDataForm.GetFormHandle();
                // In a read-only form the grid refuses edits and drops and shows the empty
                // contextMenuStrip5. Otherwise undo and redo are allowed and contextMenuStrip6 is
                // attached. AllowAddNew for this case is set further down.
                if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                {
                    ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
                    ultraGrid1.AllowDrop = false;
                    ultraGrid1.ContextMenuStrip = this.contextMenuStrip5;
                }
                else
                {
                    ultraGrid1.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Undo |
                                    Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Redo;
                    ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
                    ultraGrid1.AllowDrop = false;
                    ultraGrid1.ContextMenuStrip = this.contextMenuStrip6;
                }
                // The grid's own deletion stays off in both modes. Rows are removed only through
                // DeleteRow, reached from the context menus and the Delete key, which deletes
                // through the band tables.
                ultraGrid1.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;

                //新建行
                if (DtTable.TabType != "0")
                {
                    // Tables other than TabType "0" are shown with child bands and numbered row
                    // selectors 30 pixels wide. They get a fixed add row on top only when the form
                    // is editable and ProcessData.AllowAddNew is 1.
                    if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                    {
                        ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                    }
                    else
                    {
                        if (ProcessData.AllowAddNew == 1)
                        {
                            ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
                        }
                        else
                        {
                            ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                        }
                    }
                    ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.MultiBand;
                    ultraGrid1.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
                    ultraGrid1.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
                    ultraGrid1.DisplayLayout.Override.RowSelectorWidth = 30;
                }
                else
                {
                    // A TabType "0" table is shown as a single band and gets no add-row setting
                    // here.
                    this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                }

                // Extended row selection lets several rows be chosen at once; the copy, paste,
                // insert and delete code iterate over that selection.
                ultraGrid1.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;

                // The font size in points is 56 percent of ProcessData.GridRowHeight, so a row
                // height of 25 gives 14 points.
                float gridFontSize = (float)(ProcessData.GridRowHeight * 0.56);
                ultraGrid1.Font = new System.Drawing.Font("SimSun", gridFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                // Columns resize in step across bands, each row can have its own height, and cell
                // text wraps over several lines and is cut at a word with an ellipsis.
                ultraGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
                ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
                ultraGrid1.DisplayLayout.Override.CellMultiLine = DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;

				// The grid binds to the whole data set with this table's name as the data member,
				// so related child tables appear as child bands. SetBandTable is called right
				// after binding, before the loop below asks GetBandTable for each band index.
				ultraGrid1.SetDataBinding(ProcessData.ProcessDataSet, DtTable.TabName);
                DtTable.SetBandTable();
                int bandCount = ultraGrid1.DisplayLayout.Bands.Count;
                // For each band: hide the system columns, configure each user column from its
                // attribute, then set the row colour. A band without a BritezaDataTable is left
                // untouched.
                for (int i = 0; i < bandCount; i++)
                {
                    BritezaDataTable tempDtTable = DtTable.GetBandTable(i);
                    if (tempDtTable == null) continue;

                    //将卡片行类型置为不可见
                    if (tempDtTable.TabType == "1")
                    {
                        // Whatever the band's TabType, its first SysAttrCount columns are hidden;
                        // both branches do the same.
                        for (int j = 0; j < tempDtTable.SysAttrCount; j++)
                        {
                            ultraGrid1.DisplayLayout.Bands[i].Columns[j].Hidden = true;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < tempDtTable.SysAttrCount; j++)
                        {
                            ultraGrid1.DisplayLayout.Bands[i].Columns[j].Hidden = true;
                        }
                    }
                    BritezaDataAttrs tempAttrs = tempDtTable.DataAttrs;
                    // Grid columns from SysAttrCount up to UserAttrCount − 1 map onto attributes
                    // by subtracting SysAttrCount, so UserAttrCount acts as an end column index
                    // rather than a count of user columns. With SysAttrCount 10 and UserAttrCount
                    // 15, columns 10 to 14 use attributes 0 to 4.
                    for (int j = tempDtTable.SysAttrCount; j < tempDtTable.UserAttrCount; j++)
                    {
                        int funcAttrIndex = j - tempDtTable.SysAttrCount;
                        // The attribute names listed below can only be selected, not edited, and
                        // are flagged ReadOnly on the attribute. ClearObject, ClearContent, the
                        // paste code and FillCell all consult that flag before writing.
                        string comAttrName = tempAttrs[funcAttrIndex].AttrName;
                        //系统属性不可编辑
                        if (comAttrName == "creator" || comAttrName == "creationdate" || comAttrName == "lastmodifier" ||
                            comAttrName == "lastmodifydate" || comAttrName == "OBJ_ID" || comAttrName == "CLASS_ID" ||
                            comAttrName == "ObjState" || comAttrName == "nVer" || comAttrName == "SourceID" ||
                            comAttrName == "EditUser" || comAttrName == "ProcessGUID" || comAttrName == "REGU" || comAttrName == "TypeName" || comAttrName == "state")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].CellClickAction = CellClickAction.CellSelect;
                            tempAttrs[funcAttrIndex].ReadOnly = 1;
                        }
                        string aAttrType = tempAttrs[funcAttrIndex].AttrType;
                        // Attributes of AttrClass 1 or 3 also become select-only cells, but they
                        // are not flagged ReadOnly here. The paste and clear code go by that flag,
                        // not by the click action.
                        if (tempAttrs[funcAttrIndex].AttrClass == 1 || tempAttrs[funcAttrIndex].AttrClass == 3)
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].CellClickAction = CellClickAction.CellSelect;
                        }
                        //布尔值按钮设置
                        if (aAttrType == "3")
                        {
                            // AttrType "3" is treated as boolean throughout this class: the paste
                            // and fill code parse it with StringToBool, and here it shows as a
                            // check box that starts unchecked. Types "1" and "2" are parsed with
                            // StringToInt and StringToDouble.
                            this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                            this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].DefaultCellValue = "False";
                        }
                        // A column width is applied only when the attribute gives one that parses
                        // to a positive number; otherwise the grid keeps its own width.
                        string attrColWidth = tempAttrs[funcAttrIndex].ColumnWidth;
                        if (attrColWidth != string.Empty)
                        {
                            int success = 0;
                            int columnWidth = BritezaDataType.StringToInt(attrColWidth, ref success);
                            if (columnWidth > 0)
                            {
                                this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].Width = columnWidth;
                            }
                        }
                        // SpecialSign "1" columns use the shared TextEditorObject.TextEditor.
                        // Paste, copy, cut, select-all and the find code check this sign and hand
                        // such cells to that editor instead of the grid.
                        if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Columns[j].Editor = TextEditorObject.TextEditor;
                        }
                    }
                    //设置底色
                    if (tempDtTable.ColorR < 0 || tempDtTable.ColorR > 255 || tempDtTable.ColorG < 0 || tempDtTable.ColorG > 255 || tempDtTable.ColorB < 0 || tempDtTable.ColorB > 255)
                    {
                        // A band colour with any component outside 0 to 255 falls back to a fixed
                        // colour chosen by TabType "0" to "5". A valid triple is used for both
                        // normal rows and the add row. Type "0" sets only the row colour, and a
                        // type outside "0" to "5" keeps the default.
                        string rowType = tempDtTable.TabType;
                        if (rowType == "0")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.ProcessBackColor;
                        }
                        else if (rowType == "1")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.OperBackColor;
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = BritezaBackColor.OperBackColor;
                        }
                        else if (rowType == "2")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.OperToolBackColor;
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = BritezaBackColor.OperToolBackColor;
                        }
                        else if (rowType == "3")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.StepBackColor;
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = BritezaBackColor.StepBackColor;
                        }
                        else if (rowType == "4")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.StepToolBackColor;
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = BritezaBackColor.StepToolBackColor;
                        }
                        else if (rowType == "5")
                        {
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = BritezaBackColor.AssemblyBackColor;
                            this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = BritezaBackColor.AssemblyBackColor;
                        }
                    }
                    else
                    {
                        Color tempColor = Color.FromArgb(tempDtTable.ColorR, tempDtTable.ColorG, tempDtTable.ColorB);
                        this.ultraGrid1.DisplayLayout.Bands[i].Override.RowAppearance.BackColor = tempColor;
                        this.ultraGrid1.DisplayLayout.Bands[i].Override.TemplateAddRowAppearance.BackColor = tempColor;
                    }
                }
                
                // These handlers are attached on every call, so InitForm should run once per
                // created grid. A second call would attach each handler again and run it twice per
                // event.
                this.ultraGrid1.AfterRowActivate += new System.EventHandler(this.ultraGrid1_AfterRowActivate);
                this.ultraGrid1.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGrid1_AfterRowUpdate);
                this.ultraGrid1.BeforeRowUpdate += new Infragistics.Win.UltraWinGrid.CancelableRowEventHandler(this.ultraGrid1_BeforeRowUpdate);
                this.ultraGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraGrid1_MouseUp);
                this.ultraGrid1.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGrid1_AfterRowInsert);
                this.ultraGrid1.Enter += new System.EventHandler(this.ultraGrid1_Enter);
                this.ultraGrid1.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ultraGrid1_ClickCell);
                this.ultraGrid1.AfterCellActivate += new System.EventHandler(this.ultraGrid1_AfterCellActivate);

                this.ultraGrid1.Click += new System.EventHandler(this.ultraGrid1_Click);

                this.ultraGrid1.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid1_CellChange);
                this.ultraGrid1.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid1_AfterCellUpdate);
                this.ultraGrid1.KeyDown += new KeyEventHandler(ultraGrid1_KeyDown);

                //批量式工艺设计，如果是第一张表且数据为空，则置工具栏为只读
                if (ProcessData.BatchProcessModel == 1 && this.ultraGrid1.Rows.Count == 0)
                {
                    // In batch mode an empty grid is locked through SetReadOnly(1), and if the
                    // form's first table also has no rows, SetToolBar(1) is called on the form.
                    // DeleteRow repeats this check after deleting.
                    SetReadOnly(1);
                    if (this.IProcessDataForm.GetFirstTableRows() == 0)
                    {
                        this.IProcessDataForm.SetToolBar(1);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        #endregion
        #region 单元格事件和行事件
        /// <summary>
        /// 卡片行激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterRowActivate(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 生成对象ID，并且给roleB_id赋值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_BeforeRowUpdate(object sender, Infragistics.Win.UltraWinGrid.CancelableRowEventArgs e)
        {
            // Runs before a row is committed and works on the active row. The _Current fields are
            // reset first and filled again only when OBJ_ID is still empty, meaning the row has no
            // object yet. In that case a new ID from NewOBJID goes into the row and the link
            // columns are copied from a neighbour. Rows that already have an ID pass through
            // unchanged.
            UltraGridRow actRow = ultraGrid1.ActiveRow;
            if (actRow == null) return;
            _CurrentMainObjID = 0;
            _CurrentSubObjID = 0;
            _CurrentMainModalID = 0;
            _CurrentMainRow = null;
            object cellValue = actRow.Cells["OBJ_ID"].Value;
            if (cellValue == DBNull.Value || cellValue.ToString() == string.Empty)
            {
                int actObjID = ProcessData.NewOBJID();
                int curBandIndex = actRow.Band.Index;
                BritezaDataTable tempDataTable = this.DtTable.GetBandTable(curBandIndex);
                if (tempDataTable == null)
                {
                    return;
                }
                string tableType = tempDataTable.TabType;
                // A new top-band row of type "1" outside batch mode is linked to the current
                // process through roleA_id. The sibling or parent copy further down may overwrite
                // that value.
                if ((curBandIndex == 0) && (tableType == "1") && (ProcessData.BatchProcessModel == 0))
                {
                    actRow.Cells["roleA_id"].Value = ProcessData.ProcessObjID;
                }
                // In the top band the new row is itself the main object. In child bands, types 2,
                // 3 and 5 read the main object ID from cell 2 of this row and take the parent as
                // main row. Type 4 reads cell 2 of the parent and takes the grandparent. Type "1"
                // returns before any ID is written.
                if (curBandIndex == 0)
                {
                    _CurrentMainObjID = actObjID;
                    _CurrentSubObjID = 0;
                    _CurrentMainRow = actRow;
                }
                else
                {
                    if (tableType == "1") return;
                    if ((tableType == "2") || (tableType == "3") ||
                        (tableType == "5"))
                    {
                        cellValue = actRow.Cells[2].Value;
                        if ((cellValue != null) && (cellValue.ToString() != string.Empty))
                        {
                            _CurrentMainObjID = int.Parse(cellValue.ToString());
                        }
                        _CurrentSubObjID = actObjID;
                        _CurrentMainRow = actRow.ParentRow;
                    }
                    else if (tableType == "4")
                    {
                        UltraGridRow parentRow = actRow.ParentRow;
                        if (parentRow != null)
                        {
                            cellValue = parentRow.Cells[2].Value;
                            if ((cellValue != null) && (cellValue.ToString() != string.Empty))
                            {
                                _CurrentMainObjID = int.Parse(cellValue.ToString());
                            }
                            _CurrentMainRow = parentRow.ParentRow;
                        }
                        _CurrentSubObjID = actObjID;
                    }
                }
                // The single new ID fills OBJ_ID, roleB_id and EditObjID alike.
                actRow.Cells["OBJ_ID"].Value = actObjID;
                actRow.Cells["roleB_id"].Value = actObjID;
                actRow.Cells["EditObjID"].Value = actObjID;
                // Link columns come from the nearest source. A previous sibling hands over PartID,
                // ProcessLinkID, RouteNodeID, roleA_id and ParentObjID. Without one, a child row
                // takes only ParentObjID, from its parent's EditObjID. A first top-level row takes
                // ProcessData.ParentObjID as PartID and ProcessObjID as both roleA_id and
                // ParentObjID.
                UltraGridRow preRow = actRow.GetSibling(SiblingRow.Previous);

                if (preRow != null)
                {
                    actRow.Cells["PartID"].Value = preRow.Cells["PartID"].Value;
                    actRow.Cells["ProcessLinkID"].Value = preRow.Cells["ProcessLinkID"].Value;
                    actRow.Cells["RouteNodeID"].Value = preRow.Cells["RouteNodeID"].Value;
                    actRow.Cells["roleA_id"].Value = preRow.Cells["roleA_id"].Value;
                    actRow.Cells["ParentObjID"].Value = preRow.Cells["ParentObjID"].Value;
                }
                else
                {
                    UltraGridRow parentRow = actRow.ParentRow;
                    if (parentRow != null)
                    {
                        actRow.Cells["ParentObjID"].Value = parentRow.Cells["EditObjID"].Value;
                    }
                    else
                    {
                        actRow.Cells["PartID"].Value = ProcessData.ParentObjID;
                        actRow.Cells["roleA_id"].Value = ProcessData.ProcessObjID;
                        actRow.Cells["ParentObjID"].Value = ProcessData.ProcessObjID;
                    }
                }
            }
        }

        /// <summary>
        /// 行更新后记录行高并设置父行的更新标志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Saves the active row's displayed height in its RowHeight column when it has changed.
            // A stored value that is not a boxed int counts as 0, so any nonzero height is written
            // the first time. Unless a bulk edit is running, the change is then recorded.
            UltraGridRow activeRow = ultraGrid1.ActiveRow;
            if (activeRow == null) return;
            object storedHeight = activeRow.Cells["RowHeight"].Value;
            int oldHeight = (storedHeight is int) ? (int)storedHeight : 0;
            int newHeight = activeRow.Height;
            if (newHeight != oldHeight)
            {
                activeRow.Cells["RowHeight"].Value = newHeight;
            }

            if (_IsPaste) return;
            // Raises the global flag and walks the ancestors from the parent upward. Every
            // ancestor whose ObjState is "2" and IsUpdate is "0" gets IsUpdate = 1 on its data
            // row, found by OBJ_ID in that band's table. Other ancestors are passed over but the
            // walk continues, so a state-"2" grandparent is still marked when the parent is in
            // another state. InsertObject and DeleteObject use the same loop.
            ProcessData.IsUpdate = 1;
            //绑定自下而上设置IsUpdate列
            for (UltraGridRow tempRow = activeRow.ParentRow; tempRow != null; tempRow = tempRow.ParentRow)
            {
                string tempState = "";
                string tempIsUpdate = "";
                object tempObject = tempRow.Cells["ObjState"].Value;
                if (tempObject != DBNull.Value)
                {
                    tempState = tempObject.ToString();
                }
                tempObject = tempRow.Cells["IsUpdate"].Value;
                if (tempObject != DBNull.Value)
                {
                    tempIsUpdate = tempObject.ToString();
                }
                if (tempState == "2" && tempIsUpdate == "0")
                {
                    BritezaDataTable tempDataTable = null;
                    int tempBandIndex = tempRow.Band.Index;
                    tempDataTable = DtTable.GetBandTable(tempBandIndex);
                    if (tempDataTable != null)
                    {
                        tempObject = tempRow.Cells["OBJ_ID"].Value;
                        if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                        {
                            string objID = tempObject.ToString();
                            DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                            if (tempDataRow != null)
                            {
                                tempDataRow["IsUpdate"] = 1;
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region 插入功能
        /// <summary>
        /// 插入表行时的添加子表第一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemAddTable_Click(object sender, EventArgs e)
        {
            // Handles a child-table entry built by GetChildTableItems; the clicked item's Text is
            // the child table's display name. The matching child of the active row's table is
            // found ignoring case, its first object is added under the row, and an empty row may
            // be appended below. Any exception, including int.Parse on non-numeric ID cells, is
            // swallowed.
            UltraGridRow tRow = null;
            try
            {
                string tabDisplayName = "";
                ToolStripMenuItem tMenu = sender as ToolStripMenuItem;
                if (tMenu != null)
                {
                    tabDisplayName = tMenu.Text;
                }
                BritezaDataTable curTable = null;
                BritezaDataTable tTable = null;
                tRow = ultraGrid1.ActiveRow;
                if (tRow == null) return;
                if (this.DtTable == null) return;
                string findDisName = "";
                int bandIndex = tRow.Band.Index;
                curTable = DtTable.GetBandTable(bandIndex);
                if (curTable == null) return;
                UltraGridRow childRow = tRow.GetChild(ChildRow.First);
                // For a type "-1" row that already shows a child row, the add step is skipped and
                // only the trailing-row check below runs.
                bool isProcess = ((curTable.TabType == "-1") && (childRow != null));
                foreach (BritezaDataTable childTable in curTable.ChildList)
                {
                    findDisName = childTable.TabDisplayName;
                    if (String.Compare(findDisName, tabDisplayName, true) == 0)
                    {
                        tTable = childTable;
                        break;
                    }
                }
                int parentID = 0;
                int curID = 0;
                int roleBID = 0;
                // parentID and roleBID are both read from the roleB_id cell, and curID from
                // EditObjID. They go to AddObjectAfter as its first, fifth and fourth arguments.
                object cellValue = tRow.Cells["roleB_id"].Value;
                if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                {
                    parentID = int.Parse(cellValue.ToString());
                }
                cellValue = tRow.Cells["roleB_id"].Value;
                if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                {
                    roleBID = int.Parse(cellValue.ToString());
                }
                cellValue = tRow.Cells["EditObjID"].Value;
                if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                {
                    curID = int.Parse(cellValue.ToString());
                }
                if (tTable != null)
                {
                    if (!isProcess)
                    {
                        // If the child table already holds an object whose roleA_id equals this
                        // row's roleB_id, nothing is added, so the first child row is created only
                        // once. For example, roleB_id 57 becomes the filter "roleA_id=57" on the
                        // child's DataTable.
                        string qstring = "roleA_id=" + roleBID.ToString();
                        if (tTable.DtTable.Select(qstring).Length < 1)
                        {
                            tTable.AddObjectAfter(parentID, 0, 0, curID, roleBID);
                            tRow.Expanded = true;

                            // For a type "-1" row with an empty description, the description cell
                            // is filled with the chosen child table's display name. findDisName
                            // still holds that name because the loop broke on the match.
                            if (curTable.TabType == "-1")
                            {
                                BritezaDataAttr descripAttr = curTable.DataAttrs.GetDataAttrByFieldName("description");
                                if (descripAttr != null)
                                {
                                    string description = "";
                                    object attrValue = tRow.Cells[descripAttr.AttrDisplayName].Value;
                                    if (attrValue != DBNull.Value)
                                    {
                                        description = attrValue.ToString();
                                    }
                                    if (description == string.Empty)
                                    {
                                        tRow.Cells[descripAttr.AttrDisplayName].Value = findDisName;
                                    }
                                }
                            }
                        }
                    }
                    // When the active row is the last of its siblings and the chosen child table
                    // is not TabType "0", one empty row is inserted after the active row, in the
                    // active row's own band.
                    if (!tRow.HasNextSibling() && (tTable.TabType != "0"))
                    {
                        this.InsertObject(tRow, 1, 2);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 生成添加子表的快捷菜单项
        /// </summary>
        /// <param name="parentDataTable"></param>
        /// <returns></returns>
        public int GetChildTableItems(ref BritezaDataTable parentDataTable)
        {
            try
            {
                // Rebuilds the add-table submenu for parentDataTable. When ProcessData.AllowAddNew
                // is 1 the entry is hidden and nothing else happens. Otherwise the old entries are
                // cleared first, so repeated right-clicks do not pile them up, and one entry per
                // child table is added. The whole entry is shown only if at least one child
                // exists. The ref parameter is only read.
                if (ProcessData.AllowAddNew == 1)
                {
                    contextMenuStrip1.Items["menuItemAddTable"].Visible = false;
                    return 1;
                }
                int childCount = 0;
                this.menuItemAddTable.DropDownItems.Clear();
                foreach (BritezaDataMetaTable childTable in parentDataTable.ChildList)
                {
                    string tabDisplayName = childTable.TabDisplayName;
                    ToolStripMenuItem addTableChildMenuItem = new ToolStripMenuItem();
                    // Item names reuse the display name, but the click handler ignores the name
                    // and matches on Text.
                    addTableChildMenuItem.Name = "ToolStripMenuItem" + tabDisplayName;
                    addTableChildMenuItem.Size = new Size(200, 22);
                    addTableChildMenuItem.Text = tabDisplayName;
                    addTableChildMenuItem.Click += new System.EventHandler(this.ToolStripMenuItemAddTable_Click);
                    this.menuItemAddTable.DropDownItems.Add(addTableChildMenuItem);
                    childCount++;
                }
                if (childCount > 0)
                {
                    this.contextMenuStrip1.Items["menuItemAddTable"].Visible = true;
                    menuItemAddTable.Invalidate();
                    this.contextMenuStrip1.Refresh();
                }
                else
                {
                    this.contextMenuStrip1.Items["menuItemAddTable"].Visible = false;
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// 右键的快捷菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_MouseUp(object sender, MouseEventArgs e)
        {
            // A right-click picks and shows a context menu for the current selection, enabling
            // paste entries only when the clipboard holds text. Read-only forms get no menu from
            // here. The cases are checked in order: exactly one selected row, several rows,
            // several cells, and last an active cell in edit mode. Menu items are looked up by
            // name, so these strings must match the designer names.
            if (e.Button == MouseButtons.Right)
            {
                if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                {
                    return;
                }
                //判断剪贴板是否有数据
                bool canPaste = false;
                IDataObject dataObj = Clipboard.GetDataObject();
                canPaste = dataObj != null && dataObj.GetDataPresent(DataFormats.Text);

                //判断右击时是否有选择行（整行）
                if (ultraGrid1.Rows.Count == 0)
                {
                    // Outside batch mode, a right-click on an empty grid first creates an object
                    // carrying the process IDs. It then selects and activates the new first row so
                    // the one-selected-row case below applies. If the grid is still empty nothing
                    // is shown.
                    if (ProcessData.BatchProcessModel == 1)
                    {
                        return;
                    }
                    //如果卡片表格一行都没有，需将保持工序的信息计入该表
                    if (DtTable == null)
                    {
                        string gridName = this.ultraGrid1.Name;
                        DtTable = ProcessData.GetDataTable(gridName);
                        if (DtTable == null)
                        {
                            return;
                        }
                    }
                    DtTable.AddObjectAfter(ProcessData.ParentObjID, 0, 0, ProcessData.ProcessObjID, ProcessData.ProcessObjID);

                    if (ultraGrid1.Rows.Count == 0)
                    {
                        return;
                    }
                    UltraGridRow tRow = this.ultraGrid1.Rows[0];
                    tRow.Selected = true;
                    this.ultraGrid1.ActiveRow = tRow;
                }
                // The text editor is handed this control's window handle before any menu appears;
                // ClickCell and Click do the same.
                this.TextEditorObject.SetTextEditor(this.Handle);
                // Exactly one selected row: the add row gets contextMenuStrip7, and other rows get
                // contextMenuStrip3 or contextMenuStrip1 depending on the table type.
                if (ultraGrid1.Selected.Rows.Count == 1)
                {
                    UltraGridRow tRow = this.ultraGrid1.ActiveRow;
                    if (tRow == null) return;
                    if (this.DtTable == null) return;
                    int curBandIndex = tRow.Band.Index;
                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                    if (curTable == null) return;
                    string tableType = curTable.TabType;
                    //在增加行中的快捷菜单
                    if (tRow.IsAddRow)
                    {
                        // On the add row both paste entries follow the clipboard. The route-node
                        // entry is visible only for a type "1" table in route-node mode whose
                        // class name equals RouteNodeInClass, ignoring case.
                        if (canPaste)
                        {
                            this.contextMenuStrip7.Items["menuItemPasteRow7"].Enabled = true;
                            this.contextMenuStrip7.Items["menuItemAddPasteRow7"].Enabled = true;
                        }
                        else
                        {
                            this.contextMenuStrip7.Items["menuItemPasteRow7"].Enabled = false;
                            this.contextMenuStrip7.Items["menuItemAddPasteRow7"].Enabled = false;
                        }
                        
                        //设置工艺路线结点的显示
                        if ((tableType == "1") && (ProcessData.RouteNodeProcessModel == 1) && String.Compare(curTable.ClassName, ProcessData.RouteNodeInClass, true) == 0)
                        {
                            this.contextMenuStrip7.Items["menuItemAddRouteNode7"].Visible = true;
                        }
                        else
                        {
                            this.contextMenuStrip7.Items["menuItemAddRouteNode7"].Visible = false;
                        }
                        this.contextMenuStrip7.Show(this.ultraGrid1, new Point(e.X, e.Y));
                    }
                    else
                    {
                        // On a data row of a TabType "0" table, contextMenuStrip3 allows only
                        // overwrite paste. Other tables get contextMenuStrip1, with the add-table
                        // submenu rebuilt for this band and the route-node entries enabled under
                        // the same condition as on the add row.
                        if (tableType == "0")
                        {
                            if (canPaste)
                            {
                                this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = true;
                                this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                            }
                            else
                            {
                                this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = false;
                                this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                            }
                            
                            this.contextMenuStrip3.Show(this.ultraGrid1, new Point(e.X, e.Y));
                        }
                        else
                        {
                            GetChildTableItems(ref curTable);
                            if (canPaste)
                            {
                                this.contextMenuStrip1.Items["menuItemPasteRow"].Enabled = true;
                                this.contextMenuStrip1.Items["menuItemAddPasteRow"].Enabled = true;
                            }
                            else
                            {
                                this.contextMenuStrip1.Items["menuItemPasteRow"].Enabled = false;
                                this.contextMenuStrip1.Items["menuItemAddPasteRow"].Enabled = false;
                            }
                            //设置工艺路线结点的显示
                            if ((tableType == "1") && (ProcessData.RouteNodeProcessModel == 1) && String.Compare(curTable.ClassName, ProcessData.RouteNodeInClass, true) == 0)
                            {
                                this.contextMenuStrip1.Items["menuItemAddRouteNode"].Enabled = true;
                                this.contextMenuStrip1.Items["menuItemReplaceRouteNode"].Enabled = true;
                            }
                            else
                            {
                                this.contextMenuStrip1.Items["menuItemAddRouteNode"].Enabled = false;
                                this.contextMenuStrip1.Items["menuItemReplaceRouteNode"].Enabled = false;
                            }
                            this.contextMenuStrip1.Show(this.ultraGrid1, new Point(e.X, e.Y));
                        }
                    }
                }
                else if (this.ultraGrid1.Selected.Rows.Count > 1)
                {
                    // Several selected rows: contextMenuStrip1, with overwrite paste following the
                    // clipboard and insert paste and both route-node entries disabled. The
                    // add-table submenu is built for the first selected row's band.
                    if (canPaste)
                    {
                        this.contextMenuStrip1.Items["menuItemPasteRow"].Enabled = true;
                    }
                    else
                    {
                        this.contextMenuStrip1.Items["menuItemPasteRow"].Enabled = false;
                    }

                    this.contextMenuStrip1.Items["menuItemAddPasteRow"].Enabled = false;
                    UltraGridRow tRow = this.ultraGrid1.Selected.Rows[0];
                    if (tRow == null) return;
                    if (this.DtTable == null) return;
                    int curBandIndex = tRow.Band.Index;
                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                    if (curTable == null) return;
                    GetChildTableItems(ref curTable);
                    //设置工艺路线结点的显示
                    this.contextMenuStrip1.Items["menuItemAddRouteNode"].Enabled = false;
                    this.contextMenuStrip1.Items["menuItemReplaceRouteNode"].Enabled = false;
                    
                    this.contextMenuStrip1.Show(this.ultraGrid1, new Point(e.X, e.Y));

                }
                else if (this.ultraGrid1.Selected.Cells.Count > 1)
                {
                    // Several selected cells: contextMenuStrip3. Insert paste is enabled only when
                    // the clipboard has text and every selected cell lies in one row of a table
                    // that is not TabType "0". Cells spread over two or more rows allow overwrite
                    // paste only.
                    if (canPaste)
                    {
                        this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = true;
                        List<UltraGridRow> selRows = new List<UltraGridRow>();
                        UltraGridRow tRow;
                        foreach (UltraGridCell tCell in this.ultraGrid1.Selected.Cells)
                        {
                            tRow = tCell.Row;
                            if (!selRows.Contains(tRow))
                            {
                                selRows.Add(tRow);
                            }
                        }
                        int count = selRows.Count;
                        if (count == 1)
                        {
                            tRow = selRows[0];
                            if (tRow == null) return;
                            if (this.DtTable == null) return;
                            int curBandIndex = tRow.Band.Index;
                            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                            if (curTable == null) return;
                            string tableType = curTable.TabType;
                            if (tableType == "0")
                            {
                                this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                            }
                            else
                            {
                                this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = true;
                            }
                        }
                        else
                        {
                            this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                        }
                        selRows.Clear();
                    }
                    else
                    {
                        this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = false;
                        this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                    }
                    
                    this.contextMenuStrip3.Show(this.ultraGrid1, new Point(e.X, e.Y));
                }
                else
                {
                    // No selection: a menu appears only for an active cell in edit mode. Both
                    // paste entries are enabled only when the clipboard has text and the cell's
                    // attribute is not ReadOnly. An active cell outside edit mode gets no menu.
                    if (this.ultraGrid1.ActiveCell != null)
                    {
                        if (this.ultraGrid1.ActiveCell.IsInEditMode)
                        {
                            if (canPaste)
                            {
                                if (this.DtTable == null)
                                {
                                    string gridName = this.ultraGrid1.Name;
                                    DtTable = ProcessData.GetDataTable(gridName);
                                    if (DtTable == null)
                                    {
                                        return;
                                    }
                                }
                                int curBandIndex = ultraGrid1.ActiveCell.Band.Index;
                                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                                if (curTable == null) return;
                                int curAttrIndex = ultraGrid1.ActiveCell.Column.Index;
                                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                                int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                                if (tempAttrs[funcAttrIndex].ReadOnly == 1)
                                {
                                    this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = false;
                                    this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                                }
                                else
                                {
                                    this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = true;
                                    this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = true;
                                }
                            }
                            else
                            {
                                this.contextMenuStrip3.Items["menuItemPasteRow3"].Enabled = false;
                                this.contextMenuStrip3.Items["menuItemAddPasteRow3"].Enabled = false;
                            }
                            
                            this.contextMenuStrip3.Show(this.ultraGrid1, new Point(e.X, e.Y));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 插入行后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterRowInsert(object sender, RowEventArgs e)
        {
        }
        /// <summary>
        /// 新建对象
        /// </summary>
        private void NewObject()
        {
            try
            {
                UltraGridRow tRow = this.ultraGrid1.ActiveRow;
                if (tRow == null) return;
                if (this.DtTable == null) return;
                object cellValue = tRow.Cells[3].Value;
                if (cellValue != null && cellValue.ToString() == "0")
                {
                    int curBandIndex = tRow.Band.Index;
                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                    if (curTable == null) return;
                    cellValue = tRow.Cells[2].Value;
                    if (cellValue != null && cellValue.ToString() != string.Empty)
                    {
                        int parentObjID = int.Parse(cellValue.ToString());
                        curTable.NewObject(parentObjID);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 多行插入对象
        /// </summary>
        /// <param name="tRow"></param>
        private void InsertObject(UltraGridRow tRow, int rowNum, int b_or_a)
        {
            // Adds rowNum new objects next to tRow in its band's table: b_or_a 1 calls
            // InsertObjectBefore, any other value InsertObjectAfter. Each call gets the same IDs
            // read from tRow, so rowNum 3 with b_or_a 2 makes three identical InsertObjectAfter
            // calls. Nothing is inserted unless roleB_id is non-empty and ParentObjID is nonzero.
            // Outside a bulk edit, ProcessData.IsUpdate and the ancestor flags are set either way.
            try
            {
                if (tRow == null) return;
                if (this.DtTable == null) return;
                string roleBID = "";
                int parentObjID = 0;
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                object cellValue = tRow.Cells["roleB_id"].Value;
                if (cellValue != System.DBNull.Value)
                {
                    roleBID = cellValue.ToString();
                }
                int roleAID = 0;
                cellValue = tRow.Cells["roleA_id"].Value;
                if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                {
                    roleAID = int.Parse(cellValue.ToString());
                }
                cellValue = tRow.Cells["ParentObjID"].Value;
                if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                {
                    parentObjID = int.Parse(cellValue.ToString());
                }
                if ((roleBID != "") && (parentObjID != 0))
                {
                    int partID = 0;
                    int processLinkID = 0;
                    int routeNodeID = 0;
                    // PartID, ProcessLinkID and RouteNodeID must hold integer text. int.Parse
                    // throws on anything else, including the empty text of a DBNull cell, and the
                    // exception is rethrown to the caller.
                    cellValue = tRow.Cells["PartID"].Value;
                    if (cellValue != null)
                    {
                        partID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["ProcessLinkID"].Value;
                    if (cellValue != null)
                    {
                        processLinkID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["RouteNodeID"].Value;
                    if (cellValue != null)
                    {
                        routeNodeID = int.Parse(cellValue.ToString());
                    }
                    
                    for (int i = 0; i < rowNum; i++)
                    {
                        if (b_or_a == 1)
                        {
                            curTable.InsertObjectBefore(roleBID, partID, processLinkID, routeNodeID, parentObjID, roleAID);
                        }
                        else
                        {
                            curTable.InsertObjectAfter(roleBID, partID, processLinkID, routeNodeID, parentObjID, roleAID);
                        }
                    }
                }
                // During a paste the caller marks the rows itself, so the per-insert marking below
                // is skipped.
                if (_IsPaste) return;
                ProcessData.IsUpdate = 1;
                //绑定自下而上设置IsUpdate列
                for (UltraGridRow tempRow = tRow.ParentRow; tempRow != null; tempRow = tempRow.ParentRow)
                {
                    string tempState = "";
                    string tempIsUpdate = "";
                    object tempObject = tempRow.Cells["ObjState"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempState = tempObject.ToString();
                    }
                    tempObject = tempRow.Cells["IsUpdate"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempIsUpdate = tempObject.ToString();
                    }
                    if (tempState == "2" && tempIsUpdate == "0")
                    {
                        BritezaDataTable tempDataTable = null;
                        int tempBandIndex = tempRow.Band.Index;
                        tempDataTable = DtTable.GetBandTable(tempBandIndex);
                        if (tempDataTable != null)
                        {
                            tempObject = tempRow.Cells["OBJ_ID"].Value;
                            if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                            {
                                string objID = tempObject.ToString();
                                DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                                if (tempDataRow != null)
                                {
                                    tempDataRow["IsUpdate"] = 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
        
        #region 删除功能
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="tRow"></param>
        private void DeleteObject(UltraGridRow tRow)
        {
            // Deletes the object behind tRow through its band's table and flags the ancestors as
            // changed. Only a row whose roleB_id is not DBNull is deleted. DeleteAllLinkObject
            // first removes objects linked through that roleB_id, passing the row's ObjState.
            // DeleteObject then removes the row's own OBJ_ID, passing the parent's ObjState. A
            // missing ObjState counts as "1", so a top-level row always passes parent state "1".
            try
            {
                if (tRow == null) return;
                string objID = "0";
                object cellValue = tRow.Cells["OBJ_ID"].Value;
                if (cellValue != DBNull.Value)
                {
                    objID = cellValue.ToString();
                }
				string parentObjID = "0";
				cellValue = tRow.Cells["roleB_id"].Value;
				if( cellValue != System.DBNull.Value )
				{
					int curBandIndex = tRow.Band.Index;
					BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
					if (curTable == null) return;

					parentObjID = cellValue.ToString();

					string parentState = "1";
					UltraGridRow parentRow = tRow.ParentRow;
					if( parentRow != null )
					{
						cellValue = parentRow.Cells["ObjState"].Value;
						if( cellValue != DBNull.Value && cellValue.ToString() != string.Empty )
						{
							parentState = cellValue.ToString();
						}
					}

					string objState = "1";
					cellValue = tRow.Cells["ObjState"].Value;
					if( cellValue != DBNull.Value )
					{
						objState = cellValue.ToString();
					}
					curTable.DeleteAllLinkObject(parentObjID, objState);
					curTable.DeleteObject(objID, parentState);
				}
                // Deletion raises ProcessData.IsUpdate and walks the ancestors whether or not a
                // bulk edit is running, and also when the roleB_id check above deleted nothing.
                ProcessData.IsUpdate = 1;
                //绑定自下而上设置IsUpdate列
                for (UltraGridRow tempRow = tRow.ParentRow; tempRow != null; tempRow = tempRow.ParentRow)
                {
                    string tempState = "";
                    string tempIsUpdate = "";
                    object tempObject = tempRow.Cells["ObjState"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempState = tempObject.ToString();
                    }
                    tempObject = tempRow.Cells["IsUpdate"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempIsUpdate = tempObject.ToString();
                    }
                    if (tempState == "2" && tempIsUpdate == "0")
                    {
                        BritezaDataTable tempDataTable = null;
                        int tempBandIndex = tempRow.Band.Index;
                        tempDataTable = DtTable.GetBandTable(tempBandIndex);
                        if (tempDataTable != null)
                        {
                            tempObject = tempRow.Cells["OBJ_ID"].Value;
                            if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                            {
                                objID = tempObject.ToString();
                                DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                                if (tempDataRow != null)
                                {
                                    tempDataRow["IsUpdate"] = 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
        #region 菜单操作
        #region 插入多行

        private void InsertMultiRow()
        {
            // Asks for a row count in a BritezaInputNumber dialog and inserts that many rows
            // before each selected row. Auto-save is off for the whole call and is turned back on
            // in the finally, including when the dialog is cancelled.
            int insertRowNum = 2;
            try
            {
                ProcessData.EnableAutoSave = false;
                BritezaInputNumber frm = new BritezaInputNumber();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    insertRowNum = frm.NumberValue;
                    foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                    {
                        InsertObject(row, insertRowNum, 1);
                    }
                }
                return;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ProcessData.EnableAutoSave = true;
            }
        }
        #endregion
        #region 删除行
        /// <summary>
        /// 删除行
        /// </summary>
        private void DeleteRow()
        {
            try
            {
                // A single selected row in a TabType "0" table is not deleted but emptied through
                // ClearContent, without asking. Any other selection is deleted after a Yes to the
                // warning, with auto-save off until the finally.
                if (ultraGrid1.Selected.Rows.Count == 1)
                {
                    int curBandIndex = this.ultraGrid1.Selected.Rows[0].Band.Index;
                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                    if (curTable == null) return;
                    if (curTable.TabType == "0")
                    {
                        ClearContent(); //单表结构直接清空
                        return;
                    }
                }
                if (MessageBox.Show("删除所选择的行将会导致数据丢失，确实要删除所选择的行吗？", BritezaProcessData.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    ProcessData.EnableAutoSave = false;
                    // Deleting from the last selected index down means that if a deletion shrinks
                    // Selected.Rows, the entries not yet visited keep their indices.
                    for (int i = this.ultraGrid1.Selected.Rows.Count - 1; i >= 0; i--)
                    {
                        DeleteObject(this.ultraGrid1.Selected.Rows[i]);
                    }
                    // In batch mode, emptying the grid locks it and, when the form's first table
                    // is empty too, updates the toolbar, matching the check at the end of
                    // InitForm.
                    if (ProcessData.BatchProcessModel == 1 && this.ultraGrid1.Rows.Count == 0)
                    {
                        SetReadOnly(1);
                        if (this.IProcessDataForm.GetFirstTableRows() == 0)
                        {
                            this.IProcessDataForm.SetToolBar(1);
                        }
                    }
                }
                return;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ProcessData.EnableAutoSave = true;
            }
        }
        #endregion
        
        #region 行区插入
        /// <summary>
        /// 行区域菜单操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemInsertRow_Click(object sender, EventArgs e)
        {
            // Inserts one row before each selected row, with auto-save off until the finally. Any
            // failure is swallowed.
            ProcessData.EnableAutoSave = false;
            try
            {
                foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                {
                    this.InsertObject(row, 1, 1);
                }
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                ProcessData.EnableAutoSave = true;
            }
        }

        /// <summary>
        /// 行区域菜单操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemDeleteRow_Click(object sender, EventArgs e)
        {
            // Any exception from DeleteRow ends here without a message.
            try
            {
                DeleteRow();
                return;
            }
            catch
            {
            }
        }

        private void menuItemGenOperCard_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                {
                }
                return;
            }
            catch (Exception e1)
            {
                throw e1;
            }
        }

        private void menuItemInsertMultiRow_Click(object sender, EventArgs e)
        {
            try
            {
                InsertMultiRow();
                return;
            }
            catch
            {
            }
        }
        #endregion


        /// <summary>
        /// 清空内容
        /// </summary>
        private void menuItemClearRow_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
                return;
            }
            catch (Exception e1)
            {
                throw e1;
            }
        }
        /// <summary>
        /// 判断该动作是否允许
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        private bool CanPerformAction(UltraGridAction action)
        {
            // Asks the grid's key-action mappings whether the action is allowed in the grid's
            // current state bits. Undo and Redo use this, so an unavailable step shows a message
            // instead of being attempted.
            return this.ultraGrid1.KeyActionMappings.IsActionAllowed(action, (long)this.ultraGrid1.CurrentState);

        }
        /// <summary>
        /// 剪切
        /// </summary>
        private void menuItemCutRow_Click(object sender, EventArgs e)
        {
            try
            {
                Cut();
                return;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 复制
        /// </summary>
        private void menuItemCopyRow_Click(object sender, EventArgs e)
        {
            try
            {
                Copy();
                return;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        private void menuItemPasteRow_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(0);
                return;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 清除行中每一列的内容
        /// </summary>
        /// <param name="tRow"></param>
        private void ClearObject(UltraGridRow tRow)
        {
            // Empties every writable user column of tRow using the column-to-attribute mapping
            // from InitForm. Integer and double cells ("1", "2") become DBNull, boolean cells
            // false, and all others null. ReadOnly attributes keep their values, and a missing
            // DtTable or band table ends the method quietly.
            try
            {
                if (tRow == null) return;
                if (DtTable == null) return;
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                for (int j = curTable.SysAttrCount; j < curTable.UserAttrCount; j++)
                {
                    int funcAttrIndex = j - curTable.SysAttrCount;
                    if (tempAttrs[funcAttrIndex].ReadOnly != 1)
                    {
                        string aAttrType = tempAttrs[funcAttrIndex].AttrType;
                        if (aAttrType == "1" ||
                            aAttrType == "2")
                        {
                            tRow.Cells[j].Value = System.DBNull.Value;
                        }
                        else if (aAttrType == "3")
                        {
                            tRow.Cells[j].Value = false;
                        }
                        else
                        {
                            tRow.Cells[j].Value = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 清除单元格中的内容
        /// </summary>
        /// <param name="tCell"></param>
        private void ClearCell(UltraGridCell tCell)
        {
            try
            {
                if (DtTable == null) return;
                int curBandIndex = tCell.Band.Index;
                BritezaDataTable curTable = DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                int curAttrIndex = tCell.Column.Index;
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                string aAttrType = tempAttrs[funcAttrIndex].AttrType;
                if (aAttrType == "1" ||
                    aAttrType == "2")
                {
                    tCell.Value = System.DBNull.Value; //整型或实型需要释放内容，否在由0,1会导致出错
                    ultraGrid1.PerformAction(UltraGridAction.SelectActiveCell, false, false);    //选择单元格
                }
                else if (aAttrType == "3")
                {
                    tCell.Value = false;
                }
                else
                {
                    tCell.Value = null;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 清空行中内容
        /// </summary>
        private void ClearContent()
        {
            // selRow records the last row changed; it decides whether any change is recorded and
            // whose ancestors get marked.
            UltraGridRow selRow = null;
            try
            {
                // _IsPaste keeps the cell and row update handlers from marking every cleared cell;
                // this method marks once at the end. Auto-save stays off until the finally. There
                // are three cases by selection. Whole rows clear every writable user column.
                // Several cells clear each writable one. One writable active cell removes only the
                // selected text when just part of it is selected, and otherwise clears the cell.
                _IsPaste = true;
                ProcessData.EnableAutoSave = false;
                //判断当前右击时是否有选择行
                if (this.ultraGrid1.Selected.Rows.Count > 0)
                {
                    foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                    {
						// Each selected row is cleared, marked IsUpdate = 1 directly and resized.
						// selRow ends as the last row visited, and only its ancestors are marked
						// below.
						this.ClearObject(row);
						row.Cells["IsUpdate"].Value = 1;
						row.PerformAutoSize();
						selRow = row;
                    }
                }
                else
                {
                    if (this.ultraGrid1.Selected.Cells.Count > 1)
                    {
                        if (this.DtTable == null)
                        {
                            string gridName = this.ultraGrid1.Name;
                            DtTable = ProcessData.GetDataTable(gridName);
                            if (DtTable == null)
                            {
                                return;
                            }
                        }
                        foreach (UltraGridCell tempCell in this.ultraGrid1.Selected.Cells)
                        {
                            int curBandIndex = tempCell.Band.Index;
                            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                            // A cell from a band without a table ends the whole clear at once,
                            // with no marking; the finally still resets the flag and auto-save.
                            if (curTable == null) return;
                            // ReadOnly columns are skipped, so a selection made only of them
                            // changes nothing and leaves selRow null.
                            if (curTable.DataAttrs[tempCell.Column.Index - curTable.SysAttrCount].ReadOnly == 1) continue;
							selRow = tempCell.Row;
							selRow.Cells["IsUpdate"].Value = 1;
                            int curAttrIndex = tempCell.Column.Index;
                            BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                            int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                            string aAttrType = tempAttrs[funcAttrIndex].AttrType;
                            if (aAttrType == "1" ||
                                aAttrType == "2")
                            {
                                tempCell.Value = System.DBNull.Value; //整型或实型需要释放内容，否在由0,1会导致出错
                            }
                            else if (aAttrType == "3")
                            {
                                tempCell.Value = false;
                            }
                            else
                            {
                                tempCell.Value = null;
                            }
                            selRow.PerformAutoSize();
                        }
                    }
                    else
                    {
                        if (this.ultraGrid1.ActiveCell != null)
                        {
                            if (this.DtTable == null)
                            {
                                string gridName = this.ultraGrid1.Name;
                                DtTable = ProcessData.GetDataTable(gridName);
                                if (DtTable == null)
                                {
                                    return;
                                }
                            }
							int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
							BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
							if (curTable == null) return;
							// A ReadOnly active cell is left unchanged and the method returns.
							if (curTable.DataAttrs[this.ultraGrid1.ActiveCell.Column.Index - curTable.SysAttrCount].ReadOnly == 1) return;
							selRow = this.ultraGrid1.ActiveCell.Row;
							selRow.Cells["IsUpdate"].Value = 1;
							int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
							BritezaDataAttrs tempAttrs = curTable.DataAttrs;
							int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
							string aAttrType = tempAttrs[funcAttrIndex].AttrType;
							string selText = "";
							// Boolean cells have no selected text read, so for them the whole-cell
							// branch below always applies.
							if( aAttrType != "3" )
							{
								selText = this.ultraGrid1.ActiveCell.SelText;
							}
							string cellText = this.ultraGrid1.ActiveCell.Text;
							if( selText != string.Empty && selText != cellText )
							{
								int success = 0;
								string cText = "";
								// tempCurLength holds SelLength, the number of characters removed.
								// Example: "abcdef" with SelStart 2 and SelLength 3 gives "ab" +
								// "f" = "abf". With SelStart 0 and SelLength 2 it gives "cdef".
								// The caret goes back to SelStart.
								int tempCurStart = this.ultraGrid1.ActiveCell.SelStart;
								int tempCurLength = this.ultraGrid1.ActiveCell.SelLength;
								if( cellText != string.Empty )
								{
									if( tempCurStart < 1 ) 
									{
										cText = cellText.Substring( tempCurLength, cellText.Length - tempCurLength );
									}
									else
									{
										int toLen = 0;
										int tempLen = cellText.Length;
										cText = cellText.Substring(0,tempCurStart);
										toLen = tempLen - tempCurStart - tempCurLength;
										string cTextEnd = cellText.Substring(tempCurStart+tempCurLength,toLen);
										cText = cText + cTextEnd;
									}
								}
								if (aAttrType == "0")
								{
									this.ultraGrid1.ActiveCell.Value = cText;
									this.ultraGrid1.ActiveCell.SelStart = tempCurStart;
								}
								else if (aAttrType == "1")
								{
									// An integer or real result is written only when the remaining
									// text still parses (success 1). Otherwise the cell keeps its
									// value.
									int toValue = BritezaDataType.StringToInt(cText, ref success);
									if( success == 1 )
									{
										this.ultraGrid1.ActiveCell.Value = toValue;
										this.ultraGrid1.ActiveCell.SelStart = tempCurStart;
									}
								}
								else if (aAttrType == "2")
								{
									double toValue = BritezaDataType.StringToDouble(cText, ref success);
									if( success == 1 )
									{
										this.ultraGrid1.ActiveCell.Value = toValue;
										this.ultraGrid1.ActiveCell.SelStart = tempCurStart;
									}
								}
								else if (aAttrType == "3")
								{
									this.ultraGrid1.ActiveCell.Value = false;
								}
								else
								{
									this.ultraGrid1.ActiveCell.Value = cText;
									this.ultraGrid1.ActiveCell.SelStart = tempCurStart;
								}
							}
							else
							{
								// Clearing a whole numeric cell writes DBNull, selects the cell,
								// makes it active again and re-enters edit mode, so typing can
								// continue in the emptied cell.
								if (aAttrType == "1" ||
									aAttrType == "2")
								{
									UltraGridCell actCell = this.ultraGrid1.ActiveCell;
									this.ultraGrid1.ActiveCell.Value = System.DBNull.Value;
									this.ultraGrid1.PerformAction(UltraGridAction.SelectActiveCell, false, false);    //选择单元格
									this.ultraGrid1.ActiveCell = actCell;
									this.ultraGrid1.PerformAction(UltraGridAction.EnterEditMode, false, false);
								}
								else if (aAttrType == "3")
								{
									this.ultraGrid1.ActiveCell.Value = false;
								}
								else
								{
									this.ultraGrid1.ActiveCell.Value = null;
								}
							}
							selRow.PerformAutoSize();
                        }
                    }
                }
                // Nothing was cleared, so no change is recorded.
                if (selRow == null)
                {
                    _IsPaste = false;
                    return;
                }
                // Marks from the last cleared row's parent upward with the same ObjState "2" and
                // IsUpdate "0" test as AfterRowUpdate. A band without a table stops the walk.
                ProcessData.IsUpdate = 1;
                UltraGridRow endRow = selRow.ParentRow;
                string tempState = "";
                string tempIsUpdate = "";
                //绑定自下而上设置IsUpdate列
                for (; endRow != null; endRow = endRow.ParentRow)
                {
                    object tempObject = endRow.Cells["ObjState"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempState = tempObject.ToString();
                    }
                    tempObject = endRow.Cells["IsUpdate"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempIsUpdate = tempObject.ToString();
                    }
                    if (tempState == "2" && tempIsUpdate == "0")
                    {
                        BritezaDataTable tempDataTable = null;
                        int tempBandIndex = endRow.Band.Index;
                        tempDataTable = DtTable.GetBandTable(tempBandIndex);
                        if (tempDataTable == null)
                        {
                            _IsPaste = false;
                            return;
                        }
                        tempObject = endRow.Cells["OBJ_ID"].Value;
                        if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                        {
                            string objID = tempObject.ToString();
                            DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                            if (tempDataRow != null)
                            {
                                tempDataRow["IsUpdate"] = 1;
                            }
                        }
                    }
                }

                return;
            }
            catch
            {
            }
            finally
            {
                _IsPaste = false;
                ProcessData.EnableAutoSave = true;
            }
        }
        
        /// <summary>
        /// Copies the selection to the clipboard and then clears it. ClearContent switches
        /// auto-save off and back on in its own finally, so auto-save is already on again when this
        /// finally runs. Errors in either step are swallowed.
        /// </summary>
        private void Cut()
        {
            try
            {
				ProcessData.EnableAutoSave = false;
                try
                {
                    Copy();
                    ClearContent();
                }
                catch{}
				finally
				{
					ProcessData.EnableAutoSave = true;
				}
                return;
            }
            catch
            {
            }
        }
        private void Copy()
        {
            // Copies the current selection as text in the tab and CRLF layout that Paste reads
            // back. startCol and endCol start at opposite extremes so the first selected cell sets
            // both. Whole rows use -1 for both, which CopySelectedRowData turns into the full user
            // column range.
            int startCol = 100000;
            int endCol = -100000;
            List<UltraGridRow> selectedRows = new List<UltraGridRow>();
            try
            {
                //判断当前右击时是否有选择行
                if (this.ultraGrid1.Selected.Rows.Count > 0)
                {
                    startCol = -1;
                    endCol = -1;

                    //按照行在表中的顺序复制
                    foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                    {
                        selectedRows.Add(row);
                    }
                }
                else
                {
                    // Several cells copy a rectangle: every distinct row that owns a selected
                    // cell, from the leftmost to the rightmost selected column. Cells in columns
                    // 12 and 14 of two rows copy columns 12 to 14 of both rows, including the
                    // unselected column 13.
                    if (this.ultraGrid1.Selected.Cells.Count > 1)
                    {
                        foreach (UltraGridCell tempCell in this.ultraGrid1.Selected.Cells)
                        {
                            UltraGridRow tRow = tempCell.Row;
                            int colIndex = tempCell.Column.Index;
                            if (!selectedRows.Contains(tRow))
                            {
                                selectedRows.Add(tRow);
                            }
                            if (colIndex < startCol)
                            {
                                startCol = colIndex;
                            }
                            if (colIndex > endCol)
                            {
                                endCol = colIndex;
                            }
                        }
                    }
                    else if (this.ultraGrid1.ActiveCell != null)
                    {
                        //复制单元格中的文本，如果没有选中文本的话，因此需要拷贝整个单元格中的数据
                        string cellText;
                        if (this.DtTable == null)
                        {
                            string gridName = this.ultraGrid1.Name;
                            DtTable = ProcessData.GetDataTable(gridName);
                            if (DtTable == null)
                            {
                                return;
                            }
                        }
                        int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                        BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                        if (curTable == null) return;
                        // A single active cell copies its selected text, or its whole text when
                        // nothing is selected. Boolean cells always copy their full text.
                        cellText = this.ultraGrid1.ActiveCell.Text;
                        int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
                        BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                        int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                        string aAttrType = tempAttrs[funcAttrIndex].AttrType;
                        if (aAttrType != "3")
                        {
                            string selText = this.ultraGrid1.ActiveCell.SelText;
                            if (selText != string.Empty)
                            {
                                cellText = selText;
                            }
                        }
                        System.Windows.Forms.Clipboard.SetDataObject(cellText);
                        return;
                    }
                }

                // Several rows are sorted with BritezaSelectedRows before copying, so the text
                // follows that order rather than the click order, and the last sorted row becomes
                // active. One selected cell with no active cell copies nothing, because
                // CopySelectedRowData returns on an empty list.
                int count = selectedRows.Count;
                if (count > 1)
                {
                    selectedRows.Sort(new BritezaSelectedRows());
                    this.ultraGrid1.ActiveRow = selectedRows[count - 1];
                }
                CopySelectedRowData(startCol, endCol, ref selectedRows);
            }
            catch
            {
            }
        }


        /// <summary>
        /// 撤消操作
        /// </summary>
        public void Undo()
        {
            try
            {
                 // Undoes the grid's last change if the grid allows it in its current state,
                 // otherwise shows a message. Exceptions are swallowed.
                 if (CanPerformAction(UltraGridAction.Undo))
                {
                    ultraGrid1.PerformAction(UltraGridAction.Undo);
                }
                else
                {
                    MessageBox.Show("不能执行撤消操作！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                 return;
            }
            catch 
            {
            }
        }
        /// <summary>
        /// 恢复操作
        /// </summary>
        public void Redo()
        {
            try
            {
                // Redo counterpart of Undo, with the same check and message.
                if (CanPerformAction(UltraGridAction.Redo))
                {
                    ultraGrid1.PerformAction(UltraGridAction.Redo);
                }
                else
                {
                    MessageBox.Show("不能执行恢复操作！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return;
            }
            catch
            {
            }
        }

        private void menuItemInsertRow2_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as menuItemInsertRow_Click, but auto-save is not switched off.
                foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                {
                    this.InsertObject(row, 1, 1);
                }
                return;
            }
            catch
            {
            }
        }

        private void menuItemInsertMultiRow2_Click(object sender, EventArgs e)
        {
            try
            {
                InsertMultiRow();
                return;
            }
            catch
            {
            }
        }

        private void menuItemDeleteRow2_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteRow();
                return;
            }
            catch
            {
            }
        }

        private void menuItemClearRow2_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
                return;
            }
            catch
            {
            }
        }

        private void menuItemCutRow2_Click(object sender, EventArgs e)
        {
            try
            {
                Cut();
                return;
            }
            catch
            {
            }
        }

        private void menuItemCopyRow2_Click(object sender, EventArgs e)
        {
            try
            {
                Copy();
                return;
            }
            catch
            {
            }
        }

        private void menuItemPasteRow2_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(0);
                return;
            }
            catch
            {
            }
        }

        private void menuItemClear3_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
                return;
            }
            catch
            {
            }
        }

        private void menuItemCutRow3_Click(object sender, EventArgs e)
        {
            try
            {
                Cut();
                return;
            }
            catch
            {
            }
        }

        private void menuItemCopyRow3_Click(object sender, EventArgs e)
        {
            try
            {
                Copy();
                return;
            }
            catch
            {
            }
        }

        private void menuItemPasteRow3_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(0);
                return;
            }
            catch
            {
            }
        }


        #region 粘贴功能
        /// <summary>
        /// 粘贴操作
        /// </summary>
        private void Paste(int insertPaste)
        {
            // startCol stays -1 for whole-row targets, which PasteSelectedRowData treats as
            // starting at the first user column.
            int startCol = -1;
            try
            {
                // _IsPaste stays true for the whole paste, so the AfterCellUpdate and
                // AfterRowUpdate handlers skip their per-edit marking. The paste marks rows and
                // ancestors itself at the end, and the finally clears the flag and turns auto-save
                // back on at every exit.
                _IsPaste = true;
                ProcessData.EnableAutoSave = false;
                IDataObject dataObj = Clipboard.GetDataObject();
                if (dataObj != null && dataObj.GetDataPresent(DataFormats.Text))
                {
                    // Only one trailing line break is dropped, so a single copied row does not
                    // produce an extra empty line.
                    string pastText = (string)dataObj.GetData(DataFormats.UnicodeText);
                    List<string> lstData = new List<string>();
                    List<UltraGridRow> selectedRows = new List<UltraGridRow>();
                    UltraGridRow tRow;
                    if (pastText.EndsWith("\r\n"))
                    {
                        pastText = pastText.Remove(pastText.Length - 2);
                    }
                    // iPos is the position of the first tab; any tab later makes a single active
                    // cell take the text as a block.
                    int iPos = pastText.IndexOf("\t");
                    string sSplitString = "\r\n";
                    string restText = pastText;
                    int iIndex = restText.IndexOf(sSplitString);
                    // Splits the text into lines at CRLF. When CheckContentValidity reports false
                    // for a break, the text up to index TextType and everything after it up to the
                    // next break are joined into one entry, keeping that break inside the entry.
                    // An empty line yields an empty entry. Example: "a\tb\r\nc\r\n" becomes "a\tb"
                    // and "c", with iPos 1.
                    while (iIndex >= 0)
                    {
                        int TextType = 0;
                        bool result = true;
                        this.TextEditorObject.TextEditor.CheckContentValidity(restText, iIndex, sSplitString, ref TextType, ref result);
                        if (!result)//如果是活动文字块继续处理
                        {
                            string ActText = restText.Substring(0, TextType + 1);
                            restText = restText.Substring(TextType + 1, restText.Length - TextType - 1);
                            iIndex = restText.IndexOf(sSplitString);
                            if (iIndex >= 0)
                            {
                                ActText = ActText + restText.Substring(0, iIndex);
                                restText = restText.Substring(iIndex + 2, restText.Length - iIndex - 2);
                            }
                            else
                            {
                                ActText = ActText + restText.Substring(0, restText.Length);
                                restText = "";
                            }
                            lstData.Add(ActText);
                            iIndex = restText.IndexOf(sSplitString);
                        }
                        else
                        {
                            if (iIndex != 0)
                            {
                                lstData.Add(restText.Substring(0, iIndex));
                            }
                            else
                            {
                                lstData.Add("");
                            }
                            restText = restText.Substring(iIndex + 2, restText.Length - iIndex - 2);
                            iIndex = restText.IndexOf(sSplitString);
                        }
                    }
                    if (restText.Length != 0)
                    {
                        lstData.Add(restText);
                    }
                    //判断当前右击时是否有选择行
                    if (this.ultraGrid1.Selected.Rows.Count > 0)
                    {
                        // Paste targets are, in order: the selected rows; else the rows of several
                        // selected cells, starting at their leftmost column; else the active cell.
                        // An active cell takes tabbed or multi-line text as a block starting at
                        // its own row and column, while a single plain value goes into just that
                        // cell.
                        foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                        {
                            selectedRows.Add(row);
                        }
                    }
                    else
                    {
                        if (this.ultraGrid1.Selected.Cells.Count > 1)
                        {
                            startCol = 100000;
                            foreach (UltraGridCell tempCell in this.ultraGrid1.Selected.Cells)
                            {
                                tRow = tempCell.Row;
                                int colIndex = tempCell.Column.Index;
                                if (!selectedRows.Contains(tRow))
                                {
                                    selectedRows.Add(tRow);
                                }
                                if (colIndex < startCol)
                                {
                                    startCol = colIndex;
                                }
                            }
                        }
                        else if (this.ultraGrid1.ActiveCell != null)
                        {
                            if (this.DtTable == null)
                            {
                                string gridName = this.ultraGrid1.Name;
                                DtTable = ProcessData.GetDataTable(gridName);
                                if (DtTable == null)
                                {
                                    _IsPaste = false;
                                    return;
                                }
                            }
                            // Tabbed or multi-line text pasted into one active cell is spread from
                            // that cell's row and column, as if the cell began a block selection.
                            if ((iPos >= 0) || (lstData.Count > 1))
                            {
                                selectedRows.Add(ultraGrid1.ActiveCell.Row);
                                startCol = ultraGrid1.ActiveCell.Column.Index;
                            }
                            else
                            {
                                int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                                if (curTable == null) return;
                                int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
                                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                                int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;

                                // A single value for a SpecialSign cell goes through the shared
                                // text editor. Insert paste uses the editor's own Paste. Overwrite
                                // paste replaces the editor value, clears the active cell and row
                                // and resizes the row. Other cells go to FillCell with the same
                                // mode.
                                if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                                {
                                    if (insertPaste == 1)
                                    {
                                        TextEditorObject.TextEditor.Paste();
                                    }
                                    else
                                    {
                                        UltraGridRow sRow = ultraGrid1.ActiveCell.Row;
                                        TextEditorObject.TextEditor.Value = pastText;
                                        ultraGrid1.ActiveCell = null;
                                        ultraGrid1.ActiveRow = null;
                                        sRow.PerformAutoSize();
                                    }
                                }
                                else
                                {
                                    FillCell(pastText, insertPaste);
                                }
                                _IsPaste = false;
                                return;
                            }
                        }
                    }
                    // Target rows are sorted with BritezaSelectedRows, so pasted lines follow that
                    // order rather than the order of selection. The last sorted row becomes
                    // active.
                    int count = selectedRows.Count;
                    if (count > 0)
                    {
                        selectedRows.Sort(new BritezaSelectedRows());
                        this.ultraGrid1.ActiveRow = selectedRows[count - 1];
                    }
                    string[] rowData = lstData.ToArray();
                    int rowCount = rowData.Length;
                    //插入
                    if (insertPaste == 1 && count == 1)
                    {
                        if (this.DtTable == null)
                        {
                            string gridName = this.ultraGrid1.Name;
                            DtTable = ProcessData.GetDataTable(gridName);
                            if (DtTable == null)
                            {
                                _IsPaste = false;
                                return;
                            }
                        }
                        int curBandIndex = this.ultraGrid1.ActiveRow.Band.Index;
                        BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                        if (curTable == null)
                        {
                            _IsPaste = false;
                            return;
                        }
                        tRow = selectedRows[0];

                        // Insert paste into exactly one row of a table other than TabType "0"
                        // first makes room. Unless the row is the last one and the add row,
                        // rowCount rows are inserted after it, and pasting starts at the row that
                        // now follows it. With three lines, InsertObject(tRow, 3, 2) runs and the
                        // first line goes to tRow's next sibling. A trailing add row is pasted
                        // into directly.
                        if (curTable.TabType != "0")
                        {
                            if (!tRow.HasNextSibling())
                            {
                                if (!tRow.IsAddRow)
                                {
                                    InsertObject(tRow, rowCount, 2);
                                    selectedRows.Clear();
                                    if (tRow.HasNextSibling())
                                    {
                                        UltraGridRow nRow = tRow.GetSibling(SiblingRow.Next);
                                        if (nRow != null)
                                        {
                                            selectedRows.Add(nRow);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                InsertObject(tRow, rowCount, 2);
                                selectedRows.Clear();
                                if (tRow.HasNextSibling())
                                {
                                    UltraGridRow nRow = tRow.GetSibling(SiblingRow.Next);
                                    if (nRow != null)
                                    {
                                        selectedRows.Add(nRow);
                                    }
                                }
                            }
                        }
                    }
                    // Each line goes to its own row: line i to the i-th target row, continuing
                    // down the siblings of the last target once the list runs out.
                    for (int i = 0; i < rowCount; i++)
                    {
                        PasteSelectedRowData(rowData[i], i, rowCount, startCol, ref selectedRows);
                    }
                    if (count == 0)
                    {
                        _IsPaste = false;
                        return;
                    }
                    // Only the first target row's ancestors are marked here; each pasted row got
                    // IsUpdate = 1 in PasteSelectedRowData.
                    UltraGridRow endRow = selectedRows[0].ParentRow;
                    ProcessData.IsUpdate = 1;
                    //绑定自下而上设置IsUpdate列
                    string tempState = "";
                    string tempIsUpdate = "";
                    for (; endRow != null; endRow = endRow.ParentRow)
                    {
                        object tempObject = endRow.Cells["ObjState"].Value;
                        if (tempObject != DBNull.Value)
                        {
                            tempState = tempObject.ToString();
                        }
                        tempObject = endRow.Cells["IsUpdate"].Value;
                        if (tempObject != DBNull.Value)
                        {
                            tempIsUpdate = tempObject.ToString();
                        }
                        if (tempState == "2" && tempIsUpdate == "0")
                        {
                            BritezaDataTable tempDataTable = null;
                            int tempBandIndex = endRow.Band.Index;
                            tempDataTable = DtTable.GetBandTable(tempBandIndex);
                            if (tempDataTable == null)
                            {
                                _IsPaste = false;
                                return;
                            }
                            tempObject = endRow.Cells["OBJ_ID"].Value;
                            if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                            {
                                string objID = tempObject.ToString();
                                DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                                if (tempDataRow != null)
                                {
                                    tempDataRow["IsUpdate"] = 1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without text on the clipboard the user gets a message and no cell changes.
                    MessageBox.Show("不能执行粘贴操作！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return;
            }
            catch
            {
            }
            finally
            {
                _IsPaste = false;
                ProcessData.EnableAutoSave = true;
            }
        }

        private void PasteSelectedRowData(string rowData, int rowNo, int rowCount,
            int startCol, ref List<UltraGridRow> selectedRows)
        {
            // Writes one tab-separated line into the rowNo-th target row. Errors are shown in a
            // message box and not rethrown, so one bad line does not stop Paste from handling the
            // next.
            int ri = 0;
            UltraGridRow tRow = null;
            UltraGridRow selRow = null;
            try
            {
                // Picks selectedRows[rowNo] when the list is long enough. Otherwise selRow is left
                // on the last listed row and ri equals the list length.
                foreach (UltraGridRow row in selectedRows)
                {
                    selRow = row;
                    if (rowNo == ri)
                    {
                        tRow = row;
                        break;
                    }
                    ri++;
                }
                
                if (selRow == null) return;
                if (this.DtTable == null) return;
                int curBandIndex = selRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                //最后一行不可扩充
                if (tRow == null)
                {
                    // Past the end of the list, counting continues through the following siblings.
                    // With one target r3 and rowNo 2, ri is 1 after the list, r4 is counted as 1
                    // and r5 as 2, so the line goes to r5. With no such sibling the line is
                    // dropped.
                    if (selRow.HasNextSibling())
                    {
                        do
                        {
                            selRow = selRow.GetSibling(SiblingRow.Next);
                            if (rowNo == ri)
                            {
                                tRow = selRow;
                                break;
                            }
                            ri++;
                        } while (selRow.HasNextSibling());
                    }
                }
                if (tRow == null) return;
                if (!tRow.HasNextSibling() && (curTable.TabType != "0"))
                {
                    if (ProcessData.AllowAddNew == 1)
                    {
                        this.ultraGrid1.DisplayLayout.Bands[curBandIndex].AddNew();
                    }
                    else
                    {
                        if (rowNo < rowCount)
                        {
                            int addCount = rowCount - rowNo;
                            InsertObject(tRow, addCount, 2);
                        }
                    }
                }
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                int cellIndex = curTable.SysAttrCount;
                int userAttrCount = tempAttrs.Count;
                int tRowCellCount = tRow.Cells.Count;
                // colNum indexes DataAttrs and cellIndex the grid cells, starting at SysAttrCount;
                // the two advance together one field at a time.
                int colNum = 0;
                // Fields are split on every tab, so "a\t\tc" gives three fields, the middle one
                // empty.
                string[] cellData = System.Text.RegularExpressions.Regex.Split(rowData, "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                int fCellCount = cellData.Length;
                // A block starting right of the system columns shifts both counters: with
                // SysAttrCount 10 and startCol 12, the first field goes to cell 12 and attribute
                // 2.
                if (startCol > cellIndex)
                {
                    colNum = startCol - cellIndex;
                    cellIndex = startCol;
                }

                for (int i = 0; i < fCellCount; i++)
                {
                    // The loop stops when either the attributes or the row's cells run out, and
                    // surplus fields are ignored.
                    if (colNum >= userAttrCount) break;
                    if (cellIndex >= tRowCellCount) break;
                    // Only attributes whose ReadOnly is 0 are written, but a skipped field still
                    // advances both counters, so later fields stay in their columns.
                    if (tempAttrs[colNum].ReadOnly == 0)
                    {
                        string tempData = cellData[i];
                        int success = 0;
                        string aAttrType = tempAttrs[colNum].AttrType;

                        if (aAttrType == "0")
                        {
                            tRow.Cells[cellIndex].Value = tempData;
                        }
                        else if (aAttrType == "1")
                        {
                            // Integer, real and boolean fields are written only when BritezaDataType
                            // reports success 1. A field that does not parse leaves the cell as
                            // it was. Text (type "0") and any other type are written as given.
                            int toValue = BritezaDataType.StringToInt(tempData, ref success);
                            if (success == 1)
                            {
                                tRow.Cells[cellIndex].Value = toValue;
                            }
                        }
                        else if (aAttrType == "2")
                        {
                            double toValue = BritezaDataType.StringToDouble(tempData, ref success);
                            if (success == 1)
                            {
                                tRow.Cells[cellIndex].Value = toValue;
                            }
                        }
                        else if (aAttrType == "3")
                        {
                            bool toValue = BritezaDataType.StringToBool(tempData, ref success);
                            if (success == 1)
                            {
                                tRow.Cells[cellIndex].Value = toValue;
                            }
                        }
                        else
                        {
                            tRow.Cells[cellIndex].Value = tempData;
                        }
                        //判断当前选择的是不是加行的单元格，如果为正在编辑的单元格，则按以下进行赋值
                        if (this.ultraGrid1.ActiveCell != null && rowNo == 0)
                        {
                            // If the first line lands on the active SpecialSign cell of the same
                            // row index and column, the value is also pushed into the shared
                            // editor and the active cell and row are cleared.
                            int actColIndex = this.ultraGrid1.ActiveCell.Column.Index - curTable.SysAttrCount;
                            if ((this.ultraGrid1.ActiveCell.Row.Index == tRow.Index) && (actColIndex == colNum) &&
                            tempAttrs[actColIndex].SpecialSign == "1")
                            {
                                TextEditorObject.TextEditor.Value = tempData;
                                ultraGrid1.ActiveCell = null;
                                ultraGrid1.ActiveRow = null;
                            }
                        }
                    }
                    cellIndex++;
                    colNum++;
                }
                // The row is flagged IsUpdate = 1 directly, because _IsPaste keeps the update
                // handlers from doing it, and then resized to its new content.
                tRow.Cells["IsUpdate"].Value = 1;
                tRow.PerformAutoSize();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        public void FillCell(string fillValue, int insertPaste)
        {
            // Puts fillValue into the active cell, which must be in edit mode; empty input or no
            // editing cell does nothing. insertPaste 1 splices the value over the current
            // selection, and 0 replaces the whole text. Failures are rethrown.
            try
            {
                if (fillValue == string.Empty) return;
                if (this.ultraGrid1.ActiveCell == null) return;
                if (this.ultraGrid1.ActiveCell.IsInEditMode == false) return;
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return;
                    }
                }
                int success = 0;
                int curBandIndex = ultraGrid1.ActiveCell.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                int curAttrIndex = ultraGrid1.ActiveCell.Column.Index;
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                // A ReadOnly cell is never changed; the warning is left out for RouteNodeName.
                if (tempAttrs[funcAttrIndex].ReadOnly == 1)
                {
                    if (tempAttrs[funcAttrIndex].AttrName != "RouteNodeName")
                    {
                        MessageBox.Show("当前单元格为只读，不能修改数据！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    return;
                }
                
                string aAttrType = tempAttrs[funcAttrIndex].AttrType;

                // Boolean cells take the parsed value of fillValue alone and stop here. A value
                // that does not parse is reported and the cell keeps its value.
                if (aAttrType == "3")
                {
                    bool toBool = BritezaDataType.StringToBool(fillValue, ref success);
                    if (success == 1)
                    {
                        ultraGrid1.ActiveCell.Value = toBool;
                    }
                    else
                    {
                        MessageBox.Show("数据\"" + fillValue + "\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    return;
                }

                // SpecialSign cells pass the value to the shared editor and return before the row
                // handling below.
                if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                {
                    TextEditorObject.TextEditor.UpdCurEditorBoxbyKdb(fillValue);
                    return;
                }

                string curText = ultraGrid1.ActiveCell.Text;
                string toText = fillValue;
                int curStart = ultraGrid1.ActiveCell.SelStart;
                int curLength = ultraGrid1.ActiveCell.SelLength;
                // Insert splice: text "abcdef" with SelStart 2, SelLength 3 and fillValue "XY"
                // gives "ab" + "XY" + "f" = "abXYf", and the caret moves to 2 + 2 = 4. With
                // overwrite the cell becomes "XY", and the caret is still set to SelStart + 2.
                if ((insertPaste == 1) && (curText != string.Empty))
                {
                    int endLen = 0;
                    int curTextLen = curText.Length;
                    string startText = curText.Substring(0, curStart);
                    endLen = curTextLen - curStart - curLength;
                    string endText = curText.Substring(curStart + curLength, endLen);
                    toText = startText + fillValue + endText;
                }
                // Numeric types parse the whole resulting text and leave the cell unchanged on
                // failure; the message quotes fillValue, not the combined text.
                if (aAttrType == "0")
                {
                    ultraGrid1.ActiveCell.Value = toText;
                    ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
                }
                else if (aAttrType == "1")
                {
                    int toValue = BritezaDataType.StringToInt(toText, ref success);
                    if (success == 1)
                    {
                        ultraGrid1.ActiveCell.Value = toValue;
                        ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
                    }
                    else
                    {
                        MessageBox.Show("数据\"" + fillValue + "\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else if (aAttrType == "2")
                {
                    double toValue = BritezaDataType.StringToDouble(toText, ref success);
                    if (success == 1)
                    {
                        ultraGrid1.ActiveCell.Value = toValue;
                        ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
                    }
                    else
                    {
                        MessageBox.Show("数据\"" + fillValue + "\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else if (aAttrType == "3")
                {
                    bool toValue = BritezaDataType.StringToBool(fillValue, ref success);
                    if (success == 1)
                    {
                        ultraGrid1.ActiveCell.Value = toValue;
                    }
                    else
                    {
                        MessageBox.Show("数据\"" + fillValue + "\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    ultraGrid1.ActiveCell.Value = toText;
                    ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
                }

                // Filling the last sibling of a multi-row table keeps a spare row below it. On the
                // add row the band adds a grid row; on an ordinary row one row is inserted when
                // ProcessData.AllowAddNew is 0.
                UltraGridRow tRow = this.ultraGrid1.ActiveRow;
                if (!tRow.HasNextSibling() && (curTable.TabType != "0"))
                {
                    if (tRow.IsAddRow)
                    {
                        this.ultraGrid1.DisplayLayout.Bands[curBandIndex].AddNew();
                    }
                    else if (ProcessData.AllowAddNew == 0)
                    {
                        InsertObject(tRow, 1, 2);
                    }
                }
                if (tempAttrs[funcAttrIndex].SpecialSign != "1")
                {
                    tRow.PerformAutoSize();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 将数据回填到当前单元格有关系的卡片表格列中
        /// </summary>
        /// <param name="fillValue"></param>
        /// <param name="insertPaste"></param>
        public void FillKnowCell( string fillValue, int insertPaste )
        {
            // Knowledge-base counterpart of FillCell. The active cell need not be in edit mode, a
            // ReadOnly cell is skipped without a message, and no spare row is added afterwards.
            // Type handling and the insert splice are the same, and FillKnowCellData calls it with
            // insertPaste 1.
            try
            {
                if( fillValue == string.Empty ) return;
                if( this.ultraGrid1.ActiveCell == null ) return;
                if( this.DtTable == null )
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if( DtTable == null )
                    {
                        return;
                    }
                }
                int success = 0;
                int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
				if( curTable == null ) return;
				int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
				BritezaDataAttrs tempAttrs = curTable.DataAttrs;
				int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
				if( tempAttrs[funcAttrIndex].ReadOnly == 1 )
				{
					return;
				}
				string aAttrType = tempAttrs[funcAttrIndex].AttrType;
				if( aAttrType == "3" )
				{
					bool toBool = BritezaDataType.StringToBool(fillValue, ref success);
					if( success == 1 )
					{
						this.ultraGrid1.ActiveCell.Value = toBool;
					}
					else
					{
						MessageBox.Show( "数据\""+fillValue+"\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					return;
				}
				else
				{
					if( tempAttrs[funcAttrIndex].SpecialSign == "1" )
					{
						TextEditorObject.TextEditor.UpdCurEditorBoxbyKdb(fillValue);
						return;
					}
						
					string curText = ultraGrid1.ActiveCell.Text;
					string toText = fillValue;
					int curStart = ultraGrid1.ActiveCell.SelStart;
					int curLength = ultraGrid1.ActiveCell.SelLength;
					if( (insertPaste == 1)  && (curText != string.Empty ) )
					{
						int endLen = 0;
						int curTextLen = curText.Length;
						string startText = curText.Substring( 0, curStart );
						endLen = curTextLen - curStart - curLength;
						string endText = curText.Substring(curStart + curLength, endLen);
						toText = startText + fillValue + endText;
					}

					if (aAttrType == "0")
					{
						ultraGrid1.ActiveCell.Value = toText;
						ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
					}
					else if (aAttrType == "1")
					{
						int	toValue = BritezaDataType.StringToInt(toText, ref success);
						if( success == 1 )
						{
							ultraGrid1.ActiveCell.Value = toValue;
							ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
						}
						else
						{
							MessageBox.Show("数据\""+fillValue+"\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
					else if (aAttrType == "2")
					{
						double toValue = BritezaDataType.StringToDouble(toText, ref success);
						if( success == 1 )
						{
							ultraGrid1.ActiveCell.Value = toValue;
							ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
						}
						else
						{
							MessageBox.Show("数据\""+fillValue+"\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
					else if (aAttrType == "3")
					{
						bool toValue = BritezaDataType.StringToBool(fillValue, ref success);
						if( success == 1 )
						{
							ultraGrid1.ActiveCell.Value = toValue;
						}
						else
						{
							MessageBox.Show("数据\""+fillValue+"\"无效！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
					else
					{
						ultraGrid1.ActiveCell.Value = toText;
						ultraGrid1.ActiveCell.SelStart = curStart + fillValue.Length;
					}
				}
				UltraGridRow tRow = this.ultraGrid1.ActiveCell.Row;
				if( tRow == null )
				{
					return;
				}
				if( tempAttrs[funcAttrIndex].SpecialSign != "1" )
				{
					tRow.PerformAutoSize();
				}
				return;
			}
			catch( Exception e )
			{
				throw e;
			}
		}
        #endregion
        #endregion
        #region 卡片表格的属性
        /// <summary>
        /// 卡片表格激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_Enter(object sender, EventArgs e)
        {
            // Tells the form that this card table is the current one whenever the grid gains
            // focus.
            if (IProcessDataForm != null)
            {
                IProcessDataForm.CurrentCardTable = this;
            }
        }

        /// <summary>
        /// 卡片表格的单元格发生改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_CellChange(object sender, CellEventArgs e)
        {
        }

        /// <summary>
        /// 单击单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Records the clicked cell, row and grid in FindPara, so a later single FindNext
                // can resume after this cell. For a writable cell with a knowledge table in an
                // editable form, it also builds a query string for ShowKnowRelaTable.
                TextEditorObject.SetTextEditor(this.Handle);
                UltraGridCell ultraCell = e.Cell;
                if (ultraCell == null) return;
                FindPara.FindGrid = ultraGrid1;
                FindPara.FindRow = ultraCell.Row;
                FindPara.FindCell = ultraCell;
				int curBandIndex = ultraCell.Band.Index;
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return;
                    }
                }
				BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
				if( curTable == null ) return;
				int curAttrIndex = ultraCell.Column.Index;
				int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
				BritezaDataAttrs tempAttrs = curTable.DataAttrs;
				BritezaDataAttr attrInfo = tempAttrs[funcAttrIndex];
                // The knowledge table and field are published on every click, even for read-only
                // cells. FillKnowCellData and FillKnowRowData read them later.
                IProcessDataForm.CurrentCellKnowTableName = attrInfo.KnowTableName;
                IProcessDataForm.CurrentCellKnowFieldName = attrInfo.KnowFieldName;
                if (IProcessDataForm.ReadOnly == 0 && attrInfo.KnowTableName != string.Empty && attrInfo.ReadOnly == 0)
                {
					UltraGridRow aRow = ultraCell.Row;
					if( aRow == null ) return;
                    string attribValues = "";
                    string curAttribValues = "";
                    // Each attribute contributes table^field^value, where the field falls back to
                    // the display name and the value is read from the cell keyed by display name.
                    // The attribute matching the clicked cell's table and field goes first, then
                    // "#", then the others that have a knowledge table and a non-empty value,
                    // joined by "#". Example: "T1^F1^10#T1^F2^abc"; with no other values the
                    // string ends in "#".
                    foreach (BritezaDataAttr tempAttrInfo in tempAttrs)
                    {
                        string knowFieldName = tempAttrInfo.KnowFieldName;
                        if (knowFieldName == string.Empty)
                        {
                            knowFieldName = tempAttrInfo.AttrDisplayName;
                        }
                        string attrValue = "";
                        string attrDisplayName = tempAttrInfo.AttrDisplayName;
                        object attrCellValue = aRow.Cells[attrDisplayName].Value;
                        if (attrCellValue != DBNull.Value)
                        {
                            attrValue = attrCellValue.ToString();
                        }
                        if (tempAttrInfo.KnowTableName == IProcessDataForm.CurrentCellKnowTableName && tempAttrInfo.KnowFieldName == IProcessDataForm.CurrentCellKnowFieldName)
                        {
                            curAttribValues = tempAttrInfo.KnowTableName + "^" + knowFieldName + "^" + attrValue;
                        }
                        else
                        {
                            if ((tempAttrInfo.KnowTableName != string.Empty) && (attrValue != string.Empty))
                            {
                                if (attribValues != "")
                                {
                                    attribValues += "#";
                                }
                                attribValues += (tempAttrInfo.KnowTableName + "^" + knowFieldName + "^" + attrValue);
                            }
                        }
                    }

                    attribValues = curAttribValues + "#" + attribValues;
                    // ProcessData.ControlHandle is passed along with the query string.
                    IProcessDataForm.ShowKnowRelaTable(attribValues, ProcessData.ControlHandle);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 选择单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterCellActivate(object sender, EventArgs e)
        {
            // Single-band tables skip all of this. For the others, activating a cell may enable or
            // lock class-2 cells in batch mode and may insert rows after the current one. The row
            // comes from ActiveRow, or from the active cell when no row is active.
            if (DtTable.TabType == "0") return;
            UltraGridRow tRow = this.ultraGrid1.ActiveRow;
            if (tRow == null)
            {
                tRow = this.ultraGrid1.ActiveCell.Row;
            }
            if (tRow == null)
            {
                return;
            }
            int curBandIndex = tRow.Band.Index;
            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
            if (curTable == null) return;
            // Batch mode: the activated AttrClass 2 cell is editable on the first row and on any
            // row whose PartID or roleA_id differs from the previous sibling's, and disabled on a
            // row repeating both. Rows with PartID 7, 7, 8 and equal roleA_id enable it on rows
            // one and three only.
            if (ProcessData.BatchProcessModel == 1)
            {
                if (this.ultraGrid1.ActiveCell != null)
                {
                    int actColIndex = (this.ultraGrid1.ActiveCell.Column.Index - curTable.SysAttrCount);
                    if (curTable.DataAttrs[actColIndex].AttrClass == 2)
                    {
                        if (tRow.HasPrevSibling())
                        {
                            UltraGridRow preTRow = tRow.GetSibling(SiblingRow.Previous);
                            if (preTRow != null)
                            {
                                string partID1 = "";
                                object partIDValue1 = tRow.Cells["PartID"].Value;
                                if (partIDValue1 != null) partID1 = partIDValue1.ToString();
                                string partID2 = "";
                                object partIDValue2 = preTRow.Cells["PartID"].Value;
                                if (partIDValue2 != null) partID2 = partIDValue2.ToString();
                                if (partID1 != partID2)
                                {
                                    this.ultraGrid1.ActiveCell.Activation = Activation.AllowEdit;
                                }
                                else
                                {
                                    string roleA = "";
                                    object roleAValue = tRow.Cells["roleA_id"].Value;
                                    if (roleAValue != null) roleA = roleAValue.ToString();
                                    string roleA2 = "";
                                    object roleAValue2 = preTRow.Cells["roleA_id"].Value;
                                    if (roleAValue2 != null) roleA2 = roleAValue2.ToString();
                                    if (roleA2 != roleA)
                                    {
                                        this.ultraGrid1.ActiveCell.Activation = Activation.AllowEdit;
                                    }
                                    else
                                    {
                                        this.ultraGrid1.ActiveCell.Activation = Activation.Disabled;
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.ultraGrid1.ActiveCell.Activation = Activation.AllowEdit;
                        }
                    }
                }
            }
            // When ProcessData.AllowAddNew is 0 in an editable form, activating a cell in the last
            // sibling inserts one empty row after it.
            if (ProcessData.AllowAddNew == 0 && IProcessDataForm.ReadOnly == 0 && !tRow.HasNextSibling())
            {
                InsertObject(tRow, 1, 2);
            }
            //装配树批量模式下，工步安装关系下的安装部件发生变化,增加新的行。
            if (curTable.TabType == "1" && tRow.HasNextSibling())
            {
                // A type "1" row whose next sibling has a different PartID, or the same PartID but
                // a different RouteNodeID, gets one row inserted after it.
                UltraGridRow nextTRow = tRow.GetSibling(SiblingRow.Next);
                if (nextTRow == null) return;
                string partID = "";
                object partIDValue = tRow.Cells["PartID"].Value;
                if (partIDValue != null) partID = partIDValue.ToString();
                string routeNodeID = "";
                object routeNodeIDValue = tRow.Cells["RouteNodeID"].Value;
                if (routeNodeIDValue != null) routeNodeID = routeNodeIDValue.ToString();
                string partID2 = "";
                object partIDValue2 = nextTRow.Cells["PartID"].Value;
                if (partIDValue2 != null) partID2 = partIDValue2.ToString();
                string routeNodeID2 = "";
                object routeNodeIDValue2 = nextTRow.Cells["RouteNodeID"].Value;
                if (routeNodeIDValue2 != null) routeNodeID2 = routeNodeIDValue2.ToString();
                
                if (partID2 != partID)
                {
                    InsertObject(tRow, 1, 2);
                }
                else
                {
                    if (( routeNodeID != routeNodeID2))
                    {
                        InsertObject(tRow, 1, 2);
                    }
                }
            }

        }

        /// <summary>
        /// 卡片表格的表格区单击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_Click(object sender, EventArgs e)
        {
            TextEditorObject.SetTextEditor(this.Handle);
        }
      
        /// <summary>
        /// 保存卡片表格信息
        /// </summary>
        /// <returns></returns>
        public int SaveCardTable()
        {
            // Writes the field count 7, the three positions as ints and the four layout strings,
            // in the order OpenCardTable reads them. Changing this order or count means changing
            // both methods.
            try
            {
                if (ProcessData == null)
                {
                    MessageBox.Show("SaveCardTable", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                int attrCount = 7;
                ProcessData.WriteInt(attrCount);
                ProcessData.WriteInt(_CurrentBandIndex);
                ProcessData.WriteInt(_CurrentRowIndex);
                ProcessData.WriteInt(_CurrentMainRowIndex);
                ProcessData.WriteString(TabName);
                ProcessData.WriteString(TabAlign);
                ProcessData.WriteString(TabWidth);
                ProcessData.WriteString(TabHeight);
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 打开卡片表格
        /// </summary>
        /// <param name="tempName"></param>
        /// <param name="locX"></param>
        /// <param name="locY"></param>
        /// <param name="tabIndex"></param>
        /// <returns></returns>
        public int OpenCardTable(string tempName, int locX, int locY, int tabIndex)
        {
            try
            {
                // Reads the count first, then assigns entries by position: 0 to 2 are ints, 3 to 6
                // strings, and anything after that is read as a string and dropped. A shorter list
                // leaves the remaining fields unchanged. The grid is then rebuilt through
                // CreateCardTable, as in ReadCardTableConfigNode.
                int attrCount = ProcessData.ReadInt();
                for (int i = 0; i < attrCount; i++)
                {
                    if (i == 0)
                    {
                        _CurrentBandIndex = ProcessData.ReadInt();
                    }
                    else if (i == 1)
                    {
                        _CurrentRowIndex = ProcessData.ReadInt();
                    }
                    else if (i == 2)
                    {
                        _CurrentMainRowIndex = ProcessData.ReadInt();
                    }
                    else if (i == 3)
                    {
                        TabName = ProcessData.ReadString();
                    }
                    else if (i == 4)
                    {
                        TabAlign = ProcessData.ReadString();
                    }
                    else if (i == 5)
                    {
                        TabWidth = ProcessData.ReadString();
                    }
                    else if (i == 6)
                    {
                        TabHeight = ProcessData.ReadString();
                    }
                    else
                    {
                        ProcessData.ReadString();
                    }
                }
                CreateCardTable(tempName, locX, locY, tabIndex);
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void CopySelectedRowData(int startCol, int endCol,
            ref List<UltraGridRow> selectedRows)
        {
            // Puts the given columns of selectedRows on the clipboard as tab-separated fields,
            // with CRLF between rows and none after the last. Negative bounds mean the full user
            // range of the first row's band, SysAttrCount to UserAttrCount − 1. Two rows whose
            // columns 12 and 13 hold a, b and c, d give "a\tb\r\nc\td", which Paste splits back
            // the same way.
            int ri = 0;
            UltraGridRow tRow = null;
            string text = "";
            string rowText = "";
            try
            {
                if (this.DtTable == null) return;

                if (selectedRows.Count == 0) return;
                tRow = selectedRows[0];
                if (tRow == null) return;
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;

                int firstCol = startCol;
                int lastCol = endCol;
                if (startCol < 0)
                {
                    firstCol = curTable.SysAttrCount;
                }
                if (endCol < 0)
                {
                    lastCol = curTable.UserAttrCount - 1;
                }
                foreach (UltraGridRow row in selectedRows)
                {
                    ri++;
                    rowText = "";
                    for (int i = firstCol; i <= lastCol; i++)
                    {
                        string tText = "";
                        object tempObject = row.Cells[i].Value;
                        // A null value copies as an empty field; other values use ToString, so a
                        // DBNull cell also gives an empty field.
                        if (tempObject != null)
                        {
                            tText = tempObject.ToString();
                        }
                        if (i > firstCol)
                        {
                            rowText = rowText + "\t";
                        }
                        rowText = rowText + tText;
                    }
                    if (ri > 1)
                    {
                        text = text + "\r\n";
                    }
                    text = text + rowText;
                }
                System.Windows.Forms.Clipboard.SetDataObject(text);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 单元格值更新后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // After an edit outside a bulk operation, works on the active cell's row: it raises
            // ProcessData.IsUpdate, resizes the row, and marks upward starting at that row itself.
            if (this.ultraGrid1.ActiveCell == null) return;
            if (_IsPaste) return; //粘贴时可能会触发一次
            ProcessData.IsUpdate = 1;

            string tempState = "";
            string tempIsUpdate = "";

            UltraGridRow tRow = this.ultraGrid1.ActiveCell.Row;

            if (this.DtTable == null)
            {
                string gridName = this.ultraGrid1.Name;
                DtTable = ProcessData.GetDataTable(gridName);
                if (DtTable == null)
                {
                    return;
                }
            }
            int curBandIndex = ultraGrid1.ActiveCell.Band.Index;
            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
            if (curTable == null) return;
            int curAttrIndex = ultraGrid1.ActiveCell.Column.Index;
            BritezaDataAttrs tempAttrs = curTable.DataAttrs;
            int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
            // Rows edited in a column of the shared editor are not resized here.
            if (tempAttrs[funcAttrIndex].SpecialSign != "1")
            {
                tRow.PerformAutoSize();
            }
            
            //绑定自下而上设置IsUpdate列
            while (tRow != null)
            {
                // Unlike the other marking loops, this one starts at the edited row and stops at
                // the first row that is not ObjState "2" with IsUpdate "0". A row already marked
                // therefore ends the walk.
                object tempObject = tRow.Cells["ObjState"].Value;
                if (tempObject != DBNull.Value)
                {
                    tempState = tempObject.ToString();
                }
                tempObject = tRow.Cells["IsUpdate"].Value;
                if (tempObject != DBNull.Value)
                {
                    tempIsUpdate = tempObject.ToString();
                }
                if (tempState == "2" && tempIsUpdate == "0")
                {
                    BritezaDataTable tempDataTable = null;
                    int tempBandIndex = tRow.Band.Index;
                    tempDataTable = DtTable.GetBandTable(tempBandIndex);
                    if (tempDataTable == null) return;
                    tempObject = tRow.Cells["OBJ_ID"].Value;
                    if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                    {
                        string objID = tempObject.ToString();
                        DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                        if (tempDataRow != null)
                        {
                            tempDataRow["IsUpdate"] = 1;
                        }
                    }
                }
                else
                {
                    break;
                }
                tRow = tRow.ParentRow;
            }
        }
        
        /// <summary>
        /// 设置表的更新属性
        /// </summary>
        /// <param name="wRow"></param>
        private void SetIsUpdate(UltraGridRow wRow)
        {
            if (wRow == null) return;

            UltraGridRow pRow = wRow;
            do
            {
                pRow.Cells["IsUpdate"].Value = 1;
                pRow = pRow.ParentRow;
            } while (pRow != null);
        }

        /// <summary>
        /// 卡片表格控件的热键响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            Keys curKeys = e.KeyCode;
            switch (curKeys)
            {
                // Up and Down leave edit mode, move one cell and re-enter edit mode, so the arrow
                // keys move between rows while editing continues. The key is marked handled.
                case Keys.Up:
                    if (this.ultraGrid1.ActiveCell != null)
                    {
                        ultraGrid1.PerformAction(UltraGridAction.ExitEditMode, false, false);//退出编辑模式
                        ultraGrid1.PerformAction(UltraGridAction.AboveCell, false, false);  //选择上一行
                        e.Handled = true;
                        ultraGrid1.PerformAction(UltraGridAction.EnterEditMode, false, false);
                    }
                    break;
                case Keys.Down:
                    if (this.ultraGrid1.ActiveCell != null)
                    {
                        ultraGrid1.PerformAction(UltraGridAction.ExitEditMode, false, false);//退出编辑模式
                        ultraGrid1.PerformAction(UltraGridAction.BelowCell, false, false);  //选择下一行
                        e.Handled = true;
                        ultraGrid1.PerformAction(UltraGridAction.EnterEditMode, false, false);
                    }
                    break;
                // Delete removes the selected rows through DeleteRow, or clears several selected
                // cells; a single cell falls through to the grid's own handling. In a read-only
                // form this handler leaves the key alone.
                case Keys.Delete:
                    if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                    {
                        return;
                    }
                    if (this.ultraGrid1.Selected.Rows.Count > 0)
                    {
                        try
                        {
                            this.DeleteRow();
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                        catch
                        {
                        }
                        return;
                    }
                    if (this.ultraGrid1.Selected.Cells.Count > 1)
                    {
                        try
                        {
                            ClearContent();
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                        catch
                        {
                        }
                        return;
                    }
                    break;
                case Keys.Return:
                case Keys.Left:
                case Keys.Right:
                    break;
                // Ctrl+A in a SpecialSign cell selects the editor's text. In any other cell it
                // ends editing and selects every top-level row.
                case Keys.A:
                    if (e.Modifiers == Keys.Control)
                    {
                        try
                        {
                            if (this.DtTable == null)
                            {
                                string gridName = this.ultraGrid1.Name;
                                DtTable = ProcessData.GetDataTable(gridName);
                                if (DtTable == null)
                                {
                                    return;
                                }
                            }
                            int curBandIndex = ultraGrid1.ActiveCell.Band.Index;
                            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                            if (curTable == null) return;
                            if (this.ultraGrid1.ActiveCell != null)
                            {
                                int curAttrIndex = ultraGrid1.ActiveCell.Column.Index;
                                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                                int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                                if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                                {
                                    TextEditorObject.TextEditor.SelectAllTxt();
                                }
                                else
                                {
                                    EndCellEdit();
                                    ultraGrid1.Selected.Rows.Clear();
                                    foreach (UltraGridRow row in ultraGrid1.Rows)
                                    {
                                        ultraGrid1.Selected.Rows.Add(row);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    break;
                // Ctrl+C copies a row or multi-cell selection with Copy. Inside a SpecialSign cell
                // the shared editor copies, and any other single cell is left to the grid.
                case Keys.C:
                    if (this.ultraGrid1.Selected.Rows.Count > 0 || this.ultraGrid1.Selected.Cells.Count > 1)
                    {
                        if (e.Modifiers == Keys.Control)
                        {
                            try
                            {
                                this.Copy();
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (this.ultraGrid1.ActiveCell != null)
                    {
                        if (e.Modifiers == Keys.Control)
                        {
                            if (this.DtTable == null)
                            {
                                string gridName = this.ultraGrid1.Name;
                                DtTable = ProcessData.GetDataTable(gridName);
                                if (DtTable == null)
                                {
                                    return;
                                }
                            }
                            int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                            if (curTable == null) return;
                            int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
                            BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                            int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                            if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                            {
                                TextEditorObject.TextEditor.Copy();
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    break;
                // Ctrl+X mirrors Ctrl+C with Cut; in a read-only form this handler leaves the key
                // alone.
                case Keys.X:
                    if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                    {
                        return;
                    }
                    if (this.ultraGrid1.Selected.Rows.Count > 0 || this.ultraGrid1.Selected.Cells.Count > 1)
                    {
                        if (e.Modifiers == Keys.Control)
                        {
                            try
                            {
                                this.Cut();
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (this.ultraGrid1.ActiveCell != null)
                    {
                        if (e.Modifiers == Keys.Control)
                        {
                            if (this.DtTable == null)
                            {
                                string gridName = this.ultraGrid1.Name;
                                DtTable = ProcessData.GetDataTable(gridName);
                                if (DtTable == null)
                                {
                                    return;
                                }
                            }
                            int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                            BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                            if (curTable == null) return;
                            int curAttrIndex = this.ultraGrid1.ActiveCell.Column.Index;
                            BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                            int funcAttrIndex = curAttrIndex - curTable.SysAttrCount;
                            if (tempAttrs[funcAttrIndex].SpecialSign == "1")
                            {
                                TextEditorObject.TextEditor.Cut();
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    break;
                // Ctrl+V pastes in insert mode, Paste(1), whenever something is selected or a cell
                // is active. The first block only resolves DtTable and the band table beforehand.
                // The key is marked handled before pasting, so the grid does not act on it.
                case Keys.V:
                    if (IProcessDataForm != null && IProcessDataForm.ReadOnly == 1)
                    {
                        return;
                    }
                    if (this.ultraGrid1.Selected.Rows.Count > 0 || this.ultraGrid1.Selected.Cells.Count > 0 || this.ultraGrid1.ActiveCell != null)
                    {
                        if (e.Modifiers == Keys.Control)
                        {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            try
                            {
                                if (this.ultraGrid1.ActiveCell != null)
                                {
                                    if (this.DtTable == null)
                                    {
                                        string gridName = this.ultraGrid1.Name;
                                        DtTable = ProcessData.GetDataTable(gridName);
                                        if (DtTable == null)
                                        {
                                            return;
                                        }
                                    }
                                    int curBandIndex = this.ultraGrid1.ActiveCell.Band.Index;
                                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                                    if (curTable == null) return;
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                Paste(1);
                            }
                            catch
                            {
                            }
                        }
                    }
                    break;
                // Ctrl+1 inserts one row before each selected row, or else before the active
                // cell's row. With neither and an empty grid it creates the first object from the
                // process IDs. Read-only forms and TabType "0" tables are ignored.
                case Keys.D1:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (IProcessDataForm.ReadOnly == 1)
                        {
                            return;
                        }
                        if (DtTable.TabType == "0")
                        {
                            return;
                        }
                        UltraGridRow tRow = null;
                        try
                        {
                            if (this.ultraGrid1.Selected.Rows.Count > 0)
                            {
                                foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                                {
                                    this.InsertObject(row, 1, 1);
                                }
                            }
                            else
                            {
                                if (this.ultraGrid1.ActiveCell != null)
                                {
                                    tRow = this.ultraGrid1.ActiveCell.Row;
                                    this.InsertObject(tRow, 1, 1);
                                }
                                else
                                {
                                    if (ultraGrid1.Rows.Count == 0)
                                    {
                                        DtTable.AddObjectAfter(ProcessData.ParentObjID, 0, 0, ProcessData.ProcessObjID, ProcessData.ProcessObjID);
                                    }
                                }
                            }
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                        catch
                        {
                        }
                    }
                    break;
                // The Control key itself, Escape and the listed keys are swallowed; Escape first
                // leaves edit mode.
                case Keys.ControlKey:
                case Keys.Control:
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Escape:
                    ultraGrid1.PerformAction(UltraGridAction.ExitEditMode, false, false);            //退出编辑模式
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                case Keys.RButton:
                case Keys.Tab:
                case Keys.ShiftKey:
                case Keys.Menu:
                case Keys.LWin:             //window键
                case Keys.RWin:             //window键
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.F10:
                case Keys.F11:
                case Keys.F12:
                case Keys.CapsLock:
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                // Every other key pressed with Ctrl alone is swallowed, so the grid's own
                // shortcuts do not run; plain keys reach the grid.
                default:
                    if (e.Modifiers == Keys.Control)
                    {
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    break;
            }
        }
        #endregion
        /// <summary>
        /// 新建工序模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CurrentMainModalID > 0)
                {
                    if (MessageBox.Show("当前工序已经存在工序模型，新建工序模型将会删除已经存在的工序模型，确实要新建工序模型吗？", BritezaProcessData.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DeleteOperModal();
                    }
                    else
                    {
                        return;
                    }
                }
                GetOperNoOperName();
            }
            catch
            {
            }
        }

        private void toolStripMenuItem12_Click(object sender, EventArgs e)
        {
            if (_CurrentMainModalID == 0)
            {
                return;
            }
        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {
        }
        


        private void menuItemInputOperDraw_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialog1.Title = "导入工序模型";
                openFileDialog1.Filter = "工序模型文件(*.ics)|*.ics";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (_CurrentMainModalID > 0 && MessageBox.Show("当前工序已经存在工序模型，导入工序模型将会删除已经存在的工序模型，确实要导入工序模型吗？", BritezaProcessData.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                    string fileName = openFileDialog1.FileName;
                }
            }
            catch
            {
            }
        }

        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.Title = "导出工序模型";
                saveFileDialog1.Filter = "工序模型文件(*.ics)|*.ics";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fileName = saveFileDialog1.FileName;
                }
            }
            catch
            {
            }
        }

        private void toolStripMenuItem11_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes a model link only when both a main and a related model ID are set. The
                // related ID is zeroed, RelateID of the main row becomes 0, and the RelateOper
                // cell of the active row is emptied before a confirmation message.
                if (_CurrentRelateModalID == 0 || _CurrentMainModalID == 0)
                {
                    return;
                }
                _CurrentRelateModalID = 0;
                if (_CurrentMainRow != null)
                {
                    _CurrentMainRow.Cells["RelateID"].Value = 0;
                }
                UltraGridRow uRow = ultraGrid1.ActiveRow;
                if (uRow == null) return;
                int curBandIndex = uRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                BritezaDataAttr refreshAttr = curTable.DataAttrs.GetDataAttrByFieldName("RelateOper");
                if (refreshAttr != null)
                {
                    uRow.Cells[refreshAttr.AttrDisplayName].Value = "";
                }
                MessageBox.Show("解除工序模型关联成功！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch
            {
            }
        }

        private void DeleteOperModal()
        {
            try
            {
                // Forgets both model IDs. When a main row is known, it zeroes that row's cell 5
                // and RelateID and empties CadFileName. Errors are swallowed.
                _CurrentMainModalID = 0;
                _CurrentRelateModalID = 0;
                if (_CurrentMainRow != null)
                {
                    _CurrentMainRow.Cells[5].Value = 0;
                    _CurrentMainRow.Cells["RelateID"].Value = 0;
                    _CurrentMainRow.Cells["CadFileName"].Value = "";
                }
            }
            catch
            {
            }
        }

        private void menuItemDeleteOperDraw_Click(object sender, EventArgs e)
        {
            try
            {
                // After confirmation, clears the model as DeleteOperModal does and empties the
                // active row's RelateOper cell.
                if (_CurrentMainModalID > 0 && MessageBox.Show("删除工序模型将会导致工序模型及其关联数据丢失，确实要删除工序模型吗？", BritezaProcessData.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    DeleteOperModal();
                    UltraGridRow uRow = ultraGrid1.ActiveRow;
                    if (uRow == null) return;
                    int curBandIndex = uRow.Band.Index;
                    BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                    if (curTable == null) return;
                    BritezaDataAttr refreshAttr = curTable.DataAttrs.GetDataAttrByFieldName("RelateOper");
                    if (refreshAttr != null)
                    {
                        uRow.Cells[refreshAttr.AttrDisplayName].Value = "";
                    }
                }
            }
            catch
            {
            }
        }

        private string GetOperNoOperName()
        {
            try
            {
                // Joins the OperNo and OperName cell texts of the active row, each found by field
                // name, so "10" and "Turning" give "10Turning". A missing attribute adds nothing,
                // and any failure returns an empty string.
                UltraGridRow uRow = ultraGrid1.ActiveRow;
                if (uRow == null) return "";
                int curBandIndex = uRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return "";
                string operNo = "";
                string operName = "";
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                BritezaDataAttr tempAttr = tempAttrs.GetDataAttrByFieldName("OperNo");
                if (tempAttr != null)
                {
                    operNo = uRow.Cells[tempAttr.AttrDisplayName].Value.ToString();
                }
                tempAttr = tempAttrs.GetDataAttrByFieldName("OperName");
                if (tempAttr != null)
                {
                    operName = uRow.Cells[tempAttr.AttrDisplayName].Value.ToString();
                }
                return operNo + operName;
            }
            catch
            {
            }
            return "";
        }


        private string GetOperNoOperNameByGridRow(UltraGridRow tRow)
        {
            try
            {
                if (tRow == null) return "";
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return "";
                string operNo = "";
                string operName = "";
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                BritezaDataAttr tempAttr = tempAttrs.GetDataAttrByFieldName("OperNo");
                if (tempAttr != null)
                {
                    operNo = tRow.Cells[tempAttr.AttrDisplayName].Value.ToString();
                }
                tempAttr = tempAttrs.GetDataAttrByFieldName("OperName");
                if (tempAttr != null)
                {
                    operName = tRow.Cells[tempAttr.AttrDisplayName].Value.ToString();
                }
                return operNo + operName;
            }
            catch
            {
            }
            return "";
        }


        private void toolStripMenuItem8_Click(object sender, EventArgs e)
        {
            try
            {
                // Stores the active row's operation number and name in
                // ProcessData.RelateModalName; toolStripMenuItem10_Click later writes that value
                // into the RelateOper cell.
                ProcessData.RelateModalName = GetOperNoOperName();
            }
            catch
            {
            }
        }

        private void toolStripMenuItem9_Click(object sender, EventArgs e)
        {
        }

        private void toolStripMenuItem10_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CurrentMainModalID > 0)
                {
                    if (MessageBox.Show("当前工序已经存在工序模型，关联选择的模型将会删除已经存在的工序模型，确实要关联选择的模型吗？", BritezaProcessData.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DeleteOperModal();
                    }
                    else
                    {
                        return;
                    }
                }
                GetOperNoOperName();
                // Writes _CurrentMainModalID into cell 5 of the main row and RelateModalName into
                // the active row's RelateOper cell.
                if (_CurrentMainRow != null)
                {
                    _CurrentMainRow.Cells[5].Value = _CurrentMainModalID;
                }
                UltraGridRow uRow = ultraGrid1.ActiveRow;
                if (uRow == null) return;
                int curBandIndex = uRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                BritezaDataAttr refreshAttr = curTable.DataAttrs.GetDataAttrByFieldName("RelateOper");
                if (refreshAttr != null)
                {
                    uRow.Cells[refreshAttr.AttrDisplayName].Value = ProcessData.RelateModalName;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 重新调整当前卡片表格中所有行的大小
        /// </summary>
        public void ResetGridAttribute()
        {
            try
            {
                // Resizes every row at every depth, parent before children, then redraws the grid.
                // TabType "0" tables are left alone, and a failure is rethrown.
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return;
                    }
                }
                if (DtTable.TabType == "0") return; //单表格的不需竖直方向上左右排序
                for (UltraGridRow uRow = ultraGrid1.GetRow(ChildRow.First); uRow != null; uRow = uRow.GetSibling(SiblingRow.Next))
                {
                    uRow.PerformAutoSize();
                    ResetGridChildAttribute(uRow);
                }
                ultraGrid1.Refresh();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 重置数据行属性
        /// </summary>
        /// <param name="pRow"></param>
        public void ResetGridChildAttribute(UltraGridRow pRow)
        {
            try
            {
                // Recurses over all child bands of pRow; a row without children ends the branch.
                if (!pRow.HasChild()) return;
                if (pRow.ChildBands == null) return;

                int bandCount = pRow.ChildBands.Count;
                int count = 0;
                for (int i = 0; i < bandCount; i++)
                {
                    count = pRow.ChildBands[i].Rows.Count;
                    for (int j = 0; j < count; j++)
                    {
                        UltraGridRow row = pRow.ChildBands[i].Rows[j];
                        row.PerformAutoSize();
                        ResetGridChildAttribute(row);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 读取行中指定列的字符串值
        /// </summary>
        /// <param name="tRow"></param>
        /// <param name="attrName"></param>
        /// <returns></returns>
        private string GetRowAttrValueAsString(UltraGridRow tRow, string attrName)
        {
            string attrValue = "";
            try
            {
                if (tRow == null) return "";
                object tempObject = tRow.Cells[attrName].Value;
                if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                {
                    attrValue = tempObject.ToString();
                }
                return attrValue;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 读取行中指定列的整数值
        /// </summary>
        /// <param name="tRow"></param>
        /// <param name="attrName"></param>
        /// <returns></returns>
        private int GetRowAttrValueAsInt(UltraGridRow tRow, string attrName)
        {
            int attrValue = 0;
            try
            {
                if (tRow == null) return 0;
                object tempObject = tRow.Cells[attrName].Value;
                if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                {
                    attrValue = int.Parse(tempObject.ToString());
                }
                return attrValue;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 向上移动n行
        /// </summary>
        private void ScrollUpRows(int nums)
        {
            try
            {
                for (int i = 0; i < nums; i++)
                {
                    ultraGrid1.PerformAction(UltraGridAction.ScrollUp, false, false); //向上滚动一行
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 向下移动n行
        /// </summary>
        private void ScrollDownRows(int nums)
        {
            try
            {
                for (int i = 0; i < nums; i++)
                {
                    ultraGrid1.PerformAction(UltraGridAction.ScrollDown, false, false); //向下滚动一行
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        #region 知识填充
        public void FillKnowCellData(object oMail)
        {
            try
            {
                // oMail is an object array of triples: field name, value and a third item. With no
                // knowledge field on the current cell, the first triple whose third item reads
                // "-1" fills the cell; otherwise the first triple whose field equals
                // CurrentCellKnowFieldName does. {"F1","5","0","F2","8","-1"} with field "F2"
                // fills "8". The row is resized even when no triple matched.
                if (oMail == null) return;
                string fieldName = ultraGrid1.ActiveCell.Column.Key;
                object[] tempItem = oMail as object[];//将Object类型变量强制转换为object型
                int itemCount = tempItem.Length;
                for (int i = 0; i < itemCount; i += 3)//传过来的知识字段是按三位一个知识单元传的
                {
                    if (IProcessDataForm.CurrentCellKnowFieldName == string.Empty)
                    {
                        if (tempItem[i + 2].ToString() == "-1")
                        {
                            string fillValue = tempItem[i + 1].ToString();
                            FillKnowCell(fillValue, 1);
                            break;
                        }
                    }
                    else
                    {
                        if (tempItem[i].ToString() == IProcessDataForm.CurrentCellKnowFieldName)
                        {
                            string fillValue = tempItem[i + 1].ToString();
                            FillKnowCell(fillValue, 1);
                            break;
                        }
                    }
                }
                UltraGridRow aRowGrid = this.ultraGrid1.ActiveCell.Row;
                if (aRowGrid != null)
                {
                    aRowGrid.PerformAutoSize();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 知识库填充卡片表中的数据行
        /// </summary>
        /// <param name="oMail"></param>
        public void FillKnowRowData(object oMail)
        {
            try
            {
                //对象为空，直接返回
                if (oMail == null) return;
                // Fills the current cell from the knowledge data, then the other cells of the same
                // row, and finally marks the row and its ancestors once. Read-only forms, no
                // active cell or a missing table end it early.
                if (this.IProcessDataForm.ReadOnly == 1) return;
                if (ultraGrid1.ActiveCell == null) return;
                int success = 0;
                int curBandIndex = ultraGrid1.ActiveCell.Band.Index;
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return;
                    }
                }

                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                // _IsPaste is set before the first write, so neither AfterCellUpdate nor
                // AfterRowUpdate marks rows during the fill; the finally resets it.
                _IsPaste = true;
                //首先完成当前单元的值设定
                FillKnowCellData(oMail);
                //读取活动行
                UltraGridRow tRow = this.ultraGrid1.ActiveCell.Row;

                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                object[] tempItem = oMail as object[];
                int itemCount = tempItem.Length;
                if (IProcessDataForm.CurrentCellKnowTableName != string.Empty)
                {
                    // For every other triple, the attribute bound to the same knowledge table and
                    // that field receives the value, converted by AttrType. Values that fail to
                    // parse are skipped. Triples for the current field were already handled by
                    // FillKnowCellData.
                    for (int i = 0; i < itemCount; )
                    {
                        string knowFieldName = tempItem[i].ToString();
                        string fillValue = tempItem[i + 1].ToString();
                        i = i + 3;

                        //如果不是当前字段，则在当前表中寻找此字段
                        if (knowFieldName != IProcessDataForm.CurrentCellKnowFieldName)
                        {
                            BritezaDataAttr curAttrInfo = null;
                            curAttrInfo = tempAttrs.ExistKnowFieldName(IProcessDataForm.CurrentCellKnowTableName, knowFieldName);
                            if (curAttrInfo != null)
                            {
                                string atype = curAttrInfo.AttrType;
                                if (atype == "0")
                                {
                                    tRow.Cells[curAttrInfo.AttrDisplayName].Value = fillValue;
                                }
                                else if (atype == "1")
                                {
                                    int toValue = BritezaDataType.StringToInt(fillValue, ref success);
                                    if (success == 1)
                                    {
                                        tRow.Cells[curAttrInfo.AttrDisplayName].Value = toValue;
                                    }
                                }
                                else if (atype == "2")
                                {
                                    double toValue = BritezaDataType.StringToDouble(fillValue, ref success);
                                    if (success == 1)
                                    {
                                        tRow.Cells[curAttrInfo.AttrDisplayName].Value = toValue;
                                    }
                                }
                                else if (atype == "3")
                                {
                                    bool toValue = BritezaDataType.StringToBool(fillValue, ref success);
                                    if (success == 1)
                                    {
                                        tRow.Cells[curAttrInfo.AttrDisplayName].Value = toValue;
                                    }
                                }
                                else
                                {
                                    tRow.Cells[curAttrInfo.AttrDisplayName].Value = fillValue;
                                }
                                tRow.Cells[curAttrInfo.AttrDisplayName].Refresh();
                            }
                        }
                    }
                }
                ultraGrid1.Refresh();
                // As in FillCell, a spare row is added after the last sibling of a multi-row
                // table.
                if (!tRow.HasNextSibling() && (curTable.TabType != "0"))
                {
                    if (tRow.IsAddRow)
                    {
                        this.ultraGrid1.DisplayLayout.Bands[curBandIndex].AddNew();
                    }
                    else if (ProcessData.AllowAddNew == 0)
                    {
                        InsertObject(tRow, 1, 2);
                    }
                }
                tRow.PerformAutoSize();
                // Marking starts at the filled row itself and continues through all its ancestors.
                UltraGridRow endRow = tRow;
                ProcessData.IsUpdate = 1;
                //绑定自下而上设置IsUpdate列
                string tempState = "";
                string tempIsUpdate = "";
                for (; endRow != null; endRow = endRow.ParentRow)
                {
                    object tempObject = endRow.Cells["ObjState"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempState = tempObject.ToString();
                    }
                    tempObject = endRow.Cells["IsUpdate"].Value;
                    if (tempObject != DBNull.Value)
                    {
                        tempIsUpdate = tempObject.ToString();
                    }
                    if (tempState == "2" && tempIsUpdate == "0")
                    {
                        BritezaDataTable tempDataTable = null;
                        int tempBandIndex = endRow.Band.Index;
                        tempDataTable = DtTable.GetBandTable(tempBandIndex);
                        if (tempDataTable == null)
                        {
                            _IsPaste = false;
                            return;
                        }
                        tempObject = endRow.Cells["OBJ_ID"].Value;
                        if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                        {
                            string objID = tempObject.ToString();
                            DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                            if (tempDataRow != null)
                            {
                                tempDataRow["IsUpdate"] = 1;
                            }
                        }
                    }
                }
                return;
            }
            catch
            {
            }
            finally
            {
                _IsPaste = false;
            }
        }
        #endregion


        #region 知识入库
        /// <summary>
        /// 菜单项知识入库
        /// </summary>
        private void menuItemKnowToLib_Click(object sender, EventArgs e)
        {
            try
            {
                KnowToLib();
            }
            catch
            {}
        }

        /// <summary>
        /// 菜单项知识入库
        /// </summary>
        private void menuItemKnowToLib2_Click(object sender, EventArgs e)
        {
            try
            {
                KnowToLib();
            }
            catch
            { }
        }

        /// <summary>
        /// 菜单项知识入库
        /// </summary>
        private void menuItemKnowToLib3_Click(object sender, EventArgs e)
        {
            try
            {
                KnowToLib();
            }
            catch
            { }
        }

        /// <summary>
        /// 知识入库
        /// </summary>
        private void KnowToLib()
        {
            // Collects the selected values of knowledge-bound columns into a table for
            // IProcessDataForm.KnowToLib. Whole rows use all user columns, selected cells the span
            // from their leftmost to rightmost column, and a lone active cell just its own column.
            // The active cell is cleared before the values are read.
            int startCol = 100000;
            int endCol = -100000;
            List<UltraGridRow> selectedRows = new List<UltraGridRow>();
            try
            {
                //判断当前右击时是否有选择行
                if (this.ultraGrid1.Selected.Rows.Count > 0)
                {
                    startCol = -1;
                    endCol = -1;
                    foreach (UltraGridRow row in this.ultraGrid1.Selected.Rows)
                    {
                        selectedRows.Add(row);
                    }
                }
                else if (this.ultraGrid1.Selected.Cells.Count > 0)
                {
                    foreach (UltraGridCell tempCell in this.ultraGrid1.Selected.Cells)
                    {
                        UltraGridRow tRow = tempCell.Row;
                        int colIndex = tempCell.Column.Index;
                        if (!selectedRows.Contains(tRow))
                        {
                            selectedRows.Add(tRow);
                        }
                        if (colIndex < startCol)
                        {
                            startCol = colIndex;
                        }
                        if (colIndex > endCol)
                        {
                            endCol = colIndex;
                        }
                    }
                }
                else if (this.ultraGrid1.ActiveCell != null)
                {
                    if (this.DtTable == null)
                    {
                        string gridName = this.ultraGrid1.Name;
                        DtTable = ProcessData.GetDataTable(gridName);
                        if (DtTable == null)
                        {
                            return;
                        }
                    }
                    UltraGridRow tRow = this.ultraGrid1.ActiveCell.Row;
                    int colIndex = this.ultraGrid1.ActiveCell.Column.Index;
                    selectedRows.Add(tRow);
                    startCol = colIndex;
                    endCol = colIndex;
                }
                this.ultraGrid1.ActiveCell = null;
                int count = selectedRows.Count;
                if (count > 1)
                {
                    selectedRows.Sort(new BritezaSelectedRows());
                    this.ultraGrid1.ActiveRow = selectedRows[count - 1];
                }
                UltraGridRow firstRow = null;
                // The array has two header rows, knowledge table names and knowledge field names,
                // then one row per selected grid row. Its columns are only those whose attribute
                // names both a table and a field. Two rows over columns 12 to 14, with 12 and 14
                // bound, give a 4 by 2 array.
                int rLen = count + 2;
                int curBandIndex = 0;
                if (DtTable == null) return;
                if (selectedRows.Count == 0) return;
                firstRow = selectedRows[0];
                if (firstRow == null) return;
                curBandIndex = firstRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                BritezaDataAttrs tempAttrs = curTable.DataAttrs;
                int sysAttrCount = curTable.SysAttrCount;
                string[,] cellData = null;
                int colNum = 0;
                int knowColCount = 0;
                if (startCol < 0)
                {
                    startCol = curTable.SysAttrCount;
                }
                if (endCol < 0)
                {
                    endCol = curTable.UserAttrCount - 1;
                }
                for (int i = startCol; i <= endCol; i++)
                {
                    colNum = i - sysAttrCount;
                    BritezaDataAttr tempAttr = tempAttrs[colNum];
                    if (tempAttr.KnowTableName != string.Empty && tempAttr.KnowFieldName != string.Empty)
                    {
                        knowColCount++;
                    }
                }
                // Without any bound column nothing is sent.
                if (knowColCount < 1) return;
                cellData = new string[rLen, knowColCount];

                knowColCount = 0;
                for (int i = startCol; i <= endCol; i++)
                {
                    colNum = i - sysAttrCount;
                    BritezaDataAttr tempAttr = tempAttrs[colNum];
                    if (tempAttr.KnowTableName != string.Empty && tempAttr.KnowFieldName != string.Empty)
                    {
                        cellData[0, knowColCount] = tempAttr.KnowTableName;
                        cellData[1, knowColCount] = tempAttr.KnowFieldName;
                        knowColCount++;
                    }
                }
                int ri = 2;
                foreach (UltraGridRow row in selectedRows)
                {
                    knowColCount = 0;
                    for (int i = startCol; i <= endCol; i++)
                    {
                        colNum = i - sysAttrCount;
                        BritezaDataAttr tempAttr = tempAttrs[colNum];
                        if (tempAttr.KnowTableName != string.Empty && tempAttr.KnowFieldName != string.Empty)
                        {
                            // Each grid row fills the next array row, starting at index 2, with
                            // the ToString of each bound cell's value.
                            cellData[ri, knowColCount] = row.Cells[i].Value.ToString();
                            knowColCount++;
                        }
                    }

                    ri++;
                }

                IProcessDataForm.KnowToLib(ref cellData);
            }
            catch
            {
            }
        }
        #endregion

        #region 作为公共事件提供

        /// <summary>
        /// 定位到某一行
        /// </summary>
        /// <param name="rowNo"></param>
        public void Position(int rowNo)
        {
            try
            {
                // Selects and activates a top-level row by 1-based number, clamped into range.
                // With 10 rows, 0 selects the first row, 15 the tenth and 4 the fourth. An empty
                // grid is left alone.
                int resultRow = rowNo - 1;
                int allRows = this.ultraGrid1.Rows.Count;
                if (allRows < 1) return;

                if (rowNo > allRows)
                {
                    resultRow = allRows - 1;
                }
                else if (rowNo < 1)
                {
                    resultRow = 0;
                }
                UltraGridRow tRow = ultraGrid1.Rows[resultRow];
                if (tRow == null) return;
                this.ultraGrid1.ActiveRow = tRow;
                this.ultraGrid1.Selected.Rows.Clear();
                tRow.Selected = true;
                return;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 查找替换操作
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="replaceContent"></param>
        /// <param name="isCase"></param>
        /// <param name="isMatch"></param>
        /// <param name="isReplace"></param>
        /// <param name="isReplaceAll"></param>
        /// <returns></returns>
        public int FindNext(string strContent, string replaceContent, int isCase, int isMatch, int isReplace, int isReplaceAll)
        {
            try
            {
                // Searches depth-first: each row's own cells, then its descendants through
                // FindNextInChild, then the next sibling. A single find resumes just after the
                // last hit kept in FindPara. While a filter flag is 1, rows and then cells are
                // passed over until the recorded one is met. Replace-all ignores the flags and
                // visits everything.
                if (isReplaceAll == 0 && FindPara.FindGridFilter == 1)
                {
                    // A stored hit in another grid makes this grid report 0 without searching.
                    // Reaching the stored grid, or having none, clears the grid filter.
                    if (FindPara.FindGrid != null)
                    {
                        if (FindPara.FindGrid != ultraGrid1)
                        {
                            return 0;
                        }
                        else
                        {
                            FindPara.FindGridFilter = 0;
                        }
                    }
                    else
                    {
                        FindPara.FindGridFilter = 0;
                    }
                }
                int cState = 0;
                for (UltraGridRow uRow = ultraGrid1.GetRow(ChildRow.First); uRow != null; uRow = uRow.GetSibling(SiblingRow.Next))
                {
                    if (isReplaceAll == 0 && FindPara.FindRowFilter == 1)
                    {
                        if (FindPara.FindRow != null)
                        {
                            if (FindPara.FindRow == uRow)
                            {
                                FindPara.FindRowFilter = 0;
                            }
                        }
                        else
                        {
                            FindPara.FindRowFilter = 0;
                        }
                    }
                    if (FindPara.FindRowFilter == 0)
                    {
                        foreach (UltraGridCell uCell in uRow.Cells)
                        {
                            // Hidden columns and boolean columns are never searched.
                            if (uCell.Column.Hidden || uCell.Column.DataType.Name == "Boolean")
                            {
                                continue;
                            }
                            // While the cell filter is on, cells are skipped until the recorded
                            // one, which switches the filter off without being tested itself. With
                            // no recorded cell, the first cell reached is the one skipped.
                            if (isReplaceAll == 0 && FindPara.FindCellFilter == 1)
                            {
                                if (FindPara.FindCell != null)
                                {
                                    if (FindPara.FindCell == uCell)
                                    {
                                        FindPara.FindCellFilter = 0;
                                    }
                                }
                                else
                                {
                                    FindPara.FindCellFilter = 0;
                                }
                            }
                            else
                            {
                                object oText = uCell.Text;
                                if (oText != DBNull.Value && oText.ToString() != string.Empty)
                                {
                                    string cText = oText.ToString();
                                    bool isUnit = false;
                                    // Cells of the shared editor that contain special text are
                                    // matched by the editor's FindString, without the case and
                                    // whole-text options.
                                    if (uCell.Column.Editor == TextEditorObject.TextEditor)
                                    {
                                        int aLen = 0;
                                        TextEditorObject.TextEditor.IsHasSpeText(cText, ref aLen);
                                        if (aLen != 0)
                                        {
                                            bool wIsFind = false;
                                            TextEditorObject.TextEditor.FindString(cText, strContent, ref wIsFind);
                                            isUnit = true;
                                            if (wIsFind)
                                            {
                                                cState = 1;
                                            }
                                            else
                                            {
                                                cState = 0;
                                            }
                                        }
                                    }
                                    if (!isUnit)
                                    {
                                        // isMatch 0 finds a substring; any other value requires
                                        // the whole text to equal strContent. Letter case counts
                                        // only with isCase 1.
                                        if (isMatch == 0)
                                        {
                                            if (cText.IndexOf(strContent, (isCase == 1) ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0)
                                            {
                                                cState = 1;
                                            }
                                            else
                                            {
                                                cState = 0;
                                            }
                                        }
                                        else
                                        {
                                            if (string.Equals(cText, strContent, (isCase == 1) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                                            {
                                                cState = 1;
                                            }
                                            else
                                            {
                                                cState = 0;
                                            }
                                        }
                                    }
                                    if (cState == 1)
                                    {
                                        // A single find (a single replace first rewrites the hit)
                                        // selects and activates the hit, records it
                                        // in FindPara for the next call and returns 1. Replace-all
                                        // rewrites every occurrence in the cell and keeps going,
                                        // so with isReplaceAll 1 the method always returns 0.
                                        if (isReplaceAll == 0)
                                        {
                                            if (isReplace == 1)
                                            {
                                                uCell.Value = ReplaceFindContent(cText, strContent, replaceContent, isCase);
                                            }
                                            this.ultraGrid1.Selected.Rows.Clear();
                                            this.ultraGrid1.ActiveRow = uRow;
                                            this.ultraGrid1.Selected.Cells.Clear();
                                            this.ultraGrid1.ActiveCell = uCell;
                                            uCell.Selected = true;
                                            FindPara.FindGrid = ultraGrid1;
                                            FindPara.FindRow = uRow;
                                            FindPara.FindCell = uCell;
                                            return 1;
                                        }
                                        else
                                        {
                                            // Cells matched by FindString are also rewritten here
                                            // as plain text.
                                            cText = ReplaceFindContent(cText, strContent, replaceContent, isCase);
                                            uCell.Value = cText;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A row's children are searched before its next sibling, and a hit anywhere
                    // below ends the whole search with 1.
                    if (FindNextInChild(uRow, strContent, replaceContent, isCase, isMatch, isReplace, isReplaceAll) == 1)
                    {
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 替换单元格文本中的查找内容；isCase为1时区分大小写
        /// </summary>
        private string ReplaceFindContent(string cText, string strContent, string replaceContent, int isCase)
        {
            // An empty search text goes to string.Replace, which refuses it as before.
            if (isCase == 1 || strContent == string.Empty)
            {
                return cText.Replace(strContent, replaceContent);
            }
            // Regex.Escape makes the search text literal, and doubling each "$" keeps the
            // replacement literal too. Replacing "abc" with "a$1" in "ABC" yields "a$1" rather
            // than a group reference.
            return System.Text.RegularExpressions.Regex.Replace(cText, System.Text.RegularExpressions.Regex.Escape(strContent),
                (replaceContent ?? "").Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 查到下一个Row
        /// </summary>
        /// <param name="pRow"></param>
        /// <param name="strContent"></param>
        /// <param name="replaceContent"></param>
        /// <param name="isCase"></param>
        /// <param name="isMatch"></param>
        /// <param name="isReplace"></param>
        /// <param name="isReplaceAll"></param>
        /// <returns></returns>
        public int FindNextInChild(UltraGridRow pRow, string strContent, string replaceContent, int isCase, int isMatch, int isReplace, int isReplaceAll)
        {
            try
            {
                // Child-band version of the loop in FindNext, with the same FindPara filters,
                // matching and replacing. It recurses into each child row before moving to the
                // next and returns 1 as soon as any level finds a hit.
                if (!pRow.HasChild()) return 0;
                int cState = 0;
                int bandCount = pRow.ChildBands.Count;
                int count = 0;
                for (int i = 0; i < bandCount; i++)
                {
                    count = pRow.ChildBands[i].Rows.Count;
                    for (int j = 0; j < count; j++)
                    {
                        UltraGridRow uRow = pRow.ChildBands[i].Rows[j];
                        if (isReplaceAll == 0 && FindPara.FindRowFilter == 1)
                        {
                            if (FindPara.FindRow != null)
                            {
                                if (FindPara.FindRow == uRow)
                                {
                                    FindPara.FindRowFilter = 0;
                                }
                            }
                            else
                            {
                                FindPara.FindRowFilter = 0;
                            }
                        }
                        if (FindPara.FindRowFilter == 0)
                        {
                            foreach (UltraGridCell uCell in uRow.Cells)
                            {
                                if (uCell.Column.Hidden || uCell.Column.DataType.Name == "Boolean")
                                {
                                    continue;
                                }
                                if (isReplaceAll == 0 && FindPara.FindCellFilter == 1)
                                {
                                    if (FindPara.FindCell != null)
                                    {
                                        if (FindPara.FindCell == uCell)
                                        {
                                            FindPara.FindCellFilter = 0;
                                        }
                                    }
                                    else
                                    {
                                        FindPara.FindCellFilter = 0;
                                    }
                                }
                                else
                                {
                                    object oText = uCell.Text;
                                    if (oText != DBNull.Value && oText.ToString() != string.Empty)
                                    {
                                        string cText = oText.ToString();
                                        bool isUnit = false;
                                        if (uCell.Column.Editor == TextEditorObject.TextEditor)
                                        {
                                            int aLen = 0;
                                            TextEditorObject.TextEditor.IsHasSpeText(cText, ref aLen);
                                            if (aLen != 0)
                                            {
                                                bool wIsFind = false;
                                                TextEditorObject.TextEditor.FindString(cText, strContent, ref wIsFind);
                                                isUnit = true;
                                                if (wIsFind)
                                                {
                                                    cState = 1;
                                                }
                                                else
                                                {
                                                    cState = 0;
                                                }
                                            }
                                        }
                                        if (!isUnit)
                                        {
                                            if (isMatch == 0)
                                            {
                                                if (cText.IndexOf(strContent, (isCase == 1) ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0)
                                                {
                                                    cState = 1;
                                                }
                                                else
                                                {
                                                    cState = 0;
                                                }
                                            }
                                            else
                                            {
                                                if (string.Equals(cText, strContent, (isCase == 1) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                                                {
                                                    cState = 1;
                                                }
                                                else
                                                {
                                                    cState = 0;
                                                }
                                            }
                                        }
                                        if (cState == 1)
                                        {
                                            if (isReplaceAll == 0)
                                            {
                                                if (isReplace == 1)
                                                {
                                                    uCell.Value = ReplaceFindContent(cText, strContent, replaceContent, isCase);
                                                }
                                                this.ultraGrid1.Selected.Rows.Clear();
                                                this.ultraGrid1.ActiveRow = uRow;
                                                this.ultraGrid1.Selected.Cells.Clear();
                                                this.ultraGrid1.ActiveCell = uCell;
                                                uCell.Selected = true;
                                                FindPara.FindGrid = ultraGrid1;
                                                FindPara.FindRow = uRow;
                                                FindPara.FindCell = uCell;
                                                return 1;
                                            }
                                            else
                                            {
                                                cText = ReplaceFindContent(cText, strContent, replaceContent, isCase);
                                                uCell.Value = cText;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (FindNextInChild(uRow, strContent, replaceContent, isCase, isMatch, isReplace, isReplaceAll) == 1)
                        {
                            return 1;
                        }
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
        /// <summary>
        /// 获得当前模型ID
        /// </summary>
        /// <returns></returns>
        public int GetCurrentModalID()
        {
            return _CurrentMainModalID;
        }

        #region 装配动画
        /// <summary>
        /// 装配动画功能菜单项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemOperCartoon_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 取选择的对象
        /// </summary>
        /// <returns></returns>
        private int GetSelectElement()
        {
            try
            {
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// 隐藏选中对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemHideSelected_Click(object sender, EventArgs e)
        {
            try
            {
                GetSelectElement();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 隐藏未选中对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemHideUnSelected_Click(object sender, EventArgs e)
        {
            try
            {
                GetSelectElement();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 显示所有对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemDisplayAll_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 显示选中对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemDisplaySelected_Click(object sender, EventArgs e)
        {
            try
            {
                GetSelectElement();
            }
            catch
            {
            }
        }
        #endregion
        #region 刷新表更新SN
        /// <summary>
        /// 加载表单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BritezaCardTable_Load(object sender, EventArgs e)
        {
        }
        #endregion 

        /// <summary>
        /// 重置所有行的OrderNo，并且父节点的ObjId与子行的orderNoL相等
        /// </summary>
        public void UpdateDataOrder()
        {
            // Renumbers OrderNo on the data rows from the grid order: a row's OrderNo is its
            // sibling index + 1 + 10000, and each child also gets OrderNoL set to its parent's
            // OrderNo. The third top-level row gets 10003, and its first child OrderNo 10001 with
            // OrderNoL 10003. Rows without an OBJ_ID or data row keep their values and pass 0 to
            // their children.
            try
            {
                if (this.DtTable == null)
                {
                    string gridName = this.ultraGrid1.Name;
                    DtTable = ProcessData.GetDataTable(gridName);
                    if (DtTable == null)
                    {
                        return;
                    }
                }
                if (DtTable.TabType == "0") return; //单表格的不需竖直方向上左右排序
                for (UltraGridRow uRow = ultraGrid1.GetRow(ChildRow.First); uRow != null; uRow = uRow.GetSibling(SiblingRow.Next))
                {
                    int orderNo = 0;
                    object tempObject = uRow.Cells["OBJ_ID"].Value;
                    if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                    {
                        string objID = tempObject.ToString();
                        DataRow tempDataRow = DtTable.GetDataRow(objID);
                        if (tempDataRow != null)
                        {
                            orderNo = uRow.Index + 1 + 10000;
                            tempDataRow["OrderNo"] = orderNo;
                        }
                    }
                    UpdateChildDataOrder(uRow, orderNo);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void Refresh()
        {
            try
            {
                ultraGrid1.Refresh();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 设置子集OrderNo和OrderL
        /// </summary>
        /// <param name="pRow"></param>
        public void UpdateChildDataOrder(UltraGridRow pRow, int parentOrderNo)
        {
            try
            {
                if (!pRow.HasChild()) return;
                if (pRow.ChildBands == null) return;

                int bandCount = pRow.ChildBands.Count;
                int count = 0;
                for (int i = 0; i < bandCount; i++)
                {
                    BritezaDataTable tempDataTable = null;
                    count = pRow.ChildBands[i].Rows.Count;
                    for (int j = 0; j < count; j++)
                    {
                        UltraGridRow row = pRow.ChildBands[i].Rows[j];
                        // The band table is looked up once per child band, from its first row. If
                        // a band has none the method returns, so later child bands of this parent
                        // are not renumbered either.
                        if (tempDataTable == null)
                        {
                            int tempBandIndex = row.Band.Index;
                            tempDataTable = DtTable.GetBandTable(tempBandIndex);
                            if (tempDataTable == null) return;
                        }

                        int orderNo = 0;
                        object tempObject = row.Cells["OBJ_ID"].Value;
                        if (tempObject != DBNull.Value && tempObject.ToString() != string.Empty)
                        {
                            string objID = tempObject.ToString();
                            DataRow tempDataRow = tempDataTable.GetDataRow(objID);
                            if (tempDataRow != null)
                            {
                                orderNo = row.Index + 1 + 10000;
                                tempDataRow["OrderNo"] = orderNo;
                                tempDataRow["OrderNoL"] = parentOrderNo;
                            }
                        }
                        UpdateChildDataOrder(row, orderNo);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void SendPlanRouteNode()
        {
            if (ultraGrid1.ActiveCell == null) return;
            UltraGridRow preTRow = null;
            UltraGridRow nextTRow = null;

            string preData = "";
            string curData = "";
            string nextData = "";
            string allData = "";

            try
            {
                UltraGridRow tRow = this.ultraGrid1.ActiveCell.Row;
                preTRow = tRow.GetSibling(SiblingRow.Previous);

                nextTRow = tRow.GetSibling(SiblingRow.Next);

                string partID = tRow.Cells["PartID"].Value.ToString();
                //前一行相同
                if (preTRow != null && preTRow.Cells["PartID"].Value.ToString() == partID)
                {
                    preData = preTRow.Cells["EditObjID"].Value.ToString();
                }
                curData = tRow.Cells["EditObjID"].Value.ToString();
                if (nextTRow != null && nextTRow.Cells["PartID"].Value.ToString() == partID)
                {
                    nextData = nextTRow.Cells["EditObjID"].Value.ToString();
                }
                allData = partID + "," + preData + "," + curData + "," + nextData;
                if (IProcessDataForm != null)
                {
                    IProcessDataForm.SendMessage(6030, allData, "");
                }
            }
            catch
            {
            }
        }
        private void menuItemAddPasteRow3_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(1);
            }
            catch
            {
            }
        }
        private void menuItemAddPasteRow_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(1);
            }
            catch
            {
            }
        }

        private void menuItemClear6_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
            }
            catch
            {
            }
        }

        private void menuItemCutRow6_Click(object sender, EventArgs e)
        {
            try
            {
                Cut();
            }
            catch
            {
            }
        }

        private void menuItemCopyRow6_Click(object sender, EventArgs e)
        {
            try
            {
                Copy();
            }
            catch
            {
            }
        }

        private void menuItemAddPasteRow6_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(1);
            }
            catch
            {
            }
        }

        private void menuItemPasteRow6_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(0);
            }
            catch
            {
            }
        }

        private void menuItemKnowToLib6_Click(object sender, EventArgs e)
        {
            try
            {
                KnowToLib();
            }
            catch
            {
            }
        }

        private void menuItemAddRouteNode_Click(object sender, EventArgs e)
        {
            try
            {
                AddRouteNodeObject();
            }
            catch
            {
            }
        }

        private void menuItemReplaceRouteNode_Click(object sender, EventArgs e)
        {
            try
            {
                ReplaceRouteNodeObject();
            }
            catch
            {
            }
        }



        /// <summary>
        /// 增加工艺路线节点
        /// </summary>
        private void AddRouteNodeObject()
        {
            try
            {
                // Adds a route node next to the active row through AddRouteNode. An ordinary row
                // supplies its own IDs, and the add row borrows them from its previous sibling. An
                // add row with no sibling above uses the process IDs with zero link and route
                // node, and only that case passes true as the last argument. ID cells read with
                // int.Parse must hold integer text.
                UltraGridRow tRow = ultraGrid1.ActiveRow;
                if (tRow == null) return;
                if (this.DtTable == null) return;
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                string eID = "";
                int roleAID = 0;
                int parentObjID = 0;
                int partID = 0;
                int processLinkID = 0;
                int routeNodeID = 0;
                if (!tRow.IsAddRow)
                {
                    object cellValue = tRow.Cells["PartID"].Value;
                    if (cellValue != null)
                    {
                        partID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["ProcessLinkID"].Value;
                    if (cellValue != null)
                    {
                        processLinkID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["OBJ_ID"].Value;
                    if (cellValue != DBNull.Value)
                    {
                        eID = cellValue.ToString();
                    }
                    cellValue = tRow.Cells["roleA_id"].Value;
                    if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                    {
                        roleAID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["ParentObjID"].Value;
                    if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                    {
                        parentObjID = int.Parse(cellValue.ToString());
                    }
                    cellValue = tRow.Cells["RouteNodeID"].Value;
                    if ( cellValue != null)
                    {
                        routeNodeID = int.Parse(cellValue.ToString());
                    }
                    curTable.AddRouteNode(eID, partID, processLinkID, routeNodeID, parentObjID, roleAID, false);
                }
                else
                {
                    UltraGridRow preRow = tRow.GetSibling(SiblingRow.Previous);
                    if (preRow != null)
                    {
                        object cellValue = preRow.Cells["PartID"].Value;
                        if (cellValue != null)
                        {
                            partID = int.Parse(cellValue.ToString());
                        }
                        cellValue = preRow.Cells["ProcessLinkID"].Value;
                        if (cellValue != null)
                        {
                            processLinkID = int.Parse(cellValue.ToString());
                        }
                        cellValue = preRow.Cells["OBJ_ID"].Value;
                        if (cellValue != DBNull.Value)
                        {
                            eID = cellValue.ToString();
                        }
                        cellValue = preRow.Cells["roleA_id"].Value;
                        if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                        {
                            roleAID = int.Parse(cellValue.ToString());
                        }
                        cellValue = preRow.Cells["ParentObjID"].Value;
                        if ((cellValue != System.DBNull.Value) && (cellValue.ToString() != string.Empty))
                        {
                            parentObjID = int.Parse(cellValue.ToString());
                        }
                        cellValue = preRow.Cells["RouteNodeID"].Value;
                        if (cellValue != null)
                        {
                            routeNodeID = int.Parse(cellValue.ToString());
                        }
                        curTable.AddRouteNode(eID, partID, processLinkID, routeNodeID, parentObjID, roleAID, false);
                    }
                    else
                    {
                        partID = ProcessData.ParentObjID;
                        processLinkID = 0;
                        roleAID = ProcessData.ProcessObjID;
                        parentObjID = ProcessData.ProcessObjID;
                        routeNodeID = 0;
                        curTable.AddRouteNode(eID, partID, processLinkID, routeNodeID, parentObjID, roleAID, true);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 修改工艺路线节点
        /// </summary>
        private void ReplaceRouteNodeObject()
        {
            try
            {
                // Passes the active row's OBJ_ID, PartID and RouteNodeID to ReplaceRouteNode.
                // Non-integer PartID or RouteNodeID text makes int.Parse throw, and the exception
                // is rethrown.
                UltraGridRow tRow = ultraGrid1.ActiveRow;
                if (tRow == null) return;
                if (this.DtTable == null) return;
                int curBandIndex = tRow.Band.Index;
                BritezaDataTable curTable = this.DtTable.GetBandTable(curBandIndex);
                if (curTable == null) return;
                string eID = "";
                int partID = 0;
                int routeNodeID = 0;
                object cellValue = tRow.Cells["PartID"].Value;
                if (cellValue != null)
                {
                    partID = int.Parse(cellValue.ToString());
                }
                cellValue = tRow.Cells["OBJ_ID"].Value;
                if (cellValue != DBNull.Value)
                {
                    eID = cellValue.ToString();
                }
                cellValue = tRow.Cells["RouteNodeID"].Value;
                if (cellValue != null)
                {
                    routeNodeID = int.Parse(cellValue.ToString());
                }
                curTable.ReplaceRouteNode(eID, partID, routeNodeID);
                
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void menuItemClear7_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
            }
            catch
            {
            }
        }

        private void menuItemCutRow7_Click(object sender, EventArgs e)
        {
            try
            {
                Cut();
            }
            catch
            {
            }
        }

        private void menuItemCopyRow7_Click(object sender, EventArgs e)
        {
            try
            {
                Copy();
            }
            catch
            {
            }
        }

        private void menuItemAddPasteRow7_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(1);
            }
            catch
            {
            }
        }

        private void menuItemPasteRow7_Click(object sender, EventArgs e)
        {
            try
            {
                Paste(0);
            }
            catch
            {
            }
        }

        private void menuItemKnowToLib7_Click(object sender, EventArgs e)
        {
            try
            {
                KnowToLib();
            }
            catch
            {
            }
        }

        private void menuItemAddRouteNode7_Click(object sender, EventArgs e)
        {
            try
            {
                AddRouteNodeObject();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 处理文本控件发来的粘贴消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Message 13569 starts an insert paste and 13570 an overwrite paste. Paste errors are
            // swallowed, and every message, these included, still reaches base.WndProc.
            switch (m.Msg)
            {
                case 13569:
                    {
                        try
                        {
                            Paste(1);
                        }
                        catch
                        {
                        }
                        break;
                    }
                case 13570:
                    {
                        try
                        {
                            Paste(0);
                        }
                        catch
                        {
                        }
                        break;
                    }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The delete entries of contextMenuStrip3 and contextMenuStrip6 run ClearContent, which
        /// empties cells and keeps the rows.
        /// </summary>
        private void menuItemDelete3_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
            }
            catch
            {
            }
        }

        private void menuItemDelete6_Click(object sender, EventArgs e)
        {
            try
            {
                ClearContent();
            }
            catch
            {
            }
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// Container for the context menus and image lists; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Menu for data rows of a multi-row table. MouseUp looks up its items by the names
        /// menuItemAddTable, menuItemPasteRow, menuItemAddPasteRow, menuItemAddRouteNode and
        /// menuItemReplaceRouteNode, so those designer names must stay as they are.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertRow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertMultiRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemClearRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutRow;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyRow;
        /// <summary>
        /// In every menu the PasteRow entries call Paste(0), which overwrites rows, and the
        /// AddPasteRow entries call Paste(1), which inserts.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuItemPasteRow;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem menuItemGenOperCard2;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertRow2;
        private System.Windows.Forms.ToolStripMenuItem menuItemInsertMultiRow2;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteRow2;
        private System.Windows.Forms.ToolStripMenuItem menuItemClearRow2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutRow2;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyRow2;
        private System.Windows.Forms.ToolStripMenuItem menuItemPasteRow2;
        /// <summary>
        /// Menu for a TabType "0" row, several cells or an editing cell. Its paste entries are
        /// found by the names menuItemPasteRow3 and menuItemAddPasteRow3.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem menuItemClear3;
        private System.Windows.Forms.ToolStripSeparator menuItemSep60;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutRow3;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyRow3;
        private System.Windows.Forms.ToolStripMenuItem menuItemPasteRow3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ToolStripMenuItem menuItemKnowToLib;
        private System.Windows.Forms.ToolStripMenuItem menuItemKnowToLib2;
        private System.Windows.Forms.ToolStripMenuItem menuItemKnowToLib3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem menuItemOperCartoon;
        private System.Windows.Forms.ToolStripMenuItem menuItemHideSelected;
        private System.Windows.Forms.ToolStripMenuItem menuItemHideUnSelected;
        private System.Windows.Forms.ToolStripMenuItem menuItemDisplayAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemDisplaySelected;
        /// <summary>
        /// Holds no items. SetReadOnly and InitForm attach it to the grid in read-only mode.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip5;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddTable;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddPasteRow3;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddPasteRow;
        /// <summary>
        /// Menu of an editable grid, attached by SetReadOnly and InitForm. SetPasteEnable turns on
        /// its two paste entries by name.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip6;
        private System.Windows.Forms.ToolStripMenuItem menuItemClear6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutRow6;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyRow6;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddPasteRow6;
        private System.Windows.Forms.ToolStripMenuItem menuItemPasteRow6;
        private System.Windows.Forms.ToolStripMenuItem menuItemKnowToLib6;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddRouteNode;
        private System.Windows.Forms.ToolStripMenuItem menuItemReplaceRouteNode;
        /// <summary>
        /// Menu for the add row. MouseUp sets its paste entries and its route-node entry by name.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip7;
        private System.Windows.Forms.ToolStripMenuItem menuItemClear7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem menuItemCutRow7;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyRow7;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddPasteRow7;
        private System.Windows.Forms.ToolStripMenuItem menuItemPasteRow7;
        private System.Windows.Forms.ToolStripMenuItem menuItemKnowToLib7;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddRouteNode7;
        private System.Windows.Forms.ToolStripMenuItem menuItemDelete3;
        private System.Windows.Forms.ToolStripMenuItem menuItemDelete6;

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BritezaCardTable));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAddTable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertMultiRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemClearRow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCutRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddPasteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPasteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemKnowToLib = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddRouteNode = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemReplaceRouteNode = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemGenOperCard2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInsertMultiRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemClearRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCutRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPasteRow2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemKnowToLib2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemOperCartoon = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHideSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHideUnSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDisplayAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDisplaySelected = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemDelete3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemClear3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep60 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCutRow3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyRow3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddPasteRow3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPasteRow3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemKnowToLib3 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip5 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip6 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemDelete6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemClear6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCutRow6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyRow6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddPasteRow6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPasteRow6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemKnowToLib6 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip7 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemClear7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCutRow7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCopyRow7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddPasteRow7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPasteRow7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemKnowToLib7 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddRouteNode7 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.contextMenuStrip4.SuspendLayout();
            this.contextMenuStrip6.SuspendLayout();
            this.contextMenuStrip7.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddTable,
            this.menuItemInsertRow,
            this.menuItemInsertMultiRow,
            this.menuItemDeleteRow,
            this.menuItemClearRow,
            this.toolStripSeparator2,
            this.menuItemCutRow,
            this.menuItemCopyRow,
            this.menuItemAddPasteRow,
            this.menuItemPasteRow,
            this.menuItemKnowToLib,
            this.menuItemAddRouteNode,
            this.menuItemReplaceRouteNode});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 274);
            // 
            // menuItemAddTable
            // 
            this.menuItemAddTable.Name = "menuItemAddTable";
            this.menuItemAddTable.Size = new System.Drawing.Size(136, 22);
            this.menuItemAddTable.Text = "添加表";
            this.menuItemAddTable.Visible = false;
            // 
            // menuItemInsertRow
            // 
            this.menuItemInsertRow.Name = "menuItemInsertRow";
            this.menuItemInsertRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemInsertRow.Text = "插入一行";
            this.menuItemInsertRow.Click += new System.EventHandler(this.menuItemInsertRow_Click);
            // 
            // menuItemInsertMultiRow
            // 
            this.menuItemInsertMultiRow.Name = "menuItemInsertMultiRow";
            this.menuItemInsertMultiRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemInsertMultiRow.Text = "插入多行";
            this.menuItemInsertMultiRow.Click += new System.EventHandler(this.menuItemInsertMultiRow_Click);
            // 
            // menuItemDeleteRow
            // 
            this.menuItemDeleteRow.Name = "menuItemDeleteRow";
            this.menuItemDeleteRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemDeleteRow.Text = "删除";
            this.menuItemDeleteRow.Click += new System.EventHandler(this.menuItemDeleteRow_Click);
            // 
            // menuItemClearRow
            // 
            this.menuItemClearRow.Name = "menuItemClearRow";
            this.menuItemClearRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemClearRow.Text = "清空内容";
            this.menuItemClearRow.Click += new System.EventHandler(this.menuItemClearRow_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(133, 6);
            // 
            // menuItemCutRow
            // 
            this.menuItemCutRow.Name = "menuItemCutRow";
            this.menuItemCutRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemCutRow.Text = "剪切";
            this.menuItemCutRow.Click += new System.EventHandler(this.menuItemCutRow_Click);
            // 
            // menuItemCopyRow
            // 
            this.menuItemCopyRow.Name = "menuItemCopyRow";
            this.menuItemCopyRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemCopyRow.Text = "复制";
            this.menuItemCopyRow.Click += new System.EventHandler(this.menuItemCopyRow_Click);
            // 
            // menuItemAddPasteRow
            // 
            this.menuItemAddPasteRow.Name = "menuItemAddPasteRow";
            this.menuItemAddPasteRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemAddPasteRow.Text = "粘贴";
            this.menuItemAddPasteRow.Click += new System.EventHandler(this.menuItemAddPasteRow_Click);
            // 
            // menuItemPasteRow
            // 
            this.menuItemPasteRow.Name = "menuItemPasteRow";
            this.menuItemPasteRow.Size = new System.Drawing.Size(136, 22);
            this.menuItemPasteRow.Text = "覆盖粘贴";
            this.menuItemPasteRow.Click += new System.EventHandler(this.menuItemPasteRow_Click);
            // 
            // menuItemKnowToLib
            // 
            this.menuItemKnowToLib.Name = "menuItemKnowToLib";
            this.menuItemKnowToLib.Size = new System.Drawing.Size(136, 22);
            this.menuItemKnowToLib.Text = "知识入库";
            this.menuItemKnowToLib.Click += new System.EventHandler(this.menuItemKnowToLib_Click);
            // 
            // menuItemAddRouteNode
            // 
            this.menuItemAddRouteNode.Name = "menuItemAddRouteNode";
            this.menuItemAddRouteNode.Size = new System.Drawing.Size(136, 22);
            this.menuItemAddRouteNode.Text = "添加路线点";
            this.menuItemAddRouteNode.Click += new System.EventHandler(this.menuItemAddRouteNode_Click);
            // 
            // menuItemReplaceRouteNode
            // 
            this.menuItemReplaceRouteNode.Name = "menuItemReplaceRouteNode";
            this.menuItemReplaceRouteNode.Size = new System.Drawing.Size(136, 22);
            this.menuItemReplaceRouteNode.Text = "替换路线点";
            this.menuItemReplaceRouteNode.Click += new System.EventHandler(this.menuItemReplaceRouteNode_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemGenOperCard2,
            this.menuItemInsertRow2,
            this.menuItemInsertMultiRow2,
            this.menuItemDeleteRow2,
            this.menuItemClearRow2,
            this.toolStripSeparator5,
            this.menuItemCutRow2,
            this.menuItemCopyRow2,
            this.menuItemPasteRow2,
            this.menuItemKnowToLib2,
            this.toolStripSeparator4,
            this.menuItemOperCartoon,
            this.menuItemHideSelected,
            this.menuItemHideUnSelected,
            this.menuItemDisplayAll,
            this.menuItemDisplaySelected});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(161, 324);
            // 
            // menuItemGenOperCard2
            // 
            this.menuItemGenOperCard2.Name = "menuItemGenOperCard2";
            this.menuItemGenOperCard2.Size = new System.Drawing.Size(160, 22);
            // 
            // menuItemInsertRow2
            // 
            this.menuItemInsertRow2.Name = "menuItemInsertRow2";
            this.menuItemInsertRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemInsertRow2.Text = "插入一行";
            this.menuItemInsertRow2.Click += new System.EventHandler(this.menuItemInsertRow2_Click);
            // 
            // menuItemInsertMultiRow2
            // 
            this.menuItemInsertMultiRow2.Name = "menuItemInsertMultiRow2";
            this.menuItemInsertMultiRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemInsertMultiRow2.Text = "插入多行";
            this.menuItemInsertMultiRow2.Click += new System.EventHandler(this.menuItemInsertMultiRow2_Click);
            // 
            // menuItemDeleteRow2
            // 
            this.menuItemDeleteRow2.Name = "menuItemDeleteRow2";
            this.menuItemDeleteRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemDeleteRow2.Text = "删除";
            this.menuItemDeleteRow2.Click += new System.EventHandler(this.menuItemDeleteRow2_Click);
            // 
            // menuItemClearRow2
            // 
            this.menuItemClearRow2.Name = "menuItemClearRow2";
            this.menuItemClearRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemClearRow2.Text = "清空内容";
            this.menuItemClearRow2.Click += new System.EventHandler(this.menuItemClearRow2_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(157, 6);
            // 
            // menuItemCutRow2
            // 
            this.menuItemCutRow2.Name = "menuItemCutRow2";
            this.menuItemCutRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemCutRow2.Text = "剪切";
            this.menuItemCutRow2.Click += new System.EventHandler(this.menuItemCutRow2_Click);
            // 
            // menuItemCopyRow2
            // 
            this.menuItemCopyRow2.Name = "menuItemCopyRow2";
            this.menuItemCopyRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemCopyRow2.Text = "复制";
            this.menuItemCopyRow2.Click += new System.EventHandler(this.menuItemCopyRow2_Click);
            // 
            // menuItemPasteRow2
            // 
            this.menuItemPasteRow2.Name = "menuItemPasteRow2";
            this.menuItemPasteRow2.Size = new System.Drawing.Size(160, 22);
            this.menuItemPasteRow2.Text = "粘贴";
            this.menuItemPasteRow2.Click += new System.EventHandler(this.menuItemPasteRow2_Click);
            // 
            // menuItemKnowToLib2
            // 
            this.menuItemKnowToLib2.Name = "menuItemKnowToLib2";
            this.menuItemKnowToLib2.Size = new System.Drawing.Size(160, 22);
            this.menuItemKnowToLib2.Text = "知识入库";
            this.menuItemKnowToLib2.Click += new System.EventHandler(this.menuItemKnowToLib2_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(157, 6);
            this.toolStripSeparator4.Visible = false;
            // 
            // menuItemOperCartoon
            // 
            this.menuItemOperCartoon.Name = "menuItemOperCartoon";
            this.menuItemOperCartoon.Size = new System.Drawing.Size(160, 22);
            this.menuItemOperCartoon.Text = "装配动画";
            this.menuItemOperCartoon.Visible = false;
            this.menuItemOperCartoon.Click += new System.EventHandler(this.menuItemOperCartoon_Click);
            // 
            // menuItemHideSelected
            // 
            this.menuItemHideSelected.Name = "menuItemHideSelected";
            this.menuItemHideSelected.Size = new System.Drawing.Size(160, 22);
            this.menuItemHideSelected.Text = "隐藏选择对象";
            this.menuItemHideSelected.Visible = false;
            this.menuItemHideSelected.Click += new System.EventHandler(this.menuItemHideSelected_Click);
            // 
            // menuItemHideUnSelected
            // 
            this.menuItemHideUnSelected.Name = "menuItemHideUnSelected";
            this.menuItemHideUnSelected.Size = new System.Drawing.Size(160, 22);
            this.menuItemHideUnSelected.Text = "隐藏未选择对象";
            this.menuItemHideUnSelected.Visible = false;
            this.menuItemHideUnSelected.Click += new System.EventHandler(this.menuItemHideUnSelected_Click);
            // 
            // menuItemDisplayAll
            // 
            this.menuItemDisplayAll.Name = "menuItemDisplayAll";
            this.menuItemDisplayAll.Size = new System.Drawing.Size(160, 22);
            this.menuItemDisplayAll.Text = "显示所有";
            this.menuItemDisplayAll.Visible = false;
            this.menuItemDisplayAll.Click += new System.EventHandler(this.menuItemDisplayAll_Click);
            // 
            // menuItemDisplaySelected
            // 
            this.menuItemDisplaySelected.Name = "menuItemDisplaySelected";
            this.menuItemDisplaySelected.Size = new System.Drawing.Size(160, 22);
            this.menuItemDisplaySelected.Text = "显示选中";
            this.menuItemDisplaySelected.Visible = false;
            this.menuItemDisplaySelected.Click += new System.EventHandler(this.menuItemDisplaySelected_Click);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDelete3,
            this.menuItemClear3,
            this.menuItemSep60,
            this.menuItemCutRow3,
            this.menuItemCopyRow3,
            this.menuItemAddPasteRow3,
            this.menuItemPasteRow3,
            this.menuItemKnowToLib3});
            this.contextMenuStrip3.Name = "contextMenuStrip1";
            this.contextMenuStrip3.Size = new System.Drawing.Size(125, 164);
            // 
            // menuItemDelete3
            // 
            this.menuItemDelete3.Name = "menuItemDelete3";
            this.menuItemDelete3.Size = new System.Drawing.Size(124, 22);
            this.menuItemDelete3.Text = "删除";
            this.menuItemDelete3.Click += new System.EventHandler(this.menuItemDelete3_Click);
            // 
            // menuItemClear3
            // 
            this.menuItemClear3.Name = "menuItemClear3";
            this.menuItemClear3.Size = new System.Drawing.Size(124, 22);
            this.menuItemClear3.Text = "清空内容";
            this.menuItemClear3.Click += new System.EventHandler(this.menuItemClear3_Click);
            // 
            // menuItemSep60
            // 
            this.menuItemSep60.Name = "menuItemSep60";
            this.menuItemSep60.Size = new System.Drawing.Size(121, 6);
            // 
            // menuItemCutRow3
            // 
            this.menuItemCutRow3.Name = "menuItemCutRow3";
            this.menuItemCutRow3.Size = new System.Drawing.Size(124, 22);
            this.menuItemCutRow3.Text = "剪切";
            this.menuItemCutRow3.Click += new System.EventHandler(this.menuItemCutRow3_Click);
            // 
            // menuItemCopyRow3
            // 
            this.menuItemCopyRow3.Name = "menuItemCopyRow3";
            this.menuItemCopyRow3.Size = new System.Drawing.Size(124, 22);
            this.menuItemCopyRow3.Text = "复制";
            this.menuItemCopyRow3.Click += new System.EventHandler(this.menuItemCopyRow3_Click);
            // 
            // menuItemAddPasteRow3
            // 
            this.menuItemAddPasteRow3.Name = "menuItemAddPasteRow3";
            this.menuItemAddPasteRow3.ShowShortcutKeys = false;
            this.menuItemAddPasteRow3.Size = new System.Drawing.Size(124, 22);
            this.menuItemAddPasteRow3.Text = "粘贴";
            this.menuItemAddPasteRow3.Click += new System.EventHandler(this.menuItemAddPasteRow3_Click);
            // 
            // menuItemPasteRow3
            // 
            this.menuItemPasteRow3.Name = "menuItemPasteRow3";
            this.menuItemPasteRow3.ShowShortcutKeys = false;
            this.menuItemPasteRow3.Size = new System.Drawing.Size(124, 22);
            this.menuItemPasteRow3.Text = "覆盖粘贴";
            this.menuItemPasteRow3.Click += new System.EventHandler(this.menuItemPasteRow3_Click);
            // 
            // menuItemKnowToLib3
            // 
            this.menuItemKnowToLib3.Name = "menuItemKnowToLib3";
            this.menuItemKnowToLib3.Size = new System.Drawing.Size(124, 22);
            this.menuItemKnowToLib3.Text = "知识入库";
            this.menuItemKnowToLib3.Click += new System.EventHandler(this.menuItemKnowToLib3_Click);
            // 
            // contextMenuStrip4
            // 
            this.contextMenuStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.contextMenuStrip4.Name = "contextMenuStrip1";
            this.contextMenuStrip4.Size = new System.Drawing.Size(125, 98);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem1.Text = "清空内容";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(121, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem2.Text = "剪切";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem3.Text = "复制";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem4.Text = "粘贴";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "tick.png");
            this.imageList1.Images.SetKeyName(1, "accept.png");
            this.imageList1.Images.SetKeyName(2, "loading.gif");
            this.imageList1.Images.SetKeyName(3, "information.png");
            this.imageList1.Images.SetKeyName(4, "help.png");
            this.imageList1.Images.SetKeyName(5, "layers.png");
            this.imageList1.Images.SetKeyName(6, "pencil.png");
            this.imageList1.Images.SetKeyName(7, "exclamation.png");
            this.imageList1.Images.SetKeyName(8, "add.png");
            this.imageList1.Images.SetKeyName(9, "error.png");
            this.imageList1.Images.SetKeyName(10, "delete.png");
            this.imageList1.Images.SetKeyName(11, "cross.png");
            this.imageList1.Images.SetKeyName(12, "CATIA Drawing2.bmp");
            this.imageList1.Images.SetKeyName(13, "CATIA Design Table.bmp");
            this.imageList1.Images.SetKeyName(14, "add_as_copy.BMP");
            this.imageList1.Images.SetKeyName(15, "Admin_32.ico");
            this.imageList1.Images.SetKeyName(16, "sw assem.bmp");
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStrip5
            // 
            this.contextMenuStrip5.Name = "contextMenuStrip5";
            this.contextMenuStrip5.Size = new System.Drawing.Size(153, 26);
            // 
            // contextMenuStrip6
            // 
            this.contextMenuStrip6.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDelete6,
            this.menuItemClear6,
            this.toolStripSeparator1,
            this.menuItemCutRow6,
            this.menuItemCopyRow6,
            this.menuItemAddPasteRow6,
            this.menuItemPasteRow6,
            this.menuItemKnowToLib6});
            this.contextMenuStrip6.Name = "contextMenuStrip1";
            this.contextMenuStrip6.Size = new System.Drawing.Size(125, 164);
            // 
            // menuItemDelete6
            // 
            this.menuItemDelete6.Name = "menuItemDelete6";
            this.menuItemDelete6.Size = new System.Drawing.Size(124, 22);
            this.menuItemDelete6.Text = "删除";
            this.menuItemDelete6.Click += new System.EventHandler(this.menuItemDelete6_Click);
            // 
            // menuItemClear6
            // 
            this.menuItemClear6.Name = "menuItemClear6";
            this.menuItemClear6.Size = new System.Drawing.Size(124, 22);
            this.menuItemClear6.Text = "清空内容";
            this.menuItemClear6.Click += new System.EventHandler(this.menuItemClear6_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(121, 6);
            // 
            // menuItemCutRow6
            // 
            this.menuItemCutRow6.Name = "menuItemCutRow6";
            this.menuItemCutRow6.Size = new System.Drawing.Size(124, 22);
            this.menuItemCutRow6.Text = "剪切";
            this.menuItemCutRow6.Click += new System.EventHandler(this.menuItemCutRow6_Click);
            // 
            // menuItemCopyRow6
            // 
            this.menuItemCopyRow6.Name = "menuItemCopyRow6";
            this.menuItemCopyRow6.Size = new System.Drawing.Size(124, 22);
            this.menuItemCopyRow6.Text = "复制";
            this.menuItemCopyRow6.Click += new System.EventHandler(this.menuItemCopyRow6_Click);
            // 
            // menuItemAddPasteRow6
            // 
            this.menuItemAddPasteRow6.Name = "menuItemAddPasteRow6";
            this.menuItemAddPasteRow6.ShowShortcutKeys = false;
            this.menuItemAddPasteRow6.Size = new System.Drawing.Size(124, 22);
            this.menuItemAddPasteRow6.Text = "粘贴";
            this.menuItemAddPasteRow6.Click += new System.EventHandler(this.menuItemAddPasteRow6_Click);
            // 
            // menuItemPasteRow6
            // 
            this.menuItemPasteRow6.Name = "menuItemPasteRow6";
            this.menuItemPasteRow6.ShowShortcutKeys = false;
            this.menuItemPasteRow6.Size = new System.Drawing.Size(124, 22);
            this.menuItemPasteRow6.Text = "覆盖粘贴";
            this.menuItemPasteRow6.Click += new System.EventHandler(this.menuItemPasteRow6_Click);
            // 
            // menuItemKnowToLib6
            // 
            this.menuItemKnowToLib6.Name = "menuItemKnowToLib6";
            this.menuItemKnowToLib6.Size = new System.Drawing.Size(124, 22);
            this.menuItemKnowToLib6.Text = "知识入库";
            this.menuItemKnowToLib6.Click += new System.EventHandler(this.menuItemKnowToLib6_Click);
            // 
            // contextMenuStrip7
            // 
            this.contextMenuStrip7.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemClear7,
            this.toolStripSeparator6,
            this.menuItemCutRow7,
            this.menuItemCopyRow7,
            this.menuItemAddPasteRow7,
            this.menuItemPasteRow7,
            this.menuItemKnowToLib7,
            this.menuItemAddRouteNode7});
            this.contextMenuStrip7.Name = "contextMenuStrip1";
            this.contextMenuStrip7.Size = new System.Drawing.Size(137, 164);
            // 
            // menuItemClear7
            // 
            this.menuItemClear7.Name = "menuItemClear7";
            this.menuItemClear7.Size = new System.Drawing.Size(136, 22);
            this.menuItemClear7.Text = "清空内容";
            this.menuItemClear7.Click += new System.EventHandler(this.menuItemClear7_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(133, 6);
            // 
            // menuItemCutRow7
            // 
            this.menuItemCutRow7.Name = "menuItemCutRow7";
            this.menuItemCutRow7.Size = new System.Drawing.Size(136, 22);
            this.menuItemCutRow7.Text = "剪切";
            this.menuItemCutRow7.Click += new System.EventHandler(this.menuItemCutRow7_Click);
            // 
            // menuItemCopyRow7
            // 
            this.menuItemCopyRow7.Name = "menuItemCopyRow7";
            this.menuItemCopyRow7.Size = new System.Drawing.Size(136, 22);
            this.menuItemCopyRow7.Text = "复制";
            this.menuItemCopyRow7.Click += new System.EventHandler(this.menuItemCopyRow7_Click);
            // 
            // menuItemAddPasteRow7
            // 
            this.menuItemAddPasteRow7.Name = "menuItemAddPasteRow7";
            this.menuItemAddPasteRow7.ShowShortcutKeys = false;
            this.menuItemAddPasteRow7.Size = new System.Drawing.Size(136, 22);
            this.menuItemAddPasteRow7.Text = "粘贴";
            this.menuItemAddPasteRow7.Click += new System.EventHandler(this.menuItemAddPasteRow7_Click);
            // 
            // menuItemPasteRow7
            // 
            this.menuItemPasteRow7.Name = "menuItemPasteRow7";
            this.menuItemPasteRow7.ShowShortcutKeys = false;
            this.menuItemPasteRow7.Size = new System.Drawing.Size(136, 22);
            this.menuItemPasteRow7.Text = "覆盖粘贴";
            this.menuItemPasteRow7.Click += new System.EventHandler(this.menuItemPasteRow7_Click);
            // 
            // menuItemKnowToLib7
            // 
            this.menuItemKnowToLib7.Name = "menuItemKnowToLib7";
            this.menuItemKnowToLib7.Size = new System.Drawing.Size(136, 22);
            this.menuItemKnowToLib7.Text = "知识入库";
            this.menuItemKnowToLib7.Click += new System.EventHandler(this.menuItemKnowToLib7_Click);
            // 
            // menuItemAddRouteNode7
            // 
            this.menuItemAddRouteNode7.Name = "menuItemAddRouteNode7";
            this.menuItemAddRouteNode7.Size = new System.Drawing.Size(136, 22);
            this.menuItemAddRouteNode7.Text = "添加路线点";
            this.menuItemAddRouteNode7.Click += new System.EventHandler(this.menuItemAddRouteNode7_Click);
            // 
            // BritezaCardTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BritezaCardTable";
            this.Size = new System.Drawing.Size(850, 500);
            this.Load += new System.EventHandler(this.BritezaCardTable_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.contextMenuStrip4.ResumeLayout(false);
            this.contextMenuStrip6.ResumeLayout(false);
            this.contextMenuStrip7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
