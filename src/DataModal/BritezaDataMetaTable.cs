using System;
using System.Data;

namespace DataModal
{
    /// <summary>
    /// 数据表元类:数据表的名称、类型、PLM类及物理数据表的列
    /// </summary>
    /// <!--eng>
    ///  DataTable Meta Class: the names, type and PLM classes of a table, and the columns of its physical DataTable
    /// </eng-->
    public abstract class BritezaDataMetaTable
    {
        /// <summary>
        /// 系统列(名称,类型),位置固定:1-OBJ_ID 2-roleA_id 3-roleB_id 5-ModalID
        /// </summary>
        /// <!--eng>
        /// System columns (name, type) at fixed positions: 1 OBJ_ID, 2 roleA_id, 3 roleB_id, 5 ModalID
        /// </eng-->
        private static readonly string[,] SysColumns = new string[,] {
            { "ParentObjID", "1" }, { "OBJ_ID", "1" }, { "roleA_id", "1" }, { "roleB_id", "1" }, { "ObjState", "1" },
            { "ModalID", "1" }, { "RowHeight", "1" }, { "ToolModalID", "0" }, { "ImageIndex", "1" }, { "EditObjID", "1" },
            { "PartID", "1" }, { "ProcessLinkID", "1" }, { "RouteNodeID", "1" }, { "RouteNodeLinkID", "1" }, { "IsUpdate", "1" },
            { "IsUpdateRouteNodeLink", "1" }, { "OrderNo", "1" }, { "OrderNoL", "1" }, { "SourceID", "1" } };
        /// <summary>
        /// 工艺表(TabType 0)的可变列
        /// </summary>
        private static readonly string[,] ProcessColumns = new string[,] {
            { "procName", "0" }, { "reguName", "0" }, { "reguType", "1" }, { "outputReguName", "0" }, { "coverTemplate", "0" }, { "figureTemplate", "0" } };
        /// <summary>
        /// 工序表(TabType 1)的可变列
        /// </summary>
        private static readonly string[,] OperationColumns = new string[,] {
            { "RelateID", "1" }, { "EquipModalID", "1" }, { "OperationCardName", "0" }, { "ContinueTemplate", "0" }, { "CadFileName", "0" } };
        /// <summary>
        /// 装配体表(TabType 5)的可变列
        /// </summary>
        private static readonly string[,] AssemblyColumns = new string[,] {
            { "POBJ_ID", "1" }, { "IsAssembly", "1" }, { "AssemblyType", "1" }, { "OperID", "1" }, { "ParentPartID", "1" },
            { "OldPObjID", "1" }, { "OldParentPartID", "1" }, { "PartGuid", "0" } };

        /// <summary>
        /// 物理数据表(构造时创建,不再替换)
        /// </summary>
        public DataTable DtTable = null;
        /// <summary>
        /// 工艺数据集
        /// </summary>
        public DataSet ProcessDataSet = null;
        /// <summary>
        /// 表名称(数据集中的表名)
        /// </summary>
        public string TabName = "";
        /// <summary>
        /// 数据库表名称
        /// </summary>
        public string DbTabName = "";
        /// <summary>
        /// 表显示名称
        /// </summary>
        public string TabDisplayName = "";
        /// <summary>
        /// 表类型 -1分组 0工艺 1工序 2,3,4子表 5装配体
        /// </summary>
        public string TabType = "";
        /// <summary>
        /// PLM类名称
        /// </summary>
        public string ClassName = "";
        /// <summary>
        /// PLM类ID
        /// </summary>
        public string ClassID = "0";
        /// <summary>
        /// 关联A角色名称
        /// </summary>
        public string RoleAClassName = "";
        /// <summary>
        /// 关联B角色名称
        /// </summary>
        public string RoleBClassName = "";
        /// <summary>
        /// 关联表名称
        /// </summary>
        public string LinkTabName = "";
        /// <summary>
        /// 关联类名称
        /// </summary>
        public string LinkClassName = "";
        /// <summary>
        /// 父对象类名称
        /// </summary>
        public string ParentClassName = "";
        /// <summary>
        /// 系统列数
        /// </summary>
        public int SysAttrCount = 0;
        /// <summary>
        /// 用户列结束位置(系统列数+属性数)
        /// </summary>
        public int UserAttrCount = 0;

