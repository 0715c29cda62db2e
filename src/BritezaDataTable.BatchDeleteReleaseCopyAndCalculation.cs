/*
 * Works on the rows of DtTable and on a tree of child tables reached through ChildList, where a
 * child row points at its parent row by holding the parent's roleB_id in its own roleA_id. It
 * batch-deletes process links, numbers rows, releases and copies objects with their links, loads
 * route nodes and evaluates calculated columns. Release and copy create a new object for a row,
 * then write its id into ParentObjID of matching child and grandchild rows before the child tables
 * are processed. Database work always calls PlmDatabase.initialize_sql before execute_sql and
 * reads results with is_eof, get_field and move_next. Shared ids, state and version live on
 * ProcessData, which several methods read and overwrite. Many methods return 1 on success and 0
 * after catching any exception.
 */
using Interop.EAPLib;
using System;
using System.Collections.Generic;
using System.Data;

using DataModal;

namespace CardModal
{
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        /// <summary>
        /// Walks the rows in table order and treats a change of PartID, or of a non-empty roleA_id
        /// within the same part, as the start of a new group. Only the first row of each group can
        /// cause a delete: when the process named by that row's roleA_id has state 1 and the row
        /// has a ProcessLinkID, the link is deleted through ProcessData.ProcessTable. The tables
        /// are cleared only if the whole loop finishes; an exception skips EmptyDataTable and
        /// returns 0.
        /// </summary>
        public int BatchDeleteProcess( )
        {
            // Both start empty, so a first row with an empty PartID and an empty roleA_id does not
            // open a group, while any other first row does.
            string lastPartID  = "";
            string lastRoleA_id = "";

            try
            {
                foreach (DataRow drw in DtTable.Rows)
                {
                    String curPartID = "";
                    String curRoleA_id = "";
                    int iNewPart = 0;

                    curPartID = drw["PartID"].ToString();
                    // A DBNull value is not null, so the check passes and DBNull.ToString() gives
                    // an empty string; curRoleA_id is therefore "" for DBNull.
                    Object obj = drw["roleA_id"];
                    if (obj != null)
                    {
                        curRoleA_id = obj.ToString();
                    }

                    // Example: rows (P1,A), (P1,A), (P1,B), (P2,B) open groups at rows 1, 3 and 4.
                    // A row (P2,"") after them stays in the last group, because an empty roleA_id
                    // never counts as a change.
                    if (curPartID != lastPartID)
                    {
                        iNewPart = 1;
                    }
                    else if (curRoleA_id != lastRoleA_id && curRoleA_id != "")
                    {
                        iNewPart = 1;
                    }

                    // Updated on every row, even an empty roleA_id, so (P1,A), (P1,""), (P1,A)
                    // opens a new group again on the third row.
                    lastPartID = curPartID;
                    lastRoleA_id = curRoleA_id;

                    //判断当前工艺是否下达
                    if (iNewPart == 1)
                    {
                        // ProcessObjState is shared on ProcessData and only overwritten at a group
                        // start. GetProcessState returns 1 for a non-numeric id, including "", and
                        // when no record is found, so such groups also count as state 1.
                        ProcessData.ProcessObjState = GetProcessState(curRoleA_id);
                    }

                    if (ProcessData.ProcessObjState == 1 && iNewPart == 1)
                    {
                        Object objLinkID = drw["ProcessLinkID"];
                        if (objLinkID != null)
                        {
                            String strLinkID = objLinkID.ToString();
                            // A DBNull ProcessLinkID reads as an empty string and is skipped, so
                            // only rows with a real link id reach DeleteOtlObject.
                            if (strLinkID != String.Empty)
                            {
                              ProcessData.ProcessTable.DeleteOtlObject(curRoleA_id, curRoleA_id, strLinkID, "1");
                            }
                        }
                    }
                }

                //清空局部窗口的显示
                EmptyDataTable();
                return 1;
            }
            catch
            { }
            return 0;
        }



        
        /// <summary>
        /// Clears this table's rows first, then each child table's rows, depth first. A child's own
        /// failure returns 0 inside that child but is ignored here, so this call still returns 1.
        /// Only an exception in this frame, such as a ChildList entry that is not a
        /// BritezaDataTable, returns 0, with tables handled earlier already empty.
        /// </summary>
        public int EmptyDataTable()
        {
            
            try
            {
                //清空本身
                this.DtTable.Rows.Clear();

                //清空子表
                foreach (BritezaDataMetaTable table in ChildList)
                {
                    ((BritezaDataTable)(table)).EmptyDataTable();
                }
              

                return 1;
            }
            catch
            { }
            return 0;
        }



        /// <summary>
        /// Numbers the rows in table order: each row with a non-empty Name column receives the
        /// running number in its OperNo column, and the number grows by operNoInterval; a row with
        /// an empty Name gets an empty OperNo. Returns the next unused number so numbering can
        /// continue, or 0 on an exception. Example: start 10, interval 5, names "A", "", "B" give
        /// 10, "", 15 and the method returns 20. If either attribute is missing, no row changes and
        /// startOperNo is returned.
        /// </summary>
        public int AutoOperNo(int startOperNo, int operNoInterval)
        {
            int operNo = startOperNo;

            try
            {
                BritezaDataAttr dataAttrOperNo = null;
                BritezaDataAttr dataAttrName = null;
                // Attributes are matched by AttrName without regard to case, but the row columns
                // are addressed by AttrDisplayName. If a name appears twice, the last matching
                // attribute is used.
                foreach (BritezaDataAttr dataAttr in DataAttrs)
                {
                    if (String.Compare("OperNo", dataAttr.AttrName, true) == 0)
                    {
                        dataAttrOperNo = dataAttr;
                    }
                    else if (String.Compare("Name", dataAttr.AttrName, true) == 0)
                    {
                        dataAttrName = dataAttr;
                    }
                }

                foreach (DataRow drw in DtTable.Rows)
                {
                    if (dataAttrName != null && dataAttrOperNo != null)
                    {
                        // DBNull in the Name column reads as an empty string, so that row takes
                        // the else branch and its OperNo is cleared.
                        Object obj = drw[dataAttrName.AttrDisplayName];
                        if (obj != null)
                        {
                            if (obj.ToString() != String.Empty)
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = operNo.ToString( );
                                operNo = operNo+ operNoInterval;
                            }
                            else
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = "";
                            }

                        }
                    }
                }


