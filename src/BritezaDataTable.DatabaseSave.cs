/*
 * Writes the edited rows of an in-memory tree of tables back to the database by building SQL text
 * and running it through PlmDatabase, always with initialize_sql followed by execute_sql.
 * SaveDatabaseTableEap goes through this table's rows by their ObjState. New rows are created with
 * NewOtlObjectAndLinkObject, and the new IDs are pushed into the ParentObjID and roleA_id columns
 * of child tables. Changed rows get their order columns and link attributes updated, and rows
 * flagged for release go to NewReleaseOtlObject. Queued entries in DeleteObjList are deleted next,
 * failures stay queued for a later save, and each child table is then saved recursively. A table
 * with TabType "-1" acts as a link table: it only flushes deletions and hands itself to its
 * children as link_dt, so they can read values from the matching link row.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DataModal;
using Interop.EAPLib;

namespace CardModal
{
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        /// <summary>
        /// Builds one UPDATE on LinkTabName that sets OrderNo and OrderNoL. When link_dt has a row
        /// whose roleB_id equals this row's roleA_id, it also sets every attribute of link_dt from
        /// that row. The WHERE clause picks the link row by OBJ_ID = objID. Returns 1 when both SQL
        /// steps succeed and 0 on any exception, including a column missing from drw.
        /// </summary>
        public int UpdateDataOrder(string objID, DataRow drw, BritezaDataTable link_dt)
        {
            try
            {
                string cmdText = "";

                // A null or empty order value falls back to "0" so the SET clause still gets a
                // numeric literal; other values go in as they stand, so OrderNo "3" gives
                // "OrderNo=3".
                string orderNo = "0";
                string orderNoL = "0";
                object objTmp = drw["OrderNo"];
                if (( objTmp != DBNull.Value )&&(objTmp.ToString() != string.Empty))
                {
                    orderNo = objTmp.ToString();
                }
                objTmp = drw["OrderNoL"];
                if ((objTmp != DBNull.Value) && (objTmp.ToString() != string.Empty))
                {
                    orderNoL = objTmp.ToString();
                }
                cmdText = "update "+LinkTabName+" set OrderNo="+ orderNo+",OrderNoL="+ orderNoL;
                // link_dt is non-null only when a TabType "-1" table saves its children and passes
                // itself, so only those rows copy attributes from their link row.
                if (link_dt != null)
                {
                    string roleA_id = "0";

                    objTmp = drw["roleA_id"];
                    if (objTmp != DBNull.Value)
                    {
                        roleA_id = objTmp.ToString();
                    }
                    // The link row that owns this row is the one whose roleB_id equals this row's
                    // roleA_id; if several match, only the first is used.
                    string expr_str = "roleB_id=" + roleA_id;
                    DataRow[] parent_drws = link_dt.DtTable.Select(expr_str);
                    if (parent_drws.Length > 0)
                    {
                        DataRow parent_drw = parent_drws[0];
                        foreach (BritezaDataAttr dataAttr in link_dt.DataAttrs)
                        {
                            string attrName = dataAttr.AttrName;

                            // The comma goes before each pair because the list already ends with
                            // the OrderNoL pair, so N attributes add exactly N commas.
                            cmdText = cmdText + ",";

                            // The value is taken from the link row's display-name column and
                            // SetObjValue runs on it before ObjAttrValue is read back into the
                            // SQL.
                            dataAttr.ObjAttrValue = parent_drw[dataAttr.AttrDisplayName];
                            dataAttr.SetObjValue();

                            // Type codes "1", "2" and "3" are written unquoted; "0" and any
                            // unknown code are written as quoted text.
                            if (dataAttr.AttrType == "0") //string
                            {
                                string tmpStr = dataAttr.ObjAttrValue.ToString();
                                // "\'\'" is just two single quotes in C#, so a value O'Neil is
                                // written as 'O''Neil' inside the literal.
                                tmpStr = tmpStr.Replace("'", "\'\'");
                                cmdText = cmdText + attrName + "='" + tmpStr + "'";
                            }
                            else if ((dataAttr.AttrType == "1") || (dataAttr.AttrType == "2") || (dataAttr.AttrType == "3"))//int or double or bool
                            {
                                // Invariant culture keeps a double such as 1.5 as "1.5" even when
                                // the current culture uses a decimal comma.
                                cmdText = cmdText + attrName + "=" + Convert.ToString(dataAttr.ObjAttrValue, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                string tmpStr = dataAttr.ObjAttrValue.ToString();
                                tmpStr = tmpStr.Replace("'", "\'\'");
                                cmdText = cmdText + attrName + "='" + tmpStr + "'";
                            }
                        }
                    }
                }
                // The WHERE clause has to come after every SET pair, so it is appended last.
                cmdText = cmdText +" where ("+LinkTabName+".OBJ_ID=" + objID+")";
                // Each SQL step has its own catch that returns 0, so a failed prepare never
                // reaches execute_sql.
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                return 1;
            }
            catch { }
            // Reached only when the outer try catches, for example when drw lacks OrderNo,
            // OrderNoL or roleA_id.
            return 0;
        }

        /// <summary>
        /// Saves this table and then its subtree. endEdit is passed unchanged to the edit, create
        /// and release calls. link_dt is the parent link table, or null when this table is not
        /// under one. Returns 1 once all rows, deletions and children are processed, or 0 if an
        /// exception escapes, after showing its message.
        /// </summary>
        public int SaveDatabaseTableEap(int endEdit, BritezaDataTable link_dt)
        {
            uint newObjID = 0;
            try
            {
                //关系
                if (this.TabType == "-1")
                {
                    //删除，失败的留待下次保存
                    System.Collections.Generic.List<FcxDeleteObjAttr> failedBatchList = new System.Collections.Generic.List<FcxDeleteObjAttr>();
                    // A link table saves no rows of its own. It only flushes its queued deletions
                    // and then saves its children with itself as link_dt.
                    foreach (FcxDeleteObjAttr obj in DeleteObjList)
                    {
                        if (DeleteOtlObjectEx(obj.ObjID, obj.ObjID, obj.LinkObjID, obj.ObjState) == 0)
                        {
                            failedBatchList.Add(obj);
                        }
                    }
                    // Clear followed by AddRange keeps the same list object and leaves only the
                    // entries whose delete returned 0, so they are retried on the next save.
                    this.DeleteObjList.Clear();
                    this.DeleteObjList.AddRange(failedBatchList);
                    foreach (BritezaDataTable dt in ChildList)
                    {
                        // Passing this lets each child find its owning link row through its
                        // roleA_id, in UpdateDataOrder and in the parent lookup for new rows.
                        dt.SaveDatabaseTableEap(endEdit, this);
                    }
                    return 1;
                }

                // The row count is read once, so rows added to DtTable during the loop are not
                // visited.
                int rowCount = DtTable.Rows.Count;
                for (int i = 0; i < rowCount; i++)
                {
                    DataRow drw = DtTable.Rows[i];

                    // A null or empty OBJ_ID counts as 0, which sends a state-1 row down the
                    // create path; a non-numeric value makes int.Parse throw, and the whole save
                    // ends in the outer catch.
                    int objectID = 0;
                    string strObjectID = "0";
                    object objTmp = drw["OBJ_ID"];
                    if (objTmp != DBNull.Value)
                    {
                        strObjectID = objTmp.ToString();
                        if (strObjectID != string.Empty)
                        {
                            objectID = int.Parse(strObjectID);
                        }
                    }
                    // A missing ObjState counts as 0. Values 0 and -1 and any value other than 1
                    // or 2 write nothing for the row.
                    int objState = 0;
                    objTmp = drw["ObjState"];
                    if ((objTmp != DBNull.Value) && (objTmp.ToString() != string.Empty))
                    {
                        objState = int.Parse(objTmp.ToString());
                    }
                    //对象
                    if (objState != -1)
                    {
                        //更新
                        if (objState == 1)
                        {
                            // A state-1 row with a positive OBJ_ID is already stored. Its order
                            // columns and link attributes are written first, then the object
                            // through EditOtlObjectEx; neither result is checked.
                            if (objectID > 0)
                            {
                                // EditObjID holds the object's own ID, while OBJ_ID holds the link
                                // row's ID, matching what the create path writes back.
                                string editRoleB_id = "0";
                                objTmp = drw["EditObjID"];
                                if (objTmp != DBNull.Value)
                                {
                                    editRoleB_id = objTmp.ToString();
                                }
                                UpdateDataOrder(strObjectID, drw, link_dt);
                                EditOtlObjectEx(editRoleB_id, drw, 0, endEdit);

                                // Route-node link upkeep runs only for TabType "1" tables whose
                                // ClassName matches RouteNodeInClass (ignoring case) and only when
                                // RouteNodeProcessModel is 1.
                                if (this.TabType == "1" && this.ProcessData.RouteNodeProcessModel == 1
                                    && (String.Compare(ClassName, this.ProcessData.RouteNodeInClass, true) == 0))
                                {
                                    string strUpdateRouteNodeLink = "0";
                                    object tempObj = drw["IsUpdateRouteNodeLink"];
                                    if (tempObj != DBNull.Value)
                                    {
                                        strUpdateRouteNodeLink = tempObj.ToString();
                                    }
                                    // When the flag is "1", an existing link (RouteNodeLinkID not
                                    // "0") has its role-A ID updated. Otherwise the object is
                                    // loaded by EditObjID and a route-node link is created for it.
                                    // Nothing happens when RouteNodeID is null or "0".
                                    if (strUpdateRouteNodeLink == "1")
                                    {
                                        string RouteNodeID = "0";
                                        tempObj = drw["RouteNodeID"];
                                        if (tempObj != DBNull.Value)
                                        {
                                            RouteNodeID = tempObj.ToString();
                                            if (RouteNodeID != "0")
                                            {
                                                string RouteNodeLinkID = "0";
                                                tempObj = drw["RouteNodeLinkID"];
                                                if (tempObj != DBNull.Value)
                                                {
                                                    RouteNodeLinkID = tempObj.ToString();
                                                    if (RouteNodeLinkID != "0")
                                                    {
                                                        UpdateRouteNodeRoleAID(RouteNodeLinkID, RouteNodeID);
                                                    }
                                                    else
                                                    {
                                                        // uint.Parse turns a missing EditObjID ("0") into 0
                                                        // and throws on a negative value, which ends the
                                                        // save in the outer catch.
                                                        uint roleB_id = uint.Parse(editRoleB_id);
                                                        ICxOtlObject parent_obj = null;
                                                        GetOtlObject(roleB_id, ClassName, out parent_obj);
                                                        if (parent_obj != null)
                                                        {
                                                            // drw is passed by ref, so the call can change the
                                                            // row this loop keeps using for the flag reset
                                                            // below.
                                                            CreateRouteNodeAndOperationLink(ref drw, ref parent_obj);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The flag is cleared whenever it was "1", even if no link
                                        // was updated or created, so the same row is not processed
                                        // again on the next save.
                                        drw["IsUpdateRouteNodeLink"] = 0;
                                    }
                                }
                                // For T_Process each edited row overwrites EditProcessIDList, so
                                // after the loop it holds the object ID of the last edited process
                                // row.
                                if (String.Compare(DbTabName, "T_Process", true) == 0)
                                {
                                    this.ProcessData.EditProcessIDList = editRoleB_id;
                                }
                            }
                            else
                            {
                                // 0:unchanged, 1:added, 2:modified,-1:invalid changed
                                if ( (String.Compare(DbTabName, "T_Process", true) == 0) || (IsEmptyObject(ref drw) != 1) )
                                {
                                    // A row without an ID is created only for T_Process or when
                                    // IsEmptyObject does not return 1. Its parent ID comes from
                                    // the row's own ParentObjID when there is no link table;
                                    // otherwise it comes from the link row whose roleB_id equals
                                    // this row's roleA_id, and stays 0 if none matches.
                                    uint parent_objID = 0;
                                    string strParentObjID = "0";
                                    object objValue = DBNull.Value;
                                    if (link_dt == null)
                                    {
                                        objValue = drw["ParentObjID"];
                                    }
                                    else
                                    {
                                        string roleA_id = "0";
                                        objTmp = drw["roleA_id"];
                                        if (objTmp != DBNull.Value)
                                        {
                                            roleA_id = objTmp.ToString();
                                        }
                                        string expr_str = "roleB_id=" + roleA_id;
                                        DataRow[] parent_drws = link_dt.DtTable.Select(expr_str);
                                        if (parent_drws.Length > 0)
                                        {
                                            objValue = parent_drws[0]["ParentObjID"];
                                        }
                                    }
                                    // A null or empty parent value leaves parent_objID at 0; a
                                    // negative or non-numeric one makes uint.Parse throw and ends
                                    // the save.
                                    if ( objValue != DBNull.Value)
                                    {
                                        strParentObjID = objValue.ToString();
                                        if (strParentObjID != string.Empty)
                                        {
                                            parent_objID = uint.Parse(strParentObjID);
                                        }
                                    }
                                    uint newLinkID = 0;
                                    // Returns the new object ID and the new link ID through out
                                    // parameters. A result of 0 shows the table name and row
                                    // index, for example "T_Process_3", and moves on to the next
                                    // row. A result of 1 stores the IDs in the row. Any other
                                    // result does neither.
                                    int result = NewOtlObjectAndLinkObject(parent_objID, ParentClassName, drw, 0, 
                                                endEdit, 1, 1, link_dt, out newObjID, out newLinkID);
                                    if (result == 0)
                                    {
                                        MessageBox.Show(DbTabName+"_"+i.ToString(), BritezaProcessData.MessageTitle,
                                                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        continue;
                                    }
                                    else if (result == 1)
                                    {
                                        // The link ID goes into OBJ_ID, the column tested above
                                        // for an already stored row, and the object ID into
                                        // EditObjID.
                                        drw["OBJ_ID"] = newLinkID;
                                        drw["EditObjID"] = newObjID;
                                        if (String.Compare(DbTabName, "T_Process", true) == 0)
                                        {
                                            int i_newObjID = (int)newObjID;
                                            int i_newLinkID = (int)newLinkID;
                                            // ProcessData gets the new process's object and link
                                            // IDs, and NewProcessIDList is replaced with the new
                                            // object ID.
                                            this.ProcessData.ProcessObjID = i_newObjID;
                                            this.ProcessData.ProcessLinkObjID = i_newLinkID;
                                            this.ProcessData.NewProcessIDList = i_newObjID.ToString();
                                            // For the process row, every row of every child table
                                            // gets roleA_id and ParentObjID set to the new ID, and
                                            // every row under a child link table gets ParentObjID
                                            // too. The children are saved only at the end of this
                                            // method, so they see these IDs.
                                            foreach (BritezaDataTable child_link_dt in ChildList)
                                            {
                                                foreach (DataRow child_dtw in child_link_dt.DtTable.Rows)
                                                {
                                                    child_dtw["roleA_id"] = i_newObjID;
                                                    child_dtw["ParentObjID"] = i_newObjID;
                                                }
                                                if (child_link_dt.TabType == "-1")
                                                {
                                                    foreach (BritezaDataTable grand_child_dt in child_link_dt.ChildList)
                                                    {
                                                        foreach (DataRow grand_child_dtw in grand_child_dt.DtTable.Rows)
                                                        {
                                                            grand_child_dtw["ParentObjID"] = i_newObjID;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For other tables, only child rows whose roleA_id
                                            // equals this row's roleB_id get the new ParentObjID.
                                            // Example: roleB_id 7 selects child rows with
                                            // roleA_id=7; if such a row sits in a link table and
                                            // has roleB_id 12, grandchild rows with roleA_id=12
                                            // are updated as well.
                                            string roleB_id = "0";
                                            objTmp = drw["roleB_id"];
                                            if (objTmp != DBNull.Value)
                                            {
                                                roleB_id = objTmp.ToString();
                                            }
                                            foreach (BritezaDataTable child_link_dt in ChildList)
                                            {
                                                string expr_str = "roleA_id=" + roleB_id;
                                                DataRow[] child_drws = child_link_dt.DtTable.Select(expr_str);
                                                if (child_drws.Length >= 1)
                                                {
                                                    foreach (DataRow child_drw in child_drws)
                                                    {
                                                        child_drw["ParentObjID"] = newObjID;
                                                        if (child_link_dt.TabType == "-1")
                                                        {
                                                            string child_roleB_id = "0";
                                                            objTmp = child_drw["roleB_id"];
                                                            if (objTmp != DBNull.Value)
                                                            {
                                                                child_roleB_id = objTmp.ToString();
                                                            }
                                                            foreach (BritezaDataTable grand_child_dt in child_link_dt.ChildList)
                                                            {
                                                                expr_str = "roleA_id=" + child_roleB_id;
                                                                DataRow[] grand_child_drws = grand_child_dt.DtTable.Select(expr_str);
                                                                if (grand_child_drws.Length >= 1)
                                                                {
                                                                    foreach (DataRow grand_child_drw in grand_child_drws)
                                                                    {
                                                                        grand_child_drw["ParentObjID"] = newObjID;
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
                        }
                        else if (objState == 2)
                        {
                            // A state-2 row with IsUpdate 1 goes to NewReleaseOtlObject; otherwise
                            // only its order columns and link attributes are updated. A missing
                            // IsUpdate counts as 0, and non-numeric text makes int.Parse throw.
                            int isUpdate = 0;
                            string strisUpdate = "0";
                            objTmp = drw["IsUpdate"];
                            if (objTmp != DBNull.Value)
                            {
                                strisUpdate = objTmp.ToString();
                                if (strisUpdate != string.Empty)
                                {
                                    isUpdate = int.Parse(strisUpdate);
                                }
                            }
                            if (isUpdate == 1)
                            {
                                NewReleaseOtlObject(ref drw, 0, endEdit, link_dt, out newObjID);
                            }
                            else
                            {
                                UpdateDataOrder(strObjectID, drw, link_dt);
                            }
                        }
                    }
                }
                //删除失败的留待下次保存
                System.Collections.Generic.List<FcxDeleteObjAttr> failedList = new System.Collections.Generic.List<FcxDeleteObjAttr>();
                // Deletions run after all row saves and use the same keep-failures-for-later list
                // as the link-table branch.
                foreach (FcxDeleteObjAttr obj in DeleteObjList)
                {
                    if (DeleteOtlObjectEx(obj.ObjID, obj.ObjID, obj.LinkObjID, obj.ObjState) == 0)
                    {
                        failedList.Add(obj);
                    }
                }
                this.DeleteObjList.Clear();
                this.DeleteObjList.AddRange(failedList);

                // Children are saved last so the parent IDs written above are in place. link_dt is
                // null because this table is not a link table.
                foreach (BritezaDataTable child_link_dt in ChildList)
                {
                    child_link_dt.SaveDatabaseTableEap(endEdit, null);
                }

                return (1);
            }
            catch (System.Exception ex)
            {
                // Rows written before the exception stay in the database; later rows, queued
                // deletions and child tables are not saved in this call.
                MessageBox.Show(ex.Message);
            }
            return (0);
        }
        /// <summary>
        /// Deletes the link row given by linkObjID. When objState is "1", it also deletes the
        /// object row objID, but only if no other link in LinkTabName still refers to it, and for
        /// the route-node class it deletes the object's T_PlanRouteNodeOper rows too. Returns 1
        /// when done or when the object is kept, and 0 if any SQL step throws. Unlike
        /// DeleteOtlObject, it never touches child tables.
        /// </summary>
        public int DeleteOtlObjectEx(string objID, string roleB_id, string linkObjID, string objState)
        {
            string cmdText = "";
            try
            {
                // An ID containing "-" has not been stored yet, so 1 is returned with no SQL, and
                // the caller drops the entry from DeleteObjList.
                if(objID.IndexOf("-")>=0) //not yet saved in eap  for collection object 
                {
                    return 1;
                }
                cmdText = "delete from " + LinkTabName + " where OBJ_ID=" + linkObjID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                // Any state other than "1" only loses the link; the object row stays.
                if (objState != "1") //not isStatic
                {
                    return 1;
                }
                // The link was deleted just above, so any row found here is another link to the
                // same object, matched on both roleB_id and ROLEB_CLASS_ID. Example: object 42
                // linked under two parents still has one link after this delete, so it is kept.
                cmdText = "select a.OBJ_ID  from " + LinkTabName + " a,"+DbTabName+" b ";
                cmdText = cmdText + " where a.roleB_id=b.OBJ_ID and  a.ROLEB_CLASS_ID=b.CLASS_ID and b.OBJ_ID=" + objID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                // A row found means the object is still in use elsewhere; returning 1 keeps it and
                // counts the delete as done.
                if (this.PlmDatabase.is_eof() == false)
                {
                    return 1;
                }
                cmdText = "delete from " + DbTabName + " where OBJ_ID=" + objID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }

                // For the route-node class in process model 1, the object's route-node operation
                // rows are removed after the object row itself.
                if (this.TabType == "1" && this.ProcessData.RouteNodeProcessModel == 1
                    && (String.Compare(ClassName, this.ProcessData.RouteNodeInClass, true) == 0))
                {
                    cmdText = "delete from T_PlanRouteNodeOper where roleB_id=" + objID;
                    try
                    {
                        this.PlmDatabase.initialize_sql(cmdText);
                    }
                    catch (Exception error)
                    {
                        return 0;
                    }
                    try
                    {
                        this.PlmDatabase.execute_sql();
                    }
                    catch (Exception error)
                    {
                        return 0;
                    }
                }
                return (1);
            }
            catch { }
            return (0);
        }

        /// <summary>
        /// Runs the same steps as DeleteOtlObjectEx. After the object row is gone, each child table
        /// deletes its in-memory rows whose roleA_id equals roleB_id. DeleteChildTableObject calls
        /// this for rows below a deleted parent.
        /// </summary>
        public int DeleteOtlObject(string objID, string roleB_id, string linkObjID, string objState)
        {
            string cmdText = "";
            try
            {
                // IDs containing "-" are not stored yet, so 1 is returned without SQL and without
                // cascading to child tables.
                if (objID.IndexOf("-") >= 0) //not yet saved in eap  for collection object 
                {
                    return 1;
                }
                cmdText = "delete from " + LinkTabName + " where OBJ_ID=" + linkObjID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                if (objState != "1") //not isStatic
                {
                    return 1;
                }
                cmdText = "select a.OBJ_ID  from " + LinkTabName + " a," + DbTabName + " b ";
                cmdText = cmdText + " where a.roleB_id=b.OBJ_ID and  a.ROLEB_CLASS_ID=b.CLASS_ID and b.OBJ_ID=" + objID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                if (this.PlmDatabase.is_eof() == false)
                {
                    return 1;
                }
                cmdText = "delete from " + DbTabName + " where OBJ_ID=" + objID;
                try
                {
                    this.PlmDatabase.initialize_sql(cmdText);
                }
                catch (Exception error)
                {
                    return 0;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch (Exception error)
                {
                    return 0;
                }
                if (this.TabType == "1" && this.ProcessData.RouteNodeProcessModel == 1
                    && (String.Compare(ClassName, this.ProcessData.RouteNodeInClass, true) == 0))
                {
                    cmdText = "delete from T_PlanRouteNodeOper where roleB_id=" + objID;
                    try
                    {
                        this.PlmDatabase.initialize_sql(cmdText);
                    }
                    catch (Exception error)
                    {
                        return 0;
                    }
                    try
                    {
                        this.PlmDatabase.execute_sql();
                    }
                    catch (Exception error)
                    {
                        return 0;
                    }
                }
                // This cascade is reached only after all early returns are passed, so a kept
                // shared object or a non-"1" state leaves the children alone; child results are
                // ignored.
                foreach (BritezaDataTable child_link_dt in ChildList)
                {
                    child_link_dt.DeleteChildTableObject(roleB_id);
                }
                return (1);
            }
            catch { }
            return (0);
        }
        /// <summary>
        /// Deletes from the database the objects below the parent roleAObjID, using the rows of
        /// this table whose roleA_id matches. Returns 0 when no row matches or an exception occurs,
        /// and 1 otherwise, whatever the individual deletes return.
        /// </summary>
        public int DeleteChildTableObject(string roleAObjID)
        {
            try
            {
                // The parent ID is put straight into the filter text, so it must be a value
                // DataTable.Select can compare with roleA_id.
                string expr_str = "roleA_id=" + roleAObjID;
                DataRow[] parent_drws = DtTable.Select(expr_str);
                if (parent_drws.Length < 1)
                {
                    return 0;
                }
                foreach (DataRow parent_drw in parent_drws)
                {
                    //删除
                    if (this.TabType == "-1")
                    {
                        string roleB_id = "0";
                        object objTmp = parent_drw["roleB_id"];
                        if (objTmp != DBNull.Value)
                        {
                            roleB_id = objTmp.ToString();
                        }
                        foreach (BritezaDataTable child_link_dt in ChildList)
                        {
                            expr_str = "roleA_id=" + roleB_id;
                            DataRow[] drws = child_link_dt.DtTable.Select(expr_str);
                            if (drws.Length >= 1)
                            {
                                foreach (DataRow drw in drws)
                                {
                                    // A missing ObjState counts as "1", so such an object is
                                    // deleted when nothing else links to it.
                                    string objState = "1";
                                    objTmp = drw["ObjState"];
                                    if (objTmp != DBNull.Value)
                                    {
                                        objState = objTmp.ToString();
                                    }

                                    string objID = "0";
                                    objTmp = drw["OBJ_ID"];
                                    if (objTmp != DBNull.Value)
                                    {
                                        objID = objTmp.ToString();
                                    }

                                    string b_roleB_id = "0";
                                    objTmp = drw["roleB_id"];
                                    if (objTmp != DBNull.Value)
                                    {
                                        b_roleB_id = objTmp.ToString();
                                    }
                                    string editRoleB_id = "0";
                                    objTmp = drw["EditObjID"];
                                    if (objTmp != DBNull.Value)
                                    {
                                        editRoleB_id = objTmp.ToString();
                                    }
                                    // EditObjID is passed as the object ID and OBJ_ID as the link
                                    // ID, the same split the create path stores. DeleteOtlObject
                                    // then recurses into that table's own children.
                                    child_link_dt.DeleteOtlObject(editRoleB_id, b_roleB_id, objID, objState);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In an ordinary table the matching row itself is deleted, with the same
                        // defaults and ID split as in the link-table branch.
                        string objState = "1";
                        object objTmp = parent_drw["ObjState"];
                        if (objTmp != DBNull.Value)
                        {
                            objState = objTmp.ToString();
                        }
                        string linkObjID = "0";
                        objTmp = parent_drw["OBJ_ID"];
                        if (objTmp != DBNull.Value)
                        {
                            linkObjID = objTmp.ToString();
                        }
                        string roleB_id = "0";
                        objTmp = parent_drw["roleB_id"];
                        if (objTmp != DBNull.Value)
                        {
                            roleB_id = objTmp.ToString();
                        }
                        string editRoleB_id = "0";
                        objTmp = parent_drw["EditObjID"];
                        if (objTmp != DBNull.Value)
                        {
                            editRoleB_id = objTmp.ToString();
                        }
                        DeleteOtlObject(editRoleB_id, roleB_id, linkObjID, objState);
                    }
                }
                return 1;
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Copies the current record of PlmDatabase into drw. Each attribute's field is read by
        /// IndexName and written to the column named AttrDisplayName, converted by AttrType. A
        /// query must already have been run and be on a record. Returns 1 when all attributes are
        /// copied, or 0 after showing the message of the first failure.
        /// </summary>
        public int GetBatchProcessAttrValue(ref BritezaDataAttrs attrs, ref DataRow drw)
        {
            try
            {
                foreach (BritezaDataAttr attr in attrs)
                {
                    // The inner catch rethrows, so the first failing attribute ends the loop in
                    // the outer handler; columns already written keep their new values.
                    try
                    {
                        string colName = attr.AttrDisplayName;
                        object value = this.PlmDatabase.get_field(attr.IndexName);
                        // A null field leaves the column unchanged instead of clearing it.
                        if (value != null)
                        {
                            string valueStr = value.ToString();
                            string attrType = attr.AttrType;
                            if (attrType == "0") //string
                            {
                                drw[colName] = valueStr;
                            }
                            else if (attrType == "1") //int
                            {
                                // Type "1" needs integer text such as "12"; "12.0" makes int.Parse
                                // throw.
                                drw[colName] = int.Parse(valueStr);
                            }
                            else if (attrType == "2") //double
                            {
                                // double.Parse uses the current culture, so whether "3.5" parses
                                // to 3.5 depends on the decimal separator in effect.
                                drw[colName] = double.Parse(valueStr);
                            }
                            else if (attrType == "3") //bool
                            {
                                // bool.Parse accepts only "True" or "False" in any letter case,
                                // with surrounding white space; "1" or "0" throws.
                                drw[colName] = bool.Parse(valueStr);
                            }
                            else
                            {
                                drw[colName] = valueStr;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return 0;
        }
    }
}