        /// <summary>
        /// 属性列表
        /// </summary>
        public abstract BritezaDataMetaAttrs<BritezaDataMetaAttr> DataMetaAttrs { get; }
        /// <summary>
        /// 子表列表
        /// </summary>
        public abstract BritezaDataMetaTables<BritezaDataMetaTable> ChildMetaList { get; }

        protected BritezaDataMetaTable()
        {
            this.DtTable = new DataTable();
        }
        protected BritezaDataMetaTable(string tableName)
        {
            this.TabName = tableName;
            this.DtTable = new DataTable(tableName);
        }
        /// <summary>
        /// 创建物理数据表的列:系统列,表类型的可变列,每个属性一列;以及到子表的关系
        /// </summary>
        /// <!--eng>
        /// Builds the columns of the physical table: the system columns, the variable columns of the
        /// table type, one column per attribute; and the relations to the child tables
        /// </eng-->
        public int CreateDataTable()
        {
            this.DtTable.Columns.Clear();
            AddColumns(SysColumns);
            //新行:未保存的对象(roleB_id为0),可编辑状态,未修改
            this.DtTable.Columns["roleB_id"].DefaultValue = 0;
            this.DtTable.Columns["ObjState"].DefaultValue = 1;
            this.DtTable.Columns["IsUpdate"].DefaultValue = 0;
            //零件、工艺关联、路线节点ID及父序号:未设置时为0
            this.DtTable.Columns["PartID"].DefaultValue = 0;
            this.DtTable.Columns["ProcessLinkID"].DefaultValue = 0;
            this.DtTable.Columns["RouteNodeID"].DefaultValue = 0;
            this.DtTable.Columns["OrderNoL"].DefaultValue = 0;
            if (this.TabType == "0")
            {
                AddColumns(ProcessColumns);
            }
            else if (this.TabType == "1")
            {
                AddColumns(OperationColumns);
            }
            else if (this.TabType == "5")
            {
                AddColumns(AssemblyColumns);
            }
            this.SysAttrCount = this.DtTable.Columns.Count;
            foreach (BritezaDataMetaAttr attr in this.DataMetaAttrs)
            {
                this.DtTable.Columns.Add(attr.AttrDisplayName, GetColumnType(attr.AttrType));
            }
            this.UserAttrCount = this.SysAttrCount + this.DataMetaAttrs.Count;
            CreateRelations();
            return 1;
        }
        /// <summary>
        /// 创建到子表的关系(父表roleB_id到子表roleA_id),已有的关系不重复创建;子表递归。
        /// 表还不在数据集中时不创建(父表创建时再建);从数据流打开(OpenDataTable)后由根表调用
        /// </summary>
        /// <!--eng>
        /// Creates the relations to the child tables (parent roleB_id to child roleA_id), skipping those
        /// that exist; recurses into the child tables. A table not yet in the DataSet makes none (its
        /// parent makes them later); after OpenDataTable the host calls this on the root table
        /// </eng-->
        public int CreateRelations()
        {
            if (this.ProcessDataSet == null || this.DtTable.DataSet != this.ProcessDataSet || !this.DtTable.Columns.Contains("roleB_id")) return 0;
            foreach (BritezaDataMetaTable childTable in this.ChildMetaList)
            {
                string relName = this.DtTable.TableName + "_" + childTable.DtTable.TableName;
                if (childTable.DtTable.DataSet == this.ProcessDataSet && childTable.DtTable.Columns.Contains("roleA_id")
                    && !this.ProcessDataSet.Relations.Contains(relName))
                {
                    this.ProcessDataSet.Relations.Add(relName, this.DtTable.Columns["roleB_id"], childTable.DtTable.Columns["roleA_id"], false);
                }
                childTable.CreateRelations();
            }
            return 1;
        }
        private void AddColumns(string[,] columns)
        {
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                if (!this.DtTable.Columns.Contains(columns[i, 0]))
                {
                    this.DtTable.Columns.Add(columns[i, 0], GetColumnType(columns[i, 1]));
                }
            }
        }
        private static Type GetColumnType(string attrType)
        {
            if (attrType == "1") return typeof(int);
            if (attrType == "2") return typeof(double);
            if (attrType == "3") return typeof(bool);
            return typeof(string);
        }
    }
}
