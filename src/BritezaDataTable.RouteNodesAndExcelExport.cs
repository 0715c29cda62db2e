/*
 * Lets the user insert or re-point process-card rows on a route node chosen from database lookups,
 * and writes the card table out as XML elements for an Excel export. AddRouteNode and
 * ReplaceRouteNode scan the part's rows in DtTable around the current card. They collect the rows
 * to re-point and the route nodes already in use, and use GetRouteNodeNo to turn neighbouring
 * nodes into OrderNo bounds. They then query candidate nodes through the shared PlmDatabase, show
 * them in an FcxAddRouteNode dialog, and apply the choice. Each query is initialised, executed and
 * read before the next starts. On export, ExportProcessCardTableToExcel stages merged values in
 * each attribute's AttrValue, and ExportMergeColumnToExcel joins and clears them row by row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using Excel = Microsoft.Office.Interop.Excel;
using DataModal;
using Config;
using Interop.EAPLib;
using Infragistics.Win.UltraWinGrid;

namespace CardModal
{
    /// <summary>
    /// 表格信息类
    /// </summary>
    public partial class BritezaDataTable : DataModal.BritezaDataMetaTable
    {
        /// <summary>
        /// 获取工序卡片序号
        /// </summary>
        /// <param name="strRouteNodeID">工序段ID</param>
        /// <returns></returns>
        public Int32 GetRouteNodeNo(string strRouteNodeID)
        {
            // -1 is the result for every failure: a non-numeric id, a failed initialise or
            // execute, no matching record, a null or empty OrderNo, or an OrderNo that is not an
            // integer. Callers use -1 to mean "no OrderNo bound".
            Int32 nRouteNodeNo = -1;
            string strSQL;
            Object objTmp;
            try
            {
                Int32 nRouteNodeObjID;
                // Only the re-formatted integer is placed into the SQL text, so input such as
                // "12a" returns -1 before any query runs.
                if (!Int32.TryParse(strRouteNodeID, out nRouteNodeObjID))
                {
                    return -1;
                }
                strSQL = "select e.OrderNo ";
                strSQL += " from T_PlanRouteNode e ";
                strSQL += " where e.OBJ_ID=" + nRouteNodeObjID.ToString();
                try
                {
                    this.PlmDatabase.initialize_sql(strSQL);
                }
                catch
                {
                    return -1;
                }
                try
                {
                    this.PlmDatabase.execute_sql();
                }
                catch
                {
                    return -1;
                }
                // An empty result is caught by either the end-of-data check or a zero record
                // count, and both give -1.
                if (this.PlmDatabase.is_eof())
                {
                    return -1;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return -1;
                }
                // The body always ends in break and never calls move_next, so only the first
                // record's OrderNo is used. If Int32.Parse throws on a non-numeric value, the
                // outer catch turns that into -1.
                while (!this.PlmDatabase.is_eof())
                {
                    objTmp = this.PlmDatabase.get_field("OrderNo");
                    if (objTmp == null)
                    {
                        break;
                    }
                    string strOrderNo = objTmp.ToString();
                    if (strOrderNo == string.Empty)
                    {
                        break;
                    }
                    nRouteNodeNo = Int32.Parse(strOrderNo);
                    break;
                }
                return nRouteNodeNo;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 增加路线段
        /// 增加时只增加在可用路线点中选择的结果
        /// 需要获取当前可用路线点之前以及之后的路线点
        /// </summary>
        /// <param name="curObjID"></param>
        /// <param name="nPartObjID">件号</param>
        /// <param name="nProcessLinkObjID">工序BOM</param>
        /// <param name="nSelectRouteNodeID">为已存在的工艺路线点选择，如为空时根据curObjID自动获取，为0时表示没有可用的路线点暂时需要新建工艺路线点</param>
        /// <param name="parentObjID">父工序段ID</param>
        /// <param name="roleA_id"></param>
        /// <param name="isAdd">是否为显示当前工序卡信息新增插入所有工序段,为插入工序段工序卡增量排序显示</param>
        /// <returns></returns>
        public Int32 AddRouteNode(string curObjID, Int32 nPartObjID, Int32 nProcessLinkObjID, Int32 nSelectRouteNodeID, Int32 parentObjID,Int32 roleA_id, bool isAdd)
        {
            // Row PartID values are compared as strings, so part 42 matches any row whose PartID
            // prints as "42".
            string strPartID = nPartObjID.ToString();
            Int32 nRouteNodeObjID = 0;                  //新增行的OBJ_ID
            // This starts as the caller's node. If that is zero or negative, the scan below
            // replaces it with the node of the first following card, and that node is then used to
            // find which route to list nodes from.
            Int32 nAddRouteNodeID = nSelectRouteNodeID;
            Int32 nLastRouteNodeID = 0;
            string strRouteNodeID = "";
            string strOrderNo = "0";
            string strNodeName = "";
            Boolean isFound = false;
            // These hold OrderNo bounds for the candidate query: a lower bound from the selected
            // node and an upper bound from the next different node. -1 leaves that side of the
            // range open.
            Int32 nCurrRouteNodeNo = -1;
            Int32 nNextRouteNodeNo = -1;
            ///此处将修改路线点的行也修改路线点显示变量，如果变量之间有相互影响则会引发BUG
            DataRow curRow=null;
            // Only cards after the current one that still carry the selected node are collected
            // here. They are re-pointed to the chosen node once the new card is inserted, so the
            // new card's node carries on down to them.
            List<DataRow> changeRouteNodeList = new List<DataRow>();            //记录需要修改路线点的行
            List<string> curRouteNodeIDList = new List<string>();                   //再次打开路线点时不会显示已经使用的路线点，故要记录已经使用的路线点
            Object objTmp=null;
            string strBomTableName = this.ProcessData.BomTableName;
            string strSQL = "";
            try
            {
                // The finally block sets this back to true on every exit, including each early
                // return 0 inside the try.
                this.ProcessData.EnableAutoSave = false;
                // With isAdd true the scan is skipped. AddRouteNodeZeroID then gets a null start
                // row and an empty list, so the new card is appended at the end and no existing
                // row is changed.
                if (!isAdd)
                {
                    #region 非新增工序段时,则是修改工序卡
                    int nRowCount = this.DtTable.Rows.Count;
                    // The scan expects the part's rows to be contiguous. Rows of other parts are
                    // skipped until the current card is found, and after that the first row of
                    // another part ends the scan. Every row of the part that is visited adds its
                    // RouteNodeID to curRouteNodeIDList, including the current card and the row
                    // that stops the scan.
                    for (Int32 i = 0; i < nRowCount; i++)
                    {
                        DataRow row =this.DtTable.Rows[i];
                        objTmp = row["PartID"];
                        if (objTmp == null)
                        {
                            continue;
                        }
                        if (objTmp.ToString() != strPartID)
                        {
                            if (isFound)
                            {
                                break;
                            }
                            continue;
                        }
                        nLastRouteNodeID = 0;
                        objTmp = row["RouteNodeID"];
                        if (objTmp != null)
                        {
                            strRouteNodeID = objTmp.ToString();
                            if (strRouteNodeID != string.Empty)
                            {
                                if (!curRouteNodeIDList.Contains(strRouteNodeID))
                                {
                                    curRouteNodeIDList.Add(strRouteNodeID);
                                }
                                nLastRouteNodeID = Int32.Parse(strRouteNodeID);
                            }
                        }
                        // isFound is set only further down, so this block never sees the current
                        // card itself and handles only the rows after it. Example: part rows X
                        // (node 3, current), Y (node 3), Z (node 8, OrderNo 40), with selection 3.
                        // Y is collected, and Z sets nNextRouteNodeNo to 40 and stops the scan.
                        if (isFound)
                        {
                            // With no selection, the first following card with a positive node
                            // supplies the route. A following card on node 0 leaves this at 0, so
                            // the next card gets the chance.
                            if (nAddRouteNodeID <= 0)
                            {
                                nAddRouteNodeID = nLastRouteNodeID;
                            }
                            if (nLastRouteNodeID == nSelectRouteNodeID)
                            {
                                changeRouteNodeList.Add(row);
                            }
                            else
                            {
                                //如果不等于0表示又出现了新的路线点，直接中止后面的路线点修改
                                if (nLastRouteNodeID <= 0)
                                {
                                    break;
                                }
                                nNextRouteNodeNo = this.GetRouteNodeNo(nLastRouteNodeID.ToString());
                                break;
                            }
                        }
                        objTmp = row["OBJ_ID"];
                        if (objTmp != null && objTmp.ToString() == curObjID)
                        {
                            isFound = true;
                            curRow = row;
                            // The lower bound is the selected node's own OrderNo, so only nodes
                            // after it in the route are offered. With no selection the range is
                            // open below.
                            if (nSelectRouteNodeID > 0)
                            {
                                nCurrRouteNodeNo=this.GetRouteNodeNo(nSelectRouteNodeID.ToString());
                            }
                        }
                    }

                    // If no positive node came from the caller or the following cards, no route
                    // can be located. The else branch falls back to every route of the part, still
                    // inserting after curRow.
                    if (nAddRouteNodeID > 0)
                    {
                        ///读取粗略的工艺路线点
                        strSQL = "select c.OBJ_ID,e.OrderNo ";
                        strSQL += " from T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                        strSQL += " where c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                        strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                        strSQL += " and e.OBJ_ID=" + nAddRouteNodeID.ToString();
                        try
                        {
                            this.PlmDatabase.initialize_sql(strSQL);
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
                        if (this.PlmDatabase.is_eof())
                        {
                            return 0;
                        }
                        if (this.PlmDatabase.get_record_count() == 0)
                        {
                            return 0;
                        }
                        string strRouteID = "";
                        while (!this.PlmDatabase.is_eof())
                        {
                            objTmp = this.PlmDatabase.get_field("OBJ_ID");
                            if (objTmp != null)
                            {
                                strRouteID = objTmp.ToString();
                            }
                            objTmp = this.PlmDatabase.get_field("OrderNo");
                            if (objTmp == null)
                            {
                                break;
                            }
                            strOrderNo = objTmp.ToString();
                            break;
                        }
                        // A null OBJ_ID field leaves strRouteID empty, and the method stops here
                        // before building a query with no route id.
                        if (strRouteID == string.Empty)
                        {
                            return 0;
                        }
                        //获取可用的路线点
                        strSQL = "select e.OBJ_ID,e.OrderNo,e.NodeName";
                        strSQL += " from T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                        strSQL += " where c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                        strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                        // Both bounds are strict. With nCurrRouteNodeNo 10 and nNextRouteNodeNo
                        // 40, nodes at 10 and 40 are excluded and those at 11 to 39 qualify. If
                        // both are -1, every node of the route is listed.
                        if (nCurrRouteNodeNo != -1)
                        {
                            strSQL += " and e.OrderNo>" + nCurrRouteNodeNo.ToString();
                        }
                        if (nNextRouteNodeNo != -1)
                        {
                            strSQL += " and e.OrderNo<" + nNextRouteNodeNo.ToString();
                        }
                        // strRouteID comes from the previous result set. Results are ordered by
                        // OrderNo, so the dialog lists nodes in route order.
                        strSQL += " and c.OBJ_ID=" + strRouteID;
                        strSQL += " order by e.OrderNo";
                        try
                        {
                            this.PlmDatabase.initialize_sql(strSQL);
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
                        // Unlike the failures above, an empty candidate list is reported to the
                        // user before the method returns 0.
                        if (this.PlmDatabase.is_eof())
                        {
                            System.Windows.Forms.MessageBox.Show("没有可添加的路线点！", BritezaProcessData.MessageTitle,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return 0;
                        }
                        if (this.PlmDatabase.get_record_count() == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("没有可添加的路线点！", BritezaProcessData.MessageTitle,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return 0;
                        }
                        int nCount = 0;
                        FcxAddRouteNode frmAddRouteNode = new FcxAddRouteNode();
                        // Nodes already used by any scanned card of this part are left out, so the
                        // same node is never offered twice along the part's cards. Unlike the
                        // single-record reads above, this loop walks every record with move_next.
                        while (!this.PlmDatabase.is_eof())
                        {
                            objTmp = this.PlmDatabase.get_field("OBJ_ID");
                            if (objTmp != null)
                            {
                                strRouteNodeID = objTmp.ToString();
                            }
                            if (!curRouteNodeIDList.Contains(strRouteNodeID))
                            {
                                objTmp = this.PlmDatabase.get_field("OrderNo");
                                if (objTmp != null)
                                {
                                    strOrderNo = objTmp.ToString();
                                }
                                objTmp = this.PlmDatabase.get_field("NodeName");
                                if (objTmp != null)
                                {
                                    strNodeName = objTmp.ToString();
                                }
                                frmAddRouteNode.AddRouteNode(strRouteNodeID, strOrderNo, strNodeName);
                                nCount++;
                            }
                            this.PlmDatabase.move_next();
                        }
                        // A zero count means every node in range is already in use by this part.
                        // That case shows the same message as an empty query.
                        if (nCount == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("没有可添加的路线点！", BritezaProcessData.MessageTitle,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return 0;
                        }
                        // Any dialog result other than OK returns 0, and the table is left
                        // unchanged.
                        DialogResult dialogResult = frmAddRouteNode.ShowDialog();
                        frmAddRouteNode.Dispose();
                        if (dialogResult != DialogResult.OK)
                        {
                            return 0;
                        }
                        string strResRouteNodeID = frmAddRouteNode.RouteNodeID;
                        if (strResRouteNodeID == string.Empty)
                        {
                            return 0;
                        }
                        string strResRouteNodeName = frmAddRouteNode.RouteNodeName;
                        // A non-numeric ID from the dialog throws here; the catch shows its message
                        // and the method still returns 0.
                        Int32 nResRouteNodeID = Int32.Parse(strResRouteNodeID);
                        // curRow is null when curObjID was not among the part's rows. A node can
                        // still be picked in that case, but no card is inserted and no row is
                        // changed.
                        if (curRow != null)
                        {
                            ///求出当前edit行的位置
                            // The new row goes straight after the current card. IndexOf is taken
                            // only now because the table may have changed while the modal dialog
                            // was open.
                            Int32 nCurRow=this.DtTable.Rows.IndexOf(curRow);
                            nCurRow++;
                            // One new id from NewOBJID fills OBJ_ID, roleB_id and EditObjID.
                            // roleA_id and ParentObjID come from the caller, and the route node
                            // name goes into the column named by ProcessData.RouteNodeName.
                            nRouteNodeObjID = this.ProcessData.NewOBJID();
                            DataRow newRow = this.DtTable.NewRow();
                            newRow["PartID"] = nPartObjID;
                            newRow["ProcessLinkID"] = nProcessLinkObjID;
                            newRow["RouteNodeID"] = nResRouteNodeID;
                            string strRouteNodeName = this.ProcessData.RouteNodeName;
                            newRow[strRouteNodeName] = strResRouteNodeName;
                            newRow["OBJ_ID"] = nRouteNodeObjID;
                            newRow["roleA_id"] = roleA_id;
                            newRow["roleB_id"] = nRouteNodeObjID;
                            newRow["ParentObjID"] = parentObjID;
                            newRow["EditObjID"] = nRouteNodeObjID;
                            // If curRow is the last row, nCurRow equals the row count, and
                            // InsertAt then appends the new card at the end.
                            this.DtTable.Rows.InsertAt(newRow, nCurRow);
                            // The collected following cards take the new node and name, and both
                            // update flags are set to 1 on them. The inserted card gets neither
                            // flag.
                            foreach (DataRow row in changeRouteNodeList)
                            {
                                row["RouteNodeID"] = nResRouteNodeID;
                                row[strRouteNodeName] = strResRouteNodeName;
                                row["IsUpdateRouteNodeLink"] = 1;
                                row["IsUpdate"] = 1;
                            }
                        }
                    }
                    else
                    {
                        AddRouteNodeZeroID(curObjID, nPartObjID, nProcessLinkObjID, nSelectRouteNodeID, parentObjID, roleA_id, ref curRow, ref changeRouteNodeList);
                    }
                    #endregion
                }
                else
                {
                    AddRouteNodeZeroID(curObjID,nPartObjID,nProcessLinkObjID,nSelectRouteNodeID,parentObjID,roleA_id, ref curRow, ref changeRouteNodeList);
                }
                // Success also returns 0, as does every other path, so callers cannot tell an
                // insertion from a cancel by the return value.
                return 0;
            }
            catch (System.Exception ex)
            {
                // Exceptions such as a non-numeric RouteNodeID in a row, or a missing column, end
                // up here as a message box. The finally block still runs and the method returns 0.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.ProcessData.EnableAutoSave = true;
            }
            return 0;
        }

        /// <summary>
        /// 当工序段为0时，需要添加读取所需的工序段
        /// </summary>
        /// <param name="curObjID"></param>
        /// <param name="nPartObjID"></param>
        /// <param name="nProcessLinkObjID"></param>
        /// <param name="nSelectRouteNodeID"></param>
        /// <param name="parentObjID"></param>
        /// <param name="roleA_id"></param>
        /// <param name="start_row">在那一行之后插入,为空时直接增加在最后</param>
        /// <param name="changeRouteNodeList">需要改变工序段的行集合</param>
        public Int32 AddRouteNodeZeroID(string curObjID, Int32 nPartObjID, Int32 nProcessLinkObjID, Int32 nSelectRouteNodeID, Int32 parentObjID, Int32 roleA_id, ref DataRow start_row,ref List<DataRow> changeRouteNodeList)
        {
            // Unlike AddRouteNode, this method does not switch EnableAutoSave itself.
            Int32 nRouteNodeObjID = 0;
            string strRouteNodeID = "";
            string strOrderNo = "0";
            string strNodeName = "";
            object objTmp = null;
            string strBomTableName = this.ProcessData.BomTableName;
            string strSQL = "";
            try
            {
                ///读取粗略的工艺路线点
                strSQL = "select e.OBJ_ID,e.OrderNo,e.NodeName";
                strSQL += " from " + strBomTableName + " a,T_PartRoute b,T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                strSQL += " where a.OBJ_ID=b.roleA_id and a.CLASS_ID=b.ROLEA_CLASS_ID ";
                strSQL += " and b.roleB_id=c.OBJ_ID and b.ROLEB_CLASS_ID=c.CLASS_ID";
                strSQL += " and c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                strSQL += " and a.OBJ_ID=" + nPartObjID.ToString();
                strSQL += " and b.CURRENT_REVISION<>0 and b.IsAvai<>0";
                strSQL += " order by e.OrderNo";
                try
                {
                    this.PlmDatabase.initialize_sql(strSQL);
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
                // An empty result is reported to the user and returns 0 before any dialog is
                // built.
                if (this.PlmDatabase.is_eof())
                {
                    System.Windows.Forms.MessageBox.Show("没有可添加的路线点！", BritezaProcessData.MessageTitle,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    System.Windows.Forms.MessageBox.Show("没有可添加的路线点！", BritezaProcessData.MessageTitle,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return 0;
                }
                FcxAddRouteNode frmAddRouteNode = new FcxAddRouteNode();
                // Every record is added to the dialog in OrderNo order. If the part has several
                // qualifying routes, their nodes are interleaved by OrderNo.
                while (!this.PlmDatabase.is_eof())
                {
                    objTmp = this.PlmDatabase.get_field("OBJ_ID");
                    if (objTmp != null)
                    {
                        strRouteNodeID = objTmp.ToString();
                    }
                    objTmp = this.PlmDatabase.get_field("OrderNo");
                    if (objTmp != null)
                    {
                        strOrderNo = objTmp.ToString();
                    }
                    objTmp = this.PlmDatabase.get_field("NodeName");
                    if (objTmp != null)
                    {
                        strNodeName = objTmp.ToString();
                    }
                    frmAddRouteNode.AddRouteNode(strRouteNodeID, strOrderNo, strNodeName);
                    this.PlmDatabase.move_next();
                }
                // Cancelling, or confirming with no node selected, returns 0 and the table is not
                // touched.
                DialogResult dialogResult = frmAddRouteNode.ShowDialog();
                frmAddRouteNode.Dispose();
                if (dialogResult != DialogResult.OK)
                {
                    return 0;
                }
                string strResRouteNodeID = frmAddRouteNode.RouteNodeID;
                if (strResRouteNodeID == string.Empty)
                {
                    return 0;
                }
                // The id is parsed before the row is built. A non-numeric id therefore throws into
                // the catch below, and no row is created.
                Int32 nResRouteNodeID = Int32.Parse(strResRouteNodeID);
                string strResRouteNodeName = frmAddRouteNode.RouteNodeName;
                // The new row gets the same columns as in AddRouteNode. A single new id serves as
                // OBJ_ID, roleB_id and EditObjID.
                nRouteNodeObjID = this.ProcessData.NewOBJID();
                DataRow newRow = this.DtTable.NewRow();
                newRow["PartID"] = nPartObjID;
                newRow["ProcessLinkID"] = nProcessLinkObjID;
                newRow["RouteNodeID"] = nResRouteNodeID;
                string strRouteNodeName = this.ProcessData.RouteNodeName;
                newRow[strRouteNodeName] = strResRouteNodeName;
                newRow["OBJ_ID"] = nRouteNodeObjID;
                newRow["roleA_id"] = roleA_id;
                newRow["roleB_id"] = nRouteNodeObjID;
                newRow["ParentObjID"] = parentObjID;
                newRow["EditObjID"] = nRouteNodeObjID;
                // If start_row is no longer in the table, IndexOf returns -1 and the new card goes
                // in at index 0. The rows in changeRouteNodeList are re-pointed only in this
                // branch.
                if (start_row != null)
                {
                    ///求出当前edit行的位置
                    Int32 nCurRow = this.DtTable.Rows.IndexOf(start_row);
                    nCurRow++;
                    this.DtTable.Rows.InsertAt(newRow, nCurRow);
                    //更新现有工序卡的工序段
                    foreach (DataRow row in changeRouteNodeList)
                    {
                        row["RouteNodeID"] = nResRouteNodeID;
                        row[strRouteNodeName] = strResRouteNodeName;
                        row["IsUpdateRouteNodeLink"] = 1;
                        row["IsUpdate"] = 1;
                    }
                }
                else
                {
                    // With no start row the card is appended, and changeRouteNodeList is ignored
                    // even if it has entries.
                    this.DtTable.Rows.Add(newRow);
                
                }
                // 1 is returned only after a row is added. Cancel, an empty result, a failed query
                // or an exception all give 0. AddRouteNode does not read this result.
                return 1;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return 0;
        }


        /// <summary>
        /// 替换路线段
        /// </summary>
        /// <param name="curObjID"></param>
        /// <param name="nPartObjID">件号</param>
        /// <param name="nSelectRouteNodeID">为已存在的工艺路线点选择，如为空时根据curObjID自动获取，为0时表示没有可用的路线点暂时需要新建工艺路线点</param>
        /// <returns></returns>
        public Int32 ReplaceRouteNode(string curObjID, Int32 nPartObjID, Int32 nSelectRouteNodeID)
        {
            string strPartID = nPartObjID.ToString();
            // As in AddRouteNode, this lookup node falls back to the first following card's node
            // when nothing is selected, and it picks which route to list.
            Int32 nLookupRouteNodeID = nSelectRouteNodeID;
            Int32 nLastRouteNodeID = 0;
            string strRouteNodeID = "";
            // This holds the node of the previous row of the same part; -1 means the current card
            // is that part's first row. It gives the replacement a lower OrderNo bound that starts
            // after the previous card, not after the card being replaced.
            Int32 nPrevRouteNodeID = -1;
            string strOrderNo = "0";
            string strNodeName = "";
            Boolean isFound = false;
            Int32 nCurrRouteNodeNo = -1;
            Int32 nNextRouteNodeNo = -1;
            // Unlike AddRouteNode, the current card itself is also added to this list, because
            // replacing means changing its own node.
            List<DataRow> changeRouteNodeList = new List<DataRow>();         //记录需要修改的行
            List<string> curRouteNodeIDList = new List<string>();
            Object objTmp;
            string strBomTableName = this.ProcessData.BomTableName;
            string strSQL = "";
            try
            {
                // EnableAutoSave is re-enabled in the finally block on every exit from the try,
                // including the early returns.
                this.ProcessData.EnableAutoSave = false;
                      #region 修改工序卡信息
                     int nRowCount = this.DtTable.Rows.Count;
                     // The scan matches AddRouteNode: the part's rows are assumed contiguous,
                     // every visited row's node goes into curRouteNodeIDList, and the first
                     // following card on a different positive node sets the upper OrderNo bound.
                     for (Int32 i = 0; i < nRowCount; i++)
                     {
                         DataRow row = this.DtTable.Rows[i];
                        objTmp = row["PartID"];
                        if (objTmp == null)
                        {
                            continue;
                        }
                        if (objTmp.ToString() != strPartID)
                        {
                            if (isFound)
                            {
                                break;
                            }
                            continue;
                        }
                        nLastRouteNodeID = 0;
                        objTmp = row["RouteNodeID"];
                        if (objTmp != null)
                        {
                            strRouteNodeID = objTmp.ToString();
                            if (strRouteNodeID != string.Empty)
                            {
                                if (!curRouteNodeIDList.Contains(strRouteNodeID))
                                {
                                    curRouteNodeIDList.Add(strRouteNodeID);
                                }
                                nLastRouteNodeID = Int32.Parse(strRouteNodeID);
                            }
                        }
                        if (isFound)
                        {
                            if (nLookupRouteNodeID <= 0)
                            {
                                nLookupRouteNodeID = nLastRouteNodeID;
                            }
                            // Rows are compared with the node passed in, not with
                            // nLookupRouteNodeID, so when no node is given only following rows
                            // with node 0 are gathered.
                            if (nLastRouteNodeID == nSelectRouteNodeID)
                            {
                                changeRouteNodeList.Add(row);
                            }
                            else
                            {
                                //如果不等于0表示又出现了新的路线点，直接中止后面的路线点修改
                                if (nLastRouteNodeID <= 0)
                                {
                                    break;
                                }
                                nNextRouteNodeNo = this.GetRouteNodeNo(nLastRouteNodeID.ToString());
                                break;
                            }
                        }
                        objTmp = row["OBJ_ID"];
                        if (objTmp != null && objTmp.ToString() == curObjID)
                        {
                            isFound = true;
                            // Example: part rows A (node 5, OrderNo 10), B (node 7, current), C
                            // (node 7), D (node 9, OrderNo 30), with selection 7. B and C are
                            // collected, and the bounds become 10 and 30. Nodes 5, 7 and 9 are
                            // excluded, so any other node with OrderNo 11 to 29 can replace node 7
                            // on B and C.
                            changeRouteNodeList.Add(row);
                            if (nSelectRouteNodeID > 0)
                            {
                                // If the previous card has no positive node, or there is no
                                // previous card of this part, the lower bound falls back to the
                                // selected node's own OrderNo.
                                if (nPrevRouteNodeID > 0)
                                {
                                    nCurrRouteNodeNo = this.GetRouteNodeNo(nPrevRouteNodeID.ToString());
                                }
                                else
                                {
                                    nCurrRouteNodeNo = this.GetRouteNodeNo(nSelectRouteNodeID.ToString());
                                }
                            }
                        }
                        // Rows of other parts reach a continue or break before this line, so
                        // nPrevRouteNodeID only ever holds the node of a row of this part.
                        nPrevRouteNodeID = nLastRouteNodeID;
                    }
                    string strRouteNodeName = this.ProcessData.RouteNodeName;
                    // With a lookup node, candidates come from that node's route within the
                    // OrderNo bounds. Otherwise every node of the part's current, available routes
                    // is listed, as in AddRouteNodeZeroID.
                    if (nLookupRouteNodeID > 0)
                    {
                        ///读取粗略的工艺路线点
                        strSQL = "select c.OBJ_ID,e.OrderNo ";
                        strSQL += " from T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                        strSQL += " where c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                        strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                        strSQL += " and e.OBJ_ID=" + nLookupRouteNodeID.ToString();
                        try
                        {
                            this.PlmDatabase.initialize_sql(strSQL);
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
                        if (this.PlmDatabase.is_eof())
                        {
                            return 0;
                        }
                        if (this.PlmDatabase.get_record_count() == 0)
                        {
                            return 0;
                        }
                        string strRouteID = "";
                        while (!this.PlmDatabase.is_eof())
                        {
                            objTmp = this.PlmDatabase.get_field("OBJ_ID");
                            if (objTmp != null)
                            {
                                strRouteID = objTmp.ToString();
                            }
                            objTmp = this.PlmDatabase.get_field("OrderNo");
                            if (objTmp == null)
                            {
                                break;
                            }
                            strOrderNo = objTmp.ToString();
                            break;
                        }
                        if (strRouteID == string.Empty)
                        {
                            return 0;
                        }
                        //获取可用的路线点
                        strSQL = "select e.OBJ_ID,e.OrderNo,e.NodeName";
                        strSQL += " from T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                        strSQL += " where c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                        strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                        if (nCurrRouteNodeNo != -1)
                        {
                            strSQL += " and e.OrderNo>" + nCurrRouteNodeNo.ToString();
                        }
                        if (nNextRouteNodeNo != -1)
                        {
                            strSQL += " and e.OrderNo<" + nNextRouteNodeNo.ToString();
                        }
                        strSQL += " and c.OBJ_ID=" + strRouteID;
                        strSQL += " order by e.OrderNo";
                    }
                    else
                    {
                        ///读取粗略的工艺路线点
                        strSQL = "select e.OBJ_ID,e.OrderNo,e.NodeName";
                        strSQL += " from " + strBomTableName + " a,T_PartRoute b,T_PlanRoute c,T_RouteRouteNode d, T_PlanRouteNode e ";
                        strSQL += " where a.OBJ_ID=b.roleA_id and a.CLASS_ID=b.ROLEA_CLASS_ID ";
                        strSQL += " and b.roleB_id=c.OBJ_ID and b.ROLEB_CLASS_ID=c.CLASS_ID";
                        strSQL += " and c.OBJ_ID=d.roleA_id and c.CLASS_ID=d.ROLEA_CLASS_ID ";
                        strSQL += " and d.roleB_id=e.OBJ_ID and d.ROLEB_CLASS_ID=e.CLASS_ID";
                        strSQL += " and a.OBJ_ID=" + nPartObjID.ToString();
                        strSQL += " and b.CURRENT_REVISION<>0 and b.IsAvai<>0";
                        strSQL += " order by e.OrderNo";
                    }
                    // Both query texts run through the same execution, empty-result checks and
                    // dialog. The used-node filter below applies to the part-wide case too.
                    try
                    {
                        this.PlmDatabase.initialize_sql(strSQL);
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
                    if (this.PlmDatabase.is_eof())
                    {
                        System.Windows.Forms.MessageBox.Show("没有可替换的路线点！", BritezaProcessData.MessageTitle,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return 0;
                    }
                    if (this.PlmDatabase.get_record_count() == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("没有可替换的路线点！", BritezaProcessData.MessageTitle,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return 0;
                    }
                    Int32 nCount = 0;
                    FcxAddRouteNode frmAddRouteNode = new FcxAddRouteNode();
                    // The dialog is shared with the add path, and only its caption is changed
                    // here.
                    frmAddRouteNode.Caption = "替换路线点";
                    while (!this.PlmDatabase.is_eof())
                    {
                        objTmp = this.PlmDatabase.get_field("OBJ_ID");
                        if (objTmp != null)
                        {
                            strRouteNodeID = objTmp.ToString();
                        }
                        // The current card's node is in the used list, so the node being replaced
                        // is never offered as its own replacement.
                        if (!curRouteNodeIDList.Contains(strRouteNodeID))
                        {
                            objTmp = this.PlmDatabase.get_field("OrderNo");
                            if (objTmp != null)
                            {
                                strOrderNo = objTmp.ToString();
                            }
                            objTmp = this.PlmDatabase.get_field("NodeName");
                            if (objTmp != null)
                            {
                                strNodeName = objTmp.ToString();
                            }
                            frmAddRouteNode.AddRouteNode(strRouteNodeID, strOrderNo, strNodeName);
                            nCount++;
                        }
                        this.PlmDatabase.move_next();
                    }
                    if (nCount == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("没有可替换的路线点！", BritezaProcessData.MessageTitle,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        return 0;
                    }
                    DialogResult dialogResult = frmAddRouteNode.ShowDialog();
                    frmAddRouteNode.Dispose();
                    if (dialogResult != DialogResult.OK)
                    {
                        return 0;
                    }
                    string strResRouteNodeID = frmAddRouteNode.RouteNodeID;
                    if (strResRouteNodeID == string.Empty)
                    {
                        return 0;
                    }
                    Int32 nResRouteNodeID = Int32.Parse(strResRouteNodeID);
                    string strResRouteNodeName = frmAddRouteNode.RouteNodeName;
                    // Only existing rows change and no row is inserted. If curObjID was not found
                    // the list is empty, so even after OK nothing is modified.
                    foreach (DataRow row in changeRouteNodeList)
                    {
                        row["RouteNodeID"] = nResRouteNodeID;
                        row[strRouteNodeName] = strResRouteNodeName;
                        row["IsUpdateRouteNodeLink"] = 1;
                        row["IsUpdate"] = 1;
                    }
                #endregion
                // As in AddRouteNode, success returns 0, so the result does not show whether
                // anything was replaced.
                return 0;
            }
            catch (System.Exception ex)
            {
                this.ProcessData.EnableAutoSave = false;
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.ProcessData.EnableAutoSave = true;
            }
            return 0;
        }

        /// <summary>
        /// 更新路线段与负责单位关联工序OBJ_ID号
        /// </summary>
        /// <param name="objID"></param>
        /// <param name="roleA_id"></param>
        /// <returns></returns>
        public Int32 UpdateRouteNodeRoleAID(string objID, string roleA_id)
        {
            // Both ids are parsed to integers before the SQL is built. Either one failing to parse
            // returns 0 with no statement run.
            try
            {
                Int32 nObjID;
                Int32 nRoleAID;
                if (!Int32.TryParse(objID, out nObjID) || !Int32.TryParse(roleA_id, out nRoleAID))
                {
                    return 0;
                }
                string strSQL = "update T_PlanRouteNodeOper set roleA_id=" + nRoleAID.ToString() + " where OBJ_ID=" + nObjID.ToString();
                try
                {
                    this.PlmDatabase.initialize_sql(strSQL);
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
                // 1 only means the update executed without throwing. An OBJ_ID that matches no row
                // in T_PlanRouteNodeOper still returns 1.
                return 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// 输出通用信息节点XML
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        public int ExportCommonNodeToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            // Only a table whose TabType is "0" contributes common nodes. Any other type returns 0
            // and adds no XML.
            if (this.TabType != "0")
            {
                return 0;
            }
            try
            {
                // Only the first row is read. An empty table throws here, and the exception is
                // rethrown to the caller.
                DataRow row = this.DtTable.Rows[0];
                // DataAttrs is indexed from zero, while i runs over the user attributes after the
                // system ones. With SysAttrCount 5 and UserAttrCount 12, DataAttrs[0] to
                // DataAttrs[6] are visited.
                for (Int32 i = SysAttrCount; i < UserAttrCount; i++)
                {
                    Int32 nAttr = i - SysAttrCount;
                    // An attribute with an empty ColumnPositionC has no place on the common area,
                    // so it is not exported.
                    if (this.DataAttrs[nAttr].ColumnPositionC == string.Empty)
                    {
                        continue;
                    }
                    string strAttrName = DataAttrs[nAttr].AttrDisplayName;
                    Object objTmp = row[strAttrName];
                    string strAttrValue = "";
                    // DBNull becomes an empty string, so every exported attribute still gets an
                    // element, even with no text.
                    if (objTmp != System.DBNull.Value)
                    {
                        strAttrValue = objTmp.ToString();
                    }
                    // When OutputColumnName is empty, the attribute's display name (the DataTable
                    // column name) is used as the exported name.
                    string strOutName = DataAttrs[nAttr].OutputColumnName;
                    if (strOutName == string.Empty)
                    {
                        strOutName = strAttrName;
                    }
                    // Each attribute becomes a CommonNode child of parentElem, holding the value
                    // as text and carrying name and ColumnPosition attributes.
                    XmlElement elem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "CommonNode", strAttrValue);
                    XmlConfigFile.SetElementAttribute(elem, "name", strOutName);
                    XmlConfigFile.SetElementAttribute(elem, "ColumnPosition", this.DataAttrs[nAttr].ColumnPositionC);
                }
                return 1;
            }
            catch (Exception SE)
            {
                // Errors are not handled here. They reach the caller of the export.
                throw SE;
            }
        }

        /// <summary>
        /// 工序卡表头信息
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <param name="row">要输出的频次</param>
        /// <returns></returns>
        public Int32 ExportCardHeadToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem,Int32 row)
        {
            try
            {
                // The caller picks which row supplies the header. An index outside DtTable.Rows
                // throws and is rethrown. Unlike the other exports, there is no TabType check.
                DataRow dataRow = this.DtTable.Rows[row];
                XmlElement headElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "HEAD");
                // This uses the same index mapping as ExportCommonNodeToExcel, but selects
                // attributes by ColumnPositionH.
                for (Int32 i = SysAttrCount; i < UserAttrCount; i++)
                {
                    Int32 nAttr = i - SysAttrCount;
                    if (this.DataAttrs[nAttr].ColumnPositionH == string.Empty)
                    {
                        continue;
                    }
                    string strAttrName = DataAttrs[nAttr].AttrDisplayName;
                    Object objTmp = dataRow[strAttrName];
                    string strAttrValue = "";
                    if (objTmp != System.DBNull.Value)
                    {
                        strAttrValue = objTmp.ToString();
                    }
                    string strOutName = DataAttrs[nAttr].OutputColumnName;
                    if (strOutName == string.Empty)
                    {
                        strOutName = strAttrName;
                    }
                    // Each header attribute becomes a COLUMN under one HEAD element, with a single
                    // CELL child holding the value.
                    XmlElement att = XmlConfigFile.AddChildElement(xmlDoc, headElem, "COLUMN");
                    XmlConfigFile.SetElementAttribute(att, "name", strOutName);
                    XmlConfigFile.SetElementAttribute(att, "ColumnPosition", this.DataAttrs[nAttr].ColumnPositionH);

                    XmlElement eleCell = XmlConfigFile.AddChildElement(xmlDoc, att, "CELL", strAttrValue);
                    XmlConfigFile.SetElementAttribute(eleCell, "Row", "0"); //表头输出时只有一行

                }
                return 1;
            }
            catch (Exception SE)
            {
                throw SE;
            }
        }

        /// <summary>
        /// 输出要合并的数据而且是具有相同值的,当合并的数据值为空时不输出
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        private Int32 ExportMergeColumnToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            try
            {
                // Each key names one merge group. It becomes the name attribute of the single
                // COLUMN emitted for that group under parentElem.
                foreach (string strPosition in this._MergeOutputExcelAttrList.Keys)                 //每组开始
                {
                    string strAttrValue = "";
                    // Within ExportProcessCardTableToExcel this runs once per record, after that
                    // record's column loop has written AttrValue for attributes with ExcelOrder
                    // greater than zero.
                    List<BritezaDataAttr> dataAttrs = this._MergeOutputExcelAttrList[strPosition];      //每组的列集
                    string ColumnPosition = "";
                    string StartPos = "";
                    string CtnColumnPosition = "";
                    string CtnStartPos = "";
                    foreach (BritezaDataAttr attr in dataAttrs)
                    {
                        // The text is joined in list order, and the separator comes from the
                        // attribute being appended. Example: "A" then "B" with ExcelSep "-" gives
                        // "A-B". Attributes with ExcelOrder zero or less, or with an empty value,
                        // are skipped.
                        if (attr.ExcelOrder > 0 && attr.AttrValue != string.Empty)
                        {
                            if (strAttrValue == "")
                            {
                                strAttrValue = attr.AttrValue;
                            }
                            else
                            {
                                strAttrValue = strAttrValue + attr.ExcelSep + attr.AttrValue;
                            }
                        }
                        // The clear runs for every attribute in the group, including skipped ones.
                        attr.AttrValue = ""; //将当前列里的特性值清空,用于下次读取时不保留上次的值
                        // Each position setting is taken from the first attribute in the group
                        // that has a non-empty value for it.
                        if (ColumnPosition == "")
                        {
                            ColumnPosition = attr.ColumnPosition;
                        }
                        if (StartPos == "")
                        {
                            StartPos = attr.StartPos.ToString();
                        }
                        if (CtnColumnPosition == "")
                        {
                            CtnColumnPosition = attr.CtnColumnPosition;
                        }
                        if (CtnStartPos == "")
                        {
                            CtnStartPos = attr.CtnStartPos.ToString();
                        }
                    }
                    // One COLUMN is added per group key, with the joined text and the group's
                    // position settings.
                    XmlElement att = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "COLUMN", strAttrValue);
                    XmlConfigFile.SetElementAttribute(att, "name", strPosition);
                    XmlConfigFile.SetElementAttribute(att, "ColumnPosition", ColumnPosition);
                    XmlConfigFile.SetElementAttribute(att, "StartPos", StartPos);
                    XmlConfigFile.SetElementAttribute(att, "CtnColumnPosition", CtnColumnPosition);
                    XmlConfigFile.SetElementAttribute(att, "CtnStartPos", CtnStartPos);
                }
                return 1;
            }
            catch (Exception SE)
            {
                throw SE;
            }
        }

        /// <summary>
        /// 输出合并列-固定位置，用于固定位置值都相同的合并,如果列存在则更改列的值
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        private Int32 ExportMergeColumnPToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            try
            {
                // This is the fixed-position variant. It uses the P-suffixed settings and list,
                // and it can extend an element that already exists under parentElem.
                foreach (string strPosition in this._MergeOutputExcelAttrListP.Keys)                    //每组开始
                {
                    string strAttrValue = "";
                    List<BritezaDataAttr> dataAttrs = this._MergeOutputExcelAttrListP[strPosition];          //每组的列集
                    XmlElement xelCol = null;
                    string ColumnPosition = "";
                    string StartPos = "";
                    string CtnColumnPosition = "";
                    string CtnStartPos = "";
                    //读取列的属性值如果有则使用原来属性值
                    foreach (XmlNode xnTmp in parentElem.ChildNodes)
                    {
                        try
                        {
                            // A child with no ColumnPosition attribute, or no attributes at all,
                            // throws here, and the catch ends the search. Children after it are
                            // not checked.
                            if (xnTmp.Attributes["ColumnPosition"].Value == strPosition)
                            {
                                strAttrValue = xnTmp.InnerText;
                                xelCol = xnTmp as XmlElement;
                             
                                break;
                            }
                        }
                        catch
                        {
                            break;
                        }
                    }
                    // The join works as in ExportMergeColumnToExcel but uses ExcelOrderP and
                    // ExcelSepP. Example: existing text "X", then "Y" with separator ";", gives
                    // "X;Y".
                    foreach (BritezaDataAttr attr in dataAttrs)
                    {
                        if (attr.ExcelOrderP > 0 && attr.AttrValue != string.Empty)
                        {
                            if (strAttrValue == string.Empty)
                            {
                                strAttrValue = attr.AttrValue;
                            }
                            else
                            {
                                strAttrValue = strAttrValue + attr.ExcelSepP + attr.AttrValue;
                            }
                        }
                        attr.AttrValue = ""; //将当前列里的特性值清空,用于下次读取时不保留上次的值
                        if (ColumnPosition == "")
                        {
                            ColumnPosition = attr.ColumnPositionP;
                        }
                        if (StartPos == "")
                        {
                            StartPos = attr.StartPosP.ToString();
                        }
                        if (CtnColumnPosition == "")
                        {
                            CtnColumnPosition = attr.CtnColumnPositionP;
                        }
                        if (CtnStartPos == "")
                        {
                            CtnStartPos = attr.CtnStartPosP.ToString();
                        }
                    }
                    // With no matching child a new COLUMN is added. With a match, only its text is
                    // replaced, and its existing attributes stay as they are.
                    if (xelCol == null)
                    {
                        XmlElement att = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "COLUMN", strAttrValue);
                        XmlConfigFile.SetElementAttribute(att, "name", strPosition);
                        XmlConfigFile.SetElementAttribute(att, "ColumnPosition", ColumnPosition);
                        XmlConfigFile.SetElementAttribute(att, "StartPos", StartPos);
                        XmlConfigFile.SetElementAttribute(att, "CtnColumnPosition", CtnColumnPosition);
                        XmlConfigFile.SetElementAttribute(att, "CtnStartPos", CtnStartPos);
                    }
                    else
                    {
                        xelCol.InnerText = strAttrValue;
                    }
                }
                return 1;
            }
            catch (Exception SE)
            {
                throw SE;
            }
        }

        /// <summary>
        /// 工序内容表格的输出，此处的输出格式满足工序卡格式的输出，不是通用的用表格格式的输出
        /// 特性表格格式将作为子节点加入到与工序卡之和的节点中
        /// </summary>
        /// <param name="xmlDoc">包括了表头信息</param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        public Int32 ExportProcessCardTableToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            // Only a table whose TabType is "1" is exported as a card table. Any other type
            // returns 0.
            if (this.TabType != "1")
            {
                return 0;
            }
            int TabCount = 0;
            int LineCount = 0;
            try
            {
                // The TABLE element carries this table's layout settings, both the main ones and
                // the Ctn-prefixed ones, for whatever lays the records out in the sheet.
                XmlElement tabElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "TABLE");
                XmlConfigFile.SetElementAttribute(tabElem, "TableName", this.OutputTabName);
                XmlConfigFile.SetElementAttribute(tabElem, "RowNum", this.RowNum.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "StartPos", this.StartPos.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "RowStep", this.RowStep.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "ColNum", this.ColNum.ToString());

                XmlConfigFile.SetElementAttribute(tabElem, "CtnRowNum", this.CtnRowNum.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "CtnStartPos", this.CtnStartPos.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "CtnRowStep", this.CtnRowStep.ToString());
                XmlConfigFile.SetElementAttribute(tabElem, "CtnColNum", this.CtnColNum.ToString());

                XmlConfigFile.SetElementAttribute(tabElem, "HeadInCtn", this.HeadInCtn);

                foreach (DataRow row in DtTable.Rows)
                {
                    // This value comes from roleB_id, not RouteNodeID. For cards inserted by
                    // AddRouteNode or AddRouteNodeZeroID, roleB_id is the card's own OBJ_ID, so
                    // that is what gets passed on.
                    string strRouteNodeID = "0";
                    Object objTmp = row["roleB_id"];
                    if (objTmp != System.DBNull.Value)
                    {
                        strRouteNodeID = objTmp.ToString();
                    }
                    string strModalID = "0";
                    objTmp = row["ModalID"];
                    if (objTmp != System.DBNull.Value)
                    {
                        strModalID = objTmp.ToString();
                    }
                    // RecordNum is the running LineCount, not the row index. It is shared with the
                    // operation output for the record.
                    XmlElement rec = XmlConfigFile.AddChildElement(xmlDoc, tabElem, "LINERECORD");
                    XmlConfigFile.SetElementAttribute(rec, "RecordNum", LineCount.ToString());
                    for (Int32 i = SysAttrCount; i < UserAttrCount; i++)
                    {
                        Int32 nColumn = i - SysAttrCount;
                        // Columns with an empty ColumnPosition are left out of the record.
                        if (DataAttrs[nColumn].ColumnPosition == string.Empty)
                        {
                            continue;
                        }
                        string strAttrName = DataAttrs[nColumn].AttrDisplayName;
                        Object objValue = row[strAttrName];
                        string strAttrValue = "";
                        if (objValue != System.DBNull.Value)
                        {
                            strAttrValue = objValue.ToString();
                        }

                        string strOutName = DataAttrs[nColumn].OutputColumnName;
                        if (strOutName == string.Empty)
                        {
                            strOutName = strAttrName;
                        }
                        // A merged attribute is only staged in AttrValue at this point.
                        // ExportMergeColumnToExcel emits and clears it after the loop, so each
                        // record merges only its own values.
                        if (DataAttrs[nColumn].ExcelOrder > 0)  //如果需要合并输出则将获取的值赋于合并输出属性，将下面不是合并输出的值则按不同的列输出
                        {
                            DataAttrs[nColumn].AttrValue = strAttrValue;
                        }
                        else
                        {
                            XmlElement att = XmlConfigFile.AddChildElement(xmlDoc, rec, "COLUMN", strAttrValue);
                            XmlConfigFile.SetElementAttribute(att, "name", strOutName);
                            XmlConfigFile.SetElementAttribute(att, "ColumnPosition", this.DataAttrs[nColumn].ColumnPosition);
                            XmlConfigFile.SetElementAttribute(att, "StartPos", this.DataAttrs[nColumn].StartPos.ToString());
                            XmlConfigFile.SetElementAttribute(att, "CtnColumnPosition", this.DataAttrs[nColumn].CtnColumnPosition);
                            XmlConfigFile.SetElementAttribute(att, "CtnStartPos", this.DataAttrs[nColumn].CtnStartPos.ToString());
                        }
                    }
                    //合并输出单列属性
                    ExportMergeColumnToExcel(ref xmlDoc, ref rec);
                    //输出工序内容数据
                    ExportOperationCardToExcel(ref xmlDoc, ref tabElem, ref rec, strRouteNodeID, strModalID, TabCount, ref LineCount);
                    // TabCount counts DtTable rows, giving the operation export the index of the
                    // current record's row.
                    TabCount++;
                    LineCount++;
                }
                return 1;
            }
            catch (Exception SE)
            {
                throw SE;
            }
        }
    }
}
