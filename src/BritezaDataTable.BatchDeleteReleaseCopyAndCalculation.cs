using Interop.EAPLib;
using System;
using System.Collections.Generic;
using System.Data;

using DataModal;

namespace CardModal
{
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        public int BatchDeleteProcess( )
        {
            string partID  = "";
            string roleA_id = "";

            try
            {
                foreach (DataRow drw16 in DtTable.Rows)
                {
                    String _partID16 = "";
                    String _roleA_id16 = "";
                    int iNewPart16 = 0;

                    _partID16 = drw16["PartID"].ToString();
                    Object obj16 = drw16["roleA_id"];
                    if (obj16 != null)
                    {
                        _roleA_id16 = obj16.ToString();
                    }

                    if (_partID16 != partID)
                    {
                        iNewPart16 = 1;
                    }
                    else if (_roleA_id16 != roleA_id && _roleA_id16 != "")
                    {
                        iNewPart16 = 1;
                    }

                    partID = _partID16;
                    roleA_id = _roleA_id16;

                    //判断当前工艺是否下达
                    if (iNewPart16 == 1)
                    {
                        ProcessData.ProcessObjState = GetProcessState(_roleA_id16);
                    }

                    if (ProcessData.ProcessObjState == 1 && iNewPart16 == 1)
                    {
                        Object obj17 = drw16["ProcessLinkID"];
                        if (obj17 != null)
                        {
                            String strNum16 = obj17.ToString();
                            if (strNum16 != String.Empty)
                            {
                              ProcessData.ProcessTable.DeleteOtlObject(_roleA_id16, _roleA_id16, strNum16, "1");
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



        public int AutoOperNo(int startOperNo, int operNoInterval)
        {
            int num = startOperNo;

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

                foreach (DataRow drw in DtTable.Rows)
                {
                    if (dataAttrName != null && dataAttrOperNo != null)
                    {
                        Object obj = drw[dataAttrName.AttrDisplayName];
                        if (obj != null)
                        {
                            if (obj.ToString() != String.Empty)
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = num.ToString( );
                                num = num+ operNoInterval;
                            }
                            else
                            {
                                drw[dataAttrOperNo.AttrDisplayName] = "";
                            }

                        }
                    }
                }


                return num;
            }
            catch
            { }
            return 0;
        }


        public int BatchAutoOperNo(int startOperNo, int operNoInterval)
        {
            int num = startOperNo;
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

                string partID = "";
                string roleA_id = "";

                foreach (DataRow drw17 in DtTable.Rows)
                {
                    String _partID17 = "";
                    String _roleA_id17 = "";
                    int iNewPart17 = 0;

                    _partID17 = drw17["PartID"].ToString();
                    Object obj17 = drw17["roleA_id"];
                    if (obj17 != null)
                    {
                        _roleA_id17 = obj17.ToString();
                    }

                    if (_partID17 != partID)
                    {
                        iNewPart17 = 1;
                    }
                    else if (_roleA_id17 != roleA_id && _roleA_id17 != "")
                    {
                        iNewPart17 = 1;
                    }

                    partID = _partID17;
                    roleA_id = _roleA_id17;

                    if (iNewPart17 == 1)
                    {
                        num = startOperNo;
                    }

                    if (dataAttrName != null && dataAttrOperNo != null)
                    {
                        Object objName = drw17[dataAttrName.AttrDisplayName];
                        if (objName != null)
                        {
                            if (objName.ToString() != String.Empty)
                            {
                                drw17[dataAttrOperNo.AttrDisplayName] = num.ToString( );
                                num = num+ operNoInterval;
                            }
                            else
                            {
                                drw17[dataAttrOperNo.AttrDisplayName] = "";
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

                int iProcessObjID = (int)editObjID;
                int iProcessLinkObjID = (int)linkObjID;

                ProcessData.ProcessObjID = iProcessObjID;
                ProcessData.ProcessLinkObjID = iProcessLinkObjID;
                return iRet;
            }
            catch
            { }
            return 0;
        }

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
                    Object obj = drw["roleB_id"];
                    if (obj != System.DBNull.Value)
                    {
                        parentObjID = obj.ToString();
                    }

                    //修改子表数据的parentObjID
                    foreach (BritezaDataTable childTable in ChildList)
                    {
                        string str17 = "roleA_id=" + parentObjID;
                        DataRow[] drws17 = childTable.DtTable.Select(str17);
                        if (drws17.Length >= 1)
                        {
                            foreach (DataRow drw17 in drws17)
                            {
                                drw17["ParentObjID"] = otl_obj_id;
                                if (childTable.TabType == "-1")
                                {
                                    string _roleA_id = "0";
                                    Object _obj = drw17["roleB_id"];
                                    if (_obj != System.DBNull.Value)
                                    {
                                        _roleA_id = _obj.ToString();
                                    }
                                    linkObjID = 0;
                                    foreach (BritezaDataTable _childTable in childTable.ChildList)
                                    {
                                        string str = "roleA_id=" + _roleA_id;
                                        DataRow[] drws = _childTable.DtTable.Select(str);
                                        if (drws.Length >= 1)
                                        {
                                            foreach (DataRow _drw in drws)
                                            {
                                                _drw["ParentObjID"] = otl_obj_id;
                                                String strED = _drw["EditObjID"].ToString();
                                                if (strED.IndexOf("-") < 0)
                                                {
                                                    uint editObj_id = UInt32.Parse(strED);
                                                    ICxOtlObject pOtlObj = null;
                                                    GetOtlObject(editObj_id, _childTable.ClassName, out pOtlObj);
                                                    if (pOtlObj == null)
                                                    {
                                                        return null;
                                                    }

                                                    int iRet = _childTable.NewOtlLinkObjectEx(otl_obj, pOtlObj, _drw, childTable, out linkObjID);
                                                    _drw["OBJ_ID"] = linkObjID;
                                                }
                                            }
                                        }
                                    }

                                    if (linkObjID > 0)
                                    {
                                        drw17["OBJ_ID"] = linkObjID;
                                    }
                                    continue;
                                }

                                String strEdObjId17 = drw17["EditObjID"].ToString();
                                if (strEdObjId17.IndexOf("-") >= 0)
                                {
                                    continue;
                                }

                                uint editObjID17 = UInt32.Parse(strEdObjId17);
                                ICxOtlObject otlObj17 = null;
                                GetOtlObject(editObjID17, childTable.ClassName, out otlObj17);
                                if (otlObj17 == null)
                                {
                                    return null;
                                }

                                int iRet17 = childTable.NewOtlLinkObjectEx(otl_obj, otlObj17, drw17, link_dt, out linkObjID);
                                drw17["OBJ_ID"] = linkObjID;
                            }
                        }
                    }


                    drw["EditObjID"] =  otl_obj_id;
                    drw["ObjState"] = 1;
                    drw["IsUpdate"] = 0;

                    //在EditObjID指定后，再修改父对象的的roleB_id的值。
                    if (String.Compare(DbTabName, "T_Process", true) != 0)
                    {
                        String objID14 = "0";
                        Object obj14 = drw["OBJ_ID"];
                        if (obj14 != null)
                        {
                            objID14 = obj14.ToString();
                            UpdateRoleRoleBID(objID14, otl_obj_id.ToString());
                        }
                    }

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
                    strSql = "update " + DbTabName + " set ObjState=2,EditUser='" + userName + "' where OBJ_ID=" + objID;

                }
                else
                {
                    strSql = "update " + DbTabName + " set ObjState=2 where OBJ_ID=" + objID;
                }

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


                //子表下达
                foreach (BritezaDataMetaTable childTable in ChildList)
                {
                    ((BritezaDataTable)(childTable)).ReleaseChildTableObject(objID);
                }
                return 1;
            }
            catch
            { }
            return 0;
        }

        


        public int ReleaseChildTableObject(string roleAObjID)
        {
            try
            {
                string str = "roleA_id=" + roleAObjID;
                DataRow[] drws =  DtTable.Select(str);
                if (drws.Length < 1)
                {
                    return 0;
                }

                foreach(DataRow  drw in drws)
                {
                    string roleAid = "0";
                    Object obj = drw["roleB_id"];
                    if (obj != System.DBNull.Value)
                    {
                        roleAid = obj.ToString();
                    }

                    if (TabType == "-1")
                    {
                        //当前表是工艺日志 的处理
                        foreach (BritezaDataMetaTable childTable in ChildList)
                        {
                            string str17 = "roleA_id=" + roleAid;
                            DataRow[] drws17 = childTable.DtTable.Select(str17);
                            if (drws17.Length >= 1)
                            {
                                foreach (DataRow drw17 in drws17)
                                {
                                    string objID17 = "0";
                                    obj = drw17["roleB_id"];
                                    if (obj != System.DBNull.Value)
                                    {
                                        objID17 = obj.ToString();
                                    }

                                    ((BritezaDataTable)(childTable)).ReleaseOtlObject(objID17);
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


        public List<String> GetBatchProcessPartList(String rptID, String bomTableName, String dynamicCondition, String batchCondition)
        {
            List<string> partList = new List<string>();

            try
            {
                //从报表结果表中读取筛选出来的零件
                String selectStrSQL = "";
                String selectStr = "select " + bomTableName + ".OBJ_ID";
                String fromStr = " from TPPMTempData," + bomTableName + ",T_PartProcess,T_Process";
                String whereStr = " where " + bomTableName + ".OBJ_ID=TPPMTempData.ObjID and TPPMTempData.RptID='" + (rptID ?? "").Replace("'", "''") + "'";
                whereStr += " and " + bomTableName + ".OBJ_ID=T_PartProcess.roleA_id and " + bomTableName + ".CLASS_ID=T_PartProcess.ROLEA_CLASS_ID ";
                whereStr += " and T_PartProcess.roleB_id=T_Process.OBJ_ID and T_PartProcess.ROLEB_CLASS_ID=T_Process.CLASS_ID ";
                whereStr += " and T_Process.REGU='" + (ProcessData.RegulationsName ?? "").Replace("'", "''") + "' and T_PartProcess.IsWork=1";

                if (dynamicCondition != String.Empty)
                {
                    whereStr += " and " + dynamicCondition;
                }
                if (batchCondition != String.Empty)
                {
                    if (batchCondition.IndexOf("T_Part.") >= 0)
                    {
                        string replaceStr = bomTableName + ".";
                        batchCondition = batchCondition.Replace("T_Part.", replaceStr);
                    }
                    whereStr += " and " + batchCondition;
                }

                selectStrSQL = selectStr + fromStr + whereStr;
                try
                {
                    PlmDatabase.initialize_sql(selectStrSQL);
                    PlmDatabase.execute_sql();
                }
                catch
                {
                    return partList;
                }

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

                string strSql = "";
                strSql = "update " + LinkTabName + " set roleB_id="+roleB_id+" where OBJ_ID=" + objID;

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

                while (!PlmDatabase.is_eof())
                {
                    Object obj = PlmDatabase.get_field("ObjState");
                    if (obj != null)
                    {
                        String strNum = obj.ToString();
                        if (strNum != String.Empty )
                        {
                            processState = Int32.Parse(strNum);
                        }
                    }
                    break;
                }
            }
            catch
            { }
            return processState;
        }


        public int CopyProcess(uint parentObjID,string pClassName,string procName)
        {
            uint editObjID = 0;
            

            try
            {
                int rowCount = DtTable.Rows.Count;

                for (int i = 0; i < rowCount; ++i)
                {
                    DataRow drw =  DtTable.Rows[i];
                    uint _parentObjID = 0;
                    string  _pClassName = "";
                    _parentObjID = parentObjID;
                    _pClassName = pClassName;
                        ProcessData.ProcessName = procName;

                    uint link_obj_id = 0;
                    if (NewOtlObjectAndLinkObject(_parentObjID, _pClassName, drw, 0, 1, 1, 0, null, out editObjID,out link_obj_id) == 1)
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
                            ProcessData.NewProcessIDList = iProcessObjID.ToString();


                            //修改父对象的ParentObjID和roleA_id
                            foreach (BritezaDataTable childTable in ChildList)
                            {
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
                            continue;
                        }


                        string parentObjID16 = "0";
                        Object obj16 = drw["roleB_id"];   //工序的时候
                        if (obj16 != System.DBNull.Value)
                        {
                            parentObjID16 = obj16.ToString();
                        }

                        //修改子表数据的parentObjID
                        foreach (BritezaDataTable childTable in ChildList)
                        {
                            string str17 = "roleA_id=" + parentObjID16;
                            DataRow[] drws17 = childTable.DtTable.Select(str17);
                            if (drws17.Length >= 1)
                            {
                                foreach (DataRow drw17 in drws17)
                                {
                                    drw17["ParentObjID"] = editObjID;
                                    if (childTable.TabType == "-1")
                                    {
                                        string _roleA_id = "0";
                                        Object _obj = drw17["roleB_id"];
                                        if (_obj != System.DBNull.Value)
                                        {
                                            _roleA_id = _obj.ToString();
                                        }
                                        foreach (BritezaDataTable _childTable in childTable.ChildList)
                                        {
                                            string str = "roleA_id=" + _roleA_id;
                                            DataRow[] drws = _childTable.DtTable.Select(str);
                                            if (drws.Length >= 1)
                                            {
                                                foreach (DataRow _drw in drws)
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
                    childTable.CopyProcessChildTable(null);
                }

                return 1;
            }
            catch
            { return 0;}
        }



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
                        string _pClassName = "";
                        Object obj = null;
                        String processObjID = "";

                        if (link_dt != null)
                        {
                                obj = drw["roleA_id"];
                                if (obj != System.DBNull.Value)
                                {
                                    processObjID = obj.ToString();
                                }

                                string str = "roleB_id=" + processObjID;
                                DataRow[] drws = link_dt.DtTable.Select(str);
                                if (drws.Length != 0)
                                {
                                    obj = drws[0]["ParentObjID"];
                                    if (obj != System.DBNull.Value)
                                    {
                                        processObjID = obj.ToString();
                                    }
                                    else
                                    {
                                        processObjID = "";
                                    }
                                }
                        }
                        else
                        {
                            obj =drw["ParentObjID"];
                        }

                        if (obj != System.DBNull.Value)
                        {
                            processObjID = obj.ToString();
                            if (processObjID != String.Empty)
                            {
                                _parentObjID = UInt32.Parse(processObjID);
                            }
                        }

                        _pClassName = ParentClassName;   

                        uint link_obj_id = 0; 
                        if (NewOtlObjectAndLinkObject(_parentObjID, _pClassName, drw, 0, 1, 1, 0, link_dt,  out editObjID, out link_obj_id) == 1)
                        {
                            drw["OBJ_ID"] = link_obj_id;
                            drw["EditObjID"] = editObjID;

                            string parentObjID15 = "0";
                            Object obj15 = drw["roleB_id"];
                            if (obj15 != System.DBNull.Value)
                            {
                                parentObjID15 = obj15.ToString();
                            }

                            //修改子表数据的parentObjID
                            foreach (BritezaDataTable childTable in ChildList)
                            {
                                string str16 = "roleA_id=" + parentObjID15;
                                DataRow[] drws16 = childTable.DtTable.Select(str16);
                                if (drws16.Length >= 1)
                                {
                                    foreach (DataRow drw16 in drws16)
                                    {
                                        drw16["ParentObjID"] = editObjID;
                                        if (childTable.TabType == "-1")
                                        {
                                            string _roleA_id = "0";
                                            Object _obj = drw16["roleB_id"];
                                            if (_obj != System.DBNull.Value)
                                            {
                                                _roleA_id = _obj.ToString();
                                            }
                                            foreach (BritezaDataTable _childTable in childTable.ChildList)
                                            {
                                                string str = "roleA_id=" + _roleA_id;
                                                DataRow[] drws = _childTable.DtTable.Select(str);
                                                if (drws.Length >= 1)
                                                {
                                                    foreach (DataRow _drw in drws)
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
                    childTable.CopyProcessChildTable(null);
                }

                return 1;
            }
            catch
            { }
            return 0;
        }


        public int GetPartRouteNode( int nPartObjID,int nProcessLinkObjID,int nProcessObjID, ref DataRow drw)
        {
            String tableName = ProcessData.BomTableName;
            String selectStrSQL = "";
            String selectStr = "select e.OBJ_ID,e.NodeName";
            String fromStr = " from " + tableName + " a,T_PartRoute b,T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
            String whereStr = " where a.OBJ_ID=b.roleA_id and a.CLASS_ID=b.ROLEA_CLASS_ID ";
            whereStr += " and b.roleB_id=c.OBJ_ID and b.ROLEB_CLASS_ID=c.CLASS_ID";
            whereStr += " and c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
            whereStr += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
            whereStr = whereStr + " and a.OBJ_ID=" + nPartObjID.ToString();
            whereStr += " and b.CURRENT_REVISION<>0 and b.IsAvai<>0";
            whereStr += " order by e.OrderNo";
            selectStrSQL = selectStr + fromStr + whereStr;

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

                DataRow drw16 = null;
                int i = 0;
                while (!PlmDatabase.is_eof())
                {
                    DataRow drw17 = null;
                    int iNew = 0;
                    String objID = "";
                    int routeNodeID = 0;
                    Object obj16 = PlmDatabase.get_field("OBJ_ID");
                    if (obj16 != null)
                    {
                        objID = obj16.ToString();
                        if (objID != String.Empty)
                        {
                            routeNodeID = Int32.Parse(objID);
                        }
                    }

                    String routeNodeName = "";
                    Object obj17 = PlmDatabase.get_field("NodeName");
                    if (obj17 != null)
                    {
                        routeNodeName = obj17.ToString();
                    }

                //数据赋值
                    if (i == 0)
                    {
                        if (drw != null)
                        {
                            drw17 = drw;
                            drw16 = drw;
                        }
                        else
                        {
                            drw17 = DtTable.NewRow();
                            iNew = 1;
                        }
                    }
                    else
                    {
                        drw17 = DtTable.NewRow();
                        iNew = 1;
                    }

                    int iNewOBJID = ProcessData.NewOBJID();

                    drw17["PartID"] = nPartObjID;
                    drw17["ProcessLinkID"] = nProcessLinkObjID;
                    drw17["OBJ_ID"] = iNewOBJID;
                    drw17["roleA_id"] = nProcessObjID;
                    drw17["roleB_id"] = iNewOBJID;
                    drw17["ParentObjID"] = nProcessObjID;
                    drw17["EditObjID"] = iNewOBJID;
                    drw17["RouteNodeID"] = routeNodeID;

                    string fieldName = ProcessData.RouteNodeName;
                    drw17[fieldName] = routeNodeName;

                    if (iNew == 1)
                    {
                        if (drw != null)
                        {
                            Object obj18 =  drw16["OBJ_ID"];
                            if (obj18 != null)
                            {
                                String objIDStr18 = obj18.ToString();
                            }
        
                            
                            int index = 0;
                            index =  DtTable.Rows.IndexOf(drw16);
                            index++;

                            DtTable.Rows.InsertAt(drw17, index);
                            drw16 = drw17;
                        }
                        else
                        {
                            DtTable.Rows.Add(drw17);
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


        public int InsertObjectAfter2(string curObjID, int partID, int processLinkID, int routeNodeID, int parentObjID, int roleA_id)
        {
            int newObjID = ProcessData.NewOBJID();
            try
            {
                int rowIndex = 0;

                string str = "OBJ_ID=" + curObjID;
                DataRow[] drws =  DtTable.Select(str);
                if (drws.Length != 0)
                {
                    rowIndex = DtTable.Rows.IndexOf(drws[0]);
                }
                else
                {
                    return 0;
                }
    
                rowIndex++;

                DataRow drw17 = DtTable.NewRow();


                drw17["PartID"] = partID;
                drw17["ProcessLinkID"] = processLinkID;
                drw17["RouteNodeID"] = routeNodeID;
                drw17["OBJ_ID"] = newObjID;
                drw17["roleA_id"] = roleA_id;
                drw17["roleB_id"] = newObjID;
                drw17["ParentObjID"] = parentObjID;
                drw17["EditObjID"] = newObjID;

                DtTable.Rows.InsertAt(drw17, rowIndex);

                return newObjID;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        public int GetBatchProcessRouteNode()
        {
            string _roleA_id = "";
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
                    string _partID = drw["PartID"].ToString();
                    nPartObjID = Int32.Parse(_partID);
                    Object obj = drw["roleA_id"];
                    if (obj != System.DBNull.Value)
                    {
                        roleA_id = obj.ToString();
                        nProcessObjID = Int32.Parse(roleA_id);
                    }

                    if (_partID != _roleA_id && nProcessObjID < 0)
                    {
                        FcxDataRowAttr dataRowAttr = new FcxDataRowAttr();
                        dataRowAttr.PartObjID = nPartObjID;
                        dataRowAttr.ProcessObjID = nProcessObjID;
                        dataRowAttr.Row = drw;
                        routeNodeList.Add(dataRowAttr);
                    }
                    _roleA_id = _partID;
                }


                foreach (FcxDataRowAttr dataRowAttr in routeNodeList)
                {
                    GetPartRouteNode(dataRowAttr.PartObjID,0,dataRowAttr.ProcessObjID,ref dataRowAttr.Row);
                }

                routeNodeList.Clear();
                

                return 1;
            }
            catch
            {}
            return 0;
        }


        public int IsEmptyObject(ref DataRow drw)
        {

            try
            {
                BritezaDataAttr dataAttr= null;
                foreach (BritezaDataAttr _dataAttr in DataAttrs)
                {
                    if (_dataAttr.AttrClass != 0)
                    {
                        continue;
                    }
                    dataAttr = _dataAttr;

                    if (dataAttr.AttrType == "3")
                    {
                        continue;
                    }

                    string attrDisplayName = dataAttr.AttrDisplayName;
                    Object obj19 = drw[attrDisplayName];
                    if (obj19 != System.DBNull.Value)
                    {
                        string objStr = obj19.ToString();
                        if (objStr != string.Empty)
                        {
                            return 0;
                        }
                    }
                }

                string parentObjID = "0";
                Object obj20 = drw["roleB_id"];
                if (obj20 != System.DBNull.Value)
                {
                    parentObjID =obj20.ToString();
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


        public int _CalculateExpress()
        {
            try
            {
                int rowCount = DtTable.Rows.Count;
                for (int i = 0; i < rowCount; ++i)
                {
                    Exp_Init(ExpObj);
                    DataRow drw19 = DtTable.Rows[i];
                    foreach (BritezaDataAttr dataAttr in DataAttrs)
                    {
                        if (dataAttr.CalExpress != String.Empty)
                        {
                            continue;
                        }
                        
                        string attrType = dataAttr.AttrType;
                        if (attrType == "1" || attrType == "2")
                        {
                            double dvalue = 0;
                            Object obj21 = drw19[dataAttr.AttrDisplayName];
                            if (obj21 != System.DBNull.Value)
                            {
                                string _strNum = obj21.ToString();
                                if (_strNum != string.Empty)
                                {
                                    dvalue = Double.Parse(_strNum);
                                    Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dvalue);
                                }
                            }
                        }                    
                    }


                    DataRow _drw = ProcessData.ProcessTable.DtTable.Rows[0];
                    foreach (BritezaDataAttr dataAttr in ProcessData.ProcessTable.DataAttrs)
                    {
                        string attrType = dataAttr.AttrType;
                        if (attrType == "1" || attrType == "2")
                        {
                            double dvalue = 0;
                            Object obj21 = _drw[dataAttr.AttrDisplayName];
                            if (obj21 != System.DBNull.Value)
                            {
                                string _strNum = obj21.ToString();
                                if (_strNum != string.Empty)
                                {
                                    dvalue = Double.Parse(_strNum);
                                    Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dvalue);
                                }
                            }
                        }
                    }


                    foreach (BritezaDataAttr dataAttr in CalAttrs)
                    {
                        string Value = "";
                        Object obj22 = drw19[dataAttr.AttrDisplayName];
                        if (obj22 != System.DBNull.Value)
                        {
                            Value = obj22.ToString();
                        }

                        double dcalexp = 0;
                        try
                        {
                            dcalexp = Exp_CalExp(ExpObj, dataAttr.CalExpress);
                            Value = dcalexp.ToString();
                        }
                        catch { continue; }

                        if (Value == "" || Value == "0")
                        {
                        }
                        else
                        {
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
                            drw19[dataAttr.AttrDisplayName] = Value;
                        }
                        Exp_AddValueTable(ExpObj, 1, dataAttr.AttrName, "", dcalexp);
                    }
                }

                foreach (BritezaDataTable child in ChildList)
                {
                    ((BritezaDataTable)(child)).CalculateExpress();
                }
                return 1;
            }
            catch
            {}
            return 0;
        }
        
    }

}
