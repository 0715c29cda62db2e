using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace CardModal
{
    /// <summary>
    /// 工艺数据:工艺卡所有表、当前工艺的状态、设置及顺序读写的数据流
    /// </summary>
    /// <!--eng>
    ///  Process Data: all tables of the process card, the state of the current process, the settings and the sequential data stream
    /// </eng-->
    public class BritezaProcessData
    {
        #region "静态成员"
        /// <summary>
        /// 消息框标题
        /// </summary>
        public static string MessageTitle = "工艺卡片";
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static string CurrentUser = "";
        /// <summary>
        /// 数据库类型 0-布尔真值存为1,其它存为-1
        /// </summary>
        public static int DataBaseType = 0;
        /// <summary>
        /// 当前时间(yyyy-MM-dd HH:mm:ss)
        /// </summary>
        public static string CurrentDateTime
        {
            // Local time in 24-hour form with zero padding, e.g. "2024-03-05 14:07:09", so the
            // strings sort in time order.
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        #endregion

        #region "设置"
        public int AllowAddNew = 1;
        public int BatchProcessModel = 0;
        public int RouteNodeProcessModel = 0;
        public string RouteNodeInClass = "";
        public string RouteNodeName = "路线点";
        public int GridRowHeight = 25;
        public string ControlHandle = "";
        public string BomTableName = "";
        public string BomClassName = "";
        public string FigureTemplate = "";
        public string FigureExcelSheetName = "";
        public string FigureTotalPage = "";
        public string FigureNoPage = "";
        /// <summary>
        /// 零件属性
        /// </summary>
        public BritezaDataAttrs PartAttrs = new BritezaDataAttrs();
        /// <summary>
        /// 工艺属性
        /// </summary>
        public BritezaDataAttrs ProcessAttrs = new BritezaDataAttrs();
        #endregion

        #region "状态"
        public DataSet ProcessDataSet = new DataSet();
        /// <summary>
        /// 工艺卡所有表(表名称,表)
        /// </summary>
        public Dictionary<string, BritezaDataTable> DataTableMap = new Dictionary<string, BritezaDataTable>();
        public BritezaDataTable ProcessTable = null;
        public BritezaDataTable AssemblyBodyTable = null;
        public BritezaDataTable BomTable = null;
        public string RegulationsName = "";
        public string RegulationsType = "";
        public int ProcessObjID = 0;
        public int ParentObjID = 0;
        public int ProcessLinkObjID = 0;
        public int ProcessObjState = 1;
        public int ProcessVersion = 0;
        public Dictionary<string, int> ProcessVersionMap = new Dictionary<string, int>();
        public string ProcessGUID = "";
        public string ProcessName = "";
        public string ProcessType = "";
        public string EditProcessIDList = "";
        public string NewProcessIDList = "";
        public int IsUpdate = 0;
        public bool EnableAutoSave = true;
        public int RootNodeID = 0;
        public string RelateModalName = "";
        /// <summary>
        /// PLM数据库
        /// </summary>
        public Interop.EAPLib.ICxDalDatabase PlmDatabase = null;
        /// <summary>
        /// 顺序写入的数据流
        /// </summary>
        public BinaryWriter Writer = null;
        /// <summary>
        /// 顺序读取的数据流
        /// </summary>
        public BinaryReader Reader = null;
        private int _NewObjID = 0;
        #endregion

        /// <summary>
        /// 读取工艺卡片配置:设置(SETTINGS),零件属性(PARTATTRS),工艺属性(PROCESSATTRS),再由数据表节点(DATATABLE)创建工艺表
        /// </summary>
        /// <!--eng>
        /// Reads the card configuration: the settings, the part and process attributes, then builds the
        /// process table from the DATATABLE node
        /// </eng-->
        /// <param name="rootNode">配置文件根节点</param>
        public int ReadConfigNode(XmlNode rootNode)
        {
            XmlElement settings = rootNode["SETTINGS"];
            if (settings != null)
            {
                int success = 0;
                // GetAttribute returns an empty string for a missing attribute, so a missing
                // attribute replaces the field's default, e.g. RouteNodeName becomes "" rather
                // than "路线点".
                this.RegulationsName = settings.GetAttribute("RegulationsName");
                this.RegulationsType = settings.GetAttribute("RegulationsType");
                this.BomTableName = settings.GetAttribute("BomTableName");
                this.BomClassName = settings.GetAttribute("BomClassName");
                this.AllowAddNew = BritezaDataType.StringToInt(settings.GetAttribute("AllowAddNew"), ref success);
                this.BatchProcessModel = BritezaDataType.StringToInt(settings.GetAttribute("BatchProcessModel"), ref success);
                this.GridRowHeight = BritezaDataType.StringToInt(settings.GetAttribute("GridRowHeight"), ref success);
                this.RouteNodeProcessModel = BritezaDataType.StringToInt(settings.GetAttribute("RouteNodeProcessModel"), ref success);
                this.RouteNodeInClass = settings.GetAttribute("RouteNodeInClass");
                this.RouteNodeName = settings.GetAttribute("RouteNodeName");
            }
            if (rootNode["PARTATTRS"] != null)
            {
                this.PartAttrs.ReadAttributesConfigNode(rootNode["PARTATTRS"]);
            }
            if (rootNode["PROCESSATTRS"] != null)
            {
                this.ProcessAttrs.ReadAttributesConfigNode(rootNode["PROCESSATTRS"]);
            }
            // A new table is created on every call; it shares this object's map and DataSet rather
            // than copies of them.
            this.ProcessTable = new BritezaDataTable();
            this.ProcessTable.DataTableMap = this.DataTableMap;
            this.ProcessTable.ProcessDataSet = this.ProcessDataSet;
            this.ProcessTable.ProcessData = this;
            // Copies the reference as it is now, so PlmDatabase must be set before this call; a
            // later assignment is not seen by ProcessTable.
            this.ProcessTable.PlmDatabase = this.PlmDatabase;
            // The table joins the DataSet before its configuration is read, because
            // CreateRelations makes no relation for a table that is not in ProcessDataSet.
            this.ProcessDataSet.Tables.Add(this.ProcessTable.DtTable);
            return this.ProcessTable.ReadDataTableConfigNode(this.BomClassName, rootNode["DATATABLE"], "");
        }
        /// <summary>
        /// 按表名称取表;没有该名称时按类名称(不区分大小写)取第一个表,
        /// 因为表名称(TabName_LinkTabName)含"_",卡片文本框名称"表_属性"中的表只能是类名称;都没有时返回null
        /// </summary>
        /// <!--eng>
        /// Gets a table by its name; failing that, the first table of that class name (case-insensitive),
        /// because a table name (TabName_LinkTabName) holds "_", so the table part of a text box name
        /// "Table_Attr" can only be a class name; null when neither matches
        /// </eng-->
        public BritezaDataTable GetDataTable(string tableName)
        {
            BritezaDataTable dataTable = null;
            // Dictionary.TryGetValue throws on a null key, so null is answered here.
            if (tableName == null) return null;
            if (this.DataTableMap.TryGetValue(tableName, out dataTable))
            {
                return dataTable;
            }
            // The name lookup above is case-sensitive, and this fallback ignores case. Tables with
            // no class name never match, so an empty name cannot hit them.
            foreach (BritezaDataTable table in this.DataTableMap.Values)
            {
                if (table.ClassName != string.Empty && string.Compare(table.ClassName, tableName, true) == 0)
                {
                    return table;
                }
            }
            return null;
        }
        /// <summary>
        /// 新对象的临时ID(负数,在本次会话中唯一)
        /// </summary>
        public int NewOBJID()
        {
            // Decrements first, so the first call returns -1, then -2; values are negative and do
            // not repeat for this instance.
            this._NewObjID--;
            return this._NewObjID;
        }

        #region "数据流"
        /// <summary>
        /// The stream carries no field tags, so reads must follow the writes in the same order and
        /// types. Writer and Reader must be set first.
        /// </summary>
        public void WriteString(string value)
        {
            // BinaryWriter.Write(string) throws on null, so null is written as "" and reads back
            // as "", not null.
            this.Writer.Write(value == null ? "" : value);
        }
        public void WriteInt(int value)
        {
            this.Writer.Write(value);
        }
        public void WriteDouble(double value)
        {
            this.Writer.Write(value);
        }
        public void WriteBool(bool value)
        {
            this.Writer.Write(value);
        }
        public string ReadString()
        {
            return this.Reader.ReadString();
        }
        public int ReadInt()
        {
            return this.Reader.ReadInt32();
        }
        public double ReadDouble()
        {
            return this.Reader.ReadDouble();
        }
        public bool ReadBool()
        {
            return this.Reader.ReadBoolean();
        }
        #endregion

        /// <summary>
        /// 设置工艺的编辑用户(检出)
        /// </summary>
        /// <param name="processIDList">逗号分隔的工艺ID</param>
        /// <param name="editUser">编辑用户</param>
        public int UpdateProcessEditUser(string processIDList, string editUser)
        {
            if (this.ProcessTable == null || processIDList == null || processIDList.Trim() == string.Empty) return 0;
            try
            {
                // 通过OTL对象写入编辑用户(属性值不拼入SQL)
                foreach (string processID in processIDList.Split(','))
                {
                    Interop.EAPLib.ICxOtlObject otl_obj = null;
                    // UInt32.Parse throws on an empty or non-numeric entry such as "1,,2". The
                    // catch turns that into 0.
                    this.ProcessTable.GetOtlObject(UInt32.Parse(processID), this.ProcessTable.ClassName, out otl_obj);
                    // Stops at the first missing object; objects earlier in the list keep their
                    // new EditUser.
                    if (otl_obj == null) return 0;
                    Interop.EAPLib.CxPropertySet propSet = new Interop.EAPLib.CxPropertySet();
                    // define_property takes the value by ref as object, so it is boxed into a
                    // local first.
                    object value = editUser;
                    propSet.define_property("EditUser", ref value);
                    ((Interop.EAPLib.ICxOtlAttribute)otl_obj).info = propSet;
                    ((Interop.EAPLib.ICxOtlPersistObject)otl_obj).update();
                }
                return 1;
            }
            catch
            {
                // Any failure gives 0 and the exception is discarded; updates already made are not
                // undone.
                return 0;
            }
        }
    }
}