                return operNo;
            }
            catch
            { }
            return 0;
        }


        /// <summary>
        /// Numbers rows like AutoOperNo, but restarts at startOperNo at each group boundary, using
        /// the same PartID and roleA_id grouping as BatchDeleteProcess. It returns 1 rather than
        /// the next number, or 0 on an exception. Example: start 10, interval 10, rows (P1,"a"),
        /// (P1,"b"), (P2,"c") get 10, 20 and 10.
        /// </summary>
        public int BatchAutoOperNo(int startOperNo, int operNoInterval)
        {
            int operNo = startOperNo;
            try
            {
                BritezaDataAttr dataAttrOperNo = null;
                BritezaDataAttr dataAttrName = null;
                foreach (BritezaDataAttr dataAttr in DataAttrs)
                {
                    if (String.Compare("OperNo", dataAttr.AttrName, true) == 0)
                    {
                        dataAttrOperNo = dataAttr;
                    }
                    else if (String.Compare("Name", dataAttr.AttrName, true) == 0)
                    {
                        dataAttrName = dataAttr;
                    }
                }

                string lastPartID = "";
                string lastRoleA_id = "";

                foreach (DataRow drw in DtTable.Rows)
                {
                    String curPartID = "";
                    String curRoleA_id = "";
                    int iNewPart = 0;

                    curPartID = drw["PartID"].ToString();
                    Object obj = drw["roleA_id"];
                    if (obj != null)
                    {
                        curRoleA_id = obj.ToString();
                    }

                    if (curPartID != lastPartID)
                    {
                        iNewPart = 1;
                    }
                    else if (curRoleA_id != lastRoleA_id && curRoleA_id != "")
                    {
                        iNewPart = 1;
                    }

                    lastPartID = curPartID;
                    lastRoleA_id = curRoleA_id;

                    if (iNewPart == 1)
                    {
                        // Reset happens before the Name check, so a group whose first row has an
                        // empty Name still starts its first numbered row at startOperNo.
                        operNo = startOperNo;
                    }

                    if (dataAttrName != null && dataAttrOperNo != null)
                    {
                        Object objName = drw[dataAttrName.AttrDisplayName];
                        if (objName != null)
                        {
                            if (objName.ToString() != String.Empty)
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = operNo.ToString( );
                                operNo = operNo+ operNoInterval;
                            }
                            else
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = "";
                            }

                        }
                    }
                }
                return 1;
            }
            catch
            { }
            return 0;
        }

        /// <summary>
        /// Uses only the first row. It creates the object for that row through NewReleaseOtlObject,
        /// looks up the parent object by parentObjID and parentClassName, and links the two with
        /// NewOtlLinkObjectEx. The new object id and link id go into ProcessData whatever the link
        /// call returned. Returns that call's result, or 0 when the table is missing or empty, the
        /// object or parent is not found, or an exception is caught.
        /// </summary>
        public int NewReleaseProcess(uint parentObjID, String parentClassName, int attrClass, int endEdit)
        {
            uint editObjID = 0;
            if (DtTable==null || DtTable.Rows.Count < 1)
            {
                return 0;
            }

            DataRow drw = DtTable.Rows[0];

            try
            {
                // drw is passed by ref and NewReleaseOtlObject writes EditObjID, ObjState and
                // IsUpdate into it; the same row is then used to build the link.
                ICxOtlObject otlObj = NewReleaseOtlObject(ref drw, attrClass, endEdit,null, out editObjID);
                if (otlObj == null)
                {
                    return 0;
                }

                ICxOtlObject pOtlObj = null;
                GetOtlObject(parentObjID, parentClassName, out pOtlObj);
                if (pOtlObj == null)
                {
                    return 0;
                }


                UInt32 linkObjID = 0;
                int iRet = NewOtlLinkObjectEx(pOtlObj, otlObj, drw, null, out linkObjID);

                // The uint ids are cast to int; in the default unchecked context an id above
                // Int32.MaxValue would be stored as a negative number.
                ProcessData.ProcessObjID = (int)editObjID;
                ProcessData.ProcessLinkObjID = (int)linkObjID;
                return iRet;
            }
            catch
            { }
            return 0;
        }

        /// <summary>
        /// Creates the object for drw through NewOtlObjectEx. It then links that new object to the
        /// existing objects of the child rows that point at drw, records the new id on drw, and for
        /// route-node tables adds a route node link. If creation yields null or an id of 0, none of
        /// that runs and the result of NewOtlObjectEx is returned. Returns null when a child object
        /// cannot be loaded or any exception is caught. Changes already made to rows and links are
        /// kept in that case.
        /// </summary>
        public ICxOtlObject NewReleaseOtlObject(ref DataRow drw, int attrClass, int endEdit, BritezaDataTable link_dt, out uint otl_obj_id)
        {
            otl_obj_id = 0;
            UInt32 linkObjID = 0;
            ICxOtlObject otl_obj = null;



            try
            {
                otl_obj = NewOtlObjectEx(drw, attrClass, endEdit, 2, out otl_obj_id);
                if (otl_obj != null  && otl_obj_id > 0)
                {

                    //修改子表数据的parentObjID
                    string parentObjID = "0";
                    // roleB_id still holds the row's id from before creation, and child rows point
                    // at it through roleA_id. DBNull gives "0", which selects child rows whose
                    // roleA_id is 0.
                    Object obj = drw["roleB_id"];
                    if (obj != System.DBNull.Value)
                    {
                        parentObjID = obj.ToString();
                    }

                    //修改子表数据的parentObjID
                    foreach (BritezaDataTable childTable in ChildList)
                    {
                        string strChildFilter = "roleA_id=" + parentObjID;
                        DataRow[] childRows = childTable.DtTable.Select(strChildFilter);
                        if (childRows.Length >= 1)
                        {
                            foreach (DataRow childRow in childRows)
                            {
                                childRow["ParentObjID"] = otl_obj_id;
                                // A TabType "-1" child is passed through rather than linked. Its
                                // own child rows, matched by roleA_id equal to its roleB_id, get
                                // the new ParentObjID and are linked directly to the new object.
                                if (childTable.TabType == "-1")
                                {
                                    string _roleA_id = "0";
                                    Object _obj = childRow["roleB_id"];
                                    if (_obj != System.DBNull.Value)
                                    {
                                        _roleA_id = _obj.ToString();
                                    }
                                    // Reset for each intermediate row, so only links made for this
                                    // row's grandchildren can reach its OBJ_ID. When there are
                                    // several, only the last survives; links 40 then 41 leave
                                    // OBJ_ID at 41.
                                    linkObjID = 0;
                                    foreach (BritezaDataTable _childTable in childTable.ChildList)
                                    {
                                        string strGrandchildFilter = "roleA_id=" + _roleA_id;
                                        DataRow[] grandchildRows = _childTable.DtTable.Select(strGrandchildFilter);
                                        if (grandchildRows.Length >= 1)
                                        {
                                            foreach (DataRow _drw in grandchildRows)
                                            {
                                                _drw["ParentObjID"] = otl_obj_id;
                                                String strED = _drw["EditObjID"].ToString();
                                                // An EditObjID containing a minus sign is skipped.
                                                // An empty or non-numeric one makes UInt32.Parse
                                                // throw, which the outer catch turns into null.
                                                if (strED.IndexOf("-") < 0)
                                                {
                                                    uint editObj_id = UInt32.Parse(strED);
                                                    ICxOtlObject grandchildOtlObj = null;
                                                    GetOtlObject(editObj_id, _childTable.ClassName, out grandchildOtlObj);
                                                    if (grandchildOtlObj == null)
                                                    {
                                                        return null;
                                                    }

                                                    // Grandchild links get the intermediate childTable
                                                    // as their last argument, while direct children
                                                    // below get the link_dt passed in by the caller.
                                                    _childTable.NewOtlLinkObjectEx(otl_obj, grandchildOtlObj, _drw, childTable, out linkObjID);
                                                    _drw["OBJ_ID"] = linkObjID;
                                                }
                                            }
                                        }
                                    }

                                    if (linkObjID > 0)
                                    {
                                        childRow["OBJ_ID"] = linkObjID;
                                    }
                                    // Skips the direct link for the intermediate row itself; its
                                    // OBJ_ID changes only when a grandchild link was made.
                                    continue;
                                }

                                // Same minus-sign rule as for grandchildren: such child rows keep
                                // their new ParentObjID but get no link.
                                String strEditObjID = childRow["EditObjID"].ToString();
                                if (strEditObjID.IndexOf("-") >= 0)
                                {
                                    continue;
                                }

                                uint editObjID = UInt32.Parse(strEditObjID);
                                ICxOtlObject childOtlObj = null;
                                GetOtlObject(editObjID, childTable.ClassName, out childOtlObj);
                                if (childOtlObj == null)
                                {
                                    return null;
                                }

                                childTable.NewOtlLinkObjectEx(otl_obj, childOtlObj, childRow, link_dt, out linkObjID);
                                childRow["OBJ_ID"] = linkObjID;
                            }
                        }
                    }


                    // Written only after every child is handled, so a null return from a child
                    // failure leaves drw's old EditObjID, ObjState and IsUpdate in place.
                    drw["EditObjID"] =  otl_obj_id;
                    drw["ObjState"] = 1;
                    drw["IsUpdate"] = 0;

                    //在EditObjID指定后，再修改父对象的的roleB_id的值。
                    if (String.Compare(DbTabName, "T_Process", true) != 0)
                    {
                        // DataRow values are never null, so the check always passes. A DBNull
                        // OBJ_ID becomes an empty string, which UpdateRoleRoleBID rejects without
                        // running SQL.
                        String strLinkObjID = "0";
                        Object objLinkObjID = drw["OBJ_ID"];
                        if (objLinkObjID != null)
                        {
                            strLinkObjID = objLinkObjID.ToString();
                            UpdateRoleRoleBID(strLinkObjID, otl_obj_id.ToString());
                        }
                    }

                    // Applies only to TabType "1" tables whose ClassName matches
                    // ProcessData.RouteNodeInClass without regard to case, while
                    // RouteNodeProcessModel is 1. The result is ignored, so a failed route link
                    // does not change the returned object.
                    if (this.TabType == "1" && ProcessData.RouteNodeProcessModel==1
                       && String.Compare(ClassName,ProcessData.RouteNodeInClass,true)==0)
                    {
                        CreateRouteNodeAndOperationLink (ref  drw,  ref otl_obj );
                    }
                }
            }
            catch
            {
                return null;
            }
            return otl_obj;
        }

        
        
        /// <summary>
        /// Links the new object to the PlanRouteNode object named by the row's RouteNodeID. It
        /// stores the link id in RouteNodeLinkID and saves ProcessData.ProcessVersion as the link's
        /// nVer property. Returns 0 without changes when RouteNodeID is DBNull, empty, contains a
        /// minus sign or is 0, or when the node cannot be loaded. Non-numeric text makes
        /// UInt32.Parse throw, which also returns 0.
        /// </summary>
        public int CreateRouteNodeAndOperationLink(ref DataRow drw,ref ICxOtlObject otl_obj)
        {
            ICxOtlObject otlRouteNode = null;
            try
            {
                //读取工艺路线节点的otlObj
                String routeNodeObjID = "";
                Object obj = drw["RouteNodeID"];
                if (obj == System.DBNull.Value)
                {
                    return 0;
                }

                routeNodeObjID = obj.ToString();
                if (routeNodeObjID == String.Empty || routeNodeObjID.IndexOf("-") >= 0)
                {
                    return 0;
                }

                UInt32 routeNodeObj_id = UInt32.Parse(routeNodeObjID);
                if (routeNodeObj_id < 1)
                {
                    return 0;
                }

                GetOtlObject(routeNodeObj_id,"PlanRouteNode",out otlRouteNode);
                if (otlRouteNode == null)
                {
                    return 0;
                }

                //创建链接
                ICxOtlLink otlLink = CreateLinkObject(otlRouteNode, "PlanRouteNodeToOper", otl_obj, "OperToPlanRouteNode", null);
                if (otlLink == null)
                {
                    return 0;
                }

                //获取包对象的句柄
                UInt32 objID = (otlLink as ICxOtlIdentifierObject).get_id();
                drw["RouteNodeLinkID"] = objID;


                //设置关联关系的属性信息
                CxPropertySet propertySet = new CxPropertySet();
                Object PVer = ProcessData.ProcessVersion;
                // define_property takes its value by ref, so the version is first copied into the
                // object variable PVer.
                propertySet.define_property("nVer", ref PVer);    //版本
                (otlLink as ICxOtlAttribute).set_info(propertySet);

                //更新对象的动态属性
                (otlLink as ICxOtlPersistObject).update();
                return 1;
            }
            catch
            { }
            return 0;
        }



        /// <summary>
        /// Sets ObjState to 2 for the record with this OBJ_ID in DbTabName, then releases the rows
        /// in each child table that point at it. An id containing a minus sign returns 1 at once
        /// without SQL, and a non-long id returns 0. The TryParse guard means only integer text
        /// reaches the WHERE clause. T_Process rows also get EditUser set.
        /// </summary>
        public int ReleaseOtlObject(string objID)
        {
            String strSql = "";

            try
            {
                if(objID.IndexOf("-")>=0)
                {
                    return 1;
                }

                long objIDNum;
                if (!long.TryParse(objID, out objIDNum))
                {
                    return 0;
                }


                if (String.Compare(DbTabName, "T_Process", true) == 0)
                {
                    string  userName="";
                    // userName is always empty here, so EditUser is written as an empty string.
                    strSql = "update " + DbTabName + " set ObjState=2,EditUser='" + userName + "' where OBJ_ID=" + objID;

                }
                else
                {
                    strSql = "update " + DbTabName + " set ObjState=2 where OBJ_ID=" + objID;
                }

                try
                {
                    // A failure in either step returns 0 before the children are touched, so a
                    // child is never released without its parent's update having executed.
                    PlmDatabase.initialize_sql(strSql);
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


                //子表下达
                foreach (BritezaDataMetaTable childTable in ChildList)
                {
                    ((BritezaDataTable)(childTable)).ReleaseChildTableObject(objID);
                }
                // Reached whatever the child releases returned; their results are not checked.
                return 1;
            }
            catch
            { }
            return 0;
        }

        


        /// <summary>
        /// Releases the object that each row of this table points to through roleB_id, for every
        /// row whose roleA_id equals the released parent's id. Because ReleaseOtlObject recurses
        /// into ChildList again, the whole subtree below the first object is released depth first.
        /// Returns 0 when no row matches and 1 otherwise, regardless of the single results.
        /// </summary>
        public int ReleaseChildTableObject(string roleAObjID)
        {
            try
            {
                string strFilter = "roleA_id=" + roleAObjID;
                DataRow[] drws =  DtTable.Select(strFilter);
                if (drws.Length < 1)
                {
                    return 0;
                }

                foreach(DataRow  drw in drws)
                {
                    // DBNull roleB_id becomes "0", which passes the numeric check in
                    // ReleaseOtlObject.
                    string roleAid = "0";
                    Object obj = drw["roleB_id"];
                    if (obj != System.DBNull.Value)
                    {
                        roleAid = obj.ToString();
                    }

                    // A TabType "-1" table is not released itself. Its child rows matched by
                    // roleA_id equal to this row's roleB_id are released directly in the child
                    // tables.
                    if (TabType == "-1")
                    {
                        //当前表是工艺日志 的处理
                        foreach (BritezaDataMetaTable childTable in ChildList)
                        {
                            string strChildFilter = "roleA_id=" + roleAid;
                            DataRow[] childRows = childTable.DtTable.Select(strChildFilter);
                            if (childRows.Length >= 1)
                            {
                                foreach (DataRow childRow in childRows)
                                {
                                    string childObjID = "0";
                                    obj = childRow["roleB_id"];
                                    if (obj != System.DBNull.Value)
                                    {
                                        childObjID = obj.ToString();
                                    }

                                    ((BritezaDataTable)(childTable)).ReleaseOtlObject(childObjID);
                                }
                            }
                        }
                    }
                    else
                    {
                        ReleaseOtlObject(roleAid);
                    }
                }

                return 1;
            }
            catch
            { }
            return 0;
        }


        /// <summary>
        /// Returns the distinct BOM OBJ_IDs that the TPPMTempData rows of rptID point to. A part is
        /// returned only when it is linked through T_PartProcess with IsWork=1 to a T_Process whose
        /// REGU equals ProcessData.RegulationsName. Single quotes in rptID and RegulationsName are
        /// doubled inside their literals, while the two extra conditions are appended as given.
        /// Returns the list in read order, or an empty list on SQL failure, no rows or an
        /// exception.
        /// </summary>
        public List<String> GetBatchProcessPartList(String rptID, String bomTableName, String dynamicCondition, String batchCondition)
        {
            List<string> partList = new List<string>();

            try
            {
                //从报表结果表中读取筛选出来的零件
                String selectStr = "select " + bomTableName + ".OBJ_ID";
                String fromStr = " from TPPMTempData," + bomTableName + ",T_PartProcess,T_Process";
                // A null rptID or RegulationsName becomes an empty literal through ?? "", rather
                // than throwing on Replace.
                String whereStr = " where " + bomTableName + ".OBJ_ID=TPPMTempData.ObjID and TPPMTempData.RptID='" + (rptID ?? "").Replace("'", "''") + "'";
                whereStr += " and " + bomTableName + ".OBJ_ID=T_PartProcess.roleA_id and " + bomTableName + ".CLASS_ID=T_PartProcess.ROLEA_CLASS_ID ";
                whereStr += " and T_PartProcess.roleB_id=T_Process.OBJ_ID and T_PartProcess.ROLEB_CLASS_ID=T_Process.CLASS_ID ";
                whereStr += " and T_Process.REGU='" + (ProcessData.RegulationsName ?? "").Replace("'", "''") + "' and T_PartProcess.IsWork=1";

                // Only String.Empty skips a condition; every other value is joined with " and ".
                if (dynamicCondition != String.Empty)
                {
                    whereStr += " and " + dynamicCondition;
                }
                if (batchCondition != String.Empty)
                {
                    if (batchCondition.IndexOf("T_Part.") >= 0)
                    {
                        // Rewrites every "T_Part." prefix to the BOM table name; for example
                        // "T_Part.Col1>0" with bomTableName "T_Bom" becomes "T_Bom.Col1>0".
                        batchCondition = batchCondition.Replace("T_Part.", bomTableName + ".");
                    }
                    whereStr += " and " + batchCondition;
                }

                String selectStrSQL = selectStr + fromStr + whereStr;
                try
                {
                    PlmDatabase.initialize_sql(selectStrSQL);
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    return partList;
                }

                // Both an end-of-file check and a zero record count return the empty list before
                // reading.
                if (PlmDatabase.is_eof())
                {
                    return partList;
                }

                if (PlmDatabase.get_record_count() == 0)
                {
                    return partList;
                }

                while (!PlmDatabase.is_eof())
                {
                    String strID = PlmDatabase.get_field("OBJ_ID").ToString();
                    // The join can return a part once per matching process, so duplicates are
                    // dropped with a linear Contains check that keeps the first occurrence.
                    if (!partList.Contains(strID))
                    {
                        partList.Add(strID);
                    }

                    PlmDatabase.move_next();
                }
            }
            catch
            { }
            return partList;
        }


        /// <summary>
        /// Sets roleB_id on the LinkTabName record whose OBJ_ID is objID. Both values must parse as
        /// long or no SQL runs and 0 is returned. Example: ("57", "1203") executes update
        /// &lt;LinkTabName&gt; set roleB_id=1203 where OBJ_ID=57. Returns 1 after execute_sql
        /// succeeds, 0 if either step throws.
        /// </summary>
        public int UpdateRoleRoleBID(string objID,string roleB_id)
        {
            try
            {
                long objIDNum;
                long roleBIDNum;
                if (!long.TryParse(objID, out objIDNum) || !long.TryParse(roleB_id, out roleBIDNum))
                {
                    return 0;
                }

                string strSql = "update " + LinkTabName + " set roleB_id="+roleB_id+" where OBJ_ID=" + objID;

                try
                {
                    PlmDatabase.initialize_sql(strSql);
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
            { }
            return 0;
        }


        /// <summary>
        /// Returns the ObjState of the T_Process record with this OBJ_ID, defaulting to 1. The
        /// default is kept when the id is not a long, including an empty string, and when the SQL
        /// fails, no record exists, the field is empty, or parsing throws.
        /// </summary>
        public int GetProcessState(string processID )
        {
            int processState = 1;
            long processIDNum;
            if (!long.TryParse(processID, out processIDNum))
            {
                return processState;
            }
            string strSql = "select ObjState from T_Process where OBJ_ID=" + processID;
            try
            {
                try
                {
                    PlmDatabase.initialize_sql(strSql);
                }
                catch
                {
                    return processState;
                }

                try
                {
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    return processState;
                }

                if (PlmDatabase.is_eof())
                {
                    return processState;
                }

                if (PlmDatabase.get_record_count() == 0)
                {
                    return processState;
                }

                // The break makes the loop run at most once, so only the first record is read.
                while (!PlmDatabase.is_eof())
                {
                    Object obj = PlmDatabase.get_field("ObjState");
                    if (obj != null)
                    {
                        String strState = obj.ToString();
                        if (strState != String.Empty )
                        {
                            // If Int32.Parse throws, processState has not been assigned yet, so
                            // the outer catch still returns 1.
                            processState = Int32.Parse(strState);
                        }
                    }
                    break;
                }
            }
            catch
            { }
            return processState;
        }


        /// <summary>
        /// For each row it creates a new object with a link under parentObjID and pClassName, then
        /// writes the link id to OBJ_ID and the object id to EditObjID. Child rows are then pointed
        /// at the new object. Rows whose creation does not return 1 are left unchanged. Child
        /// tables are copied only after every row of this table exists, because
        /// CopyProcessChildTable reads the ParentObjID values set here. Returns 1, or 0 on an
        /// exception.
        /// </summary>
        public int CopyProcess(uint parentObjID,string pClassName,string procName)
        {
            uint editObjID = 0;
            

            try
            {
                int rowCount = DtTable.Rows.Count;

                // rowCount is taken once; no row is added or removed in this loop.
                for (int i = 0; i < rowCount; ++i)
                {
                    DataRow drw =  DtTable.Rows[i];
                        // ProcessName is set before every creation, so each new object sees
                        // procName.
                        ProcessData.ProcessName = procName;

                    uint link_obj_id = 0;
                    if (NewOtlObjectAndLinkObject(parentObjID, pClassName, drw, 0, 1, 1, 0, null, out editObjID,out link_obj_id) == 1)
                    {
                        drw["OBJ_ID"] = link_obj_id;
                        drw["EditObjID"] = editObjID;

                        //复制工艺的时候
                        if (String.Compare(DbTabName, "T_Process", true) == 0)
                        {
                            int iProcessObjID = (int)editObjID;
                            int iProcessLinkObjID = (int)link_obj_id;
                            ProcessData.ProcessObjID = iProcessObjID;
                            ProcessData.ProcessLinkObjID = iProcessLinkObjID;
                            // NewProcessIDList is replaced with this single id, not appended to.
                            ProcessData.NewProcessIDList = iProcessObjID.ToString();


                            //修改父对象的ParentObjID和roleA_id
                            foreach (BritezaDataTable childTable in ChildList)
                            {
                                // For a T_Process table every child row is rewritten, not only the
                                // rows matching this process. With several process rows, the last
                                // created id wins; two rows leave all children pointing at the
                                // second copy.
                                foreach (DataRow _drw in childTable.DtTable.Rows)
                                {
                                    _drw["roleA_id"] = iProcessObjID;
                                    _drw["ParentObjID"] = iProcessObjID;
                                }


                                //修改工序
                                if (childTable.TabType == "-1")
                                {
                                    foreach (BritezaDataMetaTable _childTable in childTable.ChildList)
                                    {
                                        foreach (DataRow _drw in ((BritezaDataTable)(_childTable)).DtTable.Rows)
                                        {
                                            _drw["ParentObjID"] = iProcessObjID;
                                        }
                                    }
                                }
                            }
                            // Skips the filtered re-parenting below, which is only needed for
                            // non-process tables.
                            continue;
                        }


                        // roleB_id still holds the old id. Matching child rows get the new
                        // EditObjID as ParentObjID, while their roleA_id stays unchanged.
                        string strParentObjID = "0";
                        Object objRoleBID = drw["roleB_id"];   //工序的时候
                        if (objRoleBID != System.DBNull.Value)
                        {
                            strParentObjID = objRoleBID.ToString();
                        }

                        //修改子表数据的parentObjID
                        foreach (BritezaDataTable childTable in ChildList)
                        {
                            string strChildFilter = "roleA_id=" + strParentObjID;
                            DataRow[] childRows = childTable.DtTable.Select(strChildFilter);
                            if (childRows.Length >= 1)
                            {
                                foreach (DataRow childRow in childRows)
                                {
                                    childRow["ParentObjID"] = editObjID;
                                    if (childTable.TabType == "-1")
                                    {
                                        string _roleA_id = "0";
                                        Object _obj = childRow["roleB_id"];
                                        if (_obj != System.DBNull.Value)
                                        {
                                            _roleA_id = _obj.ToString();
                                        }
                                        foreach (BritezaDataTable _childTable in childTable.ChildList)
                                        {
                                            string strGrandchildFilter = "roleA_id=" + _roleA_id;
                                            DataRow[] grandchildRows = _childTable.DtTable.Select(strGrandchildFilter);
                                            if (grandchildRows.Length >= 1)
                                            {
                                                foreach (DataRow _drw in grandchildRows)
                                                {
                                                    _drw["ParentObjID"] = editObjID;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //复制子表的数据
                foreach (BritezaDataTable childTable in ChildList)
                {
                    // Called with null, so each child table reads its parent id from its own
                    // ParentObjID column.
                    childTable.CopyProcessChildTable(null);
                }

                return 1;
            }
            catch
            { return 0;}
        }



        /// <summary>
        /// Copies this table's rows as new objects linked to their new parents, then re-parents the
        /// rows below each copy and recurses. A TabType "-1" table copies nothing itself: it hands
        /// itself to each child as link_dt and returns 1 without reaching the final loop. Returns 0
        /// when an exception ends the copy, such as a negative or non-numeric parent id.
        /// </summary>
        public int CopyProcessChildTable(BritezaDataTable link_dt)
        {
            uint editObjID = 0;
            try
            {
                if (TabType == "-1")
                {
                    //当前表是工艺日志 的处理
                    foreach (BritezaDataTable childTable in ChildList)
                    {
                        childTable.CopyProcessChildTable(this);
                    }
                    return 1;
                }
                else
                {

                    int rowCount = DtTable.Rows.Count;
                    for (int i = 0; i < rowCount; ++i)
                    {
                        DataRow drw = DtTable.Rows[i];
                        uint _parentObjID = 0;
                        Object obj = null;
                        String processObjID = "";

                        // With link_dt, the parent is found through the intermediate table.
                        // Example: a row with roleA_id 35 and an intermediate row with roleB_id 35
                        // and ParentObjID 900 gives parent 900. If no intermediate row matches,
                        // obj still holds roleA_id, so the parent is 35.
                        if (link_dt != null)
                        {
                                obj = drw["roleA_id"];
                                if (obj != System.DBNull.Value)
                                {
                                    processObjID = obj.ToString();
                                }

                                string strFilter = "roleB_id=" + processObjID;
                                DataRow[] linkRows = link_dt.DtTable.Select(strFilter);
                                if (linkRows.Length != 0)
                                {
                                    obj = linkRows[0]["ParentObjID"];
                                    if (obj != System.DBNull.Value)
                                    {
                                        processObjID = obj.ToString();
                                    }
                                    else
                                    {
                                        // This value is overwritten at once: obj is DBNull here,
                                        // so the check below is skipped and _parentObjID stays 0.
                                        processObjID = "";
                                    }
                                }
                        }
                        else
                        {
                            obj =drw["ParentObjID"];
                        }

                        // obj holds either the row's ParentObjID, its roleA_id or the intermediate
                        // ParentObjID, depending on the branch taken. DBNull or empty leaves the
                        // parent at 0, and a negative value makes UInt32.Parse throw.
                        if (obj != System.DBNull.Value)
                        {
                            processObjID = obj.ToString();
                            if (processObjID != String.Empty)
                            {
                                _parentObjID = UInt32.Parse(processObjID);
                            }
                        }

                        uint link_obj_id = 0; 
                        // The parent class is this table's ParentClassName, not the class of the
                        // intermediate table; link_dt is forwarded for the link.
                        if (NewOtlObjectAndLinkObject(_parentObjID, ParentClassName, drw, 0, 1, 1, 0, link_dt,  out editObjID, out link_obj_id) == 1)
                        {
                            drw["OBJ_ID"] = link_obj_id;
                            drw["EditObjID"] = editObjID;

                            // Same re-parenting as in CopyProcess, one level further down, so the
                            // recursive call at the end finds the new ids.
                            string strParentObjID = "0";
                            Object objRoleBID = drw["roleB_id"];
                            if (objRoleBID != System.DBNull.Value)
                            {
                                strParentObjID = objRoleBID.ToString();
                            }

                            //修改子表数据的parentObjID
                            foreach (BritezaDataTable childTable in ChildList)
                            {
                                string strChildFilter = "roleA_id=" + strParentObjID;
                                DataRow[] childRows = childTable.DtTable.Select(strChildFilter);
                                if (childRows.Length >= 1)
                                {
                                    foreach (DataRow childRow in childRows)
                                    {
                                        childRow["ParentObjID"] = editObjID;
                                        if (childTable.TabType == "-1")
                                        {
                                            string _roleA_id = "0";
                                            Object _obj = childRow["roleB_id"];
                                            if (_obj != System.DBNull.Value)
                                            {
                                                _roleA_id = _obj.ToString();
                                            }
                                            foreach (BritezaDataTable _childTable in childTable.ChildList)
                                            {
                                                string strGrandchildFilter = "roleA_id=" + _roleA_id;
                                                DataRow[] grandchildRows = _childTable.DtTable.Select(strGrandchildFilter);
                                                if (grandchildRows.Length >= 1)
                                                {
                                                    foreach (DataRow _drw in grandchildRows)
                                                    {
                                                        _drw["ParentObjID"] = editObjID;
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

                //复制子表的数据
                foreach (BritezaDataTable childTable in ChildList)
                {
                    // Runs after all rows are copied, passing null so grandchild tables read their
                    // own ParentObjID.
                    childTable.CopyProcessChildTable(null);
                }

                return 1;
            }
            catch
            { }
            return 0;
        }


        /// <summary>
        /// Reads the ordered route nodes of part nPartObjID and writes one row per node. The rows
        /// go into DtTable with fresh ids, pointing at process nProcessObjID. The query follows the
        /// part through T_PartRoute, T_PlanRoute and T_RouteRouteNode to T_PlanRouteNode, keeping
        /// only route links with non-zero CURRENT_REVISION and IsAvai. Returns 1 when at least one
        /// node was read and 0 otherwise.
        /// </summary>
        public int GetPartRouteNode( int nPartObjID,int nProcessLinkObjID,int nProcessObjID, ref DataRow drw)
        {
            String tableName = ProcessData.BomTableName;
            String selectStr = "select e.OBJ_ID,e.NodeName";
            String fromStr = " from " + tableName + " a,T_PartRoute b,T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
            String whereStr = " where a.OBJ_ID=b.roleA_id and a.CLASS_ID=b.ROLEA_CLASS_ID ";
            whereStr += " and b.roleB_id=c.OBJ_ID and b.ROLEB_CLASS_ID=c.CLASS_ID";
            whereStr += " and c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
            whereStr += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
            // nPartObjID is an int, so only digits and an optional sign enter the query text.
            whereStr = whereStr + " and a.OBJ_ID=" + nPartObjID.ToString();
            whereStr += " and b.CURRENT_REVISION<>0 and b.IsAvai<>0";
            whereStr += " order by e.OrderNo";
            String selectStrSQL = selectStr + fromStr + whereStr;

            try
            {
                try
                {
                    PlmDatabase.initialize_sql(selectStrSQL);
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


                if (PlmDatabase.is_eof())
                {
                    return 0;
                }

                if (PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }

                DataRow prevRow = null;
                int i = 0;
                while (!PlmDatabase.is_eof())
                {
                    DataRow nodeRow = null;
                    int iNew = 0;
                    String objID = "";
                    int routeNodeID = 0;
                    Object objNodeID = PlmDatabase.get_field("OBJ_ID");
                    // An empty OBJ_ID gives RouteNodeID 0. A value outside the int range throws,
                    // and the method returns 0 with rows already written kept.
                    if (objNodeID != null)
                    {
                        objID = objNodeID.ToString();
                        if (objID != String.Empty)
                        {
                            routeNodeID = Int32.Parse(objID);
                        }
                    }

                    String routeNodeName = "";
                    Object objNodeName = PlmDatabase.get_field("NodeName");
                    if (objNodeName != null)
                    {
                        routeNodeName = objNodeName.ToString();
                    }

                //数据赋值
                    if (i == 0)
                    {
                        // The first node reuses drw when one is given. Later nodes become new
                        // rows, so with drw at index 4 and three nodes, the nodes land at indexes
                        // 4, 5 and 6.
                        if (drw != null)
                        {
                            nodeRow = drw;
                            prevRow = drw;
                        }
                        else
                        {
                            nodeRow = DtTable.NewRow();
                            iNew = 1;
                        }
                    }
                    else
                    {
                        nodeRow = DtTable.NewRow();
                        iNew = 1;
                    }

                    // A new id is drawn for every node, the reused drw included, and is used as
                    // OBJ_ID, roleB_id and EditObjID.
                    int iNewOBJID = ProcessData.NewOBJID();

                    nodeRow["PartID"] = nPartObjID;
                    nodeRow["ProcessLinkID"] = nProcessLinkObjID;
                    nodeRow["OBJ_ID"] = iNewOBJID;
                    nodeRow["roleA_id"] = nProcessObjID;
                    nodeRow["roleB_id"] = iNewOBJID;
                    nodeRow["ParentObjID"] = nProcessObjID;
                    nodeRow["EditObjID"] = iNewOBJID;
                    nodeRow["RouteNodeID"] = routeNodeID;

                    // The name goes into the column whose name is held by
                    // ProcessData.RouteNodeName, not into a fixed column.
                    nodeRow[ProcessData.RouteNodeName] = routeNodeName;

                    if (iNew == 1)
                    {
                        if (drw != null)
                        {
                            // Each insert goes right after the previous node row, keeping the
                            // part's nodes together in query order. Without drw, rows are appended
                            // at the end instead.
                            int index =  DtTable.Rows.IndexOf(prevRow);
                            index++;

                            DtTable.Rows.InsertAt(nodeRow, index);
                            prevRow = nodeRow;
                        }
                        else
                        {
                            DtTable.Rows.Add(nodeRow);
                        }
                    }

                    ++i;

                    PlmDatabase.move_next();
                }

                return 1;
            }
            catch
            {}
            return 0;
        }


        /// <summary>
        /// Inserts a new row right after the first row whose OBJ_ID equals curObjID and returns the
        /// id drawn from ProcessData.NewOBJID(). That id becomes the new row's OBJ_ID, roleB_id and
        /// EditObjID. Returns 0 when no row matches, though an id has already been drawn.
        /// Exceptions are passed to the caller instead of being turned into 0.
        /// </summary>
        public int InsertObjectAfter2(string curObjID, int partID, int processLinkID, int routeNodeID, int parentObjID, int roleA_id)
        {
            int newObjID = ProcessData.NewOBJID();
            try
            {
                int rowIndex = 0;

                // curObjID is placed into a Select expression, so text that is not a valid value
                // there makes Select throw, and that exception reaches the caller.
                string strFilter = "OBJ_ID=" + curObjID;
                DataRow[] drws =  DtTable.Select(strFilter);
                if (drws.Length != 0)
                {
                    rowIndex = DtTable.Rows.IndexOf(drws[0]);
                }
                else
                {
                    return 0;
                }
    
                rowIndex++;

                DataRow newRow = DtTable.NewRow();


                newRow["PartID"] = partID;
                newRow["ProcessLinkID"] = processLinkID;
                newRow["RouteNodeID"] = routeNodeID;
                newRow["OBJ_ID"] = newObjID;
                newRow["roleA_id"] = roleA_id;
                newRow["roleB_id"] = newObjID;
                newRow["ParentObjID"] = parentObjID;
                newRow["EditObjID"] = newObjID;

                DtTable.Rows.InsertAt(newRow, rowIndex);

                return newObjID;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// First collects, for each run of equal PartID, the first row when its roleA_id is
        /// negative. Then it loads the route nodes for each collected row with a link id of 0.
        /// Collecting first matters because GetPartRouteNode inserts rows, which would shift the
        /// rows under the index loop. Returns 1, or 0 when a PartID or roleA_id is not an int.
        /// </summary>
        public int GetBatchProcessRouteNode()
        {
            string lastPartID = "";
            List<FcxDataRowAttr>  routeNodeList =  new List<FcxDataRowAttr>();
            try
            {
                int rowCount = DtTable.Rows.Count;
                for (int i = 0; i < rowCount; ++i)
                {
                    DataRow drw = DtTable.Rows[i];
                    int nPartObjID = 0;
                    string roleA_id = "";
                    int nProcessObjID = 0;
                    string partID = drw["PartID"].ToString();
                    nPartObjID = Int32.Parse(partID);
                    Object obj = drw["roleA_id"];
                    if (obj != System.DBNull.Value)
                    {
                        roleA_id = obj.ToString();
                        // DBNull roleA_id leaves nProcessObjID at 0, so that row is not collected.
                        nProcessObjID = Int32.Parse(roleA_id);
                    }

                    // lastPartID changes on every row, so only the first row of a run is tested.
                    // For (P1,-3), (P1,-4), (P2,7), only the first row is collected.
                    if (partID != lastPartID && nProcessObjID < 0)
                    {
                        FcxDataRowAttr dataRowAttr = new FcxDataRowAttr();
                        dataRowAttr.PartObjID = nPartObjID;
                        dataRowAttr.ProcessObjID = nProcessObjID;
                        dataRowAttr.Row = drw;
                        routeNodeList.Add(dataRowAttr);
                    }
                    lastPartID = partID;
                }


                foreach (FcxDataRowAttr dataRowAttr in routeNodeList)
                {
                    // The collected row is reused for the first node and the others are inserted
                    // after it. The result of each call is ignored.
                    GetPartRouteNode(dataRowAttr.PartObjID,0,dataRowAttr.ProcessObjID,ref dataRowAttr.Row);
                }

                routeNodeList.Clear();
                

                return 1;
            }
            catch
            {}
            return 0;
        }


        /// <summary>
        /// Returns 1 when the row, and every row below it, holds no value in any attribute with
        /// AttrClass 0 other than AttrType "3". Both DBNull and an empty string count as no value.
        /// Rows below are found by roleA_id equal to this row's roleB_id and checked with the same
        /// method. Returns 0 as soon as a value is found, and also on an exception.
        /// </summary>
        public int IsEmptyObject(ref DataRow drw)
        {

            try
            {
                BritezaDataAttr dataAttr= null;
                foreach (BritezaDataAttr _dataAttr in DataAttrs)
                {
                    // Only attributes with AttrClass 0 are checked; others never make a row count
                    // as filled.
                    if (_dataAttr.AttrClass != 0)
                    {
                        continue;
                    }
                    dataAttr = _dataAttr;

                    if (dataAttr.AttrType == "3")
                    {
                        continue;
                    }

                    Object objValue = drw[dataAttr.AttrDisplayName];
                    if (objValue != System.DBNull.Value)
                    {
                        string objStr = objValue.ToString();
                        if (objStr != string.Empty)
                        {
                            return 0;
                        }
                    }
                }

                string parentObjID = "0";
                Object objRoleBID = drw["roleB_id"];
                if (objRoleBID != System.DBNull.Value)
                {
                    parentObjID =objRoleBID.ToString();
                }

                foreach (BritezaDataTable childTable in ChildList)
                {
                    string strSel = "roleA_id=" + parentObjID;
                    DataRow[] drwsSel = childTable.DtTable.Select(strSel);
                    if (drwsSel.Length >= 1)
                    {
                        int rowCount = drwsSel.Length;
                        for (int i = 0; i < rowCount; ++i)
                        {
                            DataRow _drw = drwsSel[i];
                            // The recursion stops at the first filled descendant, so later child
                            // rows are not examined.
                            if (childTable.IsEmptyObject(ref _drw) == 0)
                            {
                                return 0;
                            }
                        }
                    }
                }
                return 1;
            }
            catch
            {}
            return 0;
        }



        /// <summary>
        /// Creates the expression object into ExpObj, runs _CalculateExpress, and always releases
        /// it in finally before resetting ExpObj to IntPtr.Zero. _CalculateExpress calls
        /// CalculateExpress on each child, so every child table goes through the same create and
        /// release cycle. Returns the result of _CalculateExpress, or 0 on an exception.
        /// </summary>
        public int CalculateExpress()
        {
            try
            {
                ExpObj = Exp_Create();
                return _CalculateExpress( );
            }
            catch
            { }
            finally
            {
                if (ExpObj != IntPtr.Zero)
                {
                    Exp_Release(ExpObj);
                }
                ExpObj = IntPtr.Zero;
            }


            return 0;
        }


        /// <summary>
        /// For each row, Exp_Init is called first. Numeric values are then added from the row's own
        /// attributes without an expression, then from the first row of ProcessData.ProcessTable.
        /// Each CalAttrs expression is evaluated in turn, its result formatted and written into the
        /// row. Returns 1 after all rows and children, or 0 when an exception stops it, in which
        /// case later rows and all children are skipped.
        /// </summary>
        public int _CalculateExpress()
        {
            try
            {
                int rowCount = DtTable.Rows.Count;
                for (int i = 0; i < rowCount; ++i)
                {
                    Exp_Init(ExpObj);
                    DataRow drw = DtTable.Rows[i];
                    foreach (BritezaDataAttr dataAttr in DataAttrs)
                    {
                        // Attributes with a non-empty CalExpress are not added as input here;
                        // their values are added only after being calculated below.
                        if (dataAttr.CalExpress != String.Empty)
                        {
                            continue;
                        }
                        
                        string attrType = dataAttr.AttrType;
                        if (attrType == "1" || attrType == "2")
                        {
                            double dvalue = 0;
                            Object objValue = drw[dataAttr.AttrDisplayName];
                            if (objValue != System.DBNull.Value)
                            {
                                string strValue = objValue.ToString();
                                if (strValue != string.Empty)
                                {
                                    // Double.Parse uses the current culture; text it cannot parse
                                    // throws and ends the whole calculation with 0.
                                    dvalue = Double.Parse(strValue);
                                    Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dvalue);
                                }
                            }
                        }                    
                    }


                    // The first process row supplies values for every row of this table. If
                    // ProcessTable has no rows, this throws and the method returns 0.
                    DataRow processRow = ProcessData.ProcessTable.DtTable.Rows[0];
                    foreach (BritezaDataAttr dataAttr in ProcessData.ProcessTable.DataAttrs)
                    {
                        string attrType = dataAttr.AttrType;
                        if (attrType == "1" || attrType == "2")
                        {
                            double dvalue = 0;
                            Object objValue = processRow[dataAttr.AttrDisplayName];
                            if (objValue != System.DBNull.Value)
                            {
                                string strValue = objValue.ToString();
                                if (strValue != string.Empty)
                                {
                                    dvalue = Double.Parse(strValue);
                                    Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dvalue);
                                }
                            }
                        }
                    }


                    foreach (BritezaDataAttr dataAttr in CalAttrs)
                    {
                        string Value = "";
                        Object objValue = drw[dataAttr.AttrDisplayName];
                        if (objValue != System.DBNull.Value)
                        {
                            Value = objValue.ToString();
                        }

                        double dcalexp = 0;
                        try
                        {
                            // A failing expression skips this attribute entirely: the column keeps
                            // its old value and no result is added for it.
                            dcalexp = Exp_CalExp(ExpObj, dataAttr.CalExpress);
                            Value = dcalexp.ToString();
                        }
                        catch { continue; }

                        // A zero result leaves the column unchanged, but 0 is still added under
                        // the attribute's name below.
                        if (Value == "" || Value == "0")
                        {
                        }
                        else
                        {
                            // AttrType "1" is rounded to a whole number, for example 7.6 gives
                            // "8". Otherwise DotLen sets the decimals, for example DotLen 2 turns
                            // 3.14159 into "3.14". A negative DotLen keeps the unformatted
                            // ToString() text.
                            if (dataAttr.AttrType == "1")
                            {
                                Value = String.Format("{0:F0}", dcalexp);
                            }
                            else
                            {
                                if (dataAttr.DotLen >= 0)
                                {
                                    Value = String.Format("{0:F" + dataAttr.DotLen.ToString() + "}", dcalexp);
                                }
                            }
                            drw[dataAttr.AttrDisplayName] = Value;
                        }
                        // The result is added under the attribute's AttrName before the next
                        // CalAttrs entry is evaluated.
                        Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dcalexp);
                    }
                }

                // Children are calculated only after every row of this table succeeded; their
                // return values are ignored.
                foreach (BritezaDataTable child in ChildList)
                {
                    child.CalculateExpress();
                }
                return 1;
            }
            catch
            {}
            return 0;
        }
        
    }

}
