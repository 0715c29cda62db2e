/*
 * Tests that read the shipped configuration into BritezaProcessData through the nested Host
 * helper, build processes, operations, equipment, steps, tools and assembly bodies in memory, and
 * check the resulting DataSet tables, columns, relations and cell values. Host.Read fails any test
 * in which reading the configuration shows a dialog. SaveAndReopen writes the process table and
 * its children to a binary file and rebuilds new process data from that stream alone, so the
 * round-trip tests compare the original with the rebuilt copy. Other tests cover table-name
 * collisions, automatic operation numbering, the assembly BOM tree and the XML export behind the
 * printed cards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CardModal;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// Jobs 1 (data model), 2 (data part), 9, 12 and 14 through the real classes, and the rules they rest on.
    /// </summary>
    public class DataModelTests
    {
        /// <summary>
        /// The host's part for the data-model tests: the shipped configuration read through
        /// BritezaProcessData.ReadConfigNode, and the stream reopened as the host does it.
        /// </summary>
        internal static class Host
        {
            /// <summary>
            /// These are the keys GetDataTable uses after reading the shipped configuration; the
            /// DATATABLE nodes themselves carry shorter TabNames such as T_Equip.
            /// </summary>
            public const string ProcessTab = "T_Process_T_PartProcess";
            public const string OperTab = "T_Oper_T_ProcessOper";
            public const string EquipTab = "T_Equip_T_OperEquip";
            public const string StepTab = "T_Step_T_OperStep";
            public const string ToolTab = "T_Tool_T_StepTool";
            public const string AssemblyTab = "T_AssemblyBody_T_ProcessAssemblyBody";

            public static BritezaProcessData Read(XmlDocument doc)
            {
                BritezaProcessData processData = new BritezaProcessData();
                // While the guard is open it records any form that is shown; Shown must stay
                // empty, so reading the configuration must not bring up a message box.
                using (DialogGuard guard = new DialogGuard())
                {
                    // ReadConfigNode reports success with 1.
                    Assert.Equal(1, processData.ReadConfigNode(doc.DocumentElement));
                    Assert.Empty(guard.Shown);
                }
                return processData;
            }

            public static BritezaProcessData Read()
            {
                return Read(TestFiles.LoadConfig());
            }

            /// <summary>Sets an attribute of the DATATABLE node whose TabName is given.</summary>
            public static XmlElement SetTableAttribute(XmlDocument doc, string tabName, string name, string value)
            {
                // The XPath is built from tabName, so tabName must contain no single quote; when
                // no node matches, SelectSingleNode gives null and the next line throws.
                XmlElement table = (XmlElement)doc.SelectSingleNode("//DATATABLE[@TabName='" + tabName + "']");
                table.SetAttribute(name, value);
                return table;
            }

            /// <summary>Sets the cell of a row (by OBJ_ID) in a column (an attribute's display name).</summary>
            public static void Set(BritezaDataTable table, int objID, string column, object value)
            {
                // SetCellValue finds the row by its OBJ_ID as a string and the column by its
                // display name; any result other than 1 fails the test.
                Assert.Equal(1, table.SetCellValue(objID.ToString(), column, value));
            }

            public static object Get(BritezaDataTable table, int objID, string column)
            {
                return table.GetDataRow(objID.ToString())[column];
            }

            /// <summary>Saves the process table and its children to a file and reopens them into new process data.</summary>
            public static BritezaProcessData SaveAndReopen(BritezaProcessData processData)
            {
                string fileName = Path.Combine(TestFiles.NewFolder(), "Process.dat");
                using (FileStream stream = File.Create(fileName))
                {
                    // SaveDataTable writes through processData.Writer, so the writer must be set
                    // before the call; Flush empties it into the file before the stream closes.
                    processData.Writer = new BinaryWriter(stream);
                    Assert.Equal(1, processData.ProcessTable.SaveDataTable());
                    processData.Writer.Flush();
                }
                // The new process data gets only an empty root table wired to its own map and
                // DataSet, with no configuration read, so OpenDataTable must rebuild every child
                // table's columns and rows from the stream alone.
                BritezaProcessData reopened = new BritezaProcessData();
                BritezaDataTable root = new BritezaDataTable();
                root.ProcessData = reopened;
                root.DataTableMap = reopened.DataTableMap;
                root.ProcessDataSet = reopened.ProcessDataSet;
                reopened.ProcessDataSet.Tables.Add(root.DtTable);
                reopened.ProcessTable = root;
                using (FileStream stream = File.OpenRead(fileName))
                {
                    reopened.Reader = new BinaryReader(stream);
                    Assert.Equal(1, root.OpenDataTable());
                    // The reader must stop exactly at the end of the file; reading too little or
                    // too much fails here.
                    Assert.Equal(stream.Length, stream.Position);
                }
                // Relations are built only after every table has been read; the round-trip test
                // then compares their names with those of the original.
                root.CreateRelations();
                return reopened;
            }
        }

        [Fact]
        public void ConfigurationBuildsTablesColumnsRelationsAndBindsATextBox()
        {
            BritezaProcessData processData = Host.Read();
            BritezaDataTable process = processData.GetDataTable(Host.ProcessTab);
            BritezaDataTable oper = processData.GetDataTable(Host.OperTab);
            BritezaDataTable step = processData.GetDataTable(Host.StepTab);
            Assert.Same(processData.ProcessTable, process);
            Assert.Null(processData.GetDataTable("T_None"));
            // One DataSet table for each of the six names in Host.
            Assert.Equal(6, processData.ProcessDataSet.Tables.Count);
            foreach (string name in new[] { Host.EquipTab, Host.ToolTab, Host.AssemblyTab })
            {
                Assert.Same(processData.ProcessDataSet.Tables[name], processData.GetDataTable(name).DtTable);
            }

            // System columns where the code reads them by position, then the part and process
            // attributes, then the table's own, each named by its display name and typed by AttrType.
            DataColumnCollection columns = oper.DtTable.Columns;
            // Columns 1, 2, 3 and 5 are read by position elsewhere, so their names are fixed here;
            // columns 0 and 4 are not checked.
            Assert.Equal(new[] { "OBJ_ID", "roleA_id", "roleB_id", "ModalID" },
                new[] { columns[1].ColumnName, columns[2].ColumnName, columns[3].ColumnName, columns[5].ColumnName });
            Assert.Equal(new[] { "零件号", "零件名称", "编制", "工序号" },
                Enumerable.Range(oper.SysAttrCount, 4).Select(i => columns[i].ColumnName));
            // UserAttrCount equals the full column count, so it is used as the end index of the
            // user attributes and not as their number.
            Assert.Equal(columns.Count, oper.UserAttrCount);
            Assert.Equal(typeof(double), columns["单件工时"].DataType);
            Assert.Equal(typeof(bool), columns["关键工序"].DataType);
            Assert.Equal(typeof(int), process.DtTable.Columns["批量"].DataType);
            // The step table has five attributes after its system columns.
            Assert.Equal(step.SysAttrCount + 5, step.UserAttrCount);

            // Relations parent.roleB_id -> child.roleA_id, in ChildList order.
            Assert.Equal(new[] { Host.OperTab, Host.AssemblyTab },
                process.DtTable.ChildRelations.Cast<DataRelation>().Select(r => r.ChildTable.TableName));
            Assert.Equal(new[] { Host.EquipTab, Host.StepTab },
                oper.DtTable.ChildRelations.Cast<DataRelation>().Select(r => r.ChildTable.TableName));
            // NewProcess and NewObject return the new row's OBJ_ID; NewObject(parentID) links the
            // child so that GetChildRows on the parent's relation finds it.
            int processID = process.NewProcess(0, "工艺", "机加工艺", "0", "", "", "");
            int operID = oper.NewObject(processID);
            int stepID = step.NewObject(operID);
            // ChildRelations[0] of the process table is the operation relation, and [1] of the
            // operation table is the step relation, following the ChildList order checked above.
            DataRow operRow = process.DtTable.Rows[0].GetChildRows(process.DtTable.ChildRelations[0]).Single();
            Assert.Equal(operID, operRow["OBJ_ID"]);
            Assert.Equal(stepID, operRow.GetChildRows(oper.DtTable.ChildRelations[1]).Single()["OBJ_ID"]);
            // A row the grid adds: no id yet, not a saved object, editable, unchanged.
            DataRow newRow = oper.DtTable.NewRow();
            Assert.Equal(DBNull.Value, newRow["OBJ_ID"]);
            // Index 3 is roleB_id, which defaults to 0; ObjState defaults to 1 and IsUpdate to 0.
            Assert.Equal(new object[] { 0, 1, 0 }, new[] { newRow[3], newRow["ObjState"], newRow["IsUpdate"] });

            // A text box named "<class>_<attribute>" binds to the process row.
            Host.Set(process, processID, "工艺编号", "GY-001");
            TextBox textBox = new TextBox();
            // Only the name ties the box to the process row's 工艺编号 column, whose value is set just
            // above.
            textBox.Name = "Process_code";
            BritezaCardAttr cardAttr = new BritezaCardAttr();
            cardAttr.textBox1 = textBox;
            cardAttr.ProcessData = processData;
            using (new DialogGuard())
            {
                Assert.Equal(1, cardAttr.InitForm("工艺过程卡"));
            }
            // A control on no form needs a BindingContext before its binding pushes the row value
            // into Text.
            textBox.BindingContext = new BindingContext();
            Assert.Equal("GY-001", textBox.Text);
        }

        [Fact]
        public void SaveDataTableThenOpenDataTableGivesTheSameTablesAndRows()
        {
            BritezaProcessData processData = Host.Read();
            BritezaDataTable process = processData.ProcessTable;
            BritezaDataTable oper = processData.GetDataTable(Host.OperTab);
            BritezaDataTable step = processData.GetDataTable(Host.StepTab);
            // The first name argument becomes the row's procName, which is checked after
            // reopening.
            int processID = process.NewProcess(0, "轴工艺", "机加工艺", "1", "输出", "封面", "附图");
            Host.Set(process, processID, "工艺编号", "GY-001");
            Host.Set(process, processID, "批量", 50);
            foreach (string name in new[] { "车削", "铣削" })
            {
                int operID = oper.NewObject(processID);
                Host.Set(oper, operID, "工序名称", name);
                Host.Set(oper, operID, "单件工时", 1.25);
                Host.Set(oper, operID, "关键工序", true);
                int stepID = step.NewObject(operID);
                Host.Set(step, stepID, "工步内容", name + "外圆");
                processData.GetDataTable(Host.ToolTab).NewObject(stepID);
                processData.GetDataTable(Host.EquipTab).NewObject(operID);
            }
            // The assembly body hangs under the process; after reopening, AssemblyBodyTable must
            // point at the rebuilt copy of this table.
            processData.GetDataTable(Host.AssemblyTab).NewAssemblyBodyObject(processID, 0, 2, "机座", "P-1");

            BritezaProcessData reopened = Host.SaveAndReopen(processData);

            // Equal keys and relation names show that the stream carries the table structure, not
            // only the rows.
            Assert.Equal(processData.DataTableMap.Keys, reopened.DataTableMap.Keys);
            Assert.Equal(processData.ProcessDataSet.Relations.Cast<DataRelation>().Select(r => r.RelationName),
                reopened.ProcessDataSet.Relations.Cast<DataRelation>().Select(r => r.RelationName));
            foreach (BritezaDataTable table in processData.DataTableMap.Values)
            {
                BritezaDataTable table2 = reopened.GetDataTable(table.TabName);
                Assert.Equal(table.TabType, table2.TabType);
                Assert.Equal(table.SysAttrCount, table2.SysAttrCount);
                Assert.Equal(table.UserAttrCount, table2.UserAttrCount);
                Assert.Equal(table.DtTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName + c.DataType),
                    table2.DtTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName + c.DataType));
                Assert.Equal(table.DtTable.Rows.Count, table2.DtTable.Rows.Count);
                for (int r = 0; r < table.DtTable.Rows.Count; r++)
                {
                    DataRow row = table.DtTable.Rows[r];
                    DataRow row2 = table2.DtTable.Rows[r];
                    // Ids and state are compared as values; user attributes are compared as text
                    // below, so double, bool and int cells all compare the same way.
                    foreach (string column in new[] { "OBJ_ID", "roleA_id", "ObjState" })
                    {
                        Assert.Equal(row[column], row2[column]);
                    }
                    for (int i = table.SysAttrCount; i < table.UserAttrCount; i++)
                    {
                        Assert.Equal(row[i].ToString(), row2[i].ToString());
                    }
                }
            }
            // each operation's step comes back under it
            DataTable opers2 = reopened.GetDataTable(Host.OperTab).DtTable;
            // Rows come back in the same order, keyed by the same roleB_id values.
            Assert.Equal(oper.DtTable.Rows.Cast<DataRow>().Select(r => r["roleB_id"]), opers2.Rows.Cast<DataRow>().Select(r => r["roleB_id"]));
            Assert.Equal(new[] { "车削外圆", "铣削外圆" }, opers2.Rows.Cast<DataRow>().Select(r => r.GetChildRows(opers2.ChildRelations[1]).Single()["工步内容"]));
            Assert.Equal("轴工艺", reopened.ProcessTable.DtTable.Rows[0]["procName"]);
            // 50 comes back as an int, so the column's type survives the stream.
            Assert.Equal(50, reopened.ProcessTable.DtTable.Rows[0]["批量"]);
            Assert.Same(reopened.GetDataTable(Host.AssemblyTab), reopened.AssemblyBodyTable);
        }

        [Fact]
        public void EmptyNumbersComeBackEmptyThroughTheStreamAndZeroStaysZero()
        {
            BritezaProcessData processData = Host.Read();
            BritezaDataTable oper = processData.GetDataTable(Host.OperTab);
            int processID = processData.ProcessTable.NewProcess(0, "工艺", "机加工艺", "0", "", "", "");
            // This operation never gets 单件工时, so its cell stays DBNull; the second one gets an
            // explicit 0.0.
            oper.NewObject(processID);
            int zeroID = oper.NewObject(processID);
            Host.Set(oper, zeroID, "单件工时", 0.0);

            BritezaProcessData reopened = Host.SaveAndReopen(processData);

            DataTable oper2 = reopened.GetDataTable(Host.OperTab).DtTable;
            // The process's 批量 is never set; it must come back DBNull and not 0.
            Assert.Equal(DBNull.Value, reopened.ProcessTable.DtTable.Rows[0]["批量"]);
            Assert.Equal(DBNull.Value, oper2.Rows[0]["单件工时"]);
            Assert.Equal(0.0, oper2.Rows[1]["单件工时"]);
        }

        [Fact]
        public void DuplicateTableNamesGetTheClassNameAppendedUntilFree()
        {
            XmlDocument doc = TestFiles.LoadConfig();
            // The T_Equip node is cloned twice with ClassName Fixture, giving three tables with
            // one TabName under the operation table.
            XmlElement equip = (XmlElement)doc.SelectSingleNode("//DATATABLE[@TabName='T_Equip']");
            for (int i = 0; i < 2; i++)
            {
                XmlElement copy = (XmlElement)equip.CloneNode(true);
                copy.SetAttribute("ClassName", "Fixture");
                equip.ParentNode.AppendChild(copy);
            }

            BritezaProcessData processData = Host.Read(doc);

            // The first keeps its key; the second's name is taken, so "_Fixture" is appended; the
            // third finds that taken as well and gets "_Fixture" once more, which also becomes its
            // DataTable name.
            Assert.Equal("Equipment", processData.GetDataTable(Host.EquipTab).ClassName);
            BritezaDataTable second = processData.GetDataTable(Host.EquipTab + "_Fixture");
            BritezaDataTable third = processData.GetDataTable(Host.EquipTab + "_Fixture_Fixture");
            Assert.NotSame(second, third);
            Assert.Equal(Host.EquipTab + "_Fixture_Fixture", third.DtTable.TableName);
            // Equipment, step and the two copies give the operation table four child relations.
            Assert.Equal(4, processData.GetDataTable(Host.OperTab).DtTable.ChildRelations.Count);
        }

        [Fact]
        public void AutoOperNoNumbersNamedRowsAndBatchRestartsPerPartAndProcess()
        {
            BritezaProcessData processData = Host.Read();
            BritezaDataTable oper = processData.GetDataTable(Host.OperTab);
            // part, process, name
            object[,] rows = { { 1, 10, "下料" }, { 1, 10, "" }, { 1, 10, "车削" }, { 1, 11, "铣削" }, { 2, 20, "钻孔" }, { 2, 20, "磨削" } };
            for (int i = 0; i < rows.GetLength(0); i++)
            {
                // Each row is added with its part id first and its process id as the parent.
                oper.AddObjectAfter((int)rows[i, 0], 0, 0, (int)rows[i, 1], (int)rows[i, 1]);
                oper.SetCellValue(oper.DtTable.Rows[i]["OBJ_ID"].ToString(), "工序名称", rows[i, 2]);
            }
            Func<IEnumerable<string>> operNos = () => oper.DtTable.Rows.Cast<DataRow>().Select(r => r["工序号"].ToString());

            // Numbering starts at 10 and steps by 5 across every row, skipping the row with no
            // name: 10, "", 15, 20, 25, 30; the result 35 is the next number.
            Assert.Equal(35, oper.AutoOperNo(10, 5));
            Assert.Equal(new[] { "10", "", "15", "20", "25", "30" }, operNos());

            // Numbering restarts at 5 whenever the part or the process changes: part 1 process 10
            // gives 5, "", 10; part 1 process 11 gives 5; part 2 process 20 gives 5, 10. The
            // result 1 reports success.
            Assert.Equal(1, oper.BatchAutoOperNo(5, 5));
            Assert.Equal(new[] { "5", "", "10", "5", "5", "10" }, operNos());
        }

        [Fact]
        public void AssemblyBodiesAndTheBomTreeAreEditedInMemory()
        {
            XmlDocument doc = TestFiles.LoadConfig();
            ((XmlElement)doc.SelectSingleNode("//SETTINGS")).SetAttribute("RegulationsType", "装配工艺");
            BritezaProcessData processData = Host.Read(doc);
            BritezaDataTable bom = processData.BomTable;
            Assert.Same(processData.GetDataTable(Host.AssemblyTab), processData.AssemblyBodyTable);
            Assert.Same(bom, processData.GetDataTable(Host.AssemblyTab + "0"));
            // The BOM table has a single relation to itself, which forms the tree; children are
            // ordered by their row index.
            DataRelation tree = bom.DtTable.ChildRelations.Cast<DataRelation>().Single();
            Func<int, int[]> children = id => bom.GetDataRow(id.ToString()).GetChildRows(tree)
                .OrderBy(r => bom.DtTable.Rows.IndexOf(r)).Select(r => (int)r["OBJ_ID"]).ToArray();

            // NewRootNode adds the root row, records its id in RootNodeID, gives it the tree's
            // name and AssemblyType 100.
            int root = bom.NewRootNode();
            Assert.Equal(root, processData.RootNodeID);
            Assert.Equal("工艺装配树", Host.Get(bom, root, "部件名称"));
            Assert.Equal(100, bom.GetDataRow(root.ToString())["AssemblyType"]);
            // An empty first argument appends under the parent; c is given a's id and lands before
            // a, so the root's children are c, a, b.
            int a = bom.InsertAssemblyBodyObject("", 0, root, 101, 0, 0, 2, "机座", "P-101");
            int b = bom.InsertAssemblyBodyObject("", 0, root, 102, 0, 0, 2, "主轴", "P-102");
            int c = bom.InsertAssemblyBodyObject(a.ToString(), 0, root, 103, 0, 0, 2, "轴承", "P-103");
            Assert.Equal(new[] { c, a, b }, children(root));

            // b goes under a; a reference to c is copied under a as well.
            Assert.Equal(1, bom.MoveBomObject("", a, b.ToString()));
            DataRow cRow = bom.GetDataRow(c.ToString());
            // The copy is a reference: AssemblyType 5, roleA_id holding c's id, the same part
            // code, yet the tree places it under a.
            int copy = bom.CopyBomObject("", a, ref cRow);
            Assert.Equal(new[] { c, a }, children(root));
            Assert.Equal(new[] { b, copy }, children(a));
            DataRow copyRow = bom.GetDataRow(copy.ToString());
            Assert.Equal(new object[] { 5, c, "P-103" }, new[] { copyRow["AssemblyType"], copyRow["roleA_id"], copyRow["部件代号"] });
            // A move to a target that is not there leaves the row where it was.
            Assert.Equal(0, bom.MoveBomObject("999", root, b.ToString()));
            // All three move methods return 0 when the target id is not there.
            Assert.Equal(0, bom.MoveTreeObject("999", root, b.ToString()));
            Assert.Equal(0, bom.MoveObject("999", root, b.ToString()));
            Assert.Equal(new[] { b, copy }, children(a));

            // Undoing a's assembly drops the reference and puts b back under its old parent.
            bom.SetCellValue(c.ToString(), "IsAssembly", 1);
            // Undoing a deletes the reference row, clears c's IsAssembly and moves b back to the
            // end of the root's children.
            Assert.Equal(1, bom.UpdateAssemblyOperObjectChild(a.ToString()));
            Assert.Null(bom.GetDataRow(copy.ToString()));
            Assert.Equal(0, bom.GetDataRow(c.ToString())["IsAssembly"]);
            Assert.Equal(new[] { c, a, b }, children(root));

            int processID = processData.ProcessTable.NewProcess(0, "装配工艺", "装配工艺", "0", "", "", "");
            // The assembly body points at BOM node a and is found through the process's second
            // child relation, after the operation relation.
            int body = processData.AssemblyBodyTable.NewAssemblyBodyObject(processID, a, 2, "机座", "P-101");
            DataRow processRow = processData.ProcessTable.DtTable.Rows[0];
            Assert.Equal(body, processRow.GetChildRows(processData.ProcessTable.DtTable.ChildRelations[1]).Single()["OBJ_ID"]);
        }

        [Fact]
        public void ExportWritesCommonNodesTheOperationTableAndAStepCardPerOperation()
        {
            BritezaProcessData processData = Host.Read();
            FillCard(processData);
            XmlDocument doc = Export(processData);

            Assert.Equal("GY-001", doc.SelectSingleNode("/PROCESS/HEAD/CommonNode[@name='工艺编号']").InnerText);
            // RecordNum 0 is the first operation; its record also carries the equipment's 设备名称
            // from the child table.
            XmlNode record = doc.SelectSingleNode("/PROCESS/TABLE[@TableName='Operation']/LINERECORD[@RecordNum='0']");
            Assert.Equal("车削", record.SelectSingleNode("COLUMN[@name='工序名称']").InnerText);
            Assert.Equal("车床", record.SelectSingleNode("COLUMN[@name='设备名称']").InnerText);
            Assert.NotNull(doc.SelectSingleNode("/PROCESS/TABLE/LINERECORD[COLUMN[@name='工序名称']='铣削']"));

            XmlNode card = doc.SelectSingleNode("/PROCESS/CARD");
            // There are two operations but only one CARD, and its HEAD names the turning
            // operation, the one with steps.
            Assert.Single(doc.SelectNodes("/PROCESS/CARD").Cast<XmlNode>());
            Assert.Equal("工序卡片", card.Attributes["CardTemplateName"].Value);
            Assert.Equal("车削", card.SelectSingleNode("HEAD/COLUMN[@name='工序名称']/CELL[@Row='0']").InnerText);
            XmlNodeList steps = card.SelectNodes("TABLE[@TableName='Step']/LINERECORD");
            // Steps come out in the order they were added, each record carrying its tool's name.
            Assert.Equal(new[] { "粗车", "精车" }, steps.Cast<XmlNode>().Select(s => s.SelectSingleNode("COLUMN[@name='工步内容']").InnerText));
            Assert.Equal("外圆车刀", steps[0].SelectSingleNode("COLUMN[@name='工装名称']").InnerText);
        }

        [Fact]
        public void ExportGivesAChildTableWithoutCardTemplateNoCard()
        {
            // Equipment now has a card and the steps have none; the steps must not print on the equipment card.
            XmlDocument config = TestFiles.LoadConfig();
            Host.SetTableAttribute(config, "T_Equip", "CardTemplateName", "设备卡片");
            Host.SetTableAttribute(config, "T_Step", "CardTemplateName", "");
            BritezaProcessData processData = Host.Read(config);
            FillCard(processData);
            XmlDocument doc = Export(processData);

            // Exactly one card is written, with the equipment template, and its table is
            // Equipment, not Step.
            XmlNode card = doc.SelectNodes("/PROCESS/CARD").Cast<XmlNode>().Single();
            Assert.Equal("设备卡片", card.Attributes["CardTemplateName"].Value);
            Assert.Equal("Equipment", card.SelectSingleNode("TABLE").Attributes["TableName"].Value);
        }

        /// <summary>A process with a turning operation (a lathe, two steps with a tool) and a milling operation.</summary>
        private static void FillCard(BritezaProcessData processData)
        {
            BritezaDataTable oper = processData.GetDataTable(Host.OperTab);
            BritezaDataTable step = processData.GetDataTable(Host.StepTab);
            int processID = processData.ProcessTable.NewProcess(0, "轴工艺", "机加工艺", "0", "", "", "");
            Host.Set(processData.ProcessTable, processID, "工艺编号", "GY-001");
            int operID = oper.NewObject(processID);
            Host.Set(oper, operID, "工序名称", "车削");
            int equipID = processData.GetDataTable(Host.EquipTab).NewObject(operID);
            Host.Set(processData.GetDataTable(Host.EquipTab), equipID, "设备名称", "车床");
            foreach (string content in new[] { "粗车", "精车" })
            {
                int stepID = step.NewObject(operID);
                Host.Set(step, stepID, "工步内容", content);
                int toolID = processData.GetDataTable(Host.ToolTab).NewObject(stepID);
                Host.Set(processData.GetDataTable(Host.ToolTab), toolID, "工装名称", "外圆车刀");
            }
            // The milling operation has no equipment and no steps.
            Host.Set(oper, oper.NewObject(processID), "工序名称", "铣削");
        }

        /// <summary>The host's export: the common nodes under HEAD, then the operation table and its cards.</summary>
        private static XmlDocument Export(BritezaProcessData processData)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PROCESS");
            doc.AppendChild(root);
            XmlElement head = XmlConfigFile.AddChildElement(doc, root, "HEAD");
            // Both exports take the document and parent node by ref; ExportCommonNode fills HEAD,
            // and ExportProcessCardTable adds the operation TABLE and the CARD nodes under the
            // root, each reporting 1.
            Assert.Equal(1, processData.ProcessTable.ExportCommonNode(ref doc, ref head));
            Assert.Equal(1, processData.GetDataTable(Host.OperTab).ExportProcessCardTable(ref doc, ref root));
            return doc;
        }
    }
}
