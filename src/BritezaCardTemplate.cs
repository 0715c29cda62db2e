/*
 * Builds a card view out of Infragistics grids and text boxes, and passes display, editing and
 * search commands on to the table wrappers it holds. It keeps two separate lists.
 * TemplateTableList is filled when a layout is loaded, either by ReadCardTablesConfigNode from XML
 * or by OpenTemplate from the ProcessData stream. CardTables and CardAttrs are filled by
 * InitTemplate, which walks the controls already placed on this control. ProcessData supplies the
 * data tables and the read/write stream, so it must be set before loading, saving or initialising.
 * Most bulk methods catch every exception and return 1 on success or 0 on failure, while the
 * layout and save methods rethrow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DataModal;
using Infragistics.Win.UltraWinGrid;

namespace CardModal
{
    public class BritezaCardTemplate : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        private string _CxpHeadTemplate = "";
        private string _CxpContinueTemplate = "";
        private string _XlsHeadTemplate = "";
        private string _XlsContinueTemplate = "";
        /// <summary>
        /// _CardType starts at 2. SaveTemplate writes it and OpenTemplate replaces it, so a loaded
        /// card keeps the stored value rather than this default.
        /// </summary>
        private int _CardType = 2;
        public string CxpHeadTemplate
        {
            get
            {
                return _CxpHeadTemplate;
            }
            set
            {
                _CxpHeadTemplate = value;
            }
        }
        public string CxpContinueTemplate
        {
            get
            {
                return _CxpContinueTemplate;
            }
            set
            {
                _CxpContinueTemplate = value;
            }
        }
        public string XlsHeadTemplate
        {
            get
            {
                return _XlsHeadTemplate;
            }
            set
            {
                _XlsHeadTemplate = value;
            }
        }
        public string XlsContinueTemplate
        {
            get
            {
                return _XlsContinueTemplate;
            }
            set
            {
                _XlsContinueTemplate = value;
            }
        }

        public int CardType
        {
            get
            {
                return _CardType;
            }
            set
            {
                _CardType = value;
            }
        }

        // 数据模板
        public BritezaCardAttrs<BritezaCardAttr> CardAttrs = new BritezaCardAttrs<BritezaCardAttr>();
        /// <summary>
        /// CardTables holds one wrapper for each UltraGrid that InitTemplate finds. ExpandAll,
        /// CollapseAll, ColumnHeadVH, GetCardDetailTable and FindNext work on this list, not on
        /// TemplateTableList.
        /// </summary>
        public BritezaCardTables<BritezaCardTable> CardTables = new BritezaCardTables<BritezaCardTable>();

        public BritezaCardTemplate()
        {
            InitializeComponent();
        }
        // 流程数据
        public BritezaProcessData ProcessData;
        /// <summary>
        /// ProcessData and IProcessDataForm are copied into each wrapper when it is created, so
        /// they must be assigned before InitTemplate or a load call; a wrapper keeps the reference
        /// it received at that moment.
        /// </summary>
        public IBritezaProcessDataForm IProcessDataForm;
        //数据模板路由表列表
        public BritezaCardTables<BritezaCardTable> TemplateTableList = new BritezaCardTables<BritezaCardTable>();

        //数据模板阶段表列表
        public BritezaDataTables StepTables = new BritezaDataTables();
        /// <summary>
        /// _IsInit is set before the control walk starts, so after a failed InitTemplate a second
        /// call returns 0 without walking again.
        /// </summary>
        private bool _IsInit = false;

        /// <summary>
        /// FindPara and TextEditorObject are passed only to grid wrappers created by the control
        /// walk; wrappers created by loading a layout do not receive them here.
        /// </summary>
        public FcxFindPara FindPara;
        public FcxTextEditorObject TextEditorObject;

        /// <summary>
        /// Walks the direct children of this control once, wrapping each TextBox and UltraGrid it
        /// finds and recursing into Panels and both halves of SplitContainers through InitForm.
        /// Types are matched by exact runtime type name, so a subclass with a different name is
        /// neither wrapped nor searched. Returns 1 after a walk and 0 when already initialised. On
        /// error it shows the message and rethrows.
        /// </summary>
        public int InitTemplate()
        {
            if (_IsInit)
            {
                return 0;
            }

            // 初始化界面控件
            try
            {
                _IsInit = true;

                foreach (Control ctrlorg in this.Controls)
                {
                    string ctrltype = ctrlorg.GetType().Name;
                    if (ctrltype == "Panel")
                    {
                        InitForm(ctrlorg.Controls);
                    }
                    else if (ctrltype == "TextBox")
                    {
                        BritezaCardAttr britezaCardAttr = new BritezaCardAttr();
                        britezaCardAttr.textBox1 = ctrlorg as TextBox;
                        britezaCardAttr.ProcessData = ProcessData;
                        britezaCardAttr.InitForm(this.Name);
                        CardAttrs.Add(britezaCardAttr);
                    }
                    else if (ctrltype == "UltraGrid")
                    {
                        // 路由表
                        BritezaCardTable britezaCardTable = new BritezaCardTable();
                        britezaCardTable.ultraGrid1 = ctrlorg as UltraGrid;
                        britezaCardTable.ProcessData = ProcessData;
                        britezaCardTable.IProcessDataForm = IProcessDataForm;
                        britezaCardTable.FindPara = FindPara;
                        britezaCardTable.TextEditorObject = TextEditorObject;
                        britezaCardTable.InitForm(this.Name);
                        // The TabType check reads DtTable after the wrapper's InitForm has run and
                        // is skipped when DtTable is null; only tables of type "3" also go into
                        // StepTables.
                        if (britezaCardTable.DtTable != null && britezaCardTable.DtTable.TabType == "3")
                        {
                            StepTables.Add(britezaCardTable.DtTable);
                        }
                        CardTables.Add(britezaCardTable);
                    }
                    else if (ctrltype == "SplitContainer")
                    {
                        // A layout built by ReadCardTablesConfigNode nests its grids inside
                        // SplitContainers, so recursing into both panels reaches every grid of
                        // that layout.
                        SplitContainer splitContainer1 = ctrlorg as SplitContainer;
                        InitForm(splitContainer1.Panel1.Controls);
                        InitForm(splitContainer1.Panel2.Controls);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Recursive counterpart of the walk in InitTemplate, applied to a nested control
        /// collection. It shows no message and does not touch _IsInit; exceptions pass up to
        /// InitTemplate, which shows them.
        /// </summary>
        private int InitForm(Control.ControlCollection ctrls)
        {
            try
            {
                foreach (Control ctrlorg in ctrls)
                {
                    string ctrltype = ctrlorg.GetType().Name;
                    if (ctrltype == "Panel")
                    {
                        InitForm(ctrlorg.Controls);
                    }
                    else if (ctrltype == "TextBox")
                    {
                        BritezaCardAttr britezaCardAttr = new BritezaCardAttr();
                        britezaCardAttr.textBox1 = ctrlorg as TextBox;
                        britezaCardAttr.ProcessData = ProcessData;
                        britezaCardAttr.InitForm(this.Name);
                        CardAttrs.Add(britezaCardAttr);
                    }
                    else if (ctrltype == "UltraGrid")
                    {
                        // 路由表
                        BritezaCardTable britezaCardTable = new BritezaCardTable();
                        britezaCardTable.ultraGrid1 = ctrlorg as UltraGrid;
                        britezaCardTable.ProcessData = ProcessData;
                        britezaCardTable.IProcessDataForm = IProcessDataForm;
                        britezaCardTable.FindPara = FindPara;
                        britezaCardTable.TextEditorObject = TextEditorObject;
                        britezaCardTable.InitForm(this.Name);
                        if (britezaCardTable.DtTable != null && britezaCardTable.DtTable.TabType == "3")
                        {
                            StepTables.Add(britezaCardTable.DtTable);
                        }
                        CardTables.Add(britezaCardTable);
                    }
                    else if (ctrltype == "SplitContainer")
                    {
                        SplitContainer splitContainer1 = ctrlorg as SplitContainer;
                        InitForm(splitContainer1.Panel1.Controls);
                        InitForm(splitContainer1.Panel2.Controls);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // 获得第一张表的行数
        public int GetFirstTableRows()
        {
            // Adds up each wrapper's count over all of TemplateTableList, so two tables reporting
            // 3 and 4 give 7. An exception stops the sum and returns whatever was added so far.
            int rows = 0;
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    rows += dxSpreadTable.GetFirstTableRows();
                }
            }
            catch
            {
            }
            return rows;
        }
        /// <summary>
        /// Applies the flag to each table in TemplateTableList in order. If one throws, the tables
        /// before it keep the new setting, the rest stay as they were, and 0 is returned.
        /// </summary>
        public int SetReadOnly(int readOnly)
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.SetReadOnly(readOnly);
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Same pattern as SetReadOnly: returns 1 when every table accepted the value and 0 after
        /// the first failure.
        /// </summary>
        public int SetAllowAddNew(int allowAddNew)
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.SetAllowAddNew(allowAddNew);
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Ends in-cell editing on each loaded table in turn; the first failure stops the loop and
        /// returns 0.
        /// </summary>
        public int EndCellEdit()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.EndCellEdit();
                }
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
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.SetPasteEnable();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Shows only the tables that belong to operClassName. Tables with TabType "0" and tables
        /// of another class (compared ignoring case) are hidden, and the rest are asked to display
        /// object operObjID. A wrapper without a data table gets one from ProcessData by its grid
        /// name. If that lookup fails the method returns 0 at once, leaving earlier tables updated
        /// and later ones untouched.
        /// </summary>
        public int DisplayOperation(int operObjID, String operClassName)
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    if (dxSpreadTable.DtTable == null)
                    {
                        String ctlName = dxSpreadTable.ultraGrid1.Name;
                        dxSpreadTable.DtTable = ProcessData.GetDataTable(ctlName);
                        if (dxSpreadTable.DtTable == null)
                        {
                            return 0;
                        }
                    }
                    if (dxSpreadTable.DtTable.TabType == "0")
                    {
                        dxSpreadTable.ultraGrid1.Visible = false;
                    }
                    else if (String.Compare(dxSpreadTable.DtTable.ClassName, operClassName, true) != 0)
                    {
                        dxSpreadTable.ultraGrid1.Visible = false;
                    }
                    else
                    {
                        dxSpreadTable.DisplayOperation(operObjID, operClassName);
                    }
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Unlike DisplayOperation, this makes every loaded grid visible before the wrapper
        /// displays its process data, which undoes any hiding done there.
        /// </summary>
        public int DisplayProcess()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.ultraGrid1.Visible = true;	// 当前流程表都可见
                    dxSpreadTable.DisplayProcess();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Passes the route attribute name and value list only to tables whose class name equals
        /// routeClassName ignoring case, so "Route" matches "ROUTE". Missing data tables are
        /// resolved by grid name as in DisplayOperation, with the same early return of 0.
        /// </summary>
        public int FillProcessRouteNode(String routeClassName, String routeAttrName, String routeAttrValueList)
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    if (dxSpreadTable.DtTable == null)
                    {
                        String ctlName = dxSpreadTable.ultraGrid1.Name;
                        dxSpreadTable.DtTable = ProcessData.GetDataTable(ctlName);
                        if (dxSpreadTable.DtTable == null)
                        {
                            return 0;
                        }
                    }
                    if (String.Compare(dxSpreadTable.DtTable.ClassName, routeClassName, true) == 0)
                    {
                        dxSpreadTable.FillProcessRouteNode(routeAttrName, routeAttrValueList);
                    }
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        #region 模型设计与模型显示
        /// <summary>
        /// Builds the layout from the CARDTABLE child elements of parentNode, skipping non-element
        /// nodes and other names, and then stacks the grids in nested horizontal SplitContainers.
        /// Layout is suspended on each container while it is filled and resumed afterwards.
        /// Exceptions are rethrown, including one from a non-numeric TabHeight.
        /// </summary>
        public int ReadCardTablesConfigNode(XmlNode parentNode)
        {
            int iLeft = 0;
            int ioldTop = 0;
            int iTop = 5;
            Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1 = null;//当前加载表
            List<SplitContainer> listSplitContainer = new List<SplitContainer>();
            try
            {
                foreach (XmlNode cnode in parentNode.ChildNodes)
                {
                    if (cnode.NodeType == XmlNodeType.Element
                        && cnode.LocalName == "CARDTABLE")
                    {
                        BritezaCardTable dxSpreadTable = new BritezaCardTable();
                        dxSpreadTable.ProcessData = ProcessData;
                        // iLeft, ioldTop and iTop are passed by value. ioldTop grows by each
                        // accepted grid's height and iTop by one, so each later table receives the
                        // running totals of the grids before it.
                        dxSpreadTable.ReadCardTableConfigNode(cnode, this.Name, iLeft, ioldTop, iTop);
                        BritezaDataTable dataTable = ProcessData.GetDataTable(dxSpreadTable.TabName);
                        // The data table is looked up by the TabName read from the node. The table
                        // is kept when no such data table exists, or when its data table has
                        // attributes and is not a TabType "0" table in batch mode 1. A data table
                        // with no attributes is always dropped.
                        if (dataTable == null || (dataTable.DataAttrs.Count != 0 && !(dataTable.TabType == "0" && ProcessData.BatchProcessModel == 1)))
                        {
                            if (dxSpreadTable.ultraGrid1 != null)
                            {
                                ultraGrid1 = dxSpreadTable.ultraGrid1;
                                ioldTop += dxSpreadTable.ultraGrid1.Height;
                                iTop += 1;
                            }
                            // Kept tables are added even when they have no grid; the layout pass
                            // below skips them.
                            TemplateTableList.Add(dxSpreadTable);
                        }
                    }
                }
                

                int cnt = TemplateTableList.Count;
                SplitContainer nsplitContainer = null;
                SplitContainer osplitContainer = null;
                int number = 100;
                int splitY = 0;
                // Each grid except the last goes into Panel1 of a new container, and that
                // container goes into Panel2 of the previous container, or into this control for
                // the first one. With three grids, splitContainer0 sits in this control holding
                // grid 0, splitContainer1 sits in its Panel2 holding grid 1, and grid 2 fills
                // splitContainer1.Panel2.
                for (int i = 0; i < cnt; i++)
                {
                    ultraGrid1 = TemplateTableList[i].ultraGrid1;

                    // A table without a grid creates no container, so container names follow the
                    // table index and can skip numbers.
                    if (ultraGrid1 != null)
                    {
                        if (i < cnt - 1)
                        {
                            nsplitContainer = new SplitContainer();
                            listSplitContainer.Add(nsplitContainer);
                            if (osplitContainer == null)
                            {
                                this.Controls.Add(nsplitContainer);
                            }
                            else
                            {
                                osplitContainer.Panel2.Controls.Add(nsplitContainer);
                            }
                            ((System.ComponentModel.ISupportInitialize)(nsplitContainer)).BeginInit();
                            nsplitContainer.Panel1.SuspendLayout();
                            nsplitContainer.Panel2.SuspendLayout();
                            nsplitContainer.SuspendLayout();
                            nsplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
                            nsplitContainer.Location = new System.Drawing.Point(0, 0);
                            nsplitContainer.Name = "splitContainer" + i;
                            nsplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
                            nsplitContainer.Panel1.AutoScroll = true;
                            nsplitContainer.Panel2.AutoScroll = true;
                            nsplitContainer.Panel1.Controls.Add(ultraGrid1);
                            nsplitContainer.Size = new System.Drawing.Size(741, 584);
                            // The splitter sits 70 pixels down unless the table stores a
                            // TabHeight, which must then parse as an integer.
                            int distance = 70;
                            if (TemplateTableList[i].TabHeight != string.Empty)
                            {
                                distance = int.Parse(TemplateTableList[i].TabHeight);
                            }
                            // With an integer distance, only a value of exactly 50 is changed
                            // here, and it becomes 51.
                            if (distance > 49 && distance < 50) distance = 49;//修正表格显示在中间
                            else if (distance >= 50 && distance < 51) distance = 51;//修正表格显示在中间
                            splitY += distance;
                            nsplitContainer.SplitterDistance = distance;
                            // Container tab indexes count up from 100 in creation order: 100, 101,
                            // and so on.
                            nsplitContainer.TabIndex = number++;
                            osplitContainer = nsplitContainer;
                        }
                        else if (osplitContainer == null)
                        {
                            this.Controls.Add(ultraGrid1);
                        }
                        else
                        {
                            osplitContainer.Panel2.Controls.Add(ultraGrid1);
                        }
                    }
                }
                // This control is suspended and then the containers are resumed from the last
                // created back to the first, so the innermost layouts finish before the outer
                // ones.
                this.SuspendLayout();
                //最后一层开始
                for (int i = listSplitContainer.Count; i > 0; i--)
                {
                    SplitContainer nsplitContainertmp = listSplitContainer[i - 1];
                    if (nsplitContainertmp != null)
                    {
                        nsplitContainertmp.Panel1.ResumeLayout(false);
                        nsplitContainertmp.Panel2.ResumeLayout(false);
                        ((System.ComponentModel.ISupportInitialize)(nsplitContainertmp)).EndInit();
                        nsplitContainertmp.ResumeLayout(false);
                    }
                }
                this.ResumeLayout(false);

                listSplitContainer.Clear();
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Expands the rows of each grid in CardTables with the recursive flag set, so child rows
        /// open too. Wrappers without a grid are skipped.
        /// </summary>
        public void ExpandAll()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in CardTables)
                {
                    UltraGrid grid = dxSpreadTable.ultraGrid1;
                    if (grid != null)
                    {
                        grid.Rows.ExpandAll(true);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Mirror of ExpandAll: collapses rows at every level of each grid in CardTables.
        /// </summary>
        public void CollapseAll()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in CardTables)
                {
                    UltraGrid grid = dxSpreadTable.ultraGrid1;
                    if (grid != null)
                    {
                        grid.Rows.CollapseAll(true);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// _ViewColumnHead is the state ColumnHeadVH acts on next: 1 means the next call hides
        /// child-band headers, and 0 means it shows them.
        /// </summary>
        private int _ViewColumnHead = 1;
        /// <summary>
        /// Toggles the column headers of every band except the root band at index 0, in each grid
        /// of CardTables. With _ViewColumnHead at 1 the first call hides them and the next shows
        /// them again. The flag flips only after all grids are processed, so an exception leaves it
        /// unchanged.
        /// </summary>
        public void ColumnHeadVH()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in CardTables)
                {
                    UltraGrid grid = dxSpreadTable.ultraGrid1;

                    if (grid != null)
                    {
                        int iBand = grid.DisplayLayout.Bands.Count;
                        for (int i = 1; i < iBand; i++)
                        {
                            if (_ViewColumnHead == 1)
                            {
                                grid.DisplayLayout.Bands[i].ColHeadersVisible = false;
                            }
                            else
                            {
                                grid.DisplayLayout.Bands[i].ColHeadersVisible = true;
                            }
                        }
                    }
                }
                if (_ViewColumnHead == 1)
                {
                    _ViewColumnHead = 0;
                }
                else
                {
                    _ViewColumnHead = 1;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Writes the card header to the ProcessData stream in a fixed order, followed by each
        /// route table's own data. OpenTemplate reads it back in exactly this order, so the two
        /// methods must change together. Without ProcessData it shows a message and returns 0.
        /// </summary>
        public int SaveTemplate()
        {
            try
            {
                if (ProcessData == null)
                {
                    MessageBox.Show("SaveTemplate", BritezaProcessData.MessageTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                ProcessData.WriteString(this.Name);

                //写 卡片类型
                ProcessData.WriteInt(CardType);

                //写中间表的数量
                int nTableCount = 0;
                ProcessData.WriteInt(nTableCount);

                //写路由表的数量
                int routeTableCount = TemplateTableList.Count;
                ProcessData.WriteInt(routeTableCount);

                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.SaveCardTable();
                }
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reads a card written by SaveTemplate. The middle-table count is read and discarded, then
        /// routeTableCount tables are opened. Only tables that produce a grid are kept in
        /// TemplateTableList. Unlike ReadCardTablesConfigNode, this docks the grids at the top of
        /// this control without any SplitContainers.
        /// </summary>
        public int OpenTemplate()
        {
            int iLeft = 0;
            int ioldTop = 0;
            int iTop = 5;
            Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1 = null;//当前加载表
            try
            {
                // Name is replaced before the tables are opened, so each table receives the stored
                // card name.
                this.Name = ProcessData.ReadString();

                //读 卡片类型
                CardType = ProcessData.ReadInt();
                //获取中间表的数量
                ProcessData.ReadInt();
                // 读取路由表列表
                int routeTableCount = ProcessData.ReadInt();
                for (int i = 0; i < routeTableCount; i++)
                {
                    BritezaCardTable dxSpreadTable = new BritezaCardTable();
                    dxSpreadTable.ProcessData = ProcessData;
                    dxSpreadTable.OpenCardTable(this.Name, iLeft, ioldTop, iTop);
                    if (dxSpreadTable.ultraGrid1 != null)
                    {
                        ultraGrid1 = dxSpreadTable.ultraGrid1;
                        ioldTop += dxSpreadTable.ultraGrid1.Height;
                        iTop += 1;
                        TemplateTableList.Add(dxSpreadTable);
                    }
                }
                int cnt = TemplateTableList.Count;
                // Grids are added to Controls from last to first, so that docked at the top they
                // lie one under another in their stored order.
                for (int i = cnt; i > 0; i--)
                {
                    ultraGrid1 = TemplateTableList[i - 1].ultraGrid1;
                    if (ultraGrid1 != null)
                    {
                        ultraGrid1.Dock = DockStyle.Top;
                        this.Controls.Add(ultraGrid1);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void ResetGridAttribute()
        {

        }

        #endregion 模型设计与模型显示
        /// <summary>
        /// Asks each loaded table to update its data order; the first failure stops the loop and
        /// returns 0.
        /// </summary>
        public int UpdateDataOrder()
        {
            try
            {
                foreach (BritezaCardTable table in TemplateTableList)
                {
                    table.UpdateDataOrder();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        /// <summary>
        /// This int-returning Refresh hides Control.Refresh rather than overriding it, so a call
        /// made through a Control reference runs the base repaint instead.
        /// </summary>
        public int Refresh()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.Refresh();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        private void BritezaCardTemplate_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        private void BritezaCardTemplate_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// Returns the first wrapper in CardTables whose data table is not TabType "0", or null
        /// when there is none. It reads DtTable of each wrapper in turn, so a wrapper without one
        /// raises an exception that is rethrown.
        /// </summary>
        public BritezaCardTable GetCardDetailTable()
        {
            try
            {

                foreach (BritezaCardTable dxSpreadTable in CardTables)
                {
                    if (dxSpreadTable.DtTable.TabType != "0")
                    {
                        return dxSpreadTable;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Runs up to findN passes over CardTables and returns 1 as soon as a table reports a hit.
        /// Each pass asks the tables in order, so with findN 2 and no hit every table is asked
        /// twice. A findN of 0 or less searches nothing and returns 0.
        /// </summary>
        public int FindNext(string strContent, string replaceContent, int isCase,
                             int isMatch, int isReplace, int isReplaceAll, int findN)
        {

            try
            {
                for (int i = 0; i < findN; i++)
                {
                    foreach (BritezaCardTable dxSpreadTable in CardTables)
                    {
                        if (dxSpreadTable.FindNext(strContent, replaceContent, isCase,
                            isMatch, isReplace, isReplaceAll) == 1)
                        {
                            return 1;
                        }
                    }
                }
                return 0;
            }
            catch
            {

            }
            // An exception during the search returns 0, as when nothing is found.
            return 0;
        }


        /// <summary>
        /// Disposes the grid of each table in TemplateTableList but leaves the wrappers in the
        /// list. A table without a grid throws, which stops the loop and returns 0.
        /// </summary>
        public int ReleaseTextEditor()
        {
            try
            {
                foreach (BritezaCardTable dxSpreadTable in TemplateTableList)
                {
                    dxSpreadTable.ultraGrid1.Dispose();
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Standard designer disposal: the components container is released only when called with
        /// disposing true, then the base class frees the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: sets the system window background color and an 850 by 500 default size,
        /// and attaches the empty DragDrop and DragOver handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "BritezaCardTemplate";
            this.Size = new System.Drawing.Size(850, 500);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.BritezaCardTemplate_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.BritezaCardTemplate_DragOver);
            this.ResumeLayout(false);
        }
    }
}
