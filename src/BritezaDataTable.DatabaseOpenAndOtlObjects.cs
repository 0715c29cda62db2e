/*
 * Loads a tree of related tables from the database into in-memory DataTables and writes new or
 * edited records back, either through the OTL object layer or with direct UPDATE statements.
 * OpenProcessDatabaseTable reads one process header into the first row of DtTable and copies its
 * header fields into ProcessData, then calls OpenDatabaseTable on each child table.
 * OpenDatabaseTable joins a link table to an object table, builds rows, groups rows into batch
 * rows when it is given a link table, and loads the next level with an IN filter built from the
 * IDs it just read. The shared PlmDatabase cursor is used by one query at a time: each method
 * reads its whole result before a child call issues a new query. NewOtlObjectEx,
 * NewOtlLinkObjectEx and EditOtlObject build property sets from the same DataAttrs and reuse the
 * ProcessData values captured at load time. Most methods return 1 on success and 0 on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

using DataModal;

namespace CardModal
{
    //BritezaDataTable
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        /// <summary>
        /// Reads the link rows whose roleA_id matches objID, or that satisfy the ready-made
        /// predicate objIDList, together with the linked object rows, and turns them into DataRows.
        /// When link_dt is null, rows go straight into DtTable and each child table is loaded
        /// recursively. When link_dt is given, rows whose OrderNoL differs from the previous row
        /// open a new batch row that is appended to link_rows, so link_rows must then be non-null.
        /// Data rows go to table_rows if it is non-null, and the child filter is returned in
        /// strObjIDList instead of recursing. Returns 1 when rows were read.
        /// </summary>
        public int OpenDatabaseTable(string objID, string classID, string objIDList, BritezaDataTable link_dt, ref List<DataRow> link_rows, ref List<DataRow> table_rows, ref string strObjIDList)
        {
            // Cleared first, so a caller sees an empty filter whenever this call loads nothing or
            // stops early.
            strObjIDList = "";
            string sqlWhere;//普通SQL查询ID
            string dataIDList;//ID
            string dataClassID;//类别ID
            int recordCount = 0;//记录条数
            string nodeID = "";//所属节点ID
            string lastNodeID = "";//上一个节点ID
            // Holds the roleB ids already turned into rows. The route node left joins can return
            // one object several times, and only its first row in sort order is kept.
            List<string> roleBIDList = new List<string>();//名称列表
            string sql;

            //工序
            if (this.TabType == "-1")
            {
                //子表数据
                List<DataRow> childRows=new List<DataRow>();//关系数据表中的所有行
                // A TabType "-1" table holds no query of its own. Each child is queried with this
                // table as link_dt, so the batch rows for every child collect in childRows, and
                // each child's data rows and child filter are kept under its TabName.
                Dictionary<string, List<DataRow>> childSourseRows = new Dictionary<string, List<DataRow>>();//表中的行
                Dictionary<string, string> childObjIDLists = new Dictionary<string, string>();//IDList

                //工序子表
                foreach (BritezaDataTable child_dt in this.ChildList)
                {
                    // Receives the child's "(a.roleA_id in (...))" predicate, which is used below
                    // to load that child's own children.
                    string childIDList = "";
                    List<DataRow> childNodeRows = new List<DataRow>();

                    // Because link_dt is this table, the child does not recurse and does not add
                    // rows to its own DtTable. It hands back its batch rows, its data rows and its
                    // filter for this method to place.
                    child_dt.OpenDatabaseTable(objID, classID, objIDList, this, ref childRows, ref childNodeRows, ref childIDList);
                    // Dictionary.Add throws if two children share a TabName.
                    childSourseRows.Add(child_dt.TabName, childNodeRows);
                    childObjIDLists.Add(child_dt.TabName, childIDList);
                }

                //加载子表数据
                if (childRows.Count == 0)
                {
                    // No child produced a batch row, so nothing is loaded, but the result still
                    // counts as success.
                    return 1;
                }

                //批次排序
                childRows.Sort(new FcxSortLinkRws());

                //孩子数据
                int recordNum = childRows.Count;
                // The batch rows were created by this table's NewRow in the child call, because
                // link_dt was this table, so they fit this table's schema. Adding them only after
                // the sort fixes their order in DtTable.
                for (int i = 0; i < recordNum; i++)
                {
                    this.DtTable.Rows.Add(childRows[i]);
                }

                //孩子数据
                //工序子表
                foreach (BritezaDataTable child_dt in this.ChildList)
                {
                    // Child rows are added only after the batch rows exist, so each data row whose
                    // roleA_id holds a batch id follows the row it points to.
                    if (childSourseRows.ContainsKey(child_dt.TabName))
                    {
                        List<DataRow> child_rows = childSourseRows[child_dt.TabName];

                        //
                        int childRowCount = child_rows.Count;
                        for (int i = 0; i < childRowCount; i++)
                        {
                            child_dt.DtTable.Rows.Add(child_rows[i]);
                        }

                        // Grandchildren are loaded with link_dt null, so they add rows to their
                        // own tables and never touch these null lists.
                        List<DataRow> link_rows2 = null;
                        List<DataRow> table_rows2 = null;
                        string strObjIDList2 = "";

                        // This is empty when the child read no rows. In that case the grandchild
                        // call below has neither objID nor a filter and returns 0 without
                        // querying.
                        string childIDList = childObjIDLists[child_dt.TabName];
                        foreach (BritezaDataTable child_dt2 in child_dt.ChildList)
                        {
                            // child_dt.ClassID was overwritten during the child's load with the
                            // ROLEB_CLASS_ID of its last row, and it is used here as the parent
                            // class filter.
                            child_dt2.OpenDatabaseTable("", child_dt.ClassID, childIDList, null, ref link_rows2, ref table_rows2, ref strObjIDList2);
                        }
                    }
                }
                return 1;
            }

            //
            sqlWhere = "(a.roleA_id in (";

            // The following loop fills sqlWhere with groups of loaded roleB ids to make the next
            // level's filter. dataIDList holds the group that is still open, and dataClassID ends
            // up as the class of the last row read.
            dataIDList = "";
            dataClassID = "0";
            recordCount = 0;

            //
            nodeID = "";
            lastNodeID = "";

            //
            sql = "select a.OBJ_ID,a.roleA_id,a.roleB_id,a.ROLEB_CLASS_ID,a.OrderNo,a.OrderNoL,b.SourceID,b.ObjState";

            // The route node columns are added only when all three conditions hold. The same test
            // guards the joins and the reads of RouteNodeID, RouteNodeLinkID and NodeName further
            // down, so the three copies must stay identical or get_field will ask for columns that
            // were not selected.
            if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && string.Compare(ClassName, ProcessData.RouteNodeInClass, true) == 0)
            {
                //工序
                sql += ",T_PlanRouteNodeOper.OBJ_ID as RouteNodeLinkID,T_PlanRouteNode.OBJ_ID as RouteNodeID,T_PlanRouteNode.NodeName";
            }

            //属性
            foreach (BritezaDataAttr dataAttr in this.DataAttrs)
            {
                // Only attributes with AttrClass <= 0 come from the object table. The row-filling
                // loop below applies the same test, so other attributes stay unset here.
                if (dataAttr.AttrClass <= 0)
                {
                    sql = sql + ",b." + dataAttr.AttrName;
                }
            }

            //头属性
            if (link_dt != null)
            {
                foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                {
                    // Link table attributes are aliased to avoid name clashes with object columns.
                    // For example, DbTabName "T_X" and AttrName "Qty" produce column T_X__Qty,
                    // which is the exact name read back when the batch row is built.
                    string name = (link_dt.DbTabName + "__" + dataAttr.AttrName);
                    sql = sql + ",a." + dataAttr.AttrName + " as " + name;
                }
            }

            //SQL
            sql = sql + " from " + this.LinkTabName + " a," + this.DbTabName + " b ";
            if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && string.Compare(ClassName, ProcessData.RouteNodeInClass, true) == 0)
            {
                // Left joins keep objects that have no route node. An object linked to two route
                // nodes comes back twice and is deduplicated in the loop.
                sql += " left join T_PlanRouteNodeOper on(b.OBJ_ID=T_PlanRouteNodeOper.roleB_id and b.CLASS_ID=T_PlanRouteNodeOper.ROLEB_CLASS_ID)";
                sql += " left join T_PlanRouteNode on(T_PlanRouteNodeOper.roleA_id=T_PlanRouteNode.OBJ_ID and T_PlanRouteNodeOper.ROLEA_CLASS_ID=T_PlanRouteNode.CLASS_ID)";
            }
            // Pairs each link row with its object row by id and class.
            sql += " where a.roleB_id=b.OBJ_ID and  a.ROLEB_CLASS_ID=b.CLASS_ID ";
            if (!string.IsNullOrEmpty(objID))
            {
                // objID takes precedence over objIDList. objIDList must be a complete boolean
                // predicate, such as the sqlWhere built by a parent call, because it is inserted
                // as-is.
                sql = sql + " and a.roleA_id=" + objID + " and a.ROLEA_CLASS_ID=" + classID;
            }
            else if (!string.IsNullOrEmpty(objIDList))
            {
                sql = sql + " and " + objIDList + " and a.ROLEA_CLASS_ID=" + classID;
            }
            else
            {
                // Without either filter, no query is run and 0 is returned.
                return 0;
            }
            // Ordering by OrderNoL first places rows with equal OrderNoL next to each other, which
            // the batch grouping below depends on. OrderNo then sets the order inside a batch.
            sql += " order by a.OrderNoL,a.OrderNo,a.OBJ_ID ";

            //
            try
            {
                try
                {
                    // A failure to prepare or run the query returns 0 quietly, without the message
                    // box used by the outer catch.
                    PlmDatabase.initialize_sql(sql);
                }
                catch
                {
                    return 0;
                }

                try
                {
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    return 0;
                }

                // An empty result still returns 0. In single-batch mode with AllowAddNew 0, a
                // default object is first added under the parent so that the canvas is not left
                // without a node.
                if (PlmDatabase.is_eof() == true)
                {
                    //默认画布，但没有节点，自动增加一个
                    if (this.TabType == "1" && ProcessData.BatchProcessModel == 0 && ProcessData.AllowAddNew == 0)
                    {
                        this.AddObjectAfter(ProcessData.ParentObjID, 0, 0, ProcessData.ProcessObjID, ProcessData.ProcessObjID);
                    }
                    return 0;
                }

                //
                recordCount = PlmDatabase.get_record_count();
                // A second guard for the case where the cursor is not at EOF but reports no
                // records. It takes the same default-node step.
                if (recordCount == 0)
                {
                    if (this.TabType == "1" && ProcessData.BatchProcessModel == 0 && ProcessData.AllowAddNew == 0)
                    {
                        //默认画布，但没有节点，自动增加一个
                        this.AddObjectAfter(ProcessData.ParentObjID, 0, 0, ProcessData.ProcessObjID, ProcessData.ProcessObjID);
                    }
                    return 0;
                }

                //
                string currentSort = "0";
                // currentSort starts at "0" and lastSort at "", so the first row always opens a
                // batch. When a row's OrderNoL is empty, currentSort keeps its previous value and
                // the row joins the current batch.
                string lastSort = "";
                string strOrderNo = "";
                // recordNum counts the ids in the open IN group and limits its size.
                int recordNum = 0;
                // batchID carries the id of the open batch to each of its data rows.
                int batchID = 0;

                while (PlmDatabase.is_eof() != true)
                {
                    object roleBID = PlmDatabase.get_field("roleB_id");
                    string strRoleBID = roleBID.ToString();
                    // A repeated object is skipped before any row is built, and the cursor still
                    // advances.
                    if (roleBIDList.Contains(strRoleBID))
                    {
                        PlmDatabase.move_next();
                        continue;
                    }

                    //
                    roleBIDList.Add(strRoleBID);

                    //
                    object childID = PlmDatabase.get_field("OBJ_ID");
                    object childClassID = PlmDatabase.get_field("ROLEB_CLASS_ID");
                    object parentID = PlmDatabase.get_field("roleA_id");

                    DataRow rw = this.DtTable.NewRow();

                    //SourceID
                    object _SourceID = PlmDatabase.get_field("SourceID");
                    // Empty fields leave the column as DBNull. Text that is not an integer makes
                    // int.Parse throw, which reaches the outer catch: a message box is shown, 0 is
                    // returned, and rows already added stay in the table.
                    if (_SourceID != null)
                    {
                        string str_SourceID = _SourceID.ToString();
                        if (str_SourceID != string.Empty)
                        {
                            rw["SourceID"] = int.Parse(str_SourceID);
                        }
                    }

                    //ObjState
                    object _ObjState = PlmDatabase.get_field("ObjState");
                    if (_ObjState != null)
                    {
                        string str_ObjState = _ObjState.ToString();
                        if (str_ObjState != string.Empty)
                        {
                            rw["ObjState"] = int.Parse(str_ObjState);
                        }
                    }

                    //OrderNo
                    object _orderNo = PlmDatabase.get_field("OrderNo");
                    if (_orderNo != null)
                    {
                        strOrderNo = _orderNo.ToString();
                        if (strOrderNo != string.Empty)
                        {
                            rw["OrderNo"] = int.Parse(strOrderNo);
                        }
                    }

                    //OrderNoL
                    if (link_dt != null)
                    {
                        // OrderNoL is read only in batch mode. Without a link table, the OrderNoL
                        // column of the row is not set.
                        object orderNoL = PlmDatabase.get_field("OrderNoL");
                        if (orderNoL != null && orderNoL.ToString() != string.Empty)
                        {
                            currentSort = orderNoL.ToString();
                        }
                        rw["OrderNoL"] = int.Parse(currentSort);//1开始，从小到大，连续

                        //批次
                        if (currentSort != lastSort)
                        {
                            //
                            DataRow rwBatch = link_dt.DtTable.NewRow();
                            // The batch row takes the link OBJ_ID of the first row in its batch,
                            // the real parent as roleA_id, a new id from NewOBJID as roleB_id and
                            // EditObjID, and the OrderNoL value as OrderNo. For rows with OrderNoL
                            // 1, 1, 2, two batch rows are made; the first two data rows get the
                            // first batch id as roleA_id, and the third gets the second.
                            rwBatch["OBJ_ID"] = (int.Parse(childID.ToString()));
                            rwBatch["roleA_id"] = (int.Parse(parentID.ToString()));
                            batchID = ProcessData.NewOBJID();
                            rwBatch["roleB_id"] = (batchID);
                            rwBatch["ParentObjID"] = (int.Parse(parentID.ToString()));
                            rwBatch["EditObjID"] = (batchID);
                            rwBatch["OrderNo"] = (int.Parse(currentSort));

                            // Batch attributes come from the aliased link columns of the row that
                            // opened the batch. Later rows in the same batch do not change them.
                            // The finished batch row is appended to link_rows.
                            foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                            {
                                try
                                {
                                    string colName = (link_dt.DbTabName + "__" + dataAttr.AttrName);//属性字段
                                    string colDisplayName = dataAttr.AttrDisplayName;//显示名称
                                    object colValue = PlmDatabase.get_field(colName);
                                    if (colValue != null)
                                    {
                                        string strValue = colValue.ToString();
                                        string attrType = dataAttr.AttrType;
                                        // Type codes are "0" string, "1" integer, "2" decimal and
                                        // "3" boolean, and anything else is stored as text. A
                                        // numeric value of exactly "0" is left unset, so the
                                        // column stays DBNull. double.Parse uses the current
                                        // culture.
                                        if (attrType == "0")
                                        {
                                            //字符串
                                            rwBatch[colDisplayName] = strValue;
                                        }
                                        else if (attrType == "1")
                                        {
                                            //整数
                                            if (strValue != "0")
                                            {
                                                rwBatch[colDisplayName] = int.Parse(strValue);
                                            }
                                        }
                                        else if (attrType == "2")
                                        {
                                            //小数
                                            if (strValue != "0")
                                            {
                                                rwBatch[colDisplayName] = double.Parse(strValue);
                                            }
                                        }
                                        else if (attrType == "3")
                                        {
                                            //true or false
                                            rwBatch[colDisplayName] = bool.Parse(strValue);
                                        }
                                        else
                                        {
                                            rwBatch[colDisplayName] = strValue;
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    // Rethrowing sends a conversion error to the outer catch,
                                    // which ends the whole load.
                                    throw ex;
                                }
                            }

                            //
                            link_rows.Add(rwBatch);
                        }

                        //
                        rw["roleA_id"] = batchID;
                        // Remembering the last OrderNoL is what lets the next row with the same
                        // value join this batch.
                        lastSort = currentSort;
                    }
                    else
                    {
                        // Without a link table, the data row points straight at its real parent.
                        rw["roleA_id"] = (int.Parse(parentID.ToString()));
                    }

                    //
                    rw["OBJ_ID"] = (int.Parse(childID.ToString()));
                    // EditObjID is the object id itself. ParentObjID keeps the real parent even in
                    // batch mode, where roleA_id holds the batch id.
                    rw["roleB_id"] = (int.Parse(roleBID.ToString()));
                    rw["ParentObjID"] = (int.Parse(parentID.ToString()));
                    rw["EditObjID"] = (int.Parse(roleBID.ToString()));
                    if (this.TabType == "1" && ProcessData.RouteNodeProcessModel == 1 && string.Compare(ClassName, ProcessData.RouteNodeInClass, true) == 0)
                    {
                        // nodeID keeps its previous value when RouteNodeID is null. It becomes ""
                        // when the field is empty, and then no node name is written.
                        object _RouteNodeID = PlmDatabase.get_field("RouteNodeID");
                        if (_RouteNodeID != null)
                        {
                            nodeID = _RouteNodeID.ToString();
                            if (nodeID != string.Empty)
                            {
                                rw["RouteNodeID"] = int.Parse(nodeID);
                            }
                        }

                        object _RouteNodeLinkID = PlmDatabase.get_field("RouteNodeLinkID");
                        if (_RouteNodeLinkID != null)
                        {
                            string str_RouteNodeLinkID = _RouteNodeLinkID.ToString();
                            if (str_RouteNodeLinkID != string.Empty)
                            {
                                rw["RouteNodeLinkID"] = int.Parse(str_RouteNodeLinkID);
                            }
                        }
                        object _NodeName = PlmDatabase.get_field("NodeName");
                        if (_NodeName != null)
                        {
                            // The node name is written only on the first row of each run of one
                            // route node. For node ids 5, 5, 7 in order, the first and third rows
                            // get names and the second stays blank.
                            if (nodeID != lastNodeID && nodeID != "")
                            {
                                rw[ProcessData.RouteNodeName] = _NodeName.ToString();
                            }
                        }
                    }

                    // ClassID is overwritten on every row, so after the loop it holds the class of
                    // the last row. That value is passed to the child loads as ROLEA_CLASS_ID.
                    dataClassID = childClassID.ToString();
                    this.ClassID = dataClassID;

                    // This splits the ids into IN groups of fewer than 1000. Tracing it, the first
                    // group closes with 998 ids. The next id starts a new group with recordNum
                    // reset to 0, so each later group reaches 999 ids before it closes.
                    if (dataIDList == "")
                    {
                        dataIDList = roleBID.ToString();
                        recordNum = recordNum + 1;
                    }
                    else if (recordNum < 998)
                    {
                        dataIDList = dataIDList + "," + roleBID.ToString();
                        recordNum = recordNum + 1;
                    }
                    else
                    {
                        sqlWhere = sqlWhere + dataIDList + ") or a.roleA_id in (";
                        dataIDList = roleBID.ToString();
                        recordNum = 0;
                    }

                    //属性
                    foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                    {
                        // The same AttrClass test as in the select list, so get_field is asked
                        // only for columns the query returned.
                        try
                        {
                            if (dataAttr.AttrClass <= 0)
                            {
                                string colName = (dataAttr.AttrName);//属性字段
                                string colDisplayName = dataAttr.AttrDisplayName;//显示名称
                                object colValue = PlmDatabase.get_field(colName);
                                if (colValue != null)
                                {
                                    string strValue = colValue.ToString();
                                    string attrType = dataAttr.AttrType;
                                    if (attrType == "0")
                                    {
                                        //字符串
                                        rw[colDisplayName] = strValue;
                                    }
                                    else if (attrType == "1")
                                    {
                                        //整数
                                        if (strValue != "0")
                                        {
                                            rw[colDisplayName] = int.Parse(strValue);
                                        }
                                    }
                                    else if (attrType == "2")
                                    {
                                        //小数
                                        if (strValue != "0")
                                        {
                                            rw[colDisplayName] = double.Parse(strValue);
                                        }
                                    }
                                    else if (attrType == "3")
                                    {
                                        //true or false
                                        rw[colDisplayName] = bool.Parse(strValue);
                                    }
                                    else
                                    {
                                        rw[colDisplayName] = strValue;
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }

                    // A caller that passes table_rows adds the rows itself later, after its batch
                    // rows exist.
                    if (table_rows != null)
                    {
                        table_rows.Add(rw);
                    }
                    else
                    {
                        this.DtTable.Rows.Add(rw);
                    }

                    // Used by the node-name check on the next row.
                    lastNodeID = nodeID;

                    PlmDatabase.move_next();
                }

                //子节点
                if (dataIDList == "")
                {
                    // No ids means there is no next level to load.
                    sqlWhere = "";
                }
                else
                {
                    // This closes the open group. One group gives "(a.roleA_id in (11,12))", and
                    // several groups give "(a.roleA_id in (...) or a.roleA_id in (...))".
                    sqlWhere = sqlWhere + dataIDList + "))";
                }
                if (recordCount > 0 && sqlWhere != "")
                {
                    //子SQL
                    if (link_dt == null)
                    {
                        // In direct mode the children are loaded here with the IN predicate and
                        // the last row's class. Their results and return values are not checked.
                        List<DataRow> link_rows2 = null;
                        List<DataRow> table_rows2 = null;
                        string strObjIDList2 = "";

                        foreach (BritezaDataTable child_dt in this.ChildList)
                        {
                            child_dt.OpenDatabaseTable("", dataClassID, sqlWhere, null, ref link_rows2, ref table_rows2, ref strObjIDList2);
                        }
                    }
                    else
                    {
                        // In batch mode the predicate goes back to the TabType "-1" caller, which
                        // loads the grandchildren after it places the rows.
                        strObjIDList = sqlWhere;
                    }
                }

                roleBIDList.Clear();
                return 1;
            }
            catch (System.Exception ex)
            {
                // Any other exception, including conversion errors rethrown from the attribute
                // loops, is shown to the user and the method returns 0.
                MessageBox.Show(ex.Message);
            }
            return 0;
        }


        //
        public int OpenProcessDatabaseTable(string objID, int readOnly)
        {
            // Loads one process record into DtTable.Rows[0], which must already exist, and stores
            // its header fields in ProcessData. It then loads every child table with objID as the
            // parent. With readOnly 0, only an active record (ObjState 1) that is unlocked or
            // locked by the current user is returned. A record locked by someone else yields 0.
            // int.Parse here is outside the try, so an objID that is not numeric throws to the
            // caller.
            if (objID != string.Empty)
            {
                ProcessData.ProcessObjID = int.Parse(objID);
            }

            // This receives CLASS_ID from the result and becomes the parent class for the child
            // loads.
            string dataClassID = "0";

            //
            string sql = "select b.CLASS_ID,b.ObjState,b.EditUser,b.nVer,b.SourceID,b.ProcessGUID,b.REGU,b.TypeName,b.ReguType";
            //属性
            int attrIndex = 0;
            // Every attribute is selected whatever its AttrClass, and the loop at the end reads
            // each of them back.
            foreach (BritezaDataAttr dataAttr in this.DataAttrs)
            {
                if (attrIndex == 0)
                {
                    sql = sql + ",b." + dataAttr.AttrName;
                }
                else
                {
                    sql = sql + ",b." + dataAttr.AttrName;
                }
                attrIndex++;
            }

            //
            sql = sql + " from " + this.DbTabName + " b ";

            // When objID is empty, no where clause is added.
            if (!string.IsNullOrEmpty(objID))
            {
                sql = sql + " where b.OBJ_ID=" + objID;
                if (readOnly == 0)
                {
                    string currentUser = BritezaProcessData.CurrentUser;
                    if (currentUser != null)
                    {
                        // Doubling single quotes keeps a name such as O'Neil inside the SQL
                        // literal as O''Neil.
                        currentUser = currentUser.Replace("'", "''");
                    }
                    sql = sql + " and b.ObjState=1  and (b.EditUser is null or b.EditUser='' or b.EditUser='" + currentUser + "')";
                }
            }

            //
            try
            {
                try
                {
                    this.PlmDatabase.initialize_sql(sql);
                }
                catch
                {
                    return 0;
                }

                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch
                {
                    return 0;
                }

                // No match, which includes a record locked by another user, returns 0 and loads no
                // children.
                if (this.PlmDatabase.is_eof() == true)
                {
                    return 0;
                }

                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }

                while (this.PlmDatabase.is_eof() != true)
                {
                    // Every result row writes into the same first row, so if several rows match,
                    // the last one wins.
                    DataRow rwData = DtTable.Rows[0];
                    dataClassID = this.PlmDatabase.get_field("CLASS_ID").ToString();
                    rwData["roleB_id"] = int.Parse(objID);
                    rwData["EditObjID"] = int.Parse(objID);
                    rwData["OBJ_ID"] = int.Parse(objID);

                    #region 属性
                    // ProcessVersion is written back as nVer on objects created by NewOtlObjectEx.
                    object _nVer = this.PlmDatabase.get_field("nVer");
                    if (_nVer != null)
                    {
                        string strVer = _nVer.ToString();
                        if (strVer != string.Empty)
                        {
                            this.ProcessData.ProcessVersion = int.Parse(strVer);
                        }
                    }

                    object _ObjState = this.PlmDatabase.get_field("ObjState");
                    if (_ObjState != null)
                    {
                        string strObjState = _ObjState.ToString();
                        if (strObjState != string.Empty)
                        {
                            this.ProcessData.ProcessObjState = int.Parse(strObjState);
                            rwData["ObjState"] = this.ProcessData.ProcessObjState;
                        }
                    }

                    // Empty values are skipped, so the column keeps whatever it held before.
                    object _SourceID = this.PlmDatabase.get_field("SourceID");
                    if (_SourceID != null)
                    {
                        string strSourceID = _SourceID.ToString();
                        if (strSourceID != string.Empty)
                        {
                            rwData["SourceID"] = int.Parse(strSourceID);
                        }
                    }

                    // The GUID is kept so that NewOtlObjectEx can reuse it when new_or_newrelease
                    // is not 1.
                    object _ProcessGUID = this.PlmDatabase.get_field("ProcessGUID");
                    if (_ProcessGUID != null)
                    {
                        this.ProcessData.ProcessGUID = _ProcessGUID.ToString();
                    }

                    // REGU, TypeName and ReguType are kept in ProcessData and written back when a
                    // T_Process object is created.
                    object _REGU = this.PlmDatabase.get_field("REGU");
                    if (_REGU != null)
                    {
                        this.ProcessData.RegulationsName = _REGU.ToString();
                    }

                    object _TypeName = this.PlmDatabase.get_field("TypeName");
                    if (_TypeName != null)
                    {
                        this.ProcessData.ProcessType = _TypeName.ToString();
                    }

                    object _ReguType = this.PlmDatabase.get_field("ReguType");
                    if (_ReguType != null)
                    {
                        this.ProcessData.RegulationsType = _ReguType.ToString();
                    }
                    #endregion

                    // The conversion rules are the same as in OpenDatabaseTable: a numeric "0"
                    // stays unset, and a parse error is rethrown to the outer catch.
                    foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                    {
                        try
                        {
                            string colName = (dataAttr.AttrName);
                            string colDisplayName = dataAttr.AttrDisplayName;
                            object colValue = this.PlmDatabase.get_field(colName);

                            if (colValue != null)
                            {
                                string strValue = colValue.ToString();
                                string attrType = dataAttr.AttrType;
                                if (attrType == "0")
                                {
                                    //字符串
                                    rwData[colDisplayName] = strValue;
                                }
                                else if (attrType == "1")
                                {
                                    //整数
                                    if (strValue != "0")
                                    {
                                        rwData[colDisplayName] = int.Parse(strValue);
                                    }
                                }
                                else if (attrType == "2")
                                {
                                    //小数
                                    if (strValue != "0")
                                    {
                                        rwData[colDisplayName] = double.Parse(strValue);
                                    }
                                }
                                else if (attrType == "3")
                                {
                                    //true or false
                                    rwData[colDisplayName] = bool.Parse(strValue);
                                }
                                else
                                {
                                    rwData[colDisplayName] = strValue;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }

                    PlmDatabase.move_next();
                }


                //子节点
                foreach (BritezaDataTable child_dt in this.ChildList)
                {
                    // Children are loaded by objID with link_dt null, so each child fills its own
                    // table and recurses further. Their return values are ignored, and 1 is
                    // returned once the header is read.
                    List<DataRow> link_rows2 = null;
                    List<DataRow> table_rows2 = null;
                    string strObjIDList2 = "";
                    //子表
                    child_dt.OpenDatabaseTable(objID, dataClassID, "", null, ref link_rows2, ref table_rows2, ref strObjIDList2);
                }

                return 1;
            }
            catch (System.Exception ex)
            {
                // Exceptions, including int.Parse failures on objID inside the try, are shown in a
                // message box, and 0 is returned.
                MessageBox.Show(ex.Message);
            }
            return 0;
        }



        #region OTL Object Edit
        //获取OTL对象
        public int GetOtlObject(UInt32 n_objID, string className, out Interop.EAPLib.ICxOtlObject otl_obj)
        {
            // Creates a fresh object of className through ObjFactory and gives it the id n_objID,
            // so later calls act on that id. It returns 1 with otl_obj set. If set_id fails, 0 is
            // returned while otl_obj is still non-null. Callers in this class test otl_obj for
            // null rather than the return value.
            otl_obj = null;

            try
            {
                try
                {
                    otl_obj = (Interop.EAPLib.ICxOtlObject)ObjFactory.raw_create(className);
                    if (otl_obj == null)
                    {
                        return 0;
                    }
                }
                catch
                {
                    return 0;
                }

                //
                try
                {
                    ((Interop.EAPLib.ICxOtlIdentifierObject)otl_obj).set_id(n_objID);
                }
                catch
                {
                    return 0;
                }

                return 1;
            }
            catch
            {
            }

            return 0;
        }

        //创建关系对象
        public Interop.EAPLib.ICxOtlLink CreateLinkObject(Interop.EAPLib.ICxOtlObject pNodeA, string strRoleA, Interop.EAPLib.ICxOtlObject pNodeB, string strRoleB, Interop.EAPLib.ICxPropertySet pPropSet)
        {
            // Builds a link from pNodeA to pNodeB with the given role names through a new
            // CxOtlLinkFactory. Any failure yields null instead of an exception.
            Interop.EAPLib.ICxOtlLink pOtlLink = null;
            try
            {
                Interop.EAPLib.CxOtlLinkFactory pFactory = new Interop.EAPLib.CxOtlLinkFactory();
                // The factory takes this reserved argument by ref, and null is passed.
                object reserved = null;

                pOtlLink = pFactory.create(ref reserved, pNodeA, strRoleA, pNodeB, strRoleB);
            }
            catch
            {
            }
            return pOtlLink;
        }

        //新建OTL对象和OTL关系对象
        public int NewOtlObjectAndLinkObjectEx(Interop.EAPLib.ICxOtlObject parent_obj, DataRow drw, int attrClass, int endEdit, int new_or_newrelease, int linkRouteNode, BritezaDataTable link_dt, out uint otl_obj_id, out uint link_obj_id)
        {
            // Creates and stores the object, links it under parent_obj, and in route node mode
            // also creates the route node link. otl_obj_id can be nonzero while 0 is returned,
            // because the object is stored before the link step can fail.
            otl_obj_id = 0;
            link_obj_id = 0;

            if (parent_obj == null)
            {
                return 0;
            }

            //指定节点下新建OTL对象
            try
            {
                // If this returns null, NewOtlLinkObjectEx below rejects the null object, so the
                // method returns 0.
                Interop.EAPLib.ICxOtlObject otl_obj = NewOtlObjectEx(drw, attrClass, endEdit, new_or_newrelease, out otl_obj_id);

                //关系
                if (NewOtlLinkObjectEx(parent_obj, otl_obj, drw, link_dt, out link_obj_id) == 0)
                {
                    return 0;
                }

                //WBS节点中列中新建关系
                if (this.TabType == "1" && linkRouteNode == 1 && this.ProcessData.RouteNodeProcessModel == 1 && (string.Compare(this.ClassName, this.ProcessData.RouteNodeInClass, true) == 0))
                {
                    // Runs only when the caller asks for it with linkRouteNode 1 and the same
                    // route node conditions used when loading hold.
                    this.CreateRouteNodeAndOperationLink(ref drw, ref otl_obj);
                }

                return 1;
            }
            catch
            {
            }
            return 0;
        }
        //
        public Interop.EAPLib.ICxOtlObject NewOtlObjectEx(DataRow drw, int attrClass, int endEdit, int new_or_newrelease, out uint otl_obj_id)
        {
            // Creates the object in two passes. The first property set holds the user attributes
            // of the chosen AttrClass plus ObjState, nVer and, for T_Process, the header fields
            // and lock. store() then assigns the id. SourceID, which for a new object is that id,
            // and possibly Name are added next, and update() writes them. Any failure returns
            // null.
            Interop.EAPLib.ICxOtlObject otl_obj = null;
            otl_obj_id = 0;

            //名称属性字段情况
            int attr_mode = 0;

            //新建OTL对象
            try
            {
                //类别名称
                otl_obj = (Interop.EAPLib.ICxOtlObject)ObjFactory.raw_create(this.ClassName);
                if (otl_obj == null)
                {
                    return otl_obj;
                }

                //
                Interop.EAPLib.CxPropertySet propSet = new Interop.EAPLib.CxPropertySet();
                foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                {
                    if (dataAttr.AttrClass == attrClass)
                    {
                        //属性
                        string attr_name = dataAttr.AttrName;
                        // These columns are set by this method or by the store itself, so row
                        // values for them are not copied.
                        if (attr_name == "creator" || attr_name == "creationdate" || attr_name == "lastmodifier" || attr_name == "lastmodifydate" || attr_name == "OBJ_ID" || attr_name == "CLASS_ID" || attr_name == "ObjState" || attr_name == "nVer" || attr_name == "SourceID" || attr_name == "EditUser" || attr_name == "ProcessGUID" || attr_name == "REGU")
                        {
                            continue;
                        }
                        // attr_mode 1 records that Name is already in the set, so it is not
                        // defined a second time after the store.
                        if (string.Compare(this.DbTabName, "T_Process", true) == 0 && string.Compare(attr_name, "Name", true) == 0)
                        {
                            //已经传递
                            attr_mode = 1;
                        }

                        //
                        dataAttr.ObjAttrValue = drw[dataAttr.AttrDisplayName];
                        // The row value is looked up by display name, and ObjAttrValue is passed
                        // by ref to define_property below.
                        dataAttr.SetObjValue();

                        //
                        if (dataAttr.AttrType == "0")
                        {
                            // An empty string is not defined for string attributes, while every
                            // other type is defined whatever its value.
                            if (dataAttr.ObjAttrValue.ToString() != string.Empty)
                            {
                                propSet.define_property(dataAttr.AttrName, ref dataAttr.ObjAttrValue);
                            }
                        }
                        else
                        {
                            propSet.define_property(dataAttr.AttrName, ref dataAttr.ObjAttrValue);
                        }
                    }
                }

                //VERSION
                object _value = null;

                _value = 1;//活动的，非历史的
                propSet.define_property("ObjState", ref _value);

                // This is the version captured when the header was loaded.
                _value = this.ProcessData.ProcessVersion;
                propSet.define_property("nVer", ref _value);

                //
                if (string.Compare(this.DbTabName, "T_Process", true) == 0)
                {
                    _value = this.ProcessData.RegulationsName;
                    propSet.define_property("REGU", ref _value);

                    object _type = this.ProcessData.ProcessType;
                    propSet.define_property("TypeName", ref _type);

                    _value = this.ProcessData.RegulationsType;
                    propSet.define_property("ReguType", ref _value);

                    //
                    object _GUID = null;
                    // new_or_newrelease 1 gives the record a new GUID. Otherwise the GUID loaded
                    // with the header is kept, so both records share it.
                    if (new_or_newrelease == 1)
                    {
                        _GUID = Guid.NewGuid().ToString();
                    }
                    else
                    {
                        _GUID = this.ProcessData.ProcessGUID;
                    }
                    propSet.define_property("ProcessGUID", ref _GUID);


                    //
                    object editUser = "";
                    // endEdit 0 leaves the record locked to the current user. This is the same
                    // EditUser value that the readOnly 0 filter in OpenProcessDatabaseTable
                    // checks. Any other value clears the lock.
                    if (endEdit == 0)
                    {
                        editUser = BritezaProcessData.CurrentUser;
                    }
                    else
                    {
                        editUser = "";
                    }
                    propSet.define_property("EditUser", ref editUser);
                }

                ((Interop.EAPLib.ICxOtlAttribute)otl_obj).info = propSet;
                // store() persists the object with the properties assigned to info and gives it an
                // id, which is read next.
                Interop.EAPLib.ICxOtlPersistObject otlper_obj = (Interop.EAPLib.ICxOtlPersistObject)otl_obj;
                otlper_obj.store();

                otl_obj_id = ((Interop.EAPLib.ICxOtlIdentifierObject)otl_obj).get_id();

                //SourceID
                if (new_or_newrelease == 1)
                {
                    // For a new object with id 42, SourceID becomes 42. For any other mode, the
                    // SourceID from the loaded row is carried over.
                    _value = otl_obj_id;
                }
                else
                {
                    _value = drw["SourceID"];
                }
                propSet.define_property("SourceID", ref _value);

                //设计流程时，名称是传递的属性，属性表中已经存在，不需要增加定义
                if (string.Compare(this.DbTabName, "T_Process", true) == 0)
                {
                    if (attr_mode == 0)
                    {
                        _value = this.ProcessData.ProcessName;
                        propSet.define_property("Name", ref _value);
                    }
                }

                // SourceID and Name were defined on the same propSet already assigned to info, and
                // update() writes them to the stored object.
                otlper_obj.update();
            }
            catch
            {
                // A failure after store() still returns null, even though an object may exist and
                // otl_obj_id is already set.
                otl_obj = null;
            }

            return otl_obj;
        }

        //新建OTL关系对象（与创建OTL对象时有区别）
        public int NewOtlLinkObjectEx(Interop.EAPLib.ICxOtlObject parent_obj, Interop.EAPLib.ICxOtlObject otl_obj, DataRow drw, BritezaDataTable link_dt, out uint link_obj_id)
        {
            // Links otl_obj under parent_obj using this table's role class names. OrderNo and
            // OrderNoL come from the row. T_Process links also get IsAvai true and IsWork 1.
            // link_obj_id is read after update() and is 0 on any failure.
            link_obj_id = 0;
            if (parent_obj == null || otl_obj == null)
            {
                return 0;
            }

            //新建一个OTL关系对象
            try
            {
                Interop.EAPLib.ICxOtlLink otl_child_link = CreateLinkObject(parent_obj, this.RoleAClassName, otl_obj, this.RoleBClassName, null);
                if (otl_child_link == null)
                {
                    return 0;
                }

                //定义关系_1
                Interop.EAPLib.CxPropertySet objLinkAttr = new Interop.EAPLib.CxPropertySet();
                object value = drw["OrderNo"];
                objLinkAttr.define_property("OrderNo", ref value);
                value = drw["OrderNoL"];
                objLinkAttr.define_property("OrderNoL", ref value);
                //
                if (string.Compare(this.DbTabName, "T_Process", true) == 0)
                {
                    object linkValue = true;
                    objLinkAttr.define_property("IsAvai", ref linkValue);

                    linkValue = 1;
                    objLinkAttr.define_property("IsWork", ref linkValue);
                }

                //批次关系定义属性
                if (link_dt != null)
                {
                    string strRoleAID = "0";
                    object roleA_id = drw["roleA_id"];
                    // A DBNull roleA_id falls back to "0" for the batch lookup.
                    if (roleA_id != System.DBNull.Value)
                    {
                        strRoleAID = roleA_id.ToString();
                    }
                    // The row's roleA_id holds the batch id assigned at load, so for roleA_id 9001
                    // the filter "roleB_id=9001" finds that batch row in link_dt.
                    string strFilter = "roleB_id=" + strRoleAID;
                    DataRow[] rws = link_dt.DtTable.Select(strFilter);
                    // Only the first matching batch row is used. With no match, the batch
                    // attributes are simply left out.
                    if (rws.Length > 0)
                    {
                        DataRow rw = rws[0];
                        foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                        {
                            dataAttr.ObjAttrValue = rw[dataAttr.AttrDisplayName];
                            dataAttr.SetObjValue();

                            //
                            if (dataAttr.AttrType == "0")
                            {
                                if (dataAttr.ObjAttrValue.ToString() != string.Empty)
                                {
                                    objLinkAttr.define_property(dataAttr.AttrName, ref dataAttr.ObjAttrValue);
                                }
                            }
                            else
                            {
                                objLinkAttr.define_property(dataAttr.AttrName, ref dataAttr.ObjAttrValue);
                            }
                        }
                    }
                }
                ((Interop.EAPLib.ICxOtlAttribute)otl_child_link).info = objLinkAttr;
                ((Interop.EAPLib.ICxOtlPersistObject)otl_child_link).update();

                link_obj_id = ((Interop.EAPLib.ICxOtlIdentifierObject)otl_child_link).get_id();

                return 1;
            }
            catch
            {
            }

            return 0;
        }

        //新建OTL对象和OTL关系对象
        public int NewOtlObjectAndLinkObject(UInt32 parentID, string parentClassName, DataRow drw, int attrClass, int endEdit, int new_or_newrelease, int linkRouteNode, BritezaDataTable link_dt, out uint otl_obj_id, out uint link_obj_id)
        {
            // Resolves the parent through GetOtlObject and then delegates to
            // NewOtlObjectAndLinkObjectEx. Both ids are 0 if the parent cannot be obtained.
            otl_obj_id = 0;
            link_obj_id = 0;

            //获取相应节点的OTL对象
            Interop.EAPLib.ICxOtlObject parent_obj = null;
            try
            {
                // The return value is ignored, and the null check decides.
                this.GetOtlObject(parentID, parentClassName, out parent_obj);
                if (parent_obj == null)
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }

            //指定节点下新建OTL对象
            return NewOtlObjectAndLinkObjectEx(parent_obj, drw, attrClass, endEdit, new_or_newrelease, linkRouteNode, link_dt, out otl_obj_id, out link_obj_id);
        }

        //编辑OTL对象属性
        public int EditOtlObject(UInt32 objID, string objClassName, DataRow drw, int attrClass, int endEdit)
        {
            //打开OTL对象
            try
            {
                // Edits an existing object by taking its current property set, redefining the
                // attributes of the chosen AttrClass, setting EditUser for T_Process, and calling
                // update(). Unlike NewOtlObjectEx, there is no skip list for system columns.
                Interop.EAPLib.ICxOtlObject otl_obj = null;
                try
                {
                    this.GetOtlObject(objID, objClassName, out otl_obj);
                    if (otl_obj == null)
                    {
                        return 0;
                    }
                }
                catch
                {
                    return 0;
                }

                //设置OTL对象属性
                Interop.EAPLib.ICxPropertySet propSet = null;
                try
                {
                    try
                    {
                        // A failure or a null property set returns 0 before anything is written.
                        propSet = ((Interop.EAPLib.ICxOtlAttribute)otl_obj).info;
                    }
                    catch
                    {
                        return 0;
                    }

                    if (propSet == null)
                    {
                        return 0;
                    }

                    //
                    foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                    {
                        if (dataAttr.AttrClass == attrClass)
                        {
                            dataAttr.ObjAttrValue = drw[dataAttr.AttrDisplayName];
                            dataAttr.SetObjValue();
                            // Every matching attribute is defined, including empty strings, which
                            // NewOtlObjectEx would leave out.
                            propSet.define_property(dataAttr.AttrName, ref dataAttr.ObjAttrValue);
                        }
                    }

                    if (string.Compare(this.DbTabName, "T_Process", true) == 0)
                    {
                        object editUser = "";
                        if (endEdit == 0)
                        {
                            editUser = BritezaProcessData.CurrentUser;
                        }
                        else
                        {
                            editUser = "";
                        }
                        propSet.define_property("EditUser", ref editUser);
                    }

                    //
                    ((Interop.EAPLib.ICxOtlPersistObject)otl_obj).update();
                }
                catch
                {
                    return 0;
                }

                return 1;
            }
            catch
            {
            }

            return 0;
        }

        //编辑OTL对象属性
        public int EditOtlObjectEx(string objID, DataRow drw, int attrClass, int endEdit)
        {
            // Writes the edit with a direct UPDATE on DbTabName instead of through the OTL layer.
            // It sets lastmodifier and lastmodifydate, EditUser for T_Process, and each attribute
            // of the chosen AttrClass that is not in the system column list. Failures return 0
            // without a message.
            try
            {
                string sql = "";//SQL语句
                string editUser = "";

                //
                if (endEdit == 0)
                {
                    editUser = BritezaProcessData.CurrentUser;
                    if (editUser != null)
                    {
                        // Single quotes are doubled so the name stays inside its SQL literal.
                        editUser = editUser.Replace("'", "''");
                    }
                }
                else
                {
                    editUser = "";
                }

                //
                string modifier = BritezaProcessData.CurrentUser;
                if (modifier != null)
                {
                    modifier = modifier.Replace("'", "''");
                }
                // CurrentDateTime is inserted as quoted text exactly as ProcessData formats it.
                sql = "update " + this.DbTabName + " set lastmodifier='" + modifier + "',lastmodifydate='" + BritezaProcessData.CurrentDateTime + "'";
                if (string.Compare(this.DbTabName, "T_Process", true) == 0)
                {
                    sql = sql + ",EditUser='" + editUser + "'";
                }

                foreach (BritezaDataAttr dataAttr in this.DataAttrs)
                {
                    if (dataAttr.AttrClass == attrClass)
                    {
                        string attr_name = dataAttr.AttrName;
                        if (attr_name == "creator" || attr_name == "creationdate" || attr_name == "lastmodifier" || attr_name == "lastmodifydate" || attr_name == "OBJ_ID" || attr_name == "CLASS_ID" || attr_name == "ObjState" || attr_name == "nVer" || attr_name == "SourceID" || attr_name == "EditUser" || attr_name == "ProcessGUID" || attr_name == "REGU")
                        {
                            continue;
                        }

                        // The SET list already starts with lastmodifier, so each attribute is
                        // preceded by a comma.
                        sql = sql + ",";
                        dataAttr.ObjAttrValue = drw[dataAttr.AttrDisplayName];
                        dataAttr.SetObjValue();

                        //
                        if (dataAttr.AttrType == "0")
                        {
                            // A string value O'Neil is written as Name='O''Neil'.
                            string _value = dataAttr.ObjAttrValue.ToString();
                            _value = _value.Replace("'", "''");
                            sql = sql + dataAttr.AttrName + "='" + _value + "'";
                        }
                        else if (dataAttr.AttrType == "1" || dataAttr.AttrType == "2" || dataAttr.AttrType == "3")
                        {
                            // Numbers are formatted with the invariant culture, so 2.5 is written
                            // as 2.5 whatever the UI culture. Booleans are written as True or
                            // False.
                            sql = sql + dataAttr.AttrName + "=" + Convert.ToString(dataAttr.ObjAttrValue, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            string _value = dataAttr.ObjAttrValue.ToString();
                            _value = _value.Replace("'", "''");
                            sql = sql + dataAttr.AttrName + "='" + _value + "'";
                        }
                    }
                }

                //
                sql = sql + " where (" + this.DbTabName + ".OBJ_ID=" + objID + ")";

                //
                try
                {
                    // The statement is limited to one row by OBJ_ID. A failure to prepare or
                    // execute returns 0.
                    PlmDatabase.initialize_sql(sql);
                }
                catch
                {
                    return 0;
                }

                try
                {
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    return 0;
                }

                return 1;
            }
            catch
            {
            }

            return 0;
        }
        #endregion
    }
}
