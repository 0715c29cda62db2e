/*
 * Drives the process card against a real database file built from the shipped schema. Each test
 * seeds rows with raw SQL, reads the card configuration into a BritezaProcessData bound to that
 * database, and calls the card's open, save, release, copy, batch, route and BOM methods. It then
 * checks the result both in the card's DataTables and by querying the tables back through Value
 * and Values. Helpers build the database, the card (optionally with a batch level spliced into its
 * configuration), a standard process tree and a route. Card jobs run under WithDialogs, whose
 * timer closes message boxes and collects their text, so a dialog fails the test instead of
 * hanging it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CardModal;
using CardModal.Bom;
using Config;
using Interop.EAPLib;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// Jobs 3, 6, 7, 8, 11, 13 and the edit lock: the card's tables against the PLM stand-in on a fresh
    /// database made from the shipped schema, and the rules those jobs rest on.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// DataTableMap keys are the table name, an underscore, then its link table name, as
        /// T_Equip_T_OperEquip shows; a level with no link table, like the batch level, is keyed
        /// T_Log_.
        /// </summary>
        private const string Opers = "T_Oper_T_ProcessOper";
        private const string Steps = "T_Step_T_OperStep";
        private const string Tools = "T_Tool_T_StepTool";

        [Fact]
        public void OpenProcessReadsItsTablesWithRouteNodes()
        {
            // Run asserts that the job raised no message box, so any error dialog from the card
            // fails this test.
            Run(db =>
            {
                SeedProcess(db);
                SeedRoute(db);
                // RouteNodeProcessModel set to 1 makes the card add the 路线点 and RouteNodeLinkID
                // columns, filled from T_PlanRouteNodeOper.
                BritezaProcessData pd = OpenProcess(db, 11, 0, "RouteNodeProcessModel", "1");
                Assert.Equal("GY-01", pd.ProcessTable.DtTable.Rows[0]["工艺编号"]);
                Assert.Equal("G-11", pd.ProcessGUID);
                DataTable opers = pd.DataTableMap[Opers].DtTable;
                Assert.Equal(new object[] { "车外圆", "铣键槽" }, Column(opers, "工序名称"));
                // IsKey is stored as 1 and 0 and comes back in the card as true and false, while
                // UnitTime keeps its double 1.5.
                Assert.Equal(new object[] { true, false }, Column(opers, "关键工序"));
                Assert.Equal(1.5, opers.Rows[0]["单件工时"]);
                Assert.Equal(new object[] { "下料", "热处理" }, Column(opers, "路线点"));
                // These are the link ids 181 and 182 seeded by SeedRoute, in the same order as the
                // operations' OrderNo 10001 and 10002.
                Assert.Equal(new object[] { 181, 182 }, Column(opers, "RouteNodeLinkID"));
                Assert.Equal(new object[] { "粗车" }, Column(pd.DataTableMap[Steps].DtTable, "工步内容"));
                Assert.Equal(new object[] { "外圆车刀" }, Column(pd.DataTableMap[Tools].DtTable, "工装名称"));
            });
        }

        [Fact]
        public void NewProcessIsSavedThenEditedAndDeletedAndReopensEqual()
        {
            Run(db =>
            {
                // Only the part exists here, so the card must create the process, its link and
                // every child object on the first save.
                Exec(db, "insert into T_Part values(1,1,'P-001','轴',2.5)");
                BritezaProcessData pd = ReadCard(db);
                pd.ProcessName = "P-001_机加工艺";
                // NewProcess returns the new process object id, which is the parent id passed to
                // NewObject for the operations below.
                int process = pd.ProcessTable.NewProcess(1, "P-001_机加工艺", "机加工艺", "0", "", "", "");
                pd.ProcessTable.DtTable.Rows[0]["工艺编号"] = "GY-02";
                BritezaDataTable opers = pd.DataTableMap[Opers];
                // NewObject returns the roleB_id of the row it added, and Row finds that row again
                // by it.
                DataRow turn = Row(opers, opers.NewObject(process));
                turn["工序名称"] = "车";
                turn["关键工序"] = true;
                turn["单件工时"] = 2.5;
                Row(opers, opers.NewObject(process))["工序名称"] = "铣";
                // A third operation that is never named; the reopened card shows only two
                // operations, so an operation left empty is not saved.
                opers.NewObject(process);
                // an empty operation with an empty step is not saved either
                pd.DataTableMap[Steps].NewObject(opers.NewObject(process));
                // The step's parent is the first operation's roleB_id, that is, the operation
                // object rather than its link row.
                Row(pd.DataTableMap[Steps], pd.DataTableMap[Steps].NewObject((int)turn["roleB_id"]))["工步内容"] = "粗车";

                // With 0 as the first argument the save leaves the edit lock on the current user,
                // as the EditUser check below shows.
                Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null));
                // Integer columns come back from get_field as long, hence the cast of ProcessObjID
                // before comparing.
                Assert.Equal((long)pd.ProcessObjID, Value(db, "select roleB_id as v from T_PartProcess where roleA_id=1 and IsWork=1"));
                Assert.Equal("张三", Value(db, "select EditUser as v from T_Process"));

                BritezaProcessData pd2 = OpenProcess(db, pd.ProcessObjID);
                Assert.Equal("GY-02", pd2.ProcessTable.DtTable.Rows[0]["工艺编号"]);
                BritezaDataTable opers2 = pd2.DataTableMap[Opers];
                Assert.Equal(new object[] { "车", "铣" }, Column(opers2.DtTable, "工序名称"));
                Assert.Equal(new object[] { true, false }, Column(opers2.DtTable, "关键工序"));
                Assert.Equal(2.5, opers2.DtTable.Rows[0]["单件工时"]);
                Assert.Equal(new object[] { "粗车" }, Column(pd2.DataTableMap[Steps].DtTable, "工步内容"));

                opers2.DtTable.Rows[0]["工序名称"] = "精车";
                // DeleteObject takes the id in the row's OBJ_ID column; the later test passes link
                // ids 121 and 122 to it, so this is the link id of the second operation.
                opers2.DeleteObject(opers2.DtTable.Rows[1]["OBJ_ID"].ToString(), "1");
                DataRow grind = Row(opers2, opers2.NewObject(pd2.ProcessObjID));
                grind["工序名称"] = "磨";
                // numbered as the card's UpdateDataOrder numbers the rows before a save
                opers2.DtTable.Rows[0]["OrderNo"] = 10001;
                grind["OrderNo"] = 10002;
                // Saving with 1 clears the edit lock: afterwards EditUser is an empty string,
                // where the first save with 0 left the current user there.
                Assert.Equal(1, pd2.ProcessTable.SaveDatabaseTableEap(1, null));

                BritezaProcessData pd3 = OpenProcess(db, pd.ProcessObjID);
                // the operation added to the saved process comes back after the others
                Assert.Equal(new object[] { "精车", "磨" }, Column(pd3.DataTableMap[Opers].DtTable, "工序名称"));
                // The deleted operation had no other link, so its T_Oper row is gone too, not just
                // the link.
                Assert.Equal(0L, Value(db, "select count(*) as v from T_Oper where Name='铣'"));
                Assert.Equal("", Value(db, "select EditUser as v from T_Process"));
            });
        }

        [Fact]
        public void NewOperationTheDatabaseRefusesIsReportedAndNotLinked()
        {
            // Run is not used because this test expects one message box, which Run would treat as
            // a failure.
            using (CxDalDatabase db = NewDatabase())
            {
                SeedProcess(db);
                BritezaProcessData pd = OpenProcess(db, 11);
                BritezaDataTable opers = pd.DataTableMap[Opers];
                Row(opers, opers.NewObject(11))["工序名称"] = "磨";
                // The trigger is created after the process is opened, so only the save's insert
                // into T_Oper fails.
                Exec(db, "create trigger NoOper before insert on T_Oper begin select raise(abort, 'full'); end");
                // The save still returns 1 but reports one message, and T_ProcessOper keeps only
                // its two seeded links, so the refused operation gets no link.
                Assert.Single(WithDialogs(null, () => Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null))));
                Assert.Equal(2L, Value(db, "select count(*) as v from T_ProcessOper"));
            }
        }

        [Fact]
        public void BatchLevelSavesItsOperationsAndIsDeletedWithTheProcess()
        {
            Run(db =>
            {
                // operations grouped by a batch level (TabType -1), whose attributes live on their links
                SeedProcess(db);
                // LogConfig puts a T_Log level between T_Process and T_Oper, so each batch row
                // sits on a T_ProcessOper link and its 批次工时 lives in that link's BatchTime column.
                BritezaProcessData pd = ReadCard(db, LogConfig(db, "T_Process", "T_Oper"));
                // OpenProcessDatabaseTable is called on a card that has been through NewProcess,
                // the same order OpenProcess uses.
                pd.ProcessTable.NewProcess(1, "", "", "0", "", "", "");
                Assert.Equal(1, pd.ProcessTable.OpenProcessDatabaseTable("11", 0));
                // Only the first batch row gets a value, yet both operation links of process 11
                // end up with 2.5 in the check below.
                pd.DataTableMap["T_Log_"].DtTable.Rows[0]["批次工时"] = 2.5;
                pd.DataTableMap[Opers].DtTable.Rows[0]["工序名称"] = "精车外圆";
                pd.DataTableMap[Steps].DtTable.Rows[0]["工步内容"] = "精车";
                // an operation under no batch row does not stop the save
                Row(pd.DataTableMap[Opers], pd.DataTableMap[Opers].NewObject(11))["工序名称"] = "磨";
                // nor does a culture that writes 2,5
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Under de-DE a double formats as 2,5; the save must still write 2.5, and the
                // finally block restores the thread's culture for later tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
                // Exactly two values come back, both 2.5, even though a third operation was added
                // with no batch row.
                Assert.Equal(new object[] { 2.5, 2.5 }, Values(db, "select BatchTime as v from T_ProcessOper where roleA_id=11"));
                Assert.Equal("精车外圆", Value(db, "select Name as v from T_Oper where OBJ_ID=21"));
                Assert.Equal("精车", Value(db, "select StepContent as v from T_Step"));

                // Deleting process 11 through its part link 101 removes its operation links and
                // reaches down to the steps.
                Assert.Equal(1, pd.ProcessTable.DeleteOtlObject("11", "11", "101", "1"));
                Assert.Equal(0L, Value(db, "select count(*) as v from T_ProcessOper where roleA_id=11"));
                Assert.Equal(0L, Value(db, "select count(*) as v from T_Step"));
            });
        }

        [Fact]
        public void BatchSaveMakesTheMissingProcessAndBatchDeleteRemovesBoth()
        {
            Run(db =>
            {
                SeedProcess(db);
                // The temp rows list parts 1 and 2 under report R, their AssPath values setting
                // the order in which the batch table lists them.
                Exec(db, "insert into T_Part values(2,1,'P-002','套',1)",
                    "insert into TPPMTempData(ObjID,AssPath,RptID) values(1,'10001','R'),(2,'10002','R')");
                BritezaProcessData pd = ReadCard(db, "BatchProcessModel", "1");
                BritezaDataTable opers = pd.DataTableMap[Opers];
                // LoadBatch clears the version map and fills the operation table from the parts of
                // report R.
                Assert.Equal(1, LoadBatch(opers, "R"));
                // Part 1 brings its two operations and part 2, which has no process, brings one
                // empty row.
                Assert.Equal(new object[] { 1, 1, 2 }, Column(opers.DtTable, "PartID"));
                // Loading a batch for editing puts the edit lock on each loaded process for the
                // current user.
                Assert.Equal("张三", Value(db, "select EditUser as v from T_Process where OBJ_ID=11"));

                opers.DtTable.Rows[0]["工序名称"] = "粗车外圆";
                opers.DtTable.Rows[2]["工序名称"] = "装配";
                // Part 2's row gets a process of its own on save, linked to the part with IsWork=1
                // and holding the operation 装配.
                Assert.Equal(1, opers.BatchSaveDatabaseTableEap(0, null));
                Assert.Equal("粗车外圆", Value(db, "select Name as v from T_Oper where OBJ_ID=21"));
                Assert.Equal("装配", Value(db, "select o.Name as v from T_PartProcess pp,T_ProcessOper po,T_Oper o"
                    + " where pp.roleA_id=2 and pp.IsWork=1 and po.roleA_id=pp.roleB_id and o.OBJ_ID=po.roleB_id"));

                // BatchDeleteProcess empties the card table and removes every process of the
                // batch, including the one just made for part 2, down to the tools.
                Assert.Equal(1, opers.BatchDeleteProcess());
                Assert.Empty(opers.DtTable.Rows);
                foreach (string table in new string[] { "T_PartProcess", "T_Process", "T_ProcessOper", "T_Oper", "T_OperStep", "T_Step", "T_StepTool", "T_Tool" })
                {
                    Assert.Equal(0L, Value(db, "select count(*) as v from " + table));
                }
            });
        }

        [Fact]
        public void BatchUnderALogLevelGivesEachProcessItsOwnGroupsAndSavesThem()
        {
            Run(db =>
            {
                SeedProcess(db);
                // Parts 2 and 3 are added; part 3 has its own process 13 with one operation 23. By
                // AssPath the order is part 2, then 1, then 3.
                Exec(db, "insert into T_Part values(2,1,'P-002','套',1),(3,1,'P-003','盘',1)",
                    "insert into T_Process(OBJ_ID,CLASS_ID,ObjState,nVer,REGU,Name) values(13,2,1,1,'机加工艺','P-003_机加工艺')",
                    "insert into T_PartProcess values(103,3,1,13,2,10001,0,1,1)",
                    "insert into T_Oper(OBJ_ID,CLASS_ID,ObjState,Name) values(23,3,1,'车端面')",
                    "insert into T_ProcessOper values(123,13,2,23,3,10001,0)",
                    "insert into TPPMTempData(ObjID,AssPath,RptID) values(2,'10001','R'),(1,'10002','R'),(3,'10003','R')");
                BritezaProcessData pd = ReadCard(db, LogConfig(db, "T_Process", "T_Oper"), "BatchProcessModel", "1");
                DataTable log = pd.DataTableMap["T_Log_"].DtTable;
                // part 2 has no process, so its row comes with no operation link
                Assert.Equal(1, LoadBatch(pd.DataTableMap["T_Log_"], "R"));
                // One batch row each for parts 2, 1 and 3.
                Assert.Equal(3, log.Rows.Count);
                foreach (DataRow oper in pd.DataTableMap[Opers].DtTable.Rows)
                {
                    // Each operation's roleA_id is the roleB_id of the batch row it hangs under,
                    // and both carry the same ParentObjID, so no operation is grouped under
                    // another part's process.
                    Assert.Equal(oper["ParentObjID"], log.Select("roleB_id=" + oper["roleA_id"])[0]["ParentObjID"]);
                }

                // saved, the parts with a process keep it, and part 2's new operation gets one
                DataTable opers = pd.DataTableMap[Opers].DtTable;
                opers.Select("PartID=2")[0]["工序名称"] = "装配";
                // The save goes through the batch table rather than the operation table.
                Assert.Equal(1, pd.DataTableMap["T_Log_"].BatchSaveDatabaseTableEap(0, null));
                // Three part links: part 1's and part 3's existing ones plus a new one for part 2.
                Assert.Equal(3L, Value(db, "select count(*) as v from T_PartProcess"));
                Assert.Equal("装配", Value(db, "select o.Name as v from T_PartProcess pp,T_ProcessOper po,T_Oper o"
                    + " where pp.roleA_id=2 and po.roleA_id=pp.roleB_id and o.OBJ_ID=po.roleB_id"));
            });
        }

        [Fact]
        public void ReleaseThenNewVersionOfTheProcessAndOfAnEditedOperation()
        {
            Run(db =>
            {
                SeedProcess(db);
                BritezaProcessData opened = OpenProcess(db, 11);
                // Release sets ObjState 2 on the process and on every level below it, down to tool
                // 41.
                Assert.Equal(1, opened.ProcessTable.ReleaseOtlObject("11"));
                Assert.Equal(2, opened.ProcessTable.GetProcessState("11"));
                Assert.Equal(2L, Value(db, "select ObjState as v from T_Tool where OBJ_ID=41"));

                // The old version is opened with readOnly 1, and NewReleaseProcess makes the
                // card's process a new version with a new object id.
                BritezaProcessData pd = OpenProcess(db, 11, 1);
                Assert.Equal(1, pd.ProcessTable.NewReleaseProcess(1, "Part", 0, 0));
                int version2 = pd.ProcessObjID;
                Assert.NotEqual(11, version2);
                // The new version keeps the process GUID of the one it came from.
                Assert.Equal("G-11", Value(db, "select ProcessGUID as v from T_Process where OBJ_ID=" + version2));
                DataRow turn = pd.DataTableMap[Opers].DtTable.Rows[0];
                turn["工序名称"] = "数控车";
                // IsUpdate marks the operation as edited, so the save gives it a new object
                // instead of changing the released one.
                turn["IsUpdate"] = 1;
                Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null));

                BritezaProcessData pd2 = OpenProcess(db, version2);
                DataTable opers2 = pd2.DataTableMap[Opers].DtTable;
                Assert.Equal(new object[] { "数控车", "铣键槽" }, Column(opers2, "工序名称"));
                // The edited operation is a new, unreleased object (state 1), while the untouched
                // 铣键槽 is still the released object (state 2) shared with version 1.
                Assert.Equal(new object[] { 1, 2 }, Column(opers2, "ObjState"));
                Assert.Equal(new object[] { "粗车" }, Column(pd2.DataTableMap[Steps].DtTable, "工步内容"));
                // The released operation 21 keeps its old name.
                Assert.Equal("车外圆", Value(db, "select Name as v from T_Oper where OBJ_ID=21"));
                // Version 1 still lists 车外圆, so the edit only reached the new version.
                Assert.Single(OpenProcess(db, 11, 1).DataTableMap[Opers].DtTable.Select("工序名称='车外圆'"));
            });
        }

        [Fact]
        public void ReleaseReachesEveryChildTableUnderALogLevel()
        {
            Run(db =>
            {
                SeedProcess(db);
                // Here the batch level sits under T_Oper, with both T_Equip and T_Step moved
                // beneath it.
                BritezaProcessData pd = ReadCard(db, LogConfig(db, "T_Oper", "T_Equip", "T_Step"));
                pd.ProcessTable.NewProcess(1, "", "", "0", "", "", "");
                Assert.Equal(1, pd.ProcessTable.OpenProcessDatabaseTable("11", 0));
                // an equipment added under the log row of step 31, saved, then the process released
                BritezaDataTable equips = pd.DataTableMap["T_Equip_T_OperEquip"];
                // The new equipment's parent is the roleB_id of the first batch row, the one on
                // step 31's link.
                Row(equips, equips.NewObject((int)pd.DataTableMap["T_Log_"].DtTable.Rows[0]["roleB_id"]))["设备名称"] = "车床";
                Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null));
                Assert.Equal(1, pd.ProcessTable.ReleaseOtlObject("11"));
                // Release reaches step 31 even though it now sits under the batch level rather
                // than directly under T_Oper.
                Assert.Equal(2L, Value(db, "select ObjState as v from T_Step where OBJ_ID=31"));
            });
        }

        [Fact]
        public void CopyProcessCopiesEveryLevelUnderTheNewParent()
        {
            Run(db =>
            {
                SeedProcess(db);
                Exec(db, "insert into T_Part values(2,1,'P-002','套',1)");
                BritezaProcessData pd = OpenProcess(db, 11);
                // CopyProcess links a copy to part 2 under the given name and switches the card's
                // ProcessObjID to the copy.
                Assert.Equal(1, pd.ProcessTable.CopyProcess(2, "Part", "P-002_机加工艺"));
                int copy = pd.ProcessObjID;
                Assert.NotEqual(11, copy);
                Assert.Equal(copy, Convert.ToInt32(Value(db, "select roleB_id as v from T_PartProcess where roleA_id=2")));
                Assert.Equal("P-002_机加工艺", Value(db, "select Name as v from T_Process where OBJ_ID=" + copy));

                BritezaProcessData original = OpenProcess(db, 11);
                BritezaProcessData copied = OpenProcess(db, copy);
                foreach (BritezaProcessData data in new BritezaProcessData[] { original, copied })
                {
                    Assert.Equal(new object[] { "车外圆", "铣键槽" }, Column(data.DataTableMap[Opers].DtTable, "工序名称"));
                    Assert.Equal(new object[] { "粗车" }, Column(data.DataTableMap[Steps].DtTable, "工步内容"));
                    Assert.Equal(new object[] { "外圆车刀" }, Column(data.DataTableMap[Tools].DtTable, "工装名称"));
                }
                // The tool rows carry different object ids, so the copy made a new tool rather
                // than linking the original one.
                Assert.NotEqual(original.DataTableMap[Tools].DtTable.Rows[0]["roleB_id"], copied.DataTableMap[Tools].DtTable.Rows[0]["roleB_id"]);
            });
        }

        [Fact]
        public void RouteNodesAreAddedAndReplacedThroughTheDialogAndLinkedOnSave()
        {
            Run(db =>
            {
                SeedProcess(db);
                SeedRoute(db);
                Exec(db, "insert into TPPMTempData(ObjID,AssPath,RptID) values(1,'10001','R')");
                // Batch mode and route nodes are both on, so route node dialogs act on the batch
                // table.
                BritezaProcessData pd = ReadCard(db, "BatchProcessModel", "1", "RouteNodeProcessModel", "1");
                BritezaDataTable opers = pd.DataTableMap[Opers];
                Assert.Equal(1, LoadBatch(opers, "R"));
                // The row of 铣键槽, kept to check its route node after the replace.
                DataRow mill = opers.DtTable.Rows[1];

                List<string> offered = new List<string>();
                // The operation is added after link 121 on node 71; the dialog offers only 车削,
                // which ChooseRouteNode picks.
                List<string> messages = WithDialogs(ChooseRouteNode("车削", offered), () =>
                    opers.AddRouteNode("121", 1, 101, 71, 11, 11, false));
                Assert.Empty(messages);
                Assert.Equal(new string[] { "车削" }, offered);
                // The new operation sits at index 1, right after the operation on node 71, with
                // RouteNodeID 72.
                DataRow added = opers.DtTable.Rows[1];
                Assert.Equal(72, added["RouteNodeID"]);
                added["工序名称"] = "半精车";

                offered.Clear();
                // Replacing the node of link 122 (now on node 73) offers only 磨削, and choosing it
                // moves the row to node 74.
                messages = WithDialogs(ChooseRouteNode("磨削", offered), () => opers.ReplaceRouteNode("122", 1, 73));
                Assert.Empty(messages);
                Assert.Equal(new string[] { "磨削" }, offered);
                Assert.Equal(74, mill["RouteNodeID"]);

                Assert.Equal(1, opers.BatchSaveDatabaseTableEap(0, null));
                // On save, route link 182 is moved to node 74.
                Assert.Equal(74L, Value(db, "select roleA_id as v from T_PlanRouteNodeOper where OBJ_ID=182"));
                BritezaProcessData pd2 = OpenProcess(db, 11, 0, "RouteNodeProcessModel", "1");
                DataTable opers2 = pd2.DataTableMap[Opers].DtTable;
                // Sorted by ordinal so the check covers each operation and its node, not the order
                // in which the card returns the rows.
                Assert.Equal(new string[] { "半精车 车削", "车外圆 下料", "铣键槽 磨削" },
                    opers2.Rows.Cast<DataRow>().Select(r => r["工序名称"] + " " + r["路线点"]).OrderBy(s => s, StringComparer.Ordinal));
            });
        }

        [Fact]
        public void ProductBomIsExpandedSavedClearedAndFillsTheBatchTable()
        {
            Run(db =>
            {
                // Product 900 holds part 2 (qty 2) and part 5 (qty 4, last column 1); part 2 holds
                // parts 3 (qty 2) and 4 (qty 3). Material is a column the BOM fills for its user
                // attribute.
                Exec(db, "insert into T_Part values(2,1,'A-100','部件',9),(3,1,'B-300','轴',1.5),(4,1,'B-400','套',0.5),(5,1,'S-500','螺钉',0.2)",
                    "insert into T_ProductPartLink values(201,900,2,1,2,0),(202,900,5,1,4,1)",
                    "insert into T_PartPartLink values(211,2,3,1,2,0,'1'),(212,2,4,1,3,0,'2')",
                    "alter table TPPMTempData add Material TEXT");
                // The culture is saved so the finally block can put it back after the BOM passes.
                CultureInfo culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // 4,5: a comma decimal separator
                try
                {
                    // Two passes: ClearBom must remove the first pass's rows, or report R would
                    // hold eight rows instead of four.
                    for (int i = 0; i < 2; i++)
                    {
                        SxProductPartBomEx bom = new SxProductPartBomEx(2, "");
                        bom.PlmDatabase = db;
                        bom.RptID = "R";
                        Assert.Equal(1, bom.ClearBom());
                        // ExpandBomEx expands product 900, giving the four parts that the checks
                        // below find in TPPMTempData.
                        Assert.Equal(1, bom.ExpandBomEx("900"));
                        bom[0].AddUserAttr("Material", "钢", "1", 0); // part 2's, for its children's rows
                        Assert.Equal(1, bom.SaveBom());
                    }
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
                // Four rows, one per part 2, 3, 4 and 5, after the second pass.
                Assert.Equal(4L, Value(db, "select count(*) as v from TPPMTempData where RptID='R'"));
                Assert.Equal(4.5, Value(db, "select Weight as v from TPPMTempData where ObjID=2"));
                Assert.Equal(0.2, Value(db, "select Weight as v from TPPMTempData where ObjID=5"));
                // Part 4's heap quantity is 6, which is 2 of part 2 times 3 of part 4.
                Assert.Equal(6.0, Value(db, "select HeapQnty as v from TPPMTempData where ObjID=4"));
                Assert.Equal(1L, Value(db, "select Borrow as v from TPPMTempData where ObjID=5"));
                // Part 4's serial number is "1.2", with its own link serial '2' after the dot.
                Assert.Equal("1.2", Value(db, "select AssSerialNO as v from TPPMTempData where ObjID=4"));
                // Only parts 3 and 4, the children of part 2, get Material, as the comment on
                // AddUserAttr says.
                Assert.Equal(new object[] { 3L, 4L }, Values(db, "select ObjID as v from TPPMTempData where Material='钢' order by ObjID"));

                BritezaProcessData pd = ReadCard(db, "BatchProcessModel", "1");
                BritezaDataTable opers = pd.DataTableMap[Opers];
                Assert.Equal(1, LoadBatch(opers, "R"));
                // The batch table lists the parts in the BOM's order, with their part numbers in
                // 零件号.
                Assert.Equal(new object[] { 2, 3, 4, 5 }, Column(opers.DtTable, "PartID"));
                Assert.Equal(new object[] { "A-100", "B-300", "B-400", "S-500" }, Column(opers.DtTable, "零件号"));
            });
        }

        [Fact]
        public void ProcessLockedByAnotherUserOpensOnlyReadOnlyUntilLockedForTheUser()
        {
            Run(db =>
            {
                SeedProcess(db);
                Exec(db, "update T_Process set EditUser='李四' where OBJ_ID=11");
                BritezaProcessData pd = ReadCard(db);
                pd.ProcessTable.NewProcess(1, "", "", "0", "", "", "");
                // For editing, a process locked by another user opens with 0 and loads no
                // operations; read-only (1) opens it.
                Assert.Equal(0, pd.ProcessTable.OpenProcessDatabaseTable("11", 0));
                Assert.Empty(pd.DataTableMap[Opers].DtTable.Rows);
                Assert.Equal(1, pd.ProcessTable.OpenProcessDatabaseTable("11", 1));

                // Taking the lock for the current user writes that user into EditUser.
                Assert.Equal(1, pd.UpdateProcessEditUser("11", BritezaProcessData.CurrentUser));
                Assert.Equal("张三", Value(db, "select EditUser as v from T_Process where OBJ_ID=11"));
                // An id containing SQL text is refused with 0, and the lock stays on the current
                // user.
                Assert.Equal(0, pd.UpdateProcessEditUser("11) or (1=1", "李四"));
                // With the lock now held, OpenProcess can open for editing and sees both
                // operations.
                Assert.Equal(2, OpenProcess(db, 11).DataTableMap[Opers].DtTable.Rows.Count);
            });
        }

        [Fact]
        public void ChildrenOfMoreThan998RowsAreLoadedInChunks()
        {
            Run(db =>
            {
                SeedProcess(db);
                // Replaces the two seeded links with 2000 links 100001…102000 to operations
                // 10001…12000; each gets a step link 200001…202000 to steps 30001…32000. Only step
                // links above 200000 get a T_Step row, which leaves out the seeded link 131.
                Exec(db, "delete from T_ProcessOper",
                    "with recursive n(i) as (select 1 union all select i+1 from n where i<2000)"
                    + " insert into T_ProcessOper(OBJ_ID,roleA_id,ROLEA_CLASS_ID,roleB_id,ROLEB_CLASS_ID) select 100000+i,11,2,10000+i,3 from n",
                    "insert into T_Oper(OBJ_ID,CLASS_ID,ObjState,Name) select roleB_id,3,1,'工序' from T_ProcessOper",
                    "insert into T_OperStep(OBJ_ID,roleA_id,ROLEA_CLASS_ID,roleB_id,ROLEB_CLASS_ID) select OBJ_ID+100000,roleB_id,3,roleB_id+20000,5 from T_ProcessOper",
                    "insert into T_Step(OBJ_ID,CLASS_ID,ObjState) select roleB_id,5,1 from T_OperStep where OBJ_ID>200000");
                BritezaProcessData pd = OpenProcess(db, 11);
                // 2000 parent ids are more than two chunks of 998, and every operation and every
                // step must still arrive.
                Assert.Equal(2000, pd.DataTableMap[Opers].DtTable.Rows.Count);
                Assert.Equal(2000, pd.DataTableMap[Steps].DtTable.Rows.Count);
            });
        }

        [Fact]
        public void DeletedLinkKeepsAnObjectStillLinkedElsewhere()
        {
            Run(db =>
            {
                SeedProcess(db);
                // Operation 22 is also linked to another process id (12) through link 123.
                Exec(db, "insert into T_ProcessOper values(123,12,2,22,3,10001,0)");
                BritezaProcessData pd = OpenProcess(db, 11);
                BritezaDataTable opers = pd.DataTableMap[Opers];
                opers.DeleteObject("121", "1");
                opers.DeleteObject("122", "1");
                Assert.Equal(1, pd.ProcessTable.SaveDatabaseTableEap(0, null));
                // Both links of process 11 are gone after the save.
                Assert.Equal(0L, Value(db, "select count(*) as v from T_ProcessOper where roleA_id=11"));
                // Operation 21, linked only to process 11, is deleted, while 22 stays because link
                // 123 still uses it.
                Assert.Equal(new object[] { 22L }, Values(db, "select OBJ_ID as v from T_Oper"));
            });
        }

        [Fact]
        public void FailedBomSaveRollsBackEveryRow()
        {
            // Run is not used because this test expects one message box.
            using (CxDalDatabase db = NewDatabase())
            {
                SxProductPartBomEx bom = new SxProductPartBomEx(3, "");
                bom.PlmDatabase = db;
                bom.RptID = "R";
                // The first item is valid, so its row would be written before the bad one fails.
                bom.Add(new SxBomItem());
                SxBomItem bad = new SxBomItem();
                // An ObjID that is not a number makes the save throw FormatException.
                bad.ObjID = "x";
                bom.Add(bad);
                List<string> messages = WithDialogs(null, () => Assert.Throws<FormatException>(() => bom.SaveBom()));
                Assert.Single(messages);
                // No row remains, so the row of the valid first item was rolled back too.
                Assert.Equal(0L, Value(db, "select count(*) as v from TPPMTempData"));
            }
        }

        #region 数据库与卡片
        /// <summary>
        /// Runs a job on a new database; a message box it shows fails the test instead of blocking it.
        /// </summary>
        private static void Run(Action<CxDalDatabase> job)
        {
            using (CxDalDatabase db = NewDatabase())
            {
                // Messages collected while the job ran are asserted empty, and the database is
                // disposed even if the job throws.
                Assert.Empty(WithDialogs(null, () => job(db)));
            }
        }
        /// <summary>
        /// A new database file with the tables of the shipped schema (ConfigFile/Schema.sql).
        /// </summary>
        internal static CxDalDatabase NewDatabase()
        {
            // Each database goes into its own new folder, so tests share no file.
            CxDalDatabase db = new CxDalDatabase(Path.Combine(TestFiles.NewFolder(), "Plm.db"));
            // The schema is read from the ConfigFile folder next to the test binaries;
            // initialize_sql prepares the script and execute_sql runs it.
            db.initialize_sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFile", "Schema.sql")));
            db.execute_sql();
            return db;
        }
        /// <summary>
        /// The card of the shipped configuration (or of the given one) on the database, with the given SETTINGS attributes
        /// (name, value, …) changed in memory; the current user is 张三.
        /// </summary>
        private static BritezaProcessData ReadCard(ICxDalDatabase db, params string[] settings)
        {
            // Each call loads a fresh configuration document, so changes from one card do not
            // reach the next.
            return ReadCard(db, TestFiles.LoadConfig(), settings);
        }
        private static BritezaProcessData ReadCard(ICxDalDatabase db, XmlDocument doc, params string[] settings)
        {
            // Settings come in name, value pairs; an odd count would index past the end of the
            // array.
            for (int i = 0; i < settings.Length; i += 2)
            {
                doc.DocumentElement["SETTINGS"].SetAttribute(settings[i], settings[i + 1]);
            }
            // CurrentUser is static and set before the card is built, so every card in a test acts
            // as the same user.
            BritezaProcessData.CurrentUser = "张三";
            BritezaProcessData pd = new BritezaProcessData();
            pd.PlmDatabase = db;
            // ReadConfigNode returns 1 when the configuration was read; any other value fails
            // here.
            Assert.Equal(1, pd.ReadConfigNode(doc.DocumentElement));
            return pd;
        }
        /// <summary>
        /// The shipped configuration with a TabType "-1" level T_Log over the named child tables of the
        /// named table; its attribute 批次工时 is the column BatchTime, added here to those tables' links,
        /// and the part and process attributes, which a batch level reads from the same links, are left out.
        /// </summary>
        private static XmlDocument LogConfig(ICxDalDatabase db, string parentTab, params string[] tabs)
        {
            XmlDocument doc = TestFiles.LoadConfig();
            // The parent is found by TabName anywhere in the document; a missing one makes the
            // cast and AppendChild fail.
            XmlElement parent = (XmlElement)doc.SelectSingleNode("//DATATABLE[@TabName='" + parentTab + "']");
            XmlElement log = (XmlElement)parent.AppendChild(doc.CreateElement("DATATABLE"));
            log.SetAttribute("TabName", "T_Log");
            log.SetAttribute("TabType", "-1");
            log.InnerXml = "<ATTRIBUTES><ATTRIBUTE AttrName=\"BatchTime\" AttrDisplayName=\"批次工时\" AttrType=\"2\" /></ATTRIBUTES>";
            // Both attribute groups are removed because a batch level would read them from the
            // same links, which lack those columns.
            doc.DocumentElement.RemoveChild(doc.DocumentElement["PARTATTRS"]);
            doc.DocumentElement.RemoveChild(doc.DocumentElement["PROCESSATTRS"]);
            foreach (string tab in tabs)
            {
                // AppendChild moves the existing child DATATABLE from the parent to the log level
                // rather than copying it.
                XmlElement table = (XmlElement)log.AppendChild(parent.SelectSingleNode("DATATABLE[@TabName='" + tab + "']"));
                // Each moved table's link table gets the BatchTime column the log level's
                // attribute maps to.
                Exec(db, "alter table " + table.GetAttribute("LinkTabName") + " add column BatchTime DOUBLE");
            }
            return doc;
        }
        /// <summary>
        /// The process opened on a new card, for editing (readOnly 0) or to read.
        /// </summary>
        private static BritezaProcessData OpenProcess(ICxDalDatabase db, int processID, int readOnly = 0, params string[] settings)
        {
            // The settings are passed on to ReadCard, so route and batch options apply before the
            // process is opened.
            BritezaProcessData pd = ReadCard(db, settings);
            // NewProcess prepares the card before OpenProcessDatabaseTable, which must return 1
            // for the helper to succeed.
            pd.ProcessTable.NewProcess(1, "", "", "0", "", "", "");
            Assert.Equal(1, pd.ProcessTable.OpenProcessDatabaseTable(processID.ToString(), readOnly));
            return pd;
        }
        /// <summary>
        /// The operations of the parts of a BOM expansion, for batch editing.
        /// </summary>
        private static int LoadBatch(BritezaDataTable opers, string rptID)
        {
            List<DataRow> linkRows = null;
            List<DataRow> tableRows = null;
            string idList = "";
            // Clearing the version map keeps versions from an earlier load out of this one.
            opers.ProcessData.ProcessVersionMap.Clear();
            // The ref lists and the id list are outputs this helper discards; only the return code
            // is passed back.
            return opers.GetBatchProcessBomData("", "", 3, "", rptID, "T_Part", "", "", 0, null, ref linkRows, ref tableRows, ref idList);
        }
        /// <summary>
        /// Part 1 with process 11 (T_PartProcess 101): operations 21 车外圆 and 22 铣键槽 (links 121, 122),
        /// under 21 step 31 (131) with tool 41 (141). Class ids as in Schema.sql.
        /// </summary>
        internal static void SeedProcess(ICxDalDatabase db)
        {
            // T_PartProcess, T_ProcessOper, T_OperStep and T_StepTool rows are positional, so
            // their value order follows the column order in Schema.sql.
            Exec(db, "insert into T_Part values(1,1,'P-001','轴',2.5)",
                "insert into T_Process(OBJ_ID,CLASS_ID,SourceID,ObjState,nVer,EditUser,ProcessGUID,REGU,ReguType,Name,Code)"
                + " values(11,2,11,1,1,'','G-11','机加工艺','机加工艺','P-001_机加工艺','GY-01')",
                "insert into T_PartProcess values(101,1,1,11,2,10001,0,1,1)",
                "insert into T_Oper(OBJ_ID,CLASS_ID,ObjState,OperNo,Name,UnitTime,IsKey) values(21,3,1,'10','车外圆',1.5,1),(22,3,1,'20','铣键槽',0.5,0)",
                "insert into T_ProcessOper values(121,11,2,21,3,10001,0),(122,11,2,22,3,10002,0)",
                "insert into T_Step(OBJ_ID,CLASS_ID,ObjState,StepContent) values(31,5,1,'粗车')",
                "insert into T_OperStep values(131,21,3,31,5,10001,0)",
                "insert into T_Tool(OBJ_ID,CLASS_ID,ObjState,ToolName) values(41,6,1,'外圆车刀')",
                "insert into T_StepTool values(141,31,5,41,6,10001,0)");
        }
        /// <summary>
        /// Part 1's route 61 with nodes 71 下料, 72 车削, 73 热处理, 74 磨削 (OrderNo 10…40); operation 21 on
        /// node 71 (link 181), 22 on node 73 (link 182).
        /// </summary>
        private static void SeedRoute(ICxDalDatabase db)
        {
            // Part route link 161 ties part 1 to route 61, which has all four nodes; only nodes 71
            // and 73 carry operations.
            Exec(db, "insert into T_PlanRoute values(61,8)",
                "insert into T_PlanRouteNode values(71,9,'下料',10),(72,9,'车削',20),(73,9,'热处理',30),(74,9,'磨削',40)",
                "insert into T_PartRoute values(161,1,1,61,8,1,1)",
                "insert into T_RouteRouteNode values(171,61,8,71,9),(172,61,8,72,9),(173,61,8,73,9),(174,61,8,74,9)",
                "insert into T_PlanRouteNodeOper values(181,71,9,21,3,1),(182,73,9,22,3,1)");
        }
        private static void Exec(ICxDalDatabase db, params string[] sqls)
        {
            // Statements run one at a time, in order, on the same connection.
            foreach (string sql in sqls)
            {
                db.initialize_sql(sql);
                db.execute_sql();
            }
        }
        /// <summary>
        /// The column v of the first row.
        /// </summary>
        private static object Value(ICxDalDatabase db, string sql)
        {
            // Indexing the first element throws if the query returns no row.
            return Values(db, sql)[0];
        }
        private static object[] Values(ICxDalDatabase db, string sql)
        {
            List<object> values = new List<object>();
            db.initialize_sql(sql);
            db.execute_sql();
            // Rows are read until is_eof, taking the column named v from each, which is why every
            // query aliases its result as v.
            for (; !db.is_eof(); db.move_next())
            {
                values.Add(db.get_field("v"));
            }
            return values.ToArray();
        }
        private static DataRow Row(BritezaDataTable table, int roleBID)
        {
            // Throws if no row of the table has that roleB_id.
            return table.DtTable.Select("roleB_id=" + roleBID)[0];
        }
        private static object[] Column(DataTable table, string name)
        {
            // Values keep the table's row order, so comparisons against arrays check order as well
            // as content.
            return table.Rows.Cast<DataRow>().Select(r => r[name]).ToArray();
        }
        #endregion

        #region 对话框
        /// <summary>
        /// Runs the body while a WinForms timer answers the dialogs it opens: answer handles its own
        /// dialog, a message box is closed and its text returned.
        /// </summary>
        private static List<string> WithDialogs(Func<Form, bool> answer, Action body)
        {
            List<string> messages = new List<string>();
            // A WinForms timer ticks on the UI thread only while messages are pumped, which the
            // dialogs opened by the body do.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied to a list first because closing a form changes
                // Application.OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form that the answer function handled is skipped.
                    if (answer != null && answer(form))
                    {
                        continue;
                    }
                    // A form with a private msgbox_text field is treated as a message box; its
                    // text is recorded before it is closed.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null && form.Visible)
                    {
                        messages.Add((string)text.GetValue(form));
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                body();
            }
            finally
            {
                // Disposing the timer stops it, so it stops answering dialogs once the body ends,
                // whether or not it threw.
                timer.Dispose();
            }
            return messages;
        }
        /// <summary>
        /// Answers FcxAddRouteNode: notes the offered node names and chooses the named one.
        /// </summary>
        private static Func<Form, bool> ChooseRouteNode(string nodeName, List<string> offered)
        {
            return form =>
            {
                FcxAddRouteNode dialog = form as FcxAddRouteNode;
                // Returning false leaves any other form, or a hidden route node dialog, to the
                // message box handling.
                if (dialog == null || !dialog.Visible)
                {
                    return false;
                }
                foreach (ListViewItem item in dialog.RouteNodeList.Items)
                {
                    // The second subitem holds the node name; every offered name is noted, and
                    // only the matching item ends up selected.
                    offered.Add(item.SubItems[1].Text);
                    item.Selected = item.SubItems[1].Text == nodeName;
                }
                // Clicking the 确定 button confirms the choice and closes the dialog.
                dialog.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
                return true;
            };
        }
        #endregion
    }
}
