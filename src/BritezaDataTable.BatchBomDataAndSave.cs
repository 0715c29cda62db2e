/*
 * Loads the processes, operations and link rows for a batch of parts into in-memory DataTables,
 * saves them back through the EAPLib object calls, and lists the process IDs in use.
 * GetBatchProcessBomData builds one joined query over the BOM table, part–process links,
 * processes, this table's link table and its own table, then walks the result once to fill DtTable
 * (or the caller's lists), optional link rows and child tables. BatchSaveDatabaseTableEap walks
 * DtTable in row order, creating or editing the owning process whenever the part or process
 * changes, then creating, editing or releasing each row's own object. Both rely on shared static
 * ProcessData state: the load fills ProcessVersionMap and IndexName aliases that later reads and
 * the save use. A table with TabType "-1" only fans each call out to its children, passing itself
 * as link_dt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Excel = Microsoft.Office.Interop.Excel; 
using EAPLIB = Interop.EAPLib;

namespace CardModal
{
    public partial class BritezaDataTable :  DataModal.BritezaDataMetaTable
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b; null comes back as null, which the string concatenations below turn
        /// into an empty literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Returns 1 when rows were loaded, or in group mode even when none were found; returns 0
        /// when the table has no attributes, the query fails, the result is empty, or any exception
        /// is caught after showing a message. When link_dt is given, new link rows go into
        /// link_rows and this table's rows go into table_rows instead of straight into DtTable.
        /// </summary>
        public int GetBatchProcessBomData(string objID, string className, int applicationScene, string dynamicCondition, string rptID, string bomTableName, string batchCondition, string batchOrderBy, int readOnly, BritezaDataTable link_dt, ref List<DataRow> link_rows, ref List<DataRow> table_rows, ref string strObjIDList)
        {
            try
            {
                // A "-1" table is a group table: each child runs the full load with this table as
                // link_dt, so link rows from all children collect in table_rows1 and each child's
                // own rows collect in a list kept under its TabName.
                if (this.TabType == "-1")
                {
                    List<DataRow> table_rows1 = new List<DataRow>();
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DataRow>> link_table_rows = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DataRow>>();
                    System.Collections.Generic.Dictionary<string, string> table_IDList = new System.Collections.Generic.Dictionary<string, string>();
                    foreach (BritezaDataTable dt in this.ChildList)
                    {
                        string ID = "";
                        System.Collections.Generic.List<DataRow> rows = new System.Collections.Generic.List<DataRow>();
                        dt.GetBatchProcessBomData(objID, className, applicationScene, dynamicCondition, rptID, bomTableName, batchCondition, batchOrderBy, readOnly, this, ref table_rows1, ref rows, ref ID);
                        // Dictionary.Add throws on a repeated TabName; the outer catch then shows
                        // the error message and the method returns 0.
                        link_table_rows.Add(dt.TabName, rows);
                        table_IDList.Add(dt.TabName, ID);
                    }
                    // No link row from any child means nothing matched; 1 is still returned and no
                    // table is changed.
                    if (table_rows1.Count == 0)
                    {
                        return 1;
                    }

                    // The link rows are ordered with the FcxSortLinkRws comparer before being
                    // added, so DtTable holds them in that order rather than in child order.
                    table_rows1.Sort(new CardModal.FcxSortLinkRws());             
                    int count = table_rows1.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // These rows were made by this.DtTable.NewRow inside the child call (as
                        // link_dt.DtTable.NewRow), so they belong to this table and can be added
                        // to it.
                        this.DtTable.Rows.Add(table_rows1[i]);
                    }
                    foreach (BritezaDataTable dt in this.ChildList)
                    {
                        if(link_table_rows.ContainsKey(dt.TabName))
                        {
                            List<DataRow> rows = link_table_rows[dt.TabName];                            
                            int rowCount = rows.Count;
                            for (int i = 0; i < rowCount; i++)
                            {                               
                                // The child's rows were made by its own DtTable.NewRow and were
                                // held back while table_rows was non-null, so they are only added
                                // here.
                                dt.DtTable.Rows.Add(rows[i]);
                            }

                            List<DataRow> master_rows = null;
                            List<DataRow> link_rows1 = null;
                            string masterTabTip = "";
                            // The ID recorded for the child is handed, together with the child's
                            // ClassID, to each grandchild's OpenDatabaseTable as the master ID.
                            string masterID = table_IDList[dt.TabName];
                            foreach (BritezaDataTable dt1 in dt.ChildList)
                            {
                                dt1.OpenDatabaseTable("", dt.ClassID,masterID, null, ref master_rows, ref link_rows1, ref masterTabTip);                                
                            }                          
                        }
                    }
                  
                    return 1;
                }
                // Without attributes there are no columns to select or fill, so nothing is loaded.
                if (this.DataAttrs.Count < 1)
                {
                    return 0;
                }
                // addPartIDList holds the roleB IDs already turned into rows so repeats in the
                // result are skipped; processIDList collects process IDs for UpdateProcessEditUser
                // at the end.
                System.Collections.Generic.List<string> addPartIDList = new List<string>();
                string processIDList = "";
                //增加工艺视图前的部件ID
                string OldPartID = "";
                //增加工艺视图前的工艺ID
                string OldProcessID = "";

                // OrderNoL keeps its last read value across rows when the field is null; index is
                // the first numeric suffix given to column aliases below.
                string OrderNoL = "0";
                int index = 8;

                // The query is built as four parts (select, from, where, order by) and joined at
                // the end; the TPPMTempData join keeps only objects registered under rptID.
                string strSQL = "select " + bomTableName + ".OBJ_ID as PartID,";//选择部件
                string strSQLFrom = " from TPPMTempData," + bomTableName;
                string strSQLWhere = " where " + bomTableName + ".OBJ_ID=TPPMTempData.ObjID and TPPMTempData.RptID='" + EscapeSqlLiteral(rptID) + "'";
                string strSQLOrderBy = "  order by ";


                string LinkTableName = LinkTabName;
                string DBTabName = DbTabName;
                // Grows into "(a.roleA_id in (...) or a.roleA_id in (...))" as roleB IDs are read,
                // and becomes the condition for loading the child tables.
                string strSQLLink = "(a.roleA_id in (";
                string LinkIDList = "";
                string LinkRoleBClassID = "0";

                string lastPartID = "";
                string lastProcessID = "";
                string routeNodeID = "";                
                string lastRouteNodeID = "";


                // Parts in this list have rows with no process dropped in the loop below.
                System.Collections.Generic.List<string> PartIDList = this.GetBatchProcessPartList(rptID, bomTableName, dynamicCondition, batchCondition);

                //工艺ID
                strSQL = strSQL + "T_PartProcess.OBJ_ID as ProcessLinkID,";
                strSQL += "T_Process.OBJ_ID as ProcessID,T_Process.nVer,";

                //作业ID,工序ID，工序与作业的关系ID，排列序号
                strSQL = strSQL + LinkTableName + ".OBJ_ID as OperLinkID,"
                    + LinkTableName + ".roleA_id,"
                    + LinkTableName + ".roleB_id,"
                    + LinkTableName + ".ROLEB_CLASS_ID,"
                    + LinkTableName + ".OrderNo,"
                    + LinkTableName + ".OrderNoL";

                // Link attributes are aliased as "<link_dt.DbTabName>__<AttrName>", the same name
                // rebuilt when the link row is filled, so both must stay the same.
                if (link_dt != null)
                {
                    foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                    {
                        string attrName = link_dt.DbTabName + "__" + dataAttr.AttrName;
                        strSQL = strSQL + "," + LinkTableName + "." + dataAttr.AttrName + " as " + attrName;                         
                    }
                }

                //部件工艺连接属性
                strSQLFrom = strSQLFrom + " left join T_PartProcess on("
                    + bomTableName + ".OBJ_ID=T_PartProcess.roleA_id and "
                    + bomTableName + ".CLASS_ID=T_PartProcess.ROLEA_CLASS_ID) ";
                //工艺属性
                strSQLFrom = strSQLFrom + " left join T_Process on(T_PartProcess.roleB_id=T_Process.OBJ_ID and T_PartProcess.ROLEB_CLASS_ID=T_Process.CLASS_ID ";

               

                // In editable mode the process filter sits in the ON clause of a left join, so
                // parts with no matching process still come back with null process columns; in
                // read-only mode the filter goes into WHERE instead, so only parts with such a
                // process remain.
                if (readOnly == 0)
                {
                    strSQLFrom = strSQLFrom + " and (T_Process.ObjState=1  and (T_Process.EditUser is null or T_Process.EditUser='' or T_Process.EditUser='" + EscapeSqlLiteral(BritezaProcessData.CurrentUser) + "') and T_Process.REGU='" + EscapeSqlLiteral(ProcessData.RegulationsName) + "' and T_PartProcess.IsWork=1 )";
                }
                strSQLFrom = strSQLFrom + ")";

                //工序作业连接属性
                strSQLFrom = strSQLFrom + " left join " + LinkTableName + " on(T_Process.OBJ_ID=" + LinkTableName + ".roleA_id and T_Process.CLASS_ID=" + LinkTableName + ".ROLEA_CLASS_ID) ";
                //作业属性
                strSQLFrom = strSQLFrom + " left join " + DBTabName + " on(" + LinkTableName + ".roleB_id=" + DBTabName + ".OBJ_ID and " + LinkTableName + ".ROLEB_CLASS_ID=" + DBTabName + ".CLASS_ID)";

                // This route-node condition is repeated in the row loop, after the loop and in the
                // save; all copies must agree or columns selected here are read where they are
                // missing, or the reverse.
                if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && String.Compare(this.ClassName, ProcessData.RouteNodeInClass, true) == 0)
                {
                    strSQL = strSQL + ",T_PlanRouteNodeOper.OBJ_ID as RouteNodeLinkID,T_PlanRouteNode.OBJ_ID as RouteNodeID,T_PlanRouteNode.NodeName";
                    
                    strSQLFrom = strSQLFrom + " left join T_PlanRouteNodeOper on(" + DBTabName + ".OBJ_ID=T_PlanRouteNodeOper.roleB_id and " + DBTabName + ".CLASS_ID=T_PlanRouteNodeOper.ROLEB_CLASS_ID)";
                    strSQLFrom = strSQLFrom + " left join T_PlanRouteNode on(T_PlanRouteNodeOper.roleA_id=T_PlanRouteNode.OBJ_ID and T_PlanRouteNodeOper.ROLEA_CLASS_ID=T_PlanRouteNode.CLASS_ID)";

                }


                // The suffix is appended to whatever IndexName already holds and stored back on
                // the shared attribute object, so later reads by alias use the changed name. With
                // two part attributes and one process attribute, the suffixes are 8, 9 and 10, and
                // this table's attributes start at 11.
                foreach (BritezaDataAttr dataAttr in ProcessData.PartAttrs)
                {
                    dataAttr.IndexName = dataAttr.IndexName + index.ToString();
                    index++;
                    strSQL = strSQL + "," + bomTableName + "." + dataAttr.AttrName + " as " + dataAttr.IndexName;
                }
                foreach (BritezaDataAttr dataAttr in ProcessData.ProcessAttrs)
                {
                    dataAttr.IndexName = dataAttr.IndexName + index.ToString();
                    index++;
                    strSQL = strSQL + ",T_Process." + dataAttr.AttrName + " as " + dataAttr.IndexName;
                }
                strSQL = strSQL + "," + DBTabName + ".SourceID";
                strSQL = strSQL + "," + DBTabName + ".ObjState";

                // Only attributes with AttrClass 0 or below are columns of DBTabName; the others
                // are skipped here and again when values are copied into the row.
                foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                {
                    if (dataAttr.AttrClass <= 0)
                    {
                        dataAttr.IndexName = dataAttr.IndexName + index.ToString();
                        index++;
                        strSQL = strSQL + "," + DBTabName + "." + dataAttr.AttrName + " as " + dataAttr.IndexName;
                    }
                }
                // The regulation and IsWork test in WHERE turns the process left join into a
                // filter, so in this mode parts without a matching process are dropped.
                if (readOnly == 1) // 显示所有工艺
                {
                    strSQLWhere = strSQLWhere + " and T_Process.REGU='" + EscapeSqlLiteral(ProcessData.RegulationsName) + "' and T_PartProcess.IsWork=1";
                }
                // dynamicCondition is appended as raw SQL; an empty string adds nothing.
                if (dynamicCondition != string.Empty)
                {
                    strSQLWhere = strSQLWhere + " and " + dynamicCondition;
                }
                // References to T_Part are renamed to the BOM table, for example "T_Part.Code>0"
                // with bomTableName T_Bom becomes "T_Bom.Code>0"; the same rewrite is applied to
                // the order clause below.
                if (batchCondition != string.Empty)
                {
                    if (batchCondition.IndexOf("T_Part.") >= 0)
                    {
                        batchCondition = batchCondition.Replace("T_Part.", bomTableName + ".");
                    }
                    strSQLWhere = strSQLWhere + " and " + batchCondition;
                }
                // The loop below notices a new part or process only by comparing each row with the
                // previous one, so the ordering must keep all rows of one part and one process
                // together; process ID and link order follow the batch or assembly-path order.
                if (batchOrderBy != string.Empty)
                {
                    if (batchOrderBy.IndexOf("T_Part.") >= 0)
                    {
                        batchOrderBy = batchOrderBy.Replace("T_Part.", bomTableName + ".");
                    }
                    strSQLOrderBy = strSQLOrderBy + batchOrderBy;
                    strSQLOrderBy = strSQLOrderBy + ",";
                }
                else
                {
                    strSQLOrderBy = strSQLOrderBy + "TPPMTempData.AssPath,";
                }
               
                strSQLOrderBy = strSQLOrderBy + "T_Process.OBJ_ID,";

                strSQLOrderBy = strSQLOrderBy + LinkTableName + ".OrderNoL," + LinkTableName + ".OrderNo," + LinkTableName + ".OBJ_ID";
                
                string strFullSQL = strSQL + strSQLFrom + strSQLWhere + strSQLOrderBy;
                                
                // A failed query shows a message box and returns 0 without touching any table.
                try
                {
                    PlmDatabase.initialize_sql(strFullSQL);
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("查询失败！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return 0;
                }


                // Both an end-of-data state and a zero record count mean there is nothing to load,
                // so 0 is returned.
                if (PlmDatabase.is_eof())
                {
                    return 0;
                }
                if(PlmDatabase.get_record_count() ==0)
                {
                    return 0;
                }

                // linkRoleBID is the roleB ID of the last link row created; every data row until
                // the next link row points at it through roleA_id.
                int linkRoleBID = 0;
                string lastOrderNoL = "";


                // Counts IDs in the current IN list so the list can be split into chunks.
                int linkIDCount = 0;
                while (!PlmDatabase.is_eof())
                {
                    int iProcessID = 0;
                    int iProcessLinkID = 0;
                    lastPartID = PlmDatabase.get_field("PartID").ToString();
                  

                    object tmpValue = null;
                    tmpValue = PlmDatabase.get_field("ProcessID");
                    if (tmpValue != null)
                    {
                        lastProcessID = tmpValue.ToString();
                        iProcessID = int.Parse(lastProcessID);
                        if (processIDList == "")
                        {
                            processIDList = lastProcessID;
                        }
                        else
                        {
                            processIDList = processIDList + "," + lastProcessID;
                        }

                    }
                    else
                    {
                        lastProcessID = "";
                        iProcessID = ProcessData.NewOBJID();

                    }


                    // On the first row of a new part, a row with no process is dropped when the
                    // part is in PartIDList, and a row whose process is already in
                    // ProcessVersionMap is dropped; otherwise the process's nVer is recorded.
                    // Because dropped rows skip the update of OldPartID and OldProcessID, the
                    // following rows of that process are treated as new too and dropped the same
                    // way.
                    if (lastPartID != OldPartID)
                    {


                        if (lastProcessID == string.Empty)
                        {
                            if (PartIDList.Contains(lastPartID))
                            {
                                PlmDatabase.move_next();
                                continue;
                            }
                        }

                        if (lastProcessID != string.Empty)
                        {
                            if (ProcessData.ProcessVersionMap.ContainsKey(lastProcessID))
                            {
                                PlmDatabase.move_next();
                                continue;
                            }

                            object oVerMap = PlmDatabase.get_field("nVer");
                            if (oVerMap != null)
                            {
                                string nVer = oVerMap.ToString();
                                if (nVer != string.Empty)
                                {
                                    int Ver = int.Parse(nVer);
                                    ProcessData.ProcessVersionMap.Add(lastProcessID, Ver);

                                }
                            }                          
                        }
                    }
                    else
                    {
                        // Within the same part, rows with no process are dropped; a change of
                        // process gets the same version-map check and recording as above.
                        if (lastProcessID == string.Empty)
                        {
                            PlmDatabase.move_next();
                            continue;
                        }
                        if (lastProcessID != OldProcessID && lastProcessID != "")
                        {
                            if (ProcessData.ProcessVersionMap.ContainsKey(lastProcessID))
                            {
                                PlmDatabase.move_next();
                                continue;
                            }
                            object oVerMap = PlmDatabase.get_field("nVer");
                            if (oVerMap != null)
                            {
                                string nVer = oVerMap.ToString();
                                if (nVer != string.Empty)
                                {
                                    int Ver = int.Parse(nVer);
                                    ProcessData.ProcessVersionMap.Add(lastProcessID, Ver);
                                }
                            } 
                        }
                    }


                    // A missing part–process link leaves iProcessLinkID at 0.
                    tmpValue = PlmDatabase.get_field("ProcessLinkID");
                    if (tmpValue != null)
                        iProcessLinkID = int.Parse(tmpValue.ToString());

                    // The row stays detached until it is either handed to the caller or added to
                    // DtTable at the end of this pass; a row dropped after this point is simply
                    // discarded.
                    DataRow table_row = this.DtTable.NewRow();

                    tmpValue = PlmDatabase.get_field("SourceID");
                    if (tmpValue != null)
                    {
                        string strSourceID = tmpValue.ToString();
                        if(strSourceID != string.Empty)
                        {
                            table_row["SourceID"] = int.Parse(strSourceID);
                        }                        
                    }

                    tmpValue = PlmDatabase.get_field("ObjState");
                    if (tmpValue != null)
                    {
                        string strState = tmpValue.ToString();
                        if (strState != string.Empty)
                        {
                            table_row["ObjState"] = int.Parse(strState);
                        }
                    }

                    // A null OperLinkID means the left join found no operation for this process;
                    // this decides further down whether the row takes the stored link ID or a new
                    // one.
                    object oLinkOBJID = PlmDatabase.get_field("OperLinkID");
                    object oROLEB_CLASS_ID = PlmDatabase.get_field("ROLEB_CLASS_ID");
                    object oroleB_id = PlmDatabase.get_field("roleB_id");
                    if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && String.Compare(this.ClassName, ProcessData.RouteNodeInClass, true) == 0)
                    {
                        object oRouteNodeID = PlmDatabase.get_field("RouteNodeID");
                        if (oRouteNodeID != null)
                        {
                            routeNodeID = oRouteNodeID.ToString();
                            if (routeNodeID != string.Empty)
                            {
                                table_row["RouteNodeID"] = int.Parse(routeNodeID);
                            }

                        }
                        object oRouteLinkID = PlmDatabase.get_field("RouteNodeLinkID");
                        if (oRouteLinkID != null)
                        {
                            string strRouteNodeLinkID = oRouteLinkID.ToString();
                            if (strRouteNodeLinkID != string.Empty)
                            {
                                table_row["RouteNodeLinkID"] = int.Parse(strRouteNodeLinkID);
                            }
                        }
                        // The node name is written only on the first row of a run with the same
                        // route node, so later rows of that node leave the column empty.
                        object oNodeName = PlmDatabase.get_field("NodeName");
                        if (oNodeName != null)
                        {
                            if (routeNodeID != lastRouteNodeID && routeNodeID != "")
                            {
                                table_row[ProcessData.RouteNodeName] = oNodeName.ToString();
                            }

                        }
                    }

                    // With link_dt, rows are grouped by OrderNoL: a new link row is made whenever
                    // OrderNoL, the part or the process changes. For one process with OrderNoL
                    // values 1, 1, 2, two link rows are made; the first two data rows point at the
                    // first one and the third at the second. int.Parse of an empty OrderNoL throws
                    // and ends in the outer catch.
                    if (link_dt != null)
                    {
                        object oTempID = PlmDatabase.get_field("OrderNoL");

                        if (oTempID != null)
                        {
                            OrderNoL = oTempID.ToString();
                        }
                        table_row["OrderNoL"] = int.Parse(OrderNoL);
                        if (OrderNoL != lastOrderNoL || lastPartID != OldPartID || lastProcessID != OldProcessID)
                        {
                            DataRow LinkRow = link_dt.DtTable.NewRow();
                            // The link row keeps the stored operation link ID when there is one,
                            // and always gets a new roleB ID that the data rows below use as their
                            // roleA_id.
                            LinkRow["OBJ_ID"] = (oLinkOBJID != null) ? int.Parse(oLinkOBJID.ToString()) : ProcessData.NewOBJID();
                            LinkRow["roleA_id"] = iProcessID;
                            linkRoleBID = ProcessData.NewOBJID();
                            LinkRow["roleB_id"] = linkRoleBID;
                            LinkRow["ParentObjID"] = iProcessID;
                            LinkRow["EditObjID"] = linkRoleBID;
                            LinkRow["OrderNo"] = int.Parse(OrderNoL);
                            // Attribute type codes are converted as follows: "1" to int and "2" to
                            // double, with a value of "0" left unset as DBNull; "3" to bool; "0"
                            // and any other code are stored as text. Any parse failure is rethrown
                            // and reaches the outer catch.
                            foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                            {
                                try
                                {
                                    string attrName = link_dt.DbTabName + "__" + dataAttr.AttrName;
                                    string attrDisName = dataAttr.AttrDisplayName;

                                    object oValue = PlmDatabase.get_field(attrName);
                                    if (oValue != null)
                                    {
                                        string attrValue = oValue.ToString();
                                        string attrType = dataAttr.AttrType;
                                        if (attrType == "0")
                                        {
                                            LinkRow[attrDisName] = attrValue;
                                        }
                                        else if (attrType == "1")
                                        {
                                            if (attrValue != "0")
                                            {
                                                LinkRow[attrDisName] = int.Parse(attrValue);
                                            }
                                                
                                        }
                                        else if (attrType == "2")
                                        {
                                            if (attrValue != "0")
                                            {
                                                LinkRow[attrDisName] = double.Parse(attrValue);
                                            }
                                                
                                        }
                                        else if (attrType == "3")
                                        {
                                            LinkRow[attrDisName] = bool.Parse(attrValue);
                                        }
                                        else
                                        {
                                            LinkRow[attrDisName] = attrValue;
                                        }
                                    }
                                }
                                catch (Exception exp)
                                {
                                    throw exp;
                                }
                            }

                            link_rows.Add(LinkRow);

                        }

                        // With a link table, the data row hangs under the link row through its
                        // roleB ID; without one, roleA_id is the process itself.
                        table_row["roleA_id"] = linkRoleBID;

                        lastOrderNoL = OrderNoL;

                    }
                    else
                    {
                        table_row["roleA_id"] = iProcessID;
                    }
                    table_row["PartID"] = int.Parse(lastPartID);
                    table_row["ProcessLinkID"] = iProcessLinkID;
                    table_row["ParentObjID"] = iProcessID;

                    // Part attributes are copied only on a part's first row and process attributes
                    // only on a process's first row, so later rows of the same group leave those
                    // columns empty; the save relies on the first row of each group to create or
                    // edit the process.
                    if (lastPartID != OldPartID)
                    {
                        this.GetBatchProcessAttrValue(ref ProcessData.PartAttrs,ref table_row);

                        if (lastProcessID != "")
                        {
                            this.GetBatchProcessAttrValue(ref ProcessData.ProcessAttrs, ref table_row);
                        }
                    }
                    else if (lastProcessID != OldProcessID && lastProcessID != "")
                    {
                        this.GetBatchProcessAttrValue(ref ProcessData.ProcessAttrs, ref table_row);
                    }





                    // The same roleB ID can come back on several rows because of the joins; only
                    // its first row is kept. A link row made for a dropped row stays in link_rows.
                    if (oLinkOBJID != null)
                    {
                        string roleBID = oroleB_id.ToString();
                        if (addPartIDList.Contains(roleBID))
                        {
                            PlmDatabase.move_next();
                            continue;
                        }
                        addPartIDList.Add(roleBID);

                        table_row["OBJ_ID"] = int.Parse(oLinkOBJID.ToString());
                        table_row["roleB_id"] = int.Parse(roleBID);
                        table_row["EditObjID"] = int.Parse(roleBID);

                        // Overwritten on every row, so the class ID of the last operation read is
                        // the one used when loading the child tables.
                        LinkRoleBClassID = oROLEB_CLASS_ID.ToString();

                        // The first chunk takes 998 IDs: the first ID sets the count to 1 and
                        // later ones are added while the count is below 998. On overflow the chunk
                        // is closed with ") or a.roleA_id in (" and a new one starts with the
                        // current ID but a count of 0, so each later chunk holds 999 IDs.
                        if (LinkIDList == "")
                        {
                            LinkIDList = oroleB_id.ToString();
                            linkIDCount++;
                        }
                        else
                        {
                            if (linkIDCount < 998)
                            {
                                LinkIDList = LinkIDList + "," + oroleB_id.ToString();
                                linkIDCount++;
                            }
                            else
                            {
                                strSQLLink = strSQLLink + LinkIDList + ") or a.roleA_id in (";
                                LinkIDList = oroleB_id.ToString();
                                linkIDCount = 0;

                            }
                        }

                    }
                    else
                    {
                        // Without an operation, one new ID serves as both OBJ_ID and roleB_id and
                        // EditObjID is left unset, so the save treats the row by its ObjState like
                        // any other.
                        int newID = ProcessData.NewOBJID();
                        table_row["OBJ_ID"] = newID;
                        table_row["roleB_id"] = newID;


                    }
                    // Only this table's own columns (AttrClass 0 or below) are read back, using
                    // the suffixed aliases set when the query was built; conversion follows the
                    // same type codes as link attributes.
                    foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                    {
                        try
                        {
                            if (dataAttr.AttrClass > 0)
                            {                                
                                continue;
                            }

                            string attrDisName = dataAttr.AttrDisplayName;

                            object oValue = PlmDatabase.get_field(dataAttr.IndexName);
                            if (oValue != null)
                            {
                                string attrValue = oValue.ToString();
                                string attrType = dataAttr.AttrType;

                                if (attrType == "0")
                                {
                                    table_row[attrDisName] = attrValue;
                                }
                                else if (attrType == "1")
                                {
                                    if (attrValue != "0")
                                    {
                                        table_row[attrDisName] = int.Parse(attrValue);
                                    }                                    
                                }
                                else if (attrType == "2")
                                {
                                    if (attrValue != "0")
                                    {
                                        table_row[attrDisName] = double.Parse(attrValue);
                                    }                                    
                                }
                                else if (attrType == "3")
                                {
                                    table_row[attrDisName] = bool.Parse(attrValue);
                                }
                                else
                                {
                                    table_row[attrDisName] = attrValue;
                                }

                            }
                        }
                        catch (Exception exp)
                        {
                            throw exp;
                        }
                    }
                    // A caller-supplied list means the rows are added later by the group table
                    // after sorting; otherwise they go straight into DtTable.
                    if (table_rows != null)
                    {
                        table_rows.Add(table_row);
                    }
                    else
                    {
                        this.DtTable.Rows.Add(table_row);
                    }
                    
                    // Only rows that reach this point update the previous-row markers used to
                    // detect the next part, process and route node.
                    OldPartID = lastPartID;
                    OldProcessID = lastProcessID;
                    lastRouteNodeID = routeNodeID;


                    PlmDatabase.move_next();
                }
                // An empty ID list means no operations were found, so the child tables are not
                // loaded at all.
                if (LinkIDList == "")
                {
                    strSQLLink = "";
                }
                else
                {
                    strSQLLink = strSQLLink + LinkIDList + "))";
                }
                
                if(strSQLLink != "")
                {                  
                    List<DataRow> master_rows = null;
                    List<DataRow> link_rows1 = null;
                    string masterTabTip = "";

                    // Every child table is loaded with the same combined condition and the last
                    // roleB class ID read.
                    foreach(BritezaDataTable dt in this.ChildList)
                    {
                        dt.OpenDatabaseTable("", LinkRoleBClassID, strSQLLink,null, ref master_rows, ref link_rows1, ref masterTabTip);                      
                    }                    
                }

                // In editable mode the loaded processes are marked as being edited by the current
                // user.
                if (readOnly == 0)
                {
                    ProcessData.UpdateProcessEditUser(processIDList, BritezaProcessData.CurrentUser);
                }

                addPartIDList.Clear();
                // Route nodes are loaded only under the same condition that added the route-node
                // columns to the query.
                if(this.TabType=="1" && ProcessData.RouteNodeProcessModel==1 && String.Compare(this.ClassName, ProcessData.RouteNodeInClass,true)==0)
                {
                    GetBatchProcessRouteNode();                    
                }
                return 1;
            }

             catch
            {
                // Any exception from the load shows a message box and falls through to return 0,
                // so rows already added remain in the tables.
                System.Windows.Forms.MessageBox.Show("批量编制工艺出现异常！", BritezaProcessData.MessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            return 0;
        }
        /// <summary>
        /// 保存数据，1批量编制工艺
        /// 2现有工艺新增
        /// </summary>
        public int BatchSaveDatabaseTableEap(int endEdit,BritezaDataTable link_dt)
        {

            // result holds the outcome of the last create or edit call and is what the method
            // returns, so a failure earlier in the loop can be hidden by a later success.
            int result = 0;
            System.UInt32 newObjID = 0;

            // The part and process IDs of the previous saved row; a change in either marks the
            // start of a new process group.
            string strOldPartID = "";
            string strOldProcessID = "";

             

            try
            {
                // A group table saves nothing itself; each child is saved with this table as
                // link_dt, and 1 is returned whatever the children report.
                if (this.TabType == "-1")
                {
                    foreach (BritezaDataTable dt in this.ChildList)
                    {
                        dt.BatchSaveDatabaseTableEap(endEdit, this);
                    }
                    return 1;
                }
                // Both lists are cleared on each save and refilled with the IDs of processes
                // created or edited during it.
                ProcessData.NewProcessIDList = "";
                ProcessData.EditProcessIDList = "";
               
               // Read again from GetProcessState at the start of each group; rows are saved only
               // while it equals 1, so every row of a process in any other state is skipped until
               // the next group starts.
               ProcessData.ProcessObjState = 1;

                int count = DtTable.Rows.Count;
                string strPartID;
                string strProcessID;
                
                for (int i = 0; i < count; i++ )
                {
                    DataRow table_row = DtTable.Rows[i];
                    strPartID = "";
                    strProcessID = "";
                    System.UInt32 objID;
                    int iProcessID = 0;
                    int bNew = 0;


                    strPartID = table_row["PartID"].ToString();
                    objID = System.UInt32.Parse(strPartID);

                    //批次下的行：roleA_id是批次，ParentObjID是工艺
                    object tempID = (link_dt == null) ? table_row["roleA_id"] : table_row["ParentObjID"];
                    // A DBNull process field leaves strProcessID empty and iProcessID at 0, which
                    // sends the group down the new-process branch.
                    if (tempID != DBNull.Value)
                    {
                        strProcessID = tempID.ToString();
                        iProcessID = int.Parse(strProcessID);
                    }

                    // A group starts when the part changes, or when a non-empty process ID differs
                    // from the previous one; this mirrors the grouping rule used when loading.
                    if (strPartID != strOldPartID)
                    {
                        bNew = 1;

                    }
                    else if (strProcessID != strOldProcessID && strProcessID != "")
                    {
                        bNew = 1;
                    }
                    if (bNew == 1)
                    {
                        ProcessData.ProcessObjState = this.GetProcessState(strProcessID);
                    }
                    if(ProcessData.ProcessObjState ==1)
                    {
                        if (bNew == 1)
                        {
                            if (strProcessID != string.Empty)
                            {
                                // IDs containing '-' skip the version lookup; any other process
                                // not found in ProcessVersionMap is treated as version 1.
                                if (strProcessID.IndexOf("-") < 0)
                                {
                                    int nVer = 1;
                                    if(ProcessData.ProcessVersionMap.ContainsKey(strProcessID))
                                    {
                                        nVer = ProcessData.ProcessVersionMap[strProcessID];
                                    }
                                    ProcessData.ProcessVersion = nVer;
                                }

                            }
                            // A positive process ID is an existing process that is edited in
                            // place; otherwise a new process is created under the part.
                            if (iProcessID > 0)
                            {
                                result = ProcessData.ProcessTable.EditOtlObjectEx(strProcessID, table_row, 2,endEdit);
                                if (ProcessData.EditProcessIDList == string.Empty)
                                {
                                    ProcessData.EditProcessIDList = strProcessID;
                                }
                                else
                                {
                                    ProcessData.EditProcessIDList = ProcessData.EditProcessIDList + "," + strProcessID;
                                }
                            }
                            else
                            {
                                System.UInt32 ProcessLinkObjID = 0;
                                string productName = "";
                                // With an IdentityNo part attribute the new process is named
                                // "<value>_<regulation>", for example "P100" and "R1" give
                                // "P100_R1"; a DBNull value gives an empty name, so the name falls
                                // back to the regulation alone.
                                foreach (BritezaDataAttr dataAttr in ProcessData.PartAttrs)
                                {
                                    if (dataAttr.AttrName == "IdentityNo")
                                    {
                                        object oTempProduct = table_row[dataAttr.AttrDisplayName];
                                        if (oTempProduct == null)
                                        {
                                            break;
                                        }
                                        productName = oTempProduct.ToString();
                                        break;
                                    }
                                }

                                if (productName != "")
                                {
                                    ProcessData.ProcessName = productName + "_" + ProcessData.RegulationsName;
                                }
                                else
                                {
                                    ProcessData.ProcessName = ProcessData.RegulationsName;
                                }
                                // The row counts as empty unless some non-bool attribute of
                                // AttrClass 2 has a value; IsEmptyObject then gets the final say.
                                int IsEmpty = 1;
                                foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                                {
                                    if (dataAttr.AttrClass == 2 && (dataAttr.AttrType != "3"))
                                    {
                                        object tempObj = table_row[dataAttr.AttrDisplayName];
                                        if (tempObj != DBNull.Value && tempObj.ToString() != string.Empty)
                                        {
                                            IsEmpty = 0;
                                            break;
                                        }
                                    }

                                }
                                if (IsEmpty == 1)
                                {
                                    IsEmpty = this.IsEmptyObject(ref table_row);
                                }
                                if (IsEmpty == 1)
                                {
                                    // An empty row is skipped before the previous-row markers are
                                    // updated, so the next row of the same part is treated as the
                                    // start of a new group again.
                                    continue;
                                }
                                // Creates the process and its link to the part; newObjID and
                                // ProcessLinkObjID receive the new IDs.
                                result = ProcessData.ProcessTable.NewOtlObjectAndLinkObject(objID, ProcessData.BomClassName, table_row, 2,endEdit, 1, 0, null, out newObjID, out ProcessLinkObjID);

                                if (result == 1)
                                {
                                    strOldProcessID = newObjID.ToString();
                                    if (ProcessData.NewProcessIDList == string.Empty)
                                    {
                                        ProcessData.NewProcessIDList = strOldProcessID;
                                    }
                                    else
                                    {
                                        ProcessData.NewProcessIDList = ProcessData.NewProcessIDList + "," + strOldProcessID;
                                    }
                                    table_row["ProcessLinkID"] = ProcessLinkObjID;
                                    table_row["ParentObjID"] = newObjID;

                                    string strFilter = "roleA_id=" + strProcessID;
                                    DataRow[] rows = DtTable.Select(strFilter);
                                    int rowscount = rows.Length; 
                                    for (int n1 = 0; n1 < rowscount; n1++)
                                    {
                                        DataRow dr = rows[n1];
                                        dr["ProcessLinkID"] = ProcessLinkObjID;
                                        dr["roleA_id"] = newObjID;
                                        dr["ParentObjID"] = newObjID;
                                        
                                        // When child rows hang under a moved row's roleB ID, they
                                        // receive the new process link ID and parent.
                                        if(this.TabType == "-1")
                                        {
                                            string strKeyID = "0";
                                            object link_ID = dr["roleB_id"];
                                            if (link_ID != DBNull.Value)
                                            {
                                                strKeyID = link_ID.ToString();
                                            }
                                            foreach (BritezaDataTable dt in this.ChildList)
                                            {
                                                string strFilter1 = "roleA_id=" + strKeyID;
                                                DataRow[] rows1 = dt.DtTable.Select(strFilter1);
                                                if (rows1.Length >= 1)
                                                {
                                                    foreach (DataRow dr_1 in rows1)
                                                    {
                                                        dr_1["OBJ_ID"] = ProcessLinkObjID;
                                                        dr_1["ParentObjID"] = newObjID;

                                                    }                                                   
                                                   
                                                }

                                            }
                                        }
                                    }
                                    //批次行随新工艺
                                    if (link_dt != null)
                                    {
                                        foreach (DataRow linkRow in link_dt.DtTable.Select(strFilter))
                                        {
                                            linkRow["roleA_id"] = newObjID;
                                            linkRow["ParentObjID"] = newObjID;
                                        }
                                    }
                                }

                            }
                        }
                        // Updated only for rows whose process state is 1, so the next row's group
                        // test compares against the last row actually handled.
                        strOldPartID = strPartID;
                        strOldProcessID = strProcessID;


                        // OBJ_ID above 0 marks a row that already has a stored object; 0 or DBNull
                        // sends it down the create branch.
                        int objectID = 0;
                        string objIDTemp = "0";
                        object oObjID = table_row["OBJ_ID"];
                        if(oObjID != DBNull.Value)
                        {
                            objIDTemp = oObjID.ToString();
                            if(objIDTemp != string.Empty)
                            {
                                objectID = int.Parse(objIDTemp);
                            }
                        }

                        int nObjState = 0;

                        object oObjState = table_row["ObjState"];
                        if(oObjState != DBNull.Value && oObjState.ToString()!= string.Empty)
                        {
                            nObjState = int.Parse(oObjState.ToString());
                        }

                 
                        // ObjState -1 rows are skipped; 1 means edit or create, 2 means release or
                        // reorder, and any other value is left alone.
                        if ((nObjState == -1))
                        {
                            continue;
                        }
                        if (nObjState == 1)
                        {
                            if (objectID > 0)
                            {
                                string strOBJID = "0";
                                object idTemp;

                                idTemp = table_row["EditObjID"];
                                if (idTemp != DBNull.Value)
                                {
                                    strOBJID = idTemp.ToString();
                                }
                                // The order is updated before the attributes are edited through
                                // the object named by EditObjID, which falls back to "0" when the
                                // field is DBNull.
                                UpdateDataOrder(objIDTemp, table_row, link_dt);

                                result = EditOtlObjectEx(strOBJID, table_row, 0, endEdit);
                                // Route-node links are rewritten only when the row is flagged; an
                                // existing link is moved to the node, otherwise a new node link is
                                // created on the edited object, and the flag is then cleared so
                                // the next save does not repeat the work.
                                if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && String.Compare(this.ClassName, ProcessData.RouteNodeInClass, true) == 0)
                                {
                                    string strIsUpdateRouteNodeLink = "0";
                                    object oupdateFlag = table_row["IsUpdateRouteNodeLink"];
                                    if (oupdateFlag != DBNull.Value)
                                    {
                                        strIsUpdateRouteNodeLink = oupdateFlag.ToString();
                                    }

                                    if (strIsUpdateRouteNodeLink == "1")
                                    {
                                        string strRouteNodeID = "0";
                                        object oTempValue = table_row["RouteNodeID"];
                                        if (oTempValue != DBNull.Value)
                                        {
                                            strRouteNodeID = oTempValue.ToString();
                                            if (strRouteNodeID != "0")
                                            {
                                                string strRouteNodeLinkID = "0";
                                                oTempValue = table_row["RouteNodeLinkID"];
                                                if (oTempValue != DBNull.Value)
                                                {
                                                    strRouteNodeLinkID = oTempValue.ToString();
                                                    if (strRouteNodeLinkID != "0")
                                                    {
                                                        UpdateRouteNodeRoleAID(strRouteNodeLinkID, strRouteNodeID);
                                                    }
                                                    else
                                                    {
                                                        System.UInt32 editObjID = System.UInt32.Parse(strOBJID);
                                                        EAPLIB.ICxOtlObject otlObj = null;
                                                        GetOtlObject(editObjID, this.ClassName, out otlObj);
                                                        if (otlObj != null)
                                                        {
                                                            CreateRouteNodeAndOperationLink(ref table_row, ref otlObj);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        table_row["IsUpdateRouteNodeLink"] = 0;

                                    }
                                }
                            }
                            else
                            {
                                // A new row is created only when IsEmptyObject reports it as
                                // non-empty. Its parent comes from ParentObjID, or, under a link
                                // table, from the link row whose roleB_id equals this row's
                                // roleA_id; a missing or empty parent stays 0.
                                if (IsEmptyObject(ref table_row) != 1)
                                {
                                    System.UInt32 parentObjID = 0;
                                    string strParentObjID = "0";
                                    object value;
                                    System.UInt32 outObjID;
                                    if (link_dt == null)
                                    {
                                        value = table_row["ParentObjID"];
                                    }
                                    else
                                    {
                                    
                                        string strroleB_id = "0";
                                        object oRoleBID = table_row["roleA_id"];
                                        if (oRoleBID != DBNull.Value)
                                        {
                                            strroleB_id = oRoleBID.ToString();
                                        }
                                        string strFilter = "roleB_id=" + strroleB_id;
                                        DataRow[] parentRow = link_dt.DtTable.Select(strFilter);
                                        if (parentRow.Length <= 0)
                                        {
                                            value = System.DBNull.Value;
                                        }
                                        else
                                        {
                                            value = parentRow[0]["ParentObjID"];
                                        }
                                    }
                                    if (value != DBNull.Value)
                                    {
                                        strParentObjID = value.ToString();
                                        if (strParentObjID != string.Empty)
                                        {
                                            parentObjID = System.UInt32.Parse(strParentObjID);
                                        }
                                    }

                                    outObjID = 0;
                                    // On success the row stores the link ID as OBJ_ID and the
                                    // object ID as EditObjID, so a later save takes the edit
                                    // branch instead of creating the object again.
                                    result = NewOtlObjectAndLinkObject(parentObjID, ParentClassName, table_row, 0,endEdit, 1, 1, link_dt, out newObjID, out outObjID);

                                    if (result == 1)
                                    {
                                        table_row["OBJ_ID"] = outObjID;
                                        table_row["EditObjID"] = newObjID;
                                        string linkRoleBID = "0";
                                        object linkRoleTemp = table_row["roleB_id"];
                                        if (linkRoleTemp != DBNull.Value)
                                        {
                                            linkRoleBID = linkRoleTemp.ToString();
                                        }
                                        // Child rows hanging under this row's roleB ID get the new
                                        // object as parent, and under a group child so do that
                                        // child's own rows, so their later saves link to the new
                                        // object.
                                        foreach (BritezaDataTable dt in this.ChildList)
                                        {
                                            string strFilter1 = "roleA_id=" + linkRoleBID;
                                            DataRow[] rows1 = dt.DtTable.Select(strFilter1);
                                            if (rows1.Length >= 1)
                                            {
                                                foreach (DataRow dr_1 in rows1)
                                                {
                                                    dr_1["ParentObjID"] = newObjID;
                                                    if(dt.TabType=="-1")
                                                    {
                                                        string strKeyID = "0";
                                                        object link_ID = dr_1["roleB_id"];
                                                        if (link_ID != DBNull.Value)
                                                        {
                                                            strKeyID = link_ID.ToString();
                                                        }
                                                        foreach (BritezaDataTable dt1 in dt.ChildList)
                                                        {
                                                            string strFilter2 = "roleA_id=" + strKeyID;
                                                            DataRow[] rows2 = dt1.DtTable.Select(strFilter2);
                                                            if (rows2.Length >= 1)
                                                            {
                                                                foreach (DataRow dr_2 in rows2)
                                                                {
                                                                    dr_2["ParentObjID"] = newObjID;

                                                                }
                                                            }
                                                        }

                                                    }
                                                 
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else if (nObjState == 2)
                        {

                            // A state-2 row flagged IsUpdate 1 gets a new release; otherwise only
                            // its order is updated.
                            int isUpdate = 0;
                            string strIsUpdate = "0";
                            object oIsUpdate = table_row["IsUpdate"];
                            if (oIsUpdate != DBNull.Value)
                            {
                                strIsUpdate = oIsUpdate.ToString();
                                if (strIsUpdate != string.Empty)
                                {
                                    isUpdate = int.Parse(strIsUpdate);
                                }
                            }
                            if (isUpdate == 1)
                            {
                                NewReleaseOtlObject(ref table_row, 0, endEdit, link_dt, out newObjID);
                            }
                            else
                            {
                                UpdateDataOrder(objIDTemp, table_row, link_dt);
                            }
                        }
                    }


                }

                //删除失败的留待下次保存
                System.Collections.Generic.List<FcxDeleteObjAttr> failedList = new System.Collections.Generic.List<FcxDeleteObjAttr>();
                // Objects that fail to delete are put back in DeleteObjList so the next save tries
                // them again; those that succeed are dropped from it.
                foreach (FcxDeleteObjAttr deleteObj in DeleteObjList)
                {
                    if (DeleteOtlObjectEx(deleteObj.ObjID, deleteObj.ObjID, deleteObj.LinkObjID, deleteObj.ObjState) == 0)
                    {
                        failedList.Add(deleteObj);
                    }
                }
                DeleteObjList.Clear();
                DeleteObjList.AddRange(failedList);
                // Child tables are saved after this table so the parent IDs just written into
                // their rows are already in place.
                foreach (BritezaDataTable dt in this.ChildList)
                {
                    dt.SaveDatabaseTableEap(endEdit, null);
                }

                return result;
            }
            catch (System.Exception ex)
            {
                // Any exception shows its message and the method returns 0, even when some objects
                // were already saved.
                MessageBox.Show(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Joins the non-empty roleA_id values of all rows with commas in row order; DBNull values
        /// give an empty string and are skipped, repeated IDs are kept, and any exception returns
        /// whatever list was built up to that point.
        /// </summary>
        public string GetBatchEditProcessIDListEap()
        {
            string strProcessIDList = "";
            try
            {
                foreach (DataRow table_row in DtTable.Rows)
                {
                    string strProcessID = "";
                    object tempID = table_row["roleA_id"];
                    if (tempID != null)
                    {
                        strProcessID = tempID.ToString();
                        if (strProcessID != string.Empty)
                        {

                            if (strProcessIDList == "")
                            {
                                strProcessIDList = strProcessID;
                            }
                            else
                            {
                                strProcessIDList = strProcessIDList + "," + strProcessID;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return strProcessIDList;
        }
    }
}
