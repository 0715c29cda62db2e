/*
 * Builds and edits one node of a tree of in-memory process-card tables described by XML
 * configuration. ReadDataTableConfigNode reads a DATATABLE element into layout fields and a
 * uniquely named DtTable, recurses into nested DATATABLE elements, and puts every kept child's
 * DataTable into the shared ProcessDataSet; for one assembly case it also builds a second,
 * self-related BOM table from the same element. SetBandTable must run after that, because it
 * numbers the descendants from 1 in a depth-first walk next to the entry 0 the reader adds for the
 * table itself; GetBandTable reads that numbering. The remaining methods add, insert, move,
 * import, find and delete rows of DtTable, which are keyed by OBJ_ID, roleA_id/roleB_id and, for
 * assembly rows, POBJ_ID, OperID and PartID. Rows of already stored objects that get deleted are
 * also queued in DeleteObjList. ProcessData, DataTableMap and ProcessDataSet are shared by every
 * table read from one tree and must be set before the reader runs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Interop.EAPLib;
using Microsoft.Office.Interop.Excel;

using DataModal;

namespace CardModal
{
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        /// <summary>
        /// Read from the OutputP configuration attribute through BritezaDataType.StringToInt; 0
        /// when the attribute is absent.
        /// </summary>
        public int OutputP = 0;//表是否输出
        /// <summary>
        /// Shared by every table in one tree: ReadDataTableConfigNode hands it to each child, takes
        /// the part, process and route-node settings from it, and stores the assembly body table
        /// and BOM table on it.
        /// </summary>
        public BritezaProcessData ProcessData = null;//工艺图表
        /// <summary>
        /// Shared name-to-table map for the whole tree. Each table registers itself under its
        /// final, de-duplicated TabName, including child tables that their parent later drops; when
        /// it is null, names are neither checked for clashes nor registered.
        /// </summary>
        public Dictionary<string, BritezaDataTable> DataTableMap = null;//工艺卡所有表
        /// <summary>
        /// Passed unchanged to each child table created in ReadDataTableConfigNode.
        /// </summary>
        public Interop.EAPLib.ICxDalDatabase PlmDatabase=null;//PLM数据库
        /// <summary>
        /// Backing field for ObjFactory; stays null until that property is first read.
        /// </summary>
        private Interop.EAPLib.ICxOtlObjectFactory _ObjFactory = null;//对象工厂
 
        /// <summary>
        /// Entry points of the native Calc.dll, bound by name with the default platform calling
        /// convention. The handle that Exp_Create returns is the one the other four take.
        /// </summary>
        [DllImport("Calc.dll")]
        public static extern IntPtr Exp_Create(); 
        /// <summary>
        /// Takes a handle from Exp_Create.
        /// </summary>
        [DllImport("Calc.dll")]
        public static extern void Exp_Release(IntPtr exp); 
        /// <summary>
        /// Takes a handle from Exp_Create.
        /// </summary>
        [DllImport("Calc.dll")]
        public static extern void Exp_Init(IntPtr exp);
        /// <summary>
        /// The two strings are marshalled as ANSI, null-terminated text, so characters outside the
        /// system code page cannot be passed through unchanged.
        /// </summary>
        [DllImport("Calc.dll")]
        public static extern void Exp_AddValueTable(IntPtr exp, byte flag, [MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string slave, double value);
        /// <summary>
        /// The expression is marshalled as ANSI text, like the names in Exp_AddValueTable; the
        /// result comes back as a double.
        /// </summary>
        [DllImport("Calc.dll")]
        public static extern double Exp_CalExp(IntPtr exp, [MarshalAs(UnmanagedType.LPStr)] string expression);
        #region [DataMetaAttr]
        /// <summary>
        /// 数据表的本节点数据元素列表
        /// </summary>
        public override BritezaDataMetaAttrs<BritezaDataMetaAttr> DataMetaAttrs
        {
            // Returns the DataAttrs list itself, so anything added through this base-class view is
            // added to DataAttrs.
            get
            {
                return this.DataAttrs;
            }
        }
        /// <summary>
        /// 数据表的子节点列表
        /// </summary>
        public override BritezaDataMetaTables<BritezaDataMetaTable> ChildMetaList
        {
            // Returns ChildList itself, the same list that ReadDataTableConfigNode fills and that
            // SetBandTable numbers.
            get
            {
                return this.ChildList;
            }
        }
        #endregion

        /// <summary>
        /// CreateObjectFactory
        /// </summary>
        public Interop.EAPLib.ICxOtlObjectFactory ObjFactory
        {
            // Creates the factory lazily, so the COM object is instantiated only when the property
            // is first used.
            get
            {
                // Every later read finds the field set and returns the same factory instance.
                if (null == this._ObjFactory)
                {
                    this._ObjFactory = new Interop.EAPLib.CxOtlObjectFactory();
                }
                return this._ObjFactory;
            }
        }
        /// <summary>
        /// 输出卡片表名称
        /// </summary>
        public string OutputTabName = "";
        /// <summary>
        /// 封面卡片模版名称
        /// </summary>
        public string CardTemplateName = "";
        /// <summary>
        /// 续页卡片模版名称
        /// </summary>
        public string CtnCardTmpName = "";
        /// <summary>
        /// 图表模式
        /// </summary>
        public string TypeID = "20";
        /// <summary>
        /// 工艺简图的模版
        /// </summary>
        public string FigureTemplate = "";
        /// <summary>
        /// Excel中工作表的名称
        /// </summary>
        public string ExcelSheetName = "";
        /// <summary>
        /// Excel中续页工作表的名称
        /// </summary>
        public string ExcelCtnSheetName = "";
        /// <summary>
        /// 定位行坐标
        /// </summary>
        public int RowNum = 26;
        /// <summary>
        /// 从第几行开始
        /// </summary>
        public int StartPos = 6;
        /// <summary>
        /// 行跨度
        /// </summary>
        public int RowStep = 1;
        /// <summary>
        /// 定位列坐标
        /// </summary>
        public int ColNum = 1;
        /// <summary>
        /// 定位行坐标
        /// </summary>
        public int CtnRowNum = -26;
        /// <summary>
        /// 从第几行开始
        /// </summary>
        public int CtnStartPos = -6;
        /// <summary>
        /// 行跨度
        /// </summary>
        public int CtnRowStep = -1;
        /// <summary>
        /// 定位列坐标
        /// </summary>
        public int CtnColNum = -1;
        /// <summary>
        /// 总页数
        /// </summary>
        public string TotalPage = "";
        /// <summary>
        /// 第几页
        /// </summary>
        public string NoPage = "";
        /// <summary>
        /// Copied verbatim from the UserPageName configuration attribute; empty when the attribute
        /// is absent.
        /// </summary>
        public string UserPageName = "";
        /// <summary>
        /// Copied verbatim from the HeadInCtn configuration attribute; empty when the attribute is
        /// absent.
        /// </summary>
        public string HeadInCtn = "";
        /// <summary>
        /// 封面表格底纹颜色
        /// </summary>
        public int ColorR = 192;
        /// <summary>
        /// 封面表格底纹颜色
        /// </summary>
        public int ColorG = 192;
        /// <summary>
        /// 封面表格底纹颜色
        /// </summary>
        public int ColorB = 192;
        /// <summary>
        /// 父结点类名
        /// </summary>
        public string ParentTabName = "";
        /// <summary>
        /// 属性列表
        /// </summary>
        public BritezaDataAttrs DataAttrs = new BritezaDataAttrs();
        /// <summary>
        /// 子节点
        /// </summary>
        public BritezaDataTables ChildList = new BritezaDataTables();
        /// <summary>
        /// 当前工艺规程删除对象列表
        /// </summary>
        public List<FcxDeleteObjAttr> DeleteObjList = new List<FcxDeleteObjAttr>();
        /// <summary>
        /// 对象Map对应的绑定数据表
        /// </summary>
        private Dictionary<int, BritezaDataTable> _BandTableMap = new Dictionary<int, BritezaDataTable>();
        /// <summary>
        /// 合成输出的属性列表
        /// </summary>
        private Dictionary<string, List<BritezaDataAttr>> _MergeOutputAttrList = new Dictionary<string, List<BritezaDataAttr>>();
        /// <summary>
        /// 合成输出的属性列表
        /// </summary>
        private Dictionary<string, List<BritezaDataAttr>> _MergeOutputAttrListP = new Dictionary<string, List<BritezaDataAttr>>();
        /// <summary>
        /// 合成输出的属性列表
        /// </summary>
        private Dictionary<string, List<BritezaDataAttr>> _MergeOutputExcelAttrList = new Dictionary<string, List<BritezaDataAttr>>();
        /// <summary>
        /// 合成输出的属性列表
        /// </summary>
        private Dictionary<string, List<BritezaDataAttr>> _MergeOutputExcelAttrListP = new Dictionary<string, List<BritezaDataAttr>>();
        /// <summary>
        /// 公式表达式计算式属性列表
        /// </summary>
        public List<BritezaDataAttr> CalAttrs = new List<BritezaDataAttr>();
        /// <summary>
        /// Starts as IntPtr.Zero. Its type matches the handle that Exp_Create returns and that
        /// Exp_Release, Exp_Init, Exp_AddValueTable and Exp_CalExp take.
        /// </summary>
        public IntPtr ExpObj = IntPtr.Zero;
        #region "构造函数"
        /// <summary>
        /// BritezaDataTable构造函数
        /// </summary>
        public BritezaDataTable()
            : base()
        {

        }
        /// <summary>
        /// BritezaDataTable构造函数
        /// </summary>
        /// <param name="tableName"></param>
        public BritezaDataTable(string tableName)
            : base(tableName)
        {

        }
        #endregion
        #region "保存配置文件设定的工艺数据表格式"
        /// <summary>
        /// 根据系统配置文件节点创建数据表的格式
        /// </summary>
        /// <param name="parentClassName"></param>
        /// <param name="parentNode"></param>
        /// <param name="assTable"></param>
        /// <returns></returns>
        public int ReadDataTableConfigNode(string parentClassName, XmlNode parentNode, string assTable)
        {
            // ProcessDataSet must be assigned before the call. Without it, the method returns 0
            // and leaves every field unchanged. Child tables receive it from their parent before
            // their own call.
            if (this.ProcessDataSet == null) return 0;
            // Receives the parse status written by each StringToInt call below.
            int success = 0;
            try
            {
                //读取DATATABLE节点上的属性
                XmlAttributeCollection attrs = parentNode.Attributes;
                string name = "";
                string value = "";
                int len = attrs.Count;
                // For a table under a TabType "-1" parent, this is the class name passed to that
                // parent, not the parent's own ClassName (see the child call further down).
                this.ParentClassName = parentClassName;
                for (int i = 0; i < len; i++)
                {
                    XmlAttribute attr = attrs[i];
                    name = attr.Name;
                    value = attr.Value;
                    // Attribute names are matched exactly and case-sensitively. An unknown
                    // attribute is skipped, and a missing one leaves the field default set in the
                    // declaration.
                    if (name == "TabName")
                    {
                        this.TabName = value;
                        // DbTabName keeps the raw configured name; TabName is given suffixes after
                        // the loop.
                        this.DbTabName = this.TabName;
                    }
                    else if (name == "TabDisplayName")
                    {
                        this.TabDisplayName = value;
                    }
                    else if (name == "TabType")
                    {
                        this.TabType = value;
                    }
                    else if (name == "ClassName")
                    {
                        this.ClassName = value;
                    }
                    else if (name == "RoleAClassName")
                    {
                        this.RoleAClassName = value;
                    }
                    else if (name == "RoleBClassName")
                    {
                        this.RoleBClassName = value;
                    }
                    else if (name == "LinkTabName")
                    {
                        this.LinkTabName = value;
                    }
                    else if (name == "LinkClassName")
                    {
                        this.LinkClassName = value;
                    }
                    else if (name == "OutputTabName")
                    {
                        this.OutputTabName = value;
                    }
                    else if (name == "CardTemplateName")
                    {
                        this.CardTemplateName = value;
                    }
                    else if (name == "CtnCardTmpName")
                    {
                        this.CtnCardTmpName = value;
                    }
                    else if (name == "TypeID")
                    {
                        // An empty TypeID attribute keeps the default "20" instead of clearing it.
                        if (value != string.Empty)
                        {
                            this.TypeID = value;
                        }
                    }
                    else if (name == "ExcelSheetName")
                    {
                        this.ExcelSheetName = value;
                        // The continuation sheet defaults to the main sheet. An ExcelCtnSheetName
                        // attribute replaces it whether it comes before or after ExcelSheetName,
                        // since the copy happens only while the continuation name is still empty.
                        if (this.ExcelCtnSheetName == string.Empty)
                        {
                            this.ExcelCtnSheetName = this.ExcelSheetName;
                        }
                    }
                    else if (name == "RowNum")
                    {
                        this.RowNum = BritezaDataType.StringToInt(value, ref success);
                        // The negative defaults of the Ctn* fields mean "not set". Example:
                        // RowNum="30" with no CtnRowNum gives CtnRowNum 30. CtnRowNum="40" placed
                        // before RowNum already makes the field non-negative, so it stays 40;
                        // placed after, it overwrites 30 with 40.
                        if (this.CtnRowNum < 0)
                        {
                            this.CtnRowNum = this.RowNum;
                        }
                    }
                    else if (name == "StartPos")
                    {
                        // Same rule as RowNum: CtnStartPos copies StartPos only while it still
                        // holds its negative default.
                        this.StartPos = BritezaDataType.StringToInt(value, ref success);
                        if (this.CtnStartPos < 0)
                        {
                            this.CtnStartPos = this.StartPos;
                        }
                    }
                    else if (name == "RowStep")
                    {
                        // Same rule: CtnRowStep copies RowStep only while still negative.
                        this.RowStep = BritezaDataType.StringToInt(value, ref success);
                        if (this.CtnRowStep < 0)
                        {
                            this.CtnRowStep = this.RowStep;
                        }
                    }
                    else if (name == "ColNum")
                    {
                        // Same rule: CtnColNum copies ColNum only while still negative.
                        this.ColNum = BritezaDataType.StringToInt(value, ref success);
                        if (this.CtnColNum < 0)
                        {
                            this.CtnColNum = this.ColNum;
                        }
                    }
                    else if (name == "ExcelCtnSheetName")
                    {
                        this.ExcelCtnSheetName = value;
                    }
                    else if (name == "CtnRowNum")
                    {
                        // An explicit continuation value always lands here. It is replaced by the
                        // main value only if it is negative and the main attribute comes later.
                        this.CtnRowNum = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "CtnStartPos")
                    {
                        this.CtnStartPos = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "CtnRowStep")
                    {
                        this.CtnRowStep = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "CtnColNum")
                    {
                        this.CtnColNum = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "TotalPage")
                    {
                        this.TotalPage = value;
                    }
                    else if (name == "NoPage")
                    {
                        this.NoPage = value;
                    }
                    else if (name == "UserPageName")
                    {
                        this.UserPageName = value;
                    }
                    else if (name == "HeadInCtn")
                    {
                        this.HeadInCtn = value;
                    }
                    else if (name == "OutputP")
                    {
                        // Like the other numeric attributes, the field is set to whatever
                        // StringToInt returns.
                        this.OutputP = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "ColorR")
                    {
                        // ColorR, ColorG and ColorB default to 192 each when absent.
                        this.ColorR = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "ColorG")
                    {
                        this.ColorG = BritezaDataType.StringToInt(value, ref success);
                    }
                    else if (name == "ColorB")
                    {
                        this.ColorB = BritezaDataType.StringToInt(value, ref success);
                    }
                }
                // Example: TabName "Oper" with LinkTabName "Link" becomes "Oper_Link". With
                // assTable "0" it becomes "Oper_Link0". An empty LinkTabName leaves a trailing
                // underscore, as in "Oper_".
                this.TabName = this.TabName + "_" + this.LinkTabName;
                if (assTable != string.Empty)
                {
                    this.TabName += assTable;
                }
                if (this.DataTableMap != null && this.DataTableMap.ContainsKey(this.TabName))
                {
                    // Appends "_"+ClassName until the name is free. Example: with "Oper_Link"
                    // taken and ClassName "Step", the name becomes "Oper_Link_Step", then
                    // "Oper_Link_Step_Step" if that too is taken. Each pass lengthens the name, so
                    // the loop ends.
                    while (this.DataTableMap.ContainsKey(this.TabName))
                    {
                        this.TabName = this.TabName + "_" + this.ClassName;
                    }
                }
                // The DataTable gets the same final name as the map key. The BOM relation below
                // finds its table in ProcessDataSet.Tables by this name.
                this.DtTable.TableName = this.TabName;
                if (this.DataTableMap != null && !this.DataTableMap.ContainsKey(this.TabName))
                {
                    // Registration happens here, inside the table's own call. A child that its
                    // parent then declines to keep is still present in DataTableMap.
                    this.DataTableMap.Add(this.TabName, this);
                }
                //遍历处理子节点
                foreach (XmlNode chidNode in parentNode.ChildNodes)
                {
                    // Comment, text and whitespace nodes are skipped; only element children are
                    // handled.
                    if (chidNode.NodeType == XmlNodeType.Element)
                    {
                        string sNodeName = chidNode.LocalName;
                        // An ATTRIBUTES element fills this table's own DataAttrs. A nested
                        // DATATABLE becomes a new child table.
                        if (sNodeName == "ATTRIBUTES")//属性定义节点ATTRIBUTES
                        {
                            this.DataAttrs.ReadAttributesConfigNode(chidNode);
                        }
                        else if (sNodeName == "DATATABLE")//数据表节点DATATABLE
                        {
                            // The child shares the map, data set, process data and PLM database
                            // with this table. It must get ProcessDataSet here, or its own call
                            // returns 0 at once.
                            BritezaDataTable childTable = new BritezaDataTable();
                            childTable.DataTableMap = this.DataTableMap;
                            childTable.ProcessDataSet = this.ProcessDataSet;
                            childTable.ProcessData = ProcessData;
                            childTable.PlmDatabase = this.PlmDatabase;
                            string tabType = "";
                            // Only under a TabType "0" table does each child receive the part and
                            // process attributes. These are marked AttrClass 1 and 2, and
                            // InsertObjectBefore later moves the values of every attribute with
                            // AttrClass above 0.
                            if (this.TabType == "0")
                            {
                                // The flags are written onto the attribute objects taken from
                                // ProcessData.PartAttrs before each object is added to the child.
                                foreach (BritezaDataAttr attr in ProcessData.PartAttrs)
                                {
                                    attr.ReadOnly = 1;
                                    attr.AttrClass = 1;
                                    childTable.DataAttrs.Add(attr);
                                }
                                foreach (BritezaDataAttr attr in ProcessData.ProcessAttrs)
                                {
                                    attr.AttrClass = 2;
                                    childTable.DataAttrs.Add(attr);
                                }
                                // In route-node mode, the child element's own ClassName and
                                // TabType attributes are read ahead of its full parse to decide
                                // whether it gets a RouteNodeName column.
                                if (ProcessData.RouteNodeProcessModel == 1)
                                {
                                    string className = "";
                                    XmlAttributeCollection childAttrs = chidNode.Attributes;
                                    name = "";
                                    value = "";
                                    len = childAttrs.Count;
                                    for (int i = 0; i < len; i++)
                                    {
                                        XmlAttribute attr = childAttrs[i];
                                        name = attr.Name;
                                        value = attr.Value;
                                        if (name == "ClassName")
                                        {
                                            className = value;
                                        }
                                        else if (name == "TabType")
                                        {
                                            tabType = value;
                                        }
                                    }
                                    // The class name is compared case-insensitively. Example:
                                    // ClassName "operation" matches RouteNodeInClass "Operation"
                                    // unless the child's TabType is "-1".
                                    if (tabType != "-1" && className != string.Empty && string.Compare(className, ProcessData.RouteNodeInClass, true) == 0)
                                    {
                                        BritezaDataAttr attr = new BritezaDataAttr();
                                        attr.AttrName = "RouteNodeName";
                                        attr.AttrDisplayName = ProcessData.RouteNodeName;
                                        attr.AttrType = "0";
                                        attr.ReadOnly = 1;
                                        // AttrClass 3 marks the route-node column; being above 0,
                                        // its value is also moved by InsertObjectBefore.
                                        attr.AttrClass = 3;
                                        childTable.DataAttrs.Add(attr);
                                    }
                                }
                            }
                            // A TabType "-1" table passes its own incoming parent class name on to
                            // its children. Any other table passes its own ClassName.
                            if (this.TabType == "-1")
                            {
                                childTable.ReadDataTableConfigNode(parentClassName, chidNode, "");
                            }
                            else
                            {
                                childTable.ReadDataTableConfigNode(this.ClassName, chidNode, "");
                            }
                            // A child is kept only if it is not itself a TabType "0" table and
                            // ended up with at least one attribute. A rejected child has still run
                            // its whole configuration read.
                            if (ProcessDataSet != null && childTable.DtTable != null && childTable.TabType != "0" && childTable.DataAttrs.Count > 0)
                            {
                                childTable.ParentTabName = this.TabName;
                                this.ChildList.Add(childTable);
                                // The child's TableName was made unique against DataTableMap
                                // during its own call, before it is added to the data set here.
                                ProcessDataSet.Tables.Add(childTable.DtTable);
                            }
                        }
                    }
                }
                //创建物理数据表
                base.CreateDataTable();
                //获得绑定表列表
                this._BandTableMap.Add(0, this);
                //获得那些属性需要公式计算
                this.GetCalAttrList();
                //获得合成输出的属性列表
                this.GetMergeOutputAttrList();
                // These calls come after CreateDataTable and after the entry 0 for this table is
                // put in the band map, so the table's columns already exist when they run.
                this.GetMergeOutputExcelAttrList();
                // The BOM branch runs only for the top-level read (assTable empty). The nested
                // read passes "0", so it cannot re-enter this branch and recurse without end.
                if (this.TabType == "5" && assTable == string.Empty && ProcessData.RegulationsType == "装配工艺")
                {
                    ProcessData.AssemblyBodyTable = this;
                    // The BOM table's DataTable is added to the data set before its configuration
                    // read, which later sets its name to the configured name plus "_" link name
                    // plus "0".
                    ProcessData.BomTable = new BritezaDataTable();
                    if (ProcessDataSet != null && ProcessData.BomTable.DtTable != null)
                    {
                        ProcessDataSet.Tables.Add(ProcessData.BomTable.DtTable);
                    }
                    ProcessData.BomTable.DataTableMap = this.DataTableMap;
                    ProcessData.BomTable.ProcessDataSet = this.ProcessDataSet;
                    ProcessData.BomTable.ProcessData = this.ProcessData;
                    // The BOM table re-reads the same element, so its nested DATATABLE children
                    // clash with the names the first pass registered and get the "_"+ClassName
                    // suffix.
                    ProcessData.BomTable.ReadDataTableConfigNode(ClassName, parentNode, "0");
                    string tableName = ProcessData.BomTable.TabName;
                    // Self-relation on the BOM table, parent OBJ_ID to child POBJ_ID, created
                    // without constraints. Rows can therefore hold a POBJ_ID with no matching
                    // OBJ_ID, for example 0 for top-level parts.
                    string relName = tableName + "_" + tableName;
                    ProcessDataSet.Relations.Add(relName,
                        ProcessDataSet.Tables[tableName].Columns["OBJ_ID"],
                        ProcessDataSet.Tables[tableName].Columns["POBJ_ID"], false);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                // Any failure is reported in a message box and gives 0. Tables registered or added
                // to the data set before the failure stay there.
                MessageBox.Show(exp.Message + "创建表出现异常！", BritezaProcessData.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
        }
        /// <summary>
        /// 设置表的序号
        /// </summary>
        /// <returns></returns>
        public int SetBandTable()
        {
            try
            {
                // Numbers descendants depth-first in pre-order, after the entry 0 that
                // ReadDataTableConfigNode added. Example: children A (with A1 and A2) and B give
                // A=1, A1=2, A2=3, B=4.
                int bandIndex = 0;
                foreach (BritezaDataTable childTable in this.ChildList)
                {
                    bandIndex++;
                    // Dictionary.Add throws on an existing key, so a second call on the same table
                    // fails on key 1; the exception is rethrown.
                    this._BandTableMap.Add(bandIndex, childTable);
                    if (childTable.ChildList.Count > 0)
                    {
                        this.SetChildBandTable(ref bandIndex, ref this._BandTableMap, ref childTable.ChildList);
                    }
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 设置子的序号
        /// </summary>
        /// <param name="bandIndex"></param>
        /// <param name="bandTableMap"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        private int SetChildBandTable(ref int bandIndex, ref Dictionary<int, BritezaDataTable> bandTableMap, ref BritezaDataTables child)
        {
            // bandIndex is shared by reference, so numbering carries on across levels rather than
            // restarting at each child list.
            try
            {
                foreach (BritezaDataTable childTable in child)
                {
                    bandIndex++;
                    bandTableMap.Add(bandIndex, childTable);
                    if (childTable.ChildList.Count > 0)
                    {
                        this.SetChildBandTable(ref bandIndex, ref bandTableMap, ref childTable.ChildList);
                    }
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 获取绑定数据表
        /// </summary>
        /// <param name="bandIndex"></param>
        /// <returns></returns>
        public BritezaDataTable GetBandTable(int bandIndex)
        {
            try
            {
                // Gives null for any number that was not assigned, including every number above 0
                // before SetBandTable has run.
                if (this._BandTableMap.ContainsKey(bandIndex))
                {
                    return this._BandTableMap[bandIndex];
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region "在工艺数据中新增数据对象"
        /// <summary>
        /// 新建工艺
        /// </summary>
        /// <param name="parentID"></param>
        /// <param name="procName"></param>
        /// <param name="reguName"></param>
        /// <param name="reguType"></param>
        /// <param name="outputReguName"></param>
        /// <param name="coverTemplate"></param>
        /// <param name="figureTemplate"></param>
        public int NewProcess(int parentID, string procName, string reguName, string reguType,
            string outputReguName, string coverTemplate, string figureTemplate)
        {
            // Only a TabType "0" table creates processes; any other table gives 0 without creating
            // a row.
            if (this.TabType != "0") return 0;
            int newObjID = ProcessData.NewOBJID();
            try
            {
                DataRow dr = this.DtTable.NewRow();
                // Columns 1 to 3 are addressed by position, so this depends on the column order
                // that CreateDataTable builds. The named columns must also exist, or the catch
                // turns the failure into 0.
                dr[1] = newObjID;
                dr[2] = parentID;
                dr[3] = newObjID;
                dr["ParentObjID"] = parentID;
                dr["procName"] = procName;
                dr["reguName"] = reguName;
                dr["reguType"] = reguType;
                dr["outputReguName"] = outputReguName;
                dr["coverTemplate"] = coverTemplate;
                dr["figureTemplate"] = figureTemplate;
                this.DtTable.Rows.Add(dr);
                return newObjID;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 新建数据对象
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public int NewObject(int parentID)
        {
            // The new row's own ID goes into OBJ_ID, roleB_id and EditObjID, and the parent ID
            // into roleA_id and ParentObjID. Any failure, such as a missing column, gives 0.
            int newObjID = ProcessData.NewOBJID();
            try
            {
                DataRow dr = this.DtTable.NewRow();
                dr["OBJ_ID"] = newObjID;
                dr["roleA_id"] = parentID;
                dr["roleB_id"] = newObjID;
                dr["ParentObjID"] = parentID;
                dr["EditObjID"] = newObjID;
                this.DtTable.Rows.Add(dr);
                return newObjID;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 新建数据对象
        /// </summary>
        /// <param name="parentID"></param>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        /// <returns></returns>
        public int NewObjectAndAttr(int parentID, string attrName, string attrValue)
        {
            // Same row layout as NewObject, plus one column, named by attrName, that gets
            // attrValue. The value is converted to that column's type, and a failed conversion
            // gives 0.
            int newObjID = ProcessData.NewOBJID();
            try
            {
                DataRow dr = this.DtTable.NewRow();
                dr["OBJ_ID"] = newObjID;
                dr["roleA_id"] = parentID;
                dr["roleB_id"] = newObjID;
                dr["ParentObjID"] = parentID;
                dr["EditObjID"] = newObjID;
                dr[attrName] = attrValue;
                this.DtTable.Rows.Add(dr);
                return newObjID;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 插入对象
        /// </summary>
        /// <param name="curObjID"></param>
        /// <param name="partID"></param>
        /// <param name="processLinkID"></param>
        /// <param name="routeNodeID"></param>
        /// <param name="parentObjID"></param>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int InsertObjectBefore(string curObjID, int partID, int processLinkID, int routeNodeID, int parentObjID, int roleA_id)
        {
            // Two IDs are taken: newObjID serves as roleB_id and EditObjID and is the value returned,
            // while objID becomes OBJ_ID. Callers that look the row up later by OBJ_ID must not
            // use the returned value for that.
            int newObjID = ProcessData.NewOBJID();
            int objID = ProcessData.NewOBJID();
            try
            {
                int rowNum = 0;
                // curObjID is pasted into a DataTable.Select expression, so it must be a numeric
                // literal. An empty string makes the expression invalid, and the resulting
                // exception is rethrown.
                string rfilter = "roleB_id=" + curObjID;
                DataRow[] dr = this.DtTable.Select(rfilter);
                if (dr.Length != 0)
                {
                    // Only the first row with this roleB_id is used. If none exists, 0 is
                    // returned; both IDs have already been requested from ProcessData by then.
                    rowNum = this.DtTable.Rows.IndexOf(dr[0]);
                }
                else
                {
                    return 0;
                }
                DataRow newRow = this.DtTable.NewRow();
                newRow["PartID"] = partID;
                newRow["ProcessLinkID"] = processLinkID;
                newRow["RouteNodeID"] = routeNodeID;
                newRow["OBJ_ID"] = objID;
                newRow["roleA_id"] = roleA_id;
                newRow["roleB_id"] = newObjID;
                newRow["ParentObjID"] = parentObjID;
                newRow["EditObjID"] = newObjID;
                // InsertAt puts the new row at the found row's index, so the found row moves one
                // place down.
                this.DtTable.Rows.InsertAt(newRow, rowNum);
                DataRow aRow = dr[0];
                foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                {
                    // Values of the part, process and route-node columns (AttrClass above 0) move
                    // to the new row and are cleared on the old one. These shared values thus stay
                    // on the first of the two rows.
                    if (dataAttr.AttrClass > 0)
                    {
                        newRow[dataAttr.AttrDisplayName] = aRow[dataAttr.AttrDisplayName];
                        aRow[dataAttr.AttrDisplayName] = "";
                    }
                }
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 添加对象
        /// </summary>
        /// <param name="partID"></param>
        /// <param name="processLinkID"></param>
        /// <param name="routeNodeID"></param>
        /// <param name="parentObjID"></param>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int AddObjectAfter(int partID, int processLinkID, int routeNodeID, int parentObjID, int roleA_id)
        {
            // Appends the row at the end. Like the insert methods, it returns newObjID (roleB_id), not
            // OBJ_ID.
            int newObjID = ProcessData.NewOBJID();
            int objID = ProcessData.NewOBJID();
            try
            {
                // The new row's link columns take the arguments directly; no existing row is
                // looked up, so this cannot return 0.
                DataRow newRow = this.DtTable.NewRow();
                newRow["PartID"] = partID;
                newRow["ProcessLinkID"] = processLinkID;
                newRow["RouteNodeID"] = routeNodeID;
                newRow["OBJ_ID"] = objID;
                newRow["roleA_id"] = roleA_id;
                newRow["roleB_id"] = newObjID;
                newRow["ParentObjID"] = parentObjID;
                newRow["EditObjID"] = newObjID;
                this.DtTable.Rows.Add(newRow);
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 插入对象
        /// </summary>
        /// <param name="curObjID"></param>
        /// <param name="partID"></param>
        /// <param name="processLinkID"></param>
        /// <param name="routeNodeID"></param>
        /// <param name="parentObjID"></param>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int InsertObjectAfter(string curObjID, int partID, int processLinkID, int routeNodeID, int parentObjID, int roleA_id)
        {
            int newObjID = ProcessData.NewOBJID();
            // Two IDs as in InsertObjectBefore: objID goes into OBJ_ID, and newObjID into roleB_id
            // and EditObjID and is what the method returns.
            int objID = ProcessData.NewOBJID();
            try
            {
                int rowNum = 0;
                string rfilter = "roleB_id=" + curObjID;
                DataRow[] dr = this.DtTable.Select(rfilter);
                if (dr.Length != 0)
                {
                    rowNum = this.DtTable.Rows.IndexOf(dr[0]);
                }
                else
                {
                    return 0;
                }
                // Inserting at the index just after the found row. If that row was last, the index
                // equals the row count and the new row is appended.
                rowNum++;
                DataRow newRow = this.DtTable.NewRow();
                newRow["PartID"] = partID;
                newRow["ProcessLinkID"] = processLinkID;
                newRow["RouteNodeID"] = routeNodeID;
                newRow["OBJ_ID"] = objID;
                newRow["roleA_id"] = roleA_id;
                newRow["roleB_id"] = newObjID;
                newRow["ParentObjID"] = parentObjID;
                newRow["EditObjID"] = newObjID;
                // Unlike InsertObjectBefore, no attribute values are moved between the rows.
                this.DtTable.Rows.InsertAt(newRow, rowNum);
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 移动记录
        /// </summary>
        /// <param name="targetObjID"></param>
        /// <param name="parentID"></param>
        /// <param name="originObjID"></param>
        /// <returns></returns>
        public int MoveObject(string targetObjID, int parentID, string originObjID)
        {
            try
            {
                // GetDataRow is given originObjID. The row is copied, the target is looked up, and
                // only then is the original removed; a missing target leaves the table as it was.
                DataRow aRow = this.GetDataRow(originObjID);
                if (aRow == null) return 0;
                DataRow newRow = this.DtTable.NewRow();
                // The copy is a new DataRow. Because the original leaves the collection through
                // Rows.Remove rather than being marked deleted, the data set then sees only an
                // added row.
                newRow.ItemArray = aRow.ItemArray;
                // Column 2 is set by position, the column NewObject fills through
                // ParentObjID-style parent IDs. This depends on CreateDataTable's column order.
                newRow[2] = parentID;
                // Example: origin at index 2 and target at 5 give rowNum 4 after the origin is
                // removed, so the row lands just before the target. With the origin at 5 and the
                // target at 2, rowNum stays 2. A target equal to the origin puts the row back
                // where it was.
                int rowNum = 0;
                if (targetObjID != string.Empty)
                {
                    // The target is found by OBJ_ID, while the insert methods find their anchor by
                    // roleB_id.
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] dr = this.DtTable.Select(filter);
                    if (dr.Length != 0)
                    {
                        rowNum = this.DtTable.Rows.IndexOf(dr[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                // The index is taken in the table without the original row.
                if (this.DtTable.Rows.IndexOf(aRow) < rowNum) rowNum--;
                this.DtTable.Rows.Remove(aRow);
                if (targetObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(newRow, rowNum);
                }
                else
                {
                    // An empty targetObjID moves the row to the end of the table.
                    this.DtTable.Rows.Add(newRow);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 移动树结点
        /// </summary>
        /// <param name="targetObjID"></param>
        /// <param name="parentID"></param>
        /// <param name="originObjID"></param>
        /// <returns></returns>
        public int MoveTreeObject(string targetObjID, int parentID, string originObjID)
        {
            try
            {
                // Same steps as MoveObject, but the parent is set through POBJ_ID, which is the
                // column the BOM self-relation uses. A missing target likewise keeps the row.
                DataRow aRow = this.GetDataRow(originObjID);
                if (aRow == null) return 0;
                DataRow newRow = this.DtTable.NewRow();
                newRow.ItemArray = aRow.ItemArray;
                // POBJ_ID is the child column of the BOM self-relation, so changing it changes
                // which parent row the moved row hangs under.
                newRow["POBJ_ID"] = parentID;
                int rowNum = 0;
                if (targetObjID != string.Empty)
                {
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] dr = this.DtTable.Select(filter);
                    if (dr.Length != 0)
                    {
                        rowNum = this.DtTable.Rows.IndexOf(dr[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                // Same index correction as MoveObject, so the row ends up directly before the
                // target.
                if (this.DtTable.Rows.IndexOf(aRow) < rowNum) rowNum--;
                this.DtTable.Rows.Remove(aRow);
                if (targetObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(newRow, rowNum);
                }
                else
                {
                    this.DtTable.Rows.Add(newRow);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 拷贝记录
        /// </summary>
        /// <param name="targetObjID"></param>
        /// <param name="parentID"></param>
        /// <param name="assData"></param>
        /// <returns></returns>
        public int ImportObject(string targetObjID, int parentID, ref DataRow assData)
        {
            try
            {
                // A null source row gives 0.
                if (assData == null) return 0;
                DataRow newRow = this.DtTable.NewRow();
                // Values are copied by position, so the source row must have this table's column
                // layout. OBJ_ID and the other ID columns keep the source's values; only roleA_id
                // is replaced.
                newRow.ItemArray = assData.ItemArray;
                newRow["roleA_id"] = parentID;
                int rowNum = 0;
                if (targetObjID != string.Empty)
                {
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] dr = this.DtTable.Select(filter);
                    if (dr.Length != 0)
                    {
                        rowNum = this.DtTable.Rows.IndexOf(dr[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                // With a target, the row goes just before the first row with that OBJ_ID; with an
                // empty target, it is appended. A target that is not found gives 0 before anything
                // is added.
                if (targetObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(newRow, rowNum);
                }
                else
                {
                    this.DtTable.Rows.Add(newRow);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="curObjID"></param>
        /// <returns></returns>
        public int DeleteObject(string curObjID, string strParentObjState)
        {
            try
            {
                // Only the first row with this OBJ_ID is removed, and rows in child tables are not
                // touched. Finding no row still gives 1.
                string filter1 = "OBJ_ID=" + curObjID;
                DataRow[] dr = this.DtTable.Select(filter1);
                if (dr.Length != 0)
                {
                    DataRow aRow = dr[0];
                    string editID = aRow["EditObjID"].ToString();
                    string strObjState = "1";
                    // A null ObjState is taken as "1".
                    object ostate = aRow["ObjState"];
                    if (ostate != System.DBNull.Value)
                    {
                        strObjState = ostate.ToString();
                    }
                    // The removal is queued in DeleteObjList only if EditObjID contains no minus
                    // sign and the parent state is "1". Example: EditObjID "-7" is dropped from
                    // the table without being recorded.
                    if (editID.IndexOf("-") < 0 && strParentObjState == "1")//非新增的对象
                    {
                        FcxDeleteObjAttr delObj = new FcxDeleteObjAttr();
                        delObj.ObjID = editID;
                        delObj.LinkObjID = curObjID;
                        delObj.ObjState = strObjState;
                        this.DeleteObjList.Add(delObj);
                    }
                    this.DtTable.Rows.Remove(aRow);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 删除该数据链上的所有关联数据
        /// </summary>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int DeleteAllLinkObject(string roleA_id, string strParentObjState)
        {
            try
            {
                // Passes the same roleA_id and parent state to each direct child table; deeper
                // levels are reached through DeleteLinkObject's own recursion.
                foreach (BritezaDataTable childTable in this.ChildList)
                {
                    childTable.DeleteLinkObject(roleA_id, strParentObjState);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 删除关联数据
        /// </summary>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int DeleteLinkObject(string roleA_id, string strParentObjState)
        {
            try
            {
                // Every row linked to the given roleA_id is selected. The array is a snapshot, so
                // removing rows while looping over it does not skip any.
                string filter = "roleA_id=" + roleA_id;
                DataRow[] dr = this.DtTable.Select(filter);
                for (int i = dr.Length - 1; i >= 0; i--)
                {
                    DataRow aRow = dr[i];
                    // roleB_id is this row's own object ID: it is the key passed to this table's
                    // children and the ObjID recorded on deletion.
                    string editID = aRow["roleB_id"].ToString();
                    string strObjState = "1";
                    object ostate = aRow["ObjState"];
                    if (ostate != System.DBNull.Value)
                    {
                        strObjState = ostate.ToString();
                    }
                    // Descendants are deleted first, using this row's own state as their parent
                    // state. Rows under a row whose state is not "1" are removed without being
                    // queued.
                    this.DeleteAllLinkObject(editID, strObjState);
                    // Example: a row with roleA_id 10, roleB_id 25, OBJ_ID 31 and null ObjState
                    // first clears children keyed by 25. If the parent state is "1", it then
                    // queues ObjID "25", LinkObjID "31", ObjState "1". A roleB_id of "-4" is never
                    // queued.
                    if (editID.IndexOf("-") < 0 && strParentObjState == "1")//非新增的对象
                    {
                        string linkObjID = "0";
                        // A null OBJ_ID is recorded as "0".
                        object oid = aRow["OBJ_ID"];
                        if (oid != System.DBNull.Value)
                        {
                            linkObjID = oid.ToString();
                        }
                        FcxDeleteObjAttr delObj = new FcxDeleteObjAttr();
                        delObj.ObjID = editID;
                        delObj.LinkObjID = linkObjID;
                        delObj.ObjState = strObjState;
                        this.DeleteObjList.Add(delObj);
                    }
                    // Each table records its removals in its own DeleteObjList, not in the table
                    // that started the cascade.
                    this.DtTable.Rows.Remove(aRow);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        #endregion
        #region "有关装配数据的处理"
        /// <summary>
        /// 判断本节点可否直接装配
        /// </summary>
        /// <param name="pobjID"></param>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public int CanAssembly(string pobjID, string roleA_id)
        {
            try
            {
                // Only rows with a ModalID above 0 count, and only the first of them is compared.
                // Example: if that row holds ModalID 12, pobjID "12" gives 1 and "15" gives 0.
                // Having no such row gives 1.
                DataRow[] dr = this.DtTable.Select("roleA_id=" + roleA_id + " and ModalID>0");
                if (dr.Length != 0 && dr[0]["ModalID"].ToString() != pobjID)
                {
                    return 0;
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 判断是已经装配
        /// </summary>
        /// <param name="partID"></param>
        /// <returns></returns>
        public bool AlreadyAssembly(string partID)
        {
            try
            {
                // Any row with this PartID counts; partID is pasted into the filter and must be a
                // numeric literal.
                DataRow[] dr = this.DtTable.Select("PartID=" + partID);
                if (dr.Length != 0)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 新建数据对象(装配)
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public int NewAssemblyBodyObject(int parentID, int pobjID, int assType, string partName, string partCode)
        {
            int newObjID = ProcessData.NewOBJID();
            try
            {
                DataRow dr = this.DtTable.NewRow();
                // Columns 1 and 2 are set by position. POBJ_ID and ModalID both start as pobjID,
                // the value CanAssembly later compares.
                dr[1] = newObjID;
                dr[2] = parentID;
                dr["POBJ_ID"] = pobjID;
                dr["ModalID"] = pobjID;
                dr["AssemblyType"] = assType;
                // PartName and PartCode are looked up by field name, but the value is written to
                // the column named by the attribute's display name; when the table lacks the
                // attribute, that value is dropped.
                BritezaDataAttr attr = this.DataAttrs.GetDataAttrByFieldName("PartName");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partName;
                }
                attr = this.DataAttrs.GetDataAttrByFieldName("PartCode");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partCode;
                }
                this.DtTable.Rows.Add(dr);
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 新建数据对象(装配)
        /// </summary>
        /// <param name="operID"></param>
        /// <returns></returns>
        public int NewAssemblyOperationObject(int operID, int pobjID, int assType, string partName, string partCode)
        {
            int newObjID = ProcessData.NewOBJID();
            try
            {
                DataRow dr = this.DtTable.NewRow();
                dr[1] = newObjID;
                // Unlike NewAssemblyBodyObject, column 2 gets pobjID, and the operation ID goes
                // into the OperID column.
                dr[2] = pobjID;
                dr["POBJ_ID"] = pobjID;
                dr["ModalID"] = pobjID;
                dr["AssemblyType"] = assType;
                dr["OperID"] = operID;
                BritezaDataAttr attr = this.DataAttrs.GetDataAttrByFieldName("PartName");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partName;
                }
                attr = this.DataAttrs.GetDataAttrByFieldName("PartCode");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partCode;
                }
                this.DtTable.Rows.Add(dr);
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 获得工序节点
        /// </summary>
        /// <param name="operID"></param>
        /// <returns></returns>
        public int GetOperationNodeObject(string operID, ref int pobjID, ref int partID, ref int parentPartID)
        {
            int objID = 0;
            try
            {
                // Only the first row with this OperID is read. When none exists, 0 is returned and
                // the three ref values keep what the caller passed.
                DataRow[] drs = this.DtTable.Select("OperID=" + operID);
                if (drs.Length != 0)
                {
                    DataRow dr = drs[0];
                    // int.Parse gets the column text, and a null value reads as an empty string,
                    // so a null in any of the four columns throws a FormatException, which is
                    // rethrown.
                    objID = int.Parse(dr["OBJ_ID"].ToString());
                    pobjID = int.Parse(dr["POBJ_ID"].ToString());
                    partID = int.Parse(dr["PartID"].ToString());
                    parentPartID = int.Parse(dr["ParentPartID"].ToString());
                }
                return objID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 获得装配工序节点
        /// </summary>
        /// <param name="operID"></param>
        /// <returns></returns>
        public int GetAssemblyOperationObject(string operID, string pobjID)
        {
            int objID = 0;
            try
            {
                // Both the parent and the operation must match. A missing row gives 0, and a null
                // OBJ_ID throws as in GetOperationNodeObject.
                DataRow[] drs = this.DtTable.Select("POBJ_ID=" + pobjID + " and OperID=" + operID);
                if (drs.Length != 0)
                {
                    objID = int.Parse(drs[0]["OBJ_ID"].ToString());
                }
                return objID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 获得装配零件节点
        /// </summary>
        /// <param name="partID"></param>
        /// <returns></returns>
        public DataRow GetPartObject(string partID, ref int parentPartID)
        {
            // parentPartID is reset first, so a missing part leaves it at 0 with a null result.
            parentPartID = 0;
            try
            {
                DataRow[] drs = this.DtTable.Select("PartID=" + partID);
                if (drs.Length != 0)
                {
                    DataRow dr = drs[0];
                    // A null ParentPartID makes int.Parse throw, so finding the row is not enough
                    // for a result.
                    parentPartID = int.Parse(dr["ParentPartID"].ToString());
                    return dr;
                }
                return null;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 获得零件的装配父结点
        /// </summary>
        /// <param name="objID"></param>
        /// <returns></returns>
        public string GetPObject(string objID)
        {
            try
            {
                // Gives "0" when no row has this OBJ_ID, but an empty string when the row exists
                // with a null POBJ_ID.
                DataRow[] drs = this.DtTable.Select("OBJ_ID=" + objID);
                if (drs.Length != 0)
                {
                    return drs[0]["POBJ_ID"].ToString();
                }
                return "0";
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 新建数据对象(装配)
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public int InsertAssemblyBodyObject(string curObjID, int parentID, int pobjID, int partID,
            int parentPartID, int operID, int assType, string partName, string partCode)
        {
            int newObjID = ProcessData.NewOBJID();
            try
            {
                int rowNum = 0;
                // An empty curObjID appends the row. Otherwise the row goes just before the first
                // row with that OBJ_ID, and 0 is returned if there is none.
                if (curObjID != string.Empty)
                {
                    string rfilter = "OBJ_ID=" + curObjID;
                    DataRow[] dr1 = this.DtTable.Select(rfilter);
                    if (dr1.Length != 0)
                    {
                        rowNum = this.DtTable.Rows.IndexOf(dr1[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                DataRow dr = this.DtTable.NewRow();
                dr[1] = newObjID;
                dr[2] = parentID;
                dr["POBJ_ID"] = pobjID;
                // OldPObjID and OldParentPartID start with the same values as POBJ_ID and
                // ParentPartID.
                dr["OldPObjID"] = pobjID;
                dr["PartID"] = partID;
                dr["ParentPartID"] = parentPartID;
                dr["OldParentPartID"] = parentPartID;
                dr["OperID"] = operID;
                dr["AssemblyType"] = assType;
                BritezaDataAttr attr = this.DataAttrs.GetDataAttrByFieldName("PartName");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partName;
                }
                attr = this.DataAttrs.GetDataAttrByFieldName("PartCode");
                if (attr != null)
                {
                    dr[attr.AttrDisplayName] = partCode;
                }
                if (curObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(dr, rowNum);
                }
                else
                {
                    this.DtTable.Rows.Add(dr);
                }
                return newObjID;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="curObjID"></param>
        /// <returns></returns>
        public int DeleteAssemblyOperObject(string curObjID)
        {
            try
            {
                // Every row of the operation is handled, last to first, from a snapshot array.
                string filter = "OperID=" + curObjID;
                DataRow[] drs = this.DtTable.Select(filter);
                for (int i = drs.Length - 1; i >= 0; i--)
                {
                    DataRow dr = drs[i];
                    string objID = dr["OBJ_ID"].ToString();
                    string assType = dr["AssemblyType"].ToString();
                    // PartID must hold an integer or int.Parse throws. That stops the loop with
                    // the rows already handled removed.
                    int partID = int.Parse(dr["PartID"].ToString());
                    // UpdateAssemblyOperObjectChild is called with the row's OBJ_ID while the row
                    // is still in the table.
                    this.UpdateAssemblyOperObjectChild(objID);
                    // For AssemblyType "5", the row in the assembly body table whose OBJ_ID equals
                    // this row's roleA_id is deleted too, with parent state "1". It is therefore
                    // queued there unless its EditObjID holds a minus sign.
                    if (assType == "5")
                    {
                        string roleA_ID = dr["roleA_id"].ToString();
                        if (this.ProcessData.AssemblyBodyTable != null)
                        {
                            this.ProcessData.AssemblyBodyTable.DeleteObject(roleA_ID, "1");
                        }
                    }
                    this.DtTable.Rows.Remove(dr);
                }
                return 1;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }
        #endregion
    }
}
