/*
 * Edits and stores a tree of nodes kept in DtTable. Each row is found by OBJ_ID and tied to its
 * parent through POBJ_ID, while OldPObjID and OldParentPartID hold a remembered parent that some
 * methods later restore. The editing methods find rows with DataTable.Select filters built from
 * the given ID, then change columns in place or remove and insert rows. Most return 1, and the
 * move, copy and import methods return 0 when a row they need is missing. New IDs come from
 * ProcessData.NewOBJID. SaveDataTable and OpenDataTable write and read one sequential record
 * through ProcessData (header, attribute definitions, rows, then child tables), so the two must
 * stay field-for-field in step; each method but NewRootNode passes exceptions on to its caller.
 */
using System;
using System.Collections.Generic;
using DataModal;
using System.Data;

namespace CardModal
{
    public partial class BritezaDataTable : BritezaDataMetaTable
    {
        /// <summary>
        /// 上移或下移子节点时更新部件型装配作业节点
        /// </summary>
        /// <param name="curObjID">子节点对象ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateAssemblyOperObjectChild(string curObjID)
        {
            // Works on the direct children of curObjID, found by POBJ_ID. A child with
            // AssemblyType 5 is a reference row of the kind CopyBomObject makes, and its roleA_id
            // holds the ID of the row it was copied from. That source row is unflagged through
            // UpdateBomObjectState and the reference row is removed. Every other child is
            // unflagged and put back under the parent stored in OldPObjID and OldParentPartID, the
            // same change UpdateBomObjectAssembly makes to a single row.
            try
            {
                // curObjID is pasted into the filter as a numeric literal, so it must be the text
                // of a number; other text makes Select fail with an expression error, which is
                // passed on like every other exception here.
                string filter1 = "POBJ_ID=" + curObjID;
                DataRow[] childs = this.DtTable.Select(filter1);
                // Select returns an array, so removing rows from the table inside the loop does
                // not change which rows the loop still visits.
                for (int i = childs.Length-1; i >= 0; i--)
                {
                    DataRow row = childs[i];
                    if (row["AssemblyType"].ToString() == "5")
                    {
                        string objID = row["roleA_id"].ToString();
                        this.UpdateBomObjectState(objID);
                        this.DtTable.Rows.Remove(row);
                    }
                    else
                    {
                        row["IsAssembly"] = 0;
                        // These parses run after IsAssembly is already 0 but before the parent
                        // columns move, so a DBNull or non-numeric PartID or OldParentPartID
                        // throws with this child half changed, while children handled earlier keep
                        // their changes.
                        int partID = int.Parse(row["PartID"].ToString());
                        int oldParentPartID = int.Parse(row["OldParentPartID"].ToString());
                        // Example: a child with POBJ_ID 40, OldPObjID 12 and OldParentPartID 3
                        // ends with POBJ_ID 12 and ParentPartID 3, and its Old columns stay as
                        // they were.
                        row["POBJ_ID"] = row["OldPObjID"];
                        row["ParentPartID"] = row["OldParentPartID"];
                    }
                }
                // The result is 1 whether or not any child matched; an unknown ID simply selects
                // no rows.
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除装配作业节点
        /// </summary>
        /// <param name="curObjID">装配作业内部关联对象ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int DeleteAssemblyOperationObject(string curObjID)
        {
            // Searches roleA_id rather than OBJ_ID, so curObjID is the ID of the row that was
            // copied, and the match is the reference row CopyBomObject built from it.
            try
            {
                string filter = "roleA_id=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    // Only the first match is removed, so if several reference rows point at the
                    // same source the others stay; with no match nothing changes and 1 is still
                    // returned.
                    this.DtTable.Rows.Remove(rows[0]);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除部组件装配体节点
        /// </summary>
        /// <param name="curObjID">部组件装配体对象ID</param>
        /// <param name="pobjID">父对象ID</param>
        /// <param name="parentPartID">父部件ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int DeleteDesignAssemblyBodyObject(string curObjID, int pobjID, int parentPartID)
        {
            // The children are handed to the deleted node's parent first, with both their current
            // and their Old parent columns set to pobjID and parentPartID. A later restore from
            // the Old columns, as in UpdateBomObjectAssembly, then sends them to the surviving
            // parent and not to the removed node.
            try
            {
                //修改子结点
                UpdateDesignAssemblyBodyObjectChild(curObjID, pobjID, parentPartID);
                // 删除部组件装配体节点
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    // Only the first row with this OBJ_ID is removed, and only direct children
                    // were moved, so grandchildren stay under those children.
                    DtTable.Rows.Remove(rows[0]);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改部组件装配体下级节点
        /// </summary>
        /// <param name="curObjID">部组件装配体节点</param>
        /// <param name="pobjID">部组件装配体节点的父对象ID</param>
        /// <param name="parentPartID">部组件装配体节点的父部件ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateDesignAssemblyBodyObjectChild(string curObjID, int pobjID, int parentPartID)
        {
            // Every direct child of curObjID gets the same four values, so afterwards no earlier
            // parent is left to return to. Example: curObjID "30", pobjID 8 and parentPartID 2
            // leave each child of node 30 with POBJ_ID 8, ParentPartID 2, OldPObjID 8 and
            // OldParentPartID 2.
            try
            {
                string filter = "POBJ_ID=" + curObjID;
                DataRow[] children = this.DtTable.Select(filter);
                int len = children.Length;
                for (int i = 0; i < len; i++)
                {
                    DataRow row = children[i];
                    //更新引用的部组件装配体内的部件节点的父部件节点ID
                    row["POBJ_ID"] = pobjID;
                    //更新部组件装配体内的节点的父部件节点ID
                    row["ParentPartID"] = parentPartID;
                    //更新旧父节点ID
                    row["OldPObjID"] = pobjID;
                    //更新旧父部件ID
                    row["OldParentPartID"] = parentPartID;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改节点旧父ID
        /// </summary>
        /// <param name="curObjID">节点ID</param>
        /// <param name="pobjID">父ID</param>
        /// <param name="parentPartID">父部件ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateOldPObjID(string curObjID, int pobjID, int parentPartID)
        {
            // Unlike the other child updates, this selects by OldPObjID, so it reaches every row
            // that would be restored to curObjID, including rows now placed under another parent.
            // Their POBJ_ID and ParentPartID are left alone, and only the remembered parent
            // changes.
            try
            {
                string filter = "OldPObjID=" + curObjID;
                DataRow[] children = this.DtTable.Select(filter);
                int len = children.Length;
                for (int i = 0; i < len; i++)
                {
                    DataRow row = children[i];
                    //更新旧父节点ID
                    row["OldPObjID"] = pobjID;
                    //更新旧父部件ID
                    row["OldParentPartID"] = parentPartID;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 设置部件文本型属性值
        /// </summary>
        /// <param name="curObjID">节点ID</param>
        /// <param name="attrName">属性列名</param>
        /// <param name="attrValue">设置值</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdatePartStringAttr(string curObjID, string attrName, string attrValue)
        {
            // attrName must be a column of DtTable, since an unknown name makes the row indexer
            // throw. The value goes into the first row with this OBJ_ID only, and a missing row
            // leaves the table unchanged while 1 is still returned.
            try
            {
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    rows[0][attrName] = attrValue;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除部组装配体节点
        /// </summary>
        /// <param name="curObjID">部组装配体节点ID</param>
        /// <param name="pobjID">父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int DeleteAssemblyBodyObject(string curObjID, int pobjID)
        {
            // Unlike DeleteDesignAssemblyBodyObject, the children get only a new POBJ_ID. Their
            // ParentPartID and Old columns keep their values, so a later restore from OldPObjID
            // can point back at the removed node's ID.
            try
            {
                //修改子结点
                UpdateAssemblyBodyObjectChild(curObjID, pobjID);
                // 删除部组装配体节点
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    DtTable.Rows.Remove(rows[0]);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改部组装配体节点下级节点
        /// </summary>
        /// <param name="curObjID">部组装配体节点ID</param>
        /// <param name="pobjID">部组装配体父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateAssemblyBodyObjectChild(string curObjID, int pobjID)
        {
            // Changes POBJ_ID alone on each direct child; with no children nothing changes and 1
            // is returned.
            try
            {
                string filter = "POBJ_ID=" + curObjID;
                DataRow[] children = this.DtTable.Select(filter);
                int len = children.Length;
                for (int i = 0; i < len; i++)
                {
                    DataRow row = children[i];
                    //更新部组装配体下级节点父ID为部组装配体父节点ID
                    row["POBJ_ID"] = pobjID;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改部组装配体节点父部件ID和父节点ID
        /// </summary>
        /// <param name="curObjID">部组装配体节点ID</param>
        /// <param name="pobjID">部组装配体父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateAssemblyBodyObjectPObjID(string curObjID, int pobjID, int parentPartID, int old_pobjID)
        {
            // The node always takes the new POBJ_ID and ParentPartID, but its remembered parent
            // moves with it only when OldPObjID equals old_pobjID, that is, when it was still
            // recorded under the parent it is leaving. Example: OldPObjID 7, old_pobjID 7 and
            // pobjID 9 give POBJ_ID 9 and OldPObjID 9; with OldPObjID 3 instead, POBJ_ID becomes 9
            // but OldPObjID stays 3.
            try
            {
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    DataRow row = rows[0];
                    row["POBJ_ID"] = pobjID;
                    row["ParentPartID"] = parentPartID;
                    // A DBNull OldPObjID becomes an empty string here and int.Parse throws, after
                    // POBJ_ID and ParentPartID have already been written.
                    if (int.Parse(row["OldPObjID"].ToString()) == old_pobjID)
                    {
                        row["OldPObjID"] = pobjID;
                        row["OldParentPartID"] = parentPartID;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取数据行
        /// </summary>
        /// <param name="curObjID">节点ID</param>
        /// <returns>数据行</returns>
        public DataRow GetDataRow(string curObjID)
        {
            // Returns the first row whose OBJ_ID matches, or null when none does; MoveBomObject
            // and ImportBomObject turn that null into a return of 0. The row returned is the
            // table's own row, so writing to it changes DtTable directly.
            try
            {
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    return rows[0];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 移动BOM节点
        /// </summary>
        /// <param name="targetObjID">目标节点ID</param>
        /// <param name="pobjID">父节点ID</param>
        /// <param name="originObjID">原节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int MoveBomObject(string targetObjID, int pobjID, string originObjID)
        {
            try
            {
                // DataRowCollection has no move operation, so the node is rebuilt. Its values are
                // copied into a new row, the original is removed, and the copy is inserted at the
                // new place.
                DataRow orgRow = this.GetDataRow(originObjID);
                if (orgRow == null)
                {
                    return 0;
                }
                DataRow row = this.DtTable.NewRow();
                // ItemArray copies the values, so the new row is separate and not yet in the
                // table; orgRow is still the table row, and it is the one removed below.
                row.ItemArray = orgRow.ItemArray;
                // Column index 1 is where the methods here keep a node's own ID. Writing the
                // source ID back keeps the node's identity while only POBJ_ID changes to the new
                // parent.
                row[1] = int.Parse(originObjID);
                row["POBJ_ID"] = pobjID;
                // The target is looked up before the removal, so a missing target leaves the source
                // row in place. The index is then moved down to the shortened table, so the row
                // lands right before the target.
                int index = 0;
                if (targetObjID != string.Empty)
                {
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] rows = this.DtTable.Select(filter);
                    if (rows.Length != 0)
                    {
                        index = this.DtTable.Rows.IndexOf(rows[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                // Example: with rows A, B, C, D at indexes 0 to 3, moving B before D finds index
                // 3. B sits at 1, so index drops to 2; removing B leaves A, C, D, and the copy
                // goes in at 2, giving A, C, B, D. Moving D before B keeps index 1, since D is not
                // above it.
                if (this.DtTable.Rows.IndexOf(orgRow) < index) index--;
                this.DtTable.Rows.Remove(orgRow);
                if (targetObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(row, index);
                }
                else
                {
                    // With no target, the copy goes to the end of the table.
                    this.DtTable.Rows.Add(row);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除装配BOM，只是删除父节点，子节点继续存在表中
        /// </summary>
        /// <param name="curObjID">节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int DeleteBomObject(string curObjID)
        {
            // Children are not touched, so afterwards their POBJ_ID still holds the deleted ID and
            // no row carries it as OBJ_ID. DeleteBomChildObject is the call that removes the rows
            // below a node.
            try
            {
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    DtTable.Rows.Remove(rows[0]);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除装配BOM子节点
        /// </summary>
        /// <param name="curObjID">父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int DeleteBomChildObject(string curObjID)
        {
            // Removes the whole subtree below curObjID, depth first, but not the curObjID row
            // itself; that row goes only through a separate call such as DeleteBomObject.
            try
            {
                string filter = "POBJ_ID=" + curObjID;
                DataRow[] children = this.DtTable.Select(filter);
                for (int i = children.Length-1; i >= 0; i--)
                {
                    DataRow row = children[i];
                    // The child's ID is read from column 1 before the row is removed, and the
                    // recursive call then removes that child's own children. Example: under node 5
                    // with child 6 and grandchild 7, row 6 goes first, then the call on 6 removes
                    // 7.
                    string objid = row[1].ToString();
                    this.DtTable.Rows.Remove(row);
                    DeleteBomChildObject(objid);
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 复制装配BOM使装配变成装配体
        /// </summary>
        /// <param name="targetObjID">目标节点ID</param>
        /// <param name="pobjID">目标父节点ID</param>
        /// <param name="assData">装配数据行</param>
        /// <returns>新ID</returns>
        public int CopyBomObject(string targetObjID, int pobjID, ref DataRow assData)
        {
            int objID = 0;
            try
            {
                // The target is looked up before a new ID is requested, so a missing target
                // returns 0 without calling NewOBJID.
                int index = 0;
                if (targetObjID != string.Empty)
                {
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] rows = this.DtTable.Select(filter);
                    if (rows.Length != 0)
                    {
                        index = this.DtTable.Rows.IndexOf(rows[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                //获取新的节点ID
                objID = this.ProcessData.NewOBJID();
                DataRow row = this.DtTable.NewRow();
                row.ItemArray = assData.ItemArray;
                // The copy keeps every value of assData. The source's OBJ_ID moves into roleA_id
                // before OBJ_ID is replaced, so the new row points back at its source.
                // DeleteAssemblyOperationObject searches that link, and
                // UpdateAssemblyOperObjectChild follows it to unflag the source of an AssemblyType
                // 5 row.
                row["roleA_id"] = row["OBJ_ID"];
                row["OBJ_ID"] = objID;
                row["POBJ_ID"] = pobjID;
                row["AssemblyType"] = 5;

                if (targetObjID != string.Empty)
                {
                    // InsertAt at the target's index pushes the target and the rows after it down
                    // by one, so the copy lands right before the target. Nothing is removed here,
                    // so unlike MoveBomObject the index needs no adjustment.
                    this.DtTable.Rows.InsertAt(row, index);
                }
                else
                {
                    this.DtTable.Rows.Add(row);
                }
                // The result is the new node's ID, or 0 from the early exit when the target is
                // missing.
                return objID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 导入装配BOM
        /// </summary>
        /// <param name="targetObjID">目标节点ID</param>
        /// <param name="pobjID">父节点ID</param>
        /// <param name="originObjID">原节点ID</param>
        /// <returns>新ID</returns>
        public int ImportBomObject(string targetObjID, int pobjID, string originObjID)
        {
            int objID = 0;
            try
            {
                // Copies one existing row under a new ID and parent and leaves the source in
                // place. Only this row is copied; ImportBomChildObject copies its descendants.
                DataRow orgRow = this.GetDataRow(originObjID);
                if (orgRow == null)
                {
                    return 0;
                }
                int index = 0;
                if (targetObjID != string.Empty)
                {
                    string filter = "OBJ_ID=" + targetObjID;
                    DataRow[] rows = this.DtTable.Select(filter);
                    if (rows.Length != 0)
                    {
                        index = this.DtTable.Rows.IndexOf(rows[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                //获取新的节点ID
                objID = this.ProcessData.NewOBJID();
                DataRow row = this.DtTable.NewRow();
                row.ItemArray = orgRow.ItemArray;
                // Column 1 gets the new ID, whereas MoveBomObject writes the old ID back there;
                // roleA_id and the Old parent columns are copied unchanged from the source.
                row[1] = objID;
                row["POBJ_ID"] = pobjID;

                if (targetObjID != string.Empty)
                {
                    this.DtTable.Rows.InsertAt(row, index);
                }
                else
                {
                    this.DtTable.Rows.Add(row);
                }
                return objID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 导入装配BOM子节点，目标表中的主键和组件表没有关系
        /// </summary>
        /// <param name="originObjID">源节点ID</param>
        /// <param name="pobjID">父节点ID</param>
        /// <param name="selectedObjIDMap">节点ID集合</param>
        /// <returns>成功代码 -- 1</returns>
        public int ImportBomChildObject(string originObjID, int pobjID, ref Dictionary<string, int> selectedObjIDMap)
        {
            int objID = 0;
            try
            {
                // Copies the subtree under originObjID. Each child gets a new ID, is placed under
                // pobjID and appended to the end of the table, and has its old and new IDs stored
                // in selectedObjIDMap. The recursive call then copies that child's own children
                // under the new copy.
                string filter = "POBJ_ID=" + originObjID;
                // The child list is fixed by Select before any copy is added, so copies appended
                // during the loop are never visited as children of the source.
                DataRow[] children = this.DtTable.Select(filter);
                int len = children.Length;
                for (int i = 0; i < len; i++)
                {
                    DataRow orgRow = children[i];
                    string org_objID = orgRow[1].ToString();
                    objID = this.ProcessData.NewOBJID();
                    DataRow row = this.DtTable.NewRow();
                    row.ItemArray = orgRow.ItemArray;
                    row[1] = objID;
                    row["POBJ_ID"] = pobjID;
                    this.DtTable.Rows.Add(row);
                    // Dictionary.Add throws ArgumentException if an original ID is already in the
                    // map, for example when one subtree is imported twice into the same map. The
                    // exception reaches the caller after some copies have already been added.
                    selectedObjIDMap.Add(org_objID, objID);
                    ImportBomChildObject(org_objID, objID, ref selectedObjIDMap);
                }
                // Example: source 10 has children 11 and 12, and 12 has child 13; they are
                // imported under 50 with new IDs 101, 102 and 103. 11 becomes 101 and 12 becomes
                // 102 under 50, and 13 becomes 103 under 102. The map holds 11 to 101, 12 to 102
                // and 13 to 103, and the top call returns 102, the last ID made at its own level;
                // with no children it returns 0.
                return objID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改装配BOM的下级节点的父节点ID
        /// </summary>
        /// <param name="originObjID">源节点ID</param>
        /// <param name="pobjID">父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateBomPObject(string originObjID, int pobjID)
        {
            try
            {
                // Moves every direct child of originObjID under pobjID through POBJ_ID only, and
                // leaves ParentPartID and the Old columns as they were.
                string filter = "POBJ_ID=" + originObjID;
                DataRow[] children = this.DtTable.Select(filter);
                for (int i = 0; i < children.Length; i++)
                {
                    DataRow row = children[i];
                    row["POBJ_ID"] = pobjID;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改装配BOM节点的状态为非装配体
        /// </summary>
        /// <param name="curObjID">源节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateBomObjectState(string curObjID)
        {
            try
            {
                // Clears IsAssembly on the first matching row and changes nothing else, unlike
                // UpdateBomObjectAssembly, which also restores the remembered parent.
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    rows[0]["IsAssembly"] = 0;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改装配BOM节点的状态为非装配体
        /// </summary>
        /// <param name="curObjID">源节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int UpdateBomObjectAssembly(string curObjID)
        {
            try
            {
                // Applies to one row the change UpdateAssemblyOperObjectChild makes to each
                // non-reference child: IsAssembly goes to 0, then POBJ_ID and ParentPartID are
                // copied back from OldPObjID and OldParentPartID.
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    DataRow row = rows[0];
                    row["IsAssembly"] = 0;
                    // If PartID or OldParentPartID is DBNull or not numeric, int.Parse throws
                    // here, after IsAssembly is already 0 and before the parent columns change.
                    int partID = int.Parse(row["PartID"].ToString());
                    int oldParentPartID = int.Parse(row["OldParentPartID"].ToString());
                    row["POBJ_ID"] = row["OldPObjID"];
                    row["ParentPartID"] = row["OldParentPartID"];
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 设置字段值
        /// </summary>
        /// <param name="curObjID">节点ID</param>
        /// <param name="fieldName">字段名称</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>成功代码 -- 1</returns>
        public int SetCellValue(string curObjID, string fieldName, object fieldValue)
        {
            try
            {
                // Writes any value into the named column of the first row with this OBJ_ID.
                // DataRow converts or rejects the value by the column's type, and an unknown
                // column name or a rejected value raises an exception that is passed on.
                string filter = "OBJ_ID=" + curObjID;
                DataRow[] rows = this.DtTable.Select(filter);
                if (rows.Length != 0)
                {
                    rows[0][fieldName] = fieldValue;
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 生成工序卡片
        /// <summary>
        /// 生成工序卡片
        /// </summary>
        /// <param name="parentID">父节点ID</param>
        /// <returns>成功代码 -- 1</returns>
        public int GenOperationCard(int parentID)
        {
            // NewOBJID runs before the try block, so its exceptions reach the caller directly, and
            // the ID is requested even if adding the row fails later.
            int objID = this.ProcessData.NewOBJID();
            try
            {
                // 添加节点
                DataRow row = this.DtTable.NewRow();
                // Only column indexes 1 and 2 are set, to the new ID and parentID; every other
                // column keeps its default value.
                row[1] = objID;
                row[2] = parentID;
                this.DtTable.Rows.Add(row);
                // 添加工序卡片行、辅助信息
                foreach (BritezaDataTable table in this.ChildList)
                {
                    // Child tables whose TabType is "2" or "4" each get NewObject called twice
                    // with the new ID, and child tables of any other type get nothing.
                    if (table.TabType == "2" || table.TabType == "4")
                    {
                        table.NewObject(objID);
                        table.NewObject(objID);
                    }
                }
                return objID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// 保存数据表
        /// </summary>
        /// <returns>成功代码 -- 1</returns>
        public int SaveDataTable()
        {
            // Writes this table to ProcessData as one sequential record. Each value must come back
            // in exactly this order, with the matching Write and Read kind, in OpenDataTable:
            // header, column counts, one definition block per attribute, every row, then the child
            // tables. Adding, dropping or reordering a write here without the same change there
            // shifts every value read after it.
            try
            {
                //表名称
                this.ProcessData.WriteString(this.TabName);
                //表显示名称
                this.ProcessData.WriteString(this.TabDisplayName);
                //表类型
                this.ProcessData.WriteString(this.TabType);
                //输出文件中对应表名
                this.ProcessData.WriteString(this.OutputTabName);
                //工艺卡片模板名称
                this.ProcessData.WriteString(this.CardTemplateName);
                //连续卡片模板名称
                this.ProcessData.WriteString(this.CtnCardTmpName);
                //输出序号
                this.ProcessData.WriteInt(this.OutputP);
                //背景色
                this.ProcessData.WriteInt(this.ColorR);
                this.ProcessData.WriteInt(this.ColorG);
                this.ProcessData.WriteInt(this.ColorB);
                //父表名称
                this.ProcessData.WriteString(this.ParentTabName);
                //系统列数
                this.ProcessData.WriteInt(SysAttrCount);

                //-----------------------用户数据
                // 属性个数
                int attrNum = 8;
                // 可变属性个数
                int varAttrNum = 0;
                // attrNum is 8 because each row starts with eight fixed values, and the reader
                // reads that many per row. The variable count depends on TabType: 6 for "0", 5 for
                // "1", 9 for "5", and 0 for any other type, matching the number of values each
                // branch of the row loop writes.
                if (this.TabType == "0")
                {
                    varAttrNum = 6;
                }
                else if (this.TabType == "1")
                {
                    varAttrNum = 5;
                }
                else if (this.TabType == "5")
                {
                    varAttrNum = 9;
                }
                //var属性个数
                this.ProcessData.WriteInt(attrNum);
                this.ProcessData.WriteInt(varAttrNum);
                //用户列总数
                this.ProcessData.WriteInt(UserAttrCount);
                // One block is written per entry in DataAttrs, but OpenDataTable reads
                // UserAttrCount minus SysAttrCount blocks. The count of DataAttrs must equal that
                // difference for the stream to line up.
                foreach (BritezaDataAttr dataAttr in DataAttrs)
                {
                    //属性定义
                    int defNum = 20;
                    // defNum tells the reader how many definition fields follow. The twenty writes
                    // below match the reader's indexes 0 to 19, and Order, OrderP, OutputP and
                    // ReadOnly are the four ints among them.
                    this.ProcessData.WriteInt(defNum);
                    //属性名称
                    this.ProcessData.WriteString(dataAttr.AttrName);
                    //属性显示名称
                    this.ProcessData.WriteString(dataAttr.AttrDisplayName);
                    //属性类型 0-字符串 1-整型 2-浮点型 3-布尔型
                    this.ProcessData.WriteString(dataAttr.AttrType);
                    //属性来源知识库表名
                    this.ProcessData.WriteString(dataAttr.KnowTableName);
                    //属性来源知识库字段名
                    this.ProcessData.WriteString(dataAttr.KnowFieldName);
                    //属性来源字典表名
                    this.ProcessData.WriteString(dataAttr.CharFieldName);
                    //属性来源条件字段名
                    this.ProcessData.WriteString(dataAttr.CondFieldName);
                    //属性来源部件属性名
                    this.ProcessData.WriteString(dataAttr.PartAttrName);
                    //列宽
                    this.ProcessData.WriteString(dataAttr.ColumnWidth);
                    //换行方式
                    this.ProcessData.WriteString(dataAttr.WrapManner);
                    //属性公差--偏差 1±0.5,范围 1~3,字典 左,右
                    this.ProcessData.WriteString(dataAttr.Tolerance);
                    this.ProcessData.WriteString(dataAttr.SelectValueList);
                    this.ProcessData.WriteString(dataAttr.OutputColumnName);
                    this.ProcessData.WriteString(dataAttr.Sep);
                    this.ProcessData.WriteInt(dataAttr.Order);
                    this.ProcessData.WriteString(dataAttr.OutputColumnNameP);
                    this.ProcessData.WriteString(dataAttr.SepP);
                    this.ProcessData.WriteInt(dataAttr.OrderP);
                    this.ProcessData.WriteInt(dataAttr.OutputP);

                    //只读
                    this.ProcessData.WriteInt(dataAttr.ReadOnly);
                }
                //保存数据记录
                int rowsCount = this.DtTable.Rows.Count;
                // The row count comes before the rows so the reader knows how many to read.
                this.ProcessData.WriteInt(rowsCount);
                //数据
                foreach (DataRow row in this.DtTable.Rows)
                {
                    string strValue = "";
                    int intValue = 0;
                    double doubleValue = 0.0;
                    bool boolValue = false;
                    //=======  写第1列到第8列值

                    // 1 对象ID
                    intValue = 0;
                    // Each fixed value turns DBNull into 0 or an empty string. Other values go
                    // through ToString and int.Parse, so a value that is not a whole number throws
                    // and ends the save.
                    object objValue = row["OBJ_ID"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 2 父对象ID
                    intValue = 0;
                    // The second fixed value comes from roleA_id, and OpenDataTable puts it back
                    // there; roleB_id is not written and is rebuilt from OBJ_ID when reading.
                    objValue = row["roleA_id"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 3 节点状态
                    intValue = 0;
                    objValue = row["ObjState"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 4 行高
                    intValue = 0;
                    objValue = row["RowHeight"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 5 模板ID
                    intValue = 0;
                    objValue = row["ModalID"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 6 工具模板ID
                    strValue = "";
                    objValue = row["ToolModalID"];
                    if (objValue != System.DBNull.Value)
                    {
                        strValue = objValue.ToString();
                    }
                    this.ProcessData.WriteString(strValue);
                    // 7 图标索引
                    intValue = 0;
                    objValue = row["ImageIndex"];
                    if (objValue != System.DBNull.Value)
                    {
                        intValue = int.Parse(objValue.ToString());
                    }
                    this.ProcessData.WriteInt(intValue);
                    // 8 状态位
                    intValue = 0;
                    // The eighth fixed value is always written as 0, and the reader reads it and
                    // discards it.
                    this.ProcessData.WriteInt(intValue);

                    //========= 写第9列到第是 变长的值
                    if (this.TabType == "0")
                    {
                        //工序卡片
                        // 9 工序名称
                        strValue = "";
                        // For TabType "0" six values follow, matching varAttrNum 6 and the
                        // reader's indexes 0 to 5; reguType is the only int among them.
                        objValue = row["procName"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 10 工序规则名称
                        strValue = "";
                        objValue = row["reguName"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 11 属性规则状态
                        intValue = 0;
                        objValue = row["reguType"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 12 输出规则名称
                        strValue = "";
                        objValue = row["outputReguName"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 13 封面模板名称
                        strValue = "";
                        objValue = row["coverTemplate"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 14 附图模板名称
                        strValue = "";
                        objValue = row["figureTemplate"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                    }
                    else if (this.TabType == "1")
                    {
                        //工步卡片
                        // 9 关联ID
                        intValue = 0;
                        // For TabType "1" five values follow: RelateID and EquipModalID as ints,
                        // then three strings.
                        objValue = row["RelateID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 10 工艺装备ID
                        intValue = 0;
                        objValue = row["EquipModalID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 11 工序卡片名称
                        strValue = "";
                        objValue = row["OperationCardName"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 12 连续模板名称
                        strValue = "";
                        objValue = row["ContinueTemplate"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                        // 13 cad文件
                        strValue = "";
                        objValue = row["CadFileName"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                    }
                    else if (this.TabType == "5")
                    {
                        //装配体
                        // 9 父节点ID
                        intValue = 0;
                        // For TabType "5" nine values follow, eight ints and PartGuid as a string.
                        // The POBJ_ID, ParentPartID and Old columns written here are the ones the
                        // editing methods above keep up to date.
                        objValue = row["POBJ_ID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 10 是否为装配体
                        intValue = 0;
                        objValue = row["IsAssembly"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 11 装配类型
                        intValue = 0;
                        objValue = row["AssemblyType"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 12 装配作业ID
                        intValue = 0;
                        objValue = row["OperID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 13 部件id
                        intValue = 0;
                        objValue = row["PartID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 14 父部件ID
                        intValue = 0;
                        objValue = row["ParentPartID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 15 节点旧父ID
                        intValue = 0;
                        objValue = row["OldPObjID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 16 部件旧父ID
                        intValue = 0;
                        objValue = row["OldParentPartID"];
                        if (objValue != System.DBNull.Value)
                        {
                            intValue = int.Parse(objValue.ToString());
                        }
                        this.ProcessData.WriteInt(intValue);
                        // 17 部件GUID
                        strValue = "";
                        objValue = row["PartGuid"];
                        if (objValue != System.DBNull.Value)
                        {
                            strValue = objValue.ToString();
                        }
                        this.ProcessData.WriteString(strValue);
                    }

                    //========= 写用户属性

                    for (int i = SysAttrCount; i < UserAttrCount; i++)
                    {
                        // User columns are written by AttrDisplayName, but OpenDataTable fills
                        // them by column index i. The column with that display name must therefore
                        // sit at index i for the value to return to the same column. Example: with
                        // SysAttrCount 20, loop index 22 uses DataAttrs[2], and the reader puts
                        // that value into column 22.
                        int attrIndex = i - SysAttrCount;
                        string attrName = DataAttrs[attrIndex].AttrDisplayName;
                        objValue = row[attrName];

                        string attrType = this.DataAttrs[attrIndex].AttrType;
                        // The type code picks the write: "0" string, "1" int, "2" double, "3"
                        // bool, anything else string. OpenDataTable switches on the same codes.
                        if (attrType == "0")
                        {
                            //String
                            strValue = "";
                            if (objValue != System.DBNull.Value)
                            {
                                strValue = objValue.ToString();
                            }
                            this.ProcessData.WriteString(strValue);
                        }
                        else if (attrType == "1")
                        {
                            //Integer
                            intValue = -99999777;
                            if (objValue != System.DBNull.Value)
                            {
                                string s_intValue = objValue.ToString();
                                if (s_intValue != string.Empty)
                                {
                                    intValue = int.Parse(s_intValue);
                                }
                            }
                            this.ProcessData.WriteInt(intValue);
                        }
                        else if (attrType == "2")
                        {
                            //Double
                            doubleValue = -99999777.0;
                            if (objValue != System.DBNull.Value)
                            {
                                string s_doubleValue = objValue.ToString();
                                if (s_doubleValue != string.Empty)
                                {
                                    doubleValue = double.Parse(s_doubleValue);
                                }
                            }
                            this.ProcessData.WriteDouble(doubleValue);
                        }
                        else if (attrType == "3")
                        {
                            //Boolean
                            boolValue = false;
                            if (objValue != System.DBNull.Value)
                            {
                                boolValue = bool.Parse(objValue.ToString());
                            }
                            this.ProcessData.WriteBool(boolValue);
                        }
                        else
                        {
                            strValue = "";
                            if (objValue != System.DBNull.Value)
                            {
                                strValue = objValue.ToString();
                            }
                            this.ProcessData.WriteString(strValue);
                        }
                    }
                }
                //保存子表
                int childTableNum = this.ChildList.Count;
                // The child count is written first, then each child writes its full record,
                // including its own children, into the same stream; the reader creates that many
                // child tables and reads each in turn.
                this.ProcessData.WriteInt(childTableNum);
                foreach (BritezaDataTable childTable in this.ChildList)
                {
                    childTable.SaveDataTable();
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 打开数据表
        /// </summary>
        /// <returns>成功代码 -- 1</returns>
        public int OpenDataTable()
        {
            // Reads back what SaveDataTable writes, in the same order, from the current position
            // of ProcessData. Child tables read through the same ProcessData, so each call leaves
            // the stream just past the record it read, nested child records included.
            try
                {
                //1. 读表头数据
                //表名称
                this.TabName = this.ProcessData.ReadString();
                //表显示名称
                this.TabDisplayName = this.ProcessData.ReadString();
                //表类型
                this.TabType = this.ProcessData.ReadString();
                //输出文件中对应表名
                this.OutputTabName = this.ProcessData.ReadString();
                //工艺卡片模板名称
                this.CardTemplateName = this.ProcessData.ReadString();
                this.CtnCardTmpName = this.ProcessData.ReadString();
                //输出序号
                this.OutputP = this.ProcessData.ReadInt();
                //背景色
                this.ColorR = this.ProcessData.ReadInt();
                this.ColorG = this.ProcessData.ReadInt();
                this.ColorB = this.ProcessData.ReadInt();
                //父表名称
                this.ParentTabName = this.ProcessData.ReadString();
                //保存到datatable表名称
                this.DtTable.TableName = this.TabName;
                // DtTable takes TabName as its name. The table enters DataTableMap under that name
                // only when the map exists and has no such key yet, so when two tables share a
                // name, the first one read keeps the entry.
                if (DataTableMap != null)
                {
                    if (!DataTableMap.ContainsKey(this.TabName))
                    {
                        DataTableMap.Add(this.TabName, this);
                    }
                }
                //--------------------属性数据
                //系统列数
                this.SysAttrCount = this.ProcessData.ReadInt();
                //属性定义数
                int defNum = this.ProcessData.ReadInt();
                //属性变长列数
                int varNum = this.ProcessData.ReadInt();
                //用户列数
                this.UserAttrCount = this.ProcessData.ReadInt();
                //属性表头数据
                for (int m = SysAttrCount; m < UserAttrCount; m++)
                {
                    // One definition block is read for each index from SysAttrCount up to
                    // UserAttrCount, and each block starts with its own field count. Fields past
                    // index 19 are read as strings and dropped, so a block with more fields still
                    // reads if the extras are strings.
                    BritezaDataAttr dataAttr = new BritezaDataAttr();
                    int attrNum = this.ProcessData.ReadInt();
                    for (int i = 0; i < attrNum; i++)
                    {
                        if (i == 0)
                        {
                            //属性名称
                            dataAttr.AttrName = this.ProcessData.ReadString();
                        }
                        else if (i == 1)
                        {
                            //属性显示名称
                            dataAttr.AttrDisplayName = this.ProcessData.ReadString();
                        }
                        else if (i == 2)
                        {
                            //属性类型
                            dataAttr.AttrType = this.ProcessData.ReadString();
                        }
                        else if (i == 3)
                        {
                            //属性来源知识库表名
                            dataAttr.KnowTableName = this.ProcessData.ReadString();
                        }
                        else if (i == 4)
                        {
                            //属性来源知识库字段名
                            dataAttr.KnowFieldName = this.ProcessData.ReadString();
                        }
                        else if (i == 5)
                        {
                            //属性来源字典表名
                            dataAttr.CharFieldName = this.ProcessData.ReadString();
                        }
                        else if (i == 6)
                        {
                            //属性来源条件字段名
                            dataAttr.CondFieldName = this.ProcessData.ReadString();
                        }
                        else if (i == 7)
                        {
                            //属性来源部件属性名
                            dataAttr.PartAttrName = this.ProcessData.ReadString();
                        }
                        else if (i == 8)
                        {
                            //列宽
                            dataAttr.ColumnWidth = this.ProcessData.ReadString();
                        }
                        else if (i == 9)
                        {
                            //换行方式
                            dataAttr.WrapManner = this.ProcessData.ReadString();
                        }
                        else if (i == 10)
                        {
                            //属性公差--偏差 1±0.5,范围 1~3,字典 左,右
                            dataAttr.Tolerance = this.ProcessData.ReadString();
                        }
                        else if (i == 11)
                        {
                            dataAttr.SelectValueList = this.ProcessData.ReadString();
                        }
                        else if (i == 12)
                        {
                            dataAttr.OutputColumnName = this.ProcessData.ReadString();
                            // For TabType "1", an output column name of 工艺装备 becomes 设备 when read;
                            // the stored data changes only when the next save writes the new name.
                            if (this.TabType == "1" && dataAttr.OutputColumnName == "工艺装备")
                            {
                                dataAttr.OutputColumnName = "设备";
                            }
                        }
                        else if (i == 13)
                        {
                            dataAttr.Sep = this.ProcessData.ReadString();
                        }
                        else if (i == 14)
                        {
                            dataAttr.Order = this.ProcessData.ReadInt();
                        }
                        else if (i == 15)
                        {
                            dataAttr.OutputColumnNameP = this.ProcessData.ReadString();
                        }
                        else if (i == 16)
                        {
                            dataAttr.SepP = this.ProcessData.ReadString();
                        }
                        else if (i == 17)
                        {
                            dataAttr.OrderP = this.ProcessData.ReadInt();
                        }
                        else if (i == 18)
                        {
                            dataAttr.OutputP = this.ProcessData.ReadInt();
                        }
                        else if (i == 19)
                        {
                            dataAttr.ReadOnly = this.ProcessData.ReadInt();
                        }
                        else
                        {
                            this.ProcessData.ReadString();
                        }
                    }
                    this.DataAttrs.Add(dataAttr);
                }
                //2. 创建表
                base.CreateDataTable();
                // 2.1 合并带子行属性
                this._BandTableMap.Add(0, this);
                // The table structure is built only after every definition is in DataAttrs and
                // before the first NewRow. This table is placed at key 0 of _BandTableMap before
                // GetMergeOutputAttrList runs.
                this.GetMergeOutputAttrList();
                //-------------------------------
                if (this.TabType == "5")
                {
                    // The ParentTabName tested here is the value just read from the stream, which
                    // replaces the one a parent table sets before calling OpenDataTable. A type
                    // "5" table with a parent becomes ProcessData.AssemblyBodyTable, and if
                    // several qualify, the last one read keeps it.
                    if (this.ParentTabName != string.Empty)
                    {
                        this.ProcessData.AssemblyBodyTable = this;
                    }
                }
                //3. 读数据
                int rowCount = this.ProcessData.ReadInt();
                // Each row is built with NewRow and added only after all of its values are read,
                // so an exception while reading keeps the half-read row out of the table.
                for (int m = 0; m < rowCount; m++)
                {
                    DataRow row = this.DtTable.NewRow();
                    //--------------------------------------
                    //基本属性值读取
                    //--------------------------------------
                    for (int i = 0; i < defNum; i++)
                    {
                        if (i == 0)
                        {
                            //对象ID
                            row["OBJ_ID"] = this.ProcessData.ReadInt();
                            // roleB_id is not in the stream; it is always set equal to the object
                            // ID here.
                            row["roleB_id"] = row["OBJ_ID"];
                        }
                        else if (i == 1)
                        {
                            //父对象ID
                            row["roleA_id"] = this.ProcessData.ReadInt();
                        }
                        else if (i == 2)
                        {
                            //节点状态
                            row["ObjState"] = this.ProcessData.ReadInt();
                        }
                        else if (i == 3)
                        {
                            //行高
                            row["RowHeight"] = this.ProcessData.ReadInt();
                        }
                        else if (i == 4)
                        {
                            //模板ID
                            row["ModalID"] = this.ProcessData.ReadInt();
                        }
                        else if (i == 5)
                        {
                            //工具模板ID
                            row["ToolModalID"] = this.ProcessData.ReadString();
                        }
                        else if (i == 6)
                        {
                            //图片索引
                            row["ImageIndex"] = this.ProcessData.ReadInt();
                        }
                        else if (i == 7)
                        {
                            //状态位
                            this.ProcessData.ReadInt();
                        }
                        else
                        {
                            // Fixed fields beyond the eight known ones are read as strings and
                            // dropped.
                            this.ProcessData.ReadString();
                        }
                    }
                    //--------------------
                    //可变列属性值读取
                    //---------------------
                    for (int i = 0; i < varNum; i++)
                    {
                        if (this.TabType == "0")
                        {
                            // 9 工序名称
                            if (i == 0)
                            {
                                //工序名称
                                row["procName"] = this.ProcessData.ReadString();
                            }
                            else if (i == 1)
                            {
                                //工序规则名称
                                row["reguName"] = this.ProcessData.ReadString();
                            }
                            else if (i == 2)
                            {
                                //属性规则状态
                                row["reguType"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 3)
                            {
                                //输出规则名称
                                row["outputReguName"] = this.ProcessData.ReadString();
                            }
                            else if (i == 4)
                            {
                                //封面模板名称
                                row["coverTemplate"] = this.ProcessData.ReadString();
                            }
                            else if (i == 5)
                            {
                                //附图模板名称
                                row["figureTemplate"] = this.ProcessData.ReadString();
                            }
                            else
                            {
                                this.ProcessData.ReadString();
                            }
                        }
                        else if (this.TabType == "1")
                        {
                            //工步卡片
                            if (i == 0)
                            {
                                //关联ID
                                row["RelateID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 1)
                            {
                                //工艺装备ID
                                row["EquipModalID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 2)
                            {
                                //工序卡片名称
                                row["OperationCardName"] = this.ProcessData.ReadString();
                            }
                            else if (i == 3)
                            {
                                //连续模板名称
                                row["ContinueTemplate"] = this.ProcessData.ReadString();
                            }
                            else if (i == 4)
                            {
                                //cad文件
                                row["CadFileName"] = this.ProcessData.ReadString();
                            }
                            else
                            {
                                this.ProcessData.ReadString();
                            }
                        }
                        else if (this.TabType == "5")
                        {
                            //装配体
                            if (i == 0)
                            {
                                //父节点ID
                                row["POBJ_ID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 1)
                            {
                                //是否为装配体
                                row["IsAssembly"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 2)
                            {
                                //装配类型
                                row["AssemblyType"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 3)
                            {
                                //装配作业ID
                                row["OperID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 4)
                            {
                                //部件id
                                row["PartID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 5)
                            {
                                //父部件ID
                                row["ParentPartID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 6)
                            {
                                //节点旧父ID
                                row["OldPObjID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 7)
                            {
                                //部件旧父ID
                                row["OldParentPartID"] = this.ProcessData.ReadInt();
                            }
                            else if (i == 8)
                            {
                                //部件GUID
                                row["PartGuid"] = this.ProcessData.ReadString();
                            }
                            else
                            {
                                this.ProcessData.ReadString();
                            }
                        }
                        else
                        {
                            // For a TabType with no known variable layout, each variable value is
                            // read as a string and dropped; SaveDataTable writes none for such
                            // types, so it stores 0 as their count.
                            this.ProcessData.ReadString();
                        }
                    }
                    //修正旧工艺数据
                    if (this.TabType == "5" && int.Parse(row["AssemblyType"].ToString()) == 0)
                    {
                        // Rows of a type "5" table read with AssemblyType 0 are changed in memory
                        // to AssemblyType 2 with IsAssembly 0, and the next save writes the
                        // changed values.
                        row["AssemblyType"] = 2;
                        row["IsAssembly"] = 0;
                    }
                    //--------------------------------------------
                    //用户属性数据
                    //---------------------------------------------
                    for (int i = SysAttrCount; i < UserAttrCount; i++)
                    {
                        int attrIndex = i - SysAttrCount;
                        string attrType = this.DataAttrs[attrIndex].AttrType;
                        if (attrType == "0")
                        {
                            row[i] = this.ProcessData.ReadString();
                        }
                        else if (attrType == "1")
                        {
                            int intValue = this.ProcessData.ReadInt();
                            // The number SaveDataTable writes for an empty int cell is not stored,
                            // so the column keeps the default NewRow gave it; the double branch
                            // below does the same.
                            if (intValue != -99999777)
                            {
                                row[i] = intValue;
                            }
                        }
                        else if (attrType == "2")
                        {
                            double doubleValue = this.ProcessData.ReadDouble();
                            if (doubleValue != -99999777.0)
                            {
                                row[i] = doubleValue;
                            }
                        }
                        else if (attrType == "3")
                        {
                            row[i] = this.ProcessData.ReadBool();
                        }
                        else
                        {
                            row[i] = this.ProcessData.ReadString();
                        }
                    }
                    this.DtTable.Rows.Add(row);
                }
                //4. 读子表
                int childTableNum = this.ProcessData.ReadInt();
                for (int i = 0; i < childTableNum; i++)
                {
                    BritezaDataTable childTable = new BritezaDataTable();
                    // A child joins ChildList and ProcessDataSet only when a data set exists and
                    // the child has a DtTable. It is read from the stream either way, which keeps
                    // the stream position right for the records that follow.
                    if (this.ProcessDataSet != null && childTable.DtTable != null)
                    {
                        childTable.ParentTabName = this.TabName;
                        this.ChildList.Add(childTable);
                        //添加到数据集
                        this.ProcessDataSet.Tables.Add(childTable.DtTable);
                    }
                    // The child shares this table's map, data set and ProcessData, so its reads
                    // continue from the current stream position and it registers in the same
                    // DataTableMap.
                    childTable.DataTableMap = DataTableMap;
                    childTable.ProcessDataSet = this.ProcessDataSet;
                    childTable.ProcessData = this.ProcessData;
                    //读包括子表工艺数据
                    childTable.OpenDataTable();
                }
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 生成根节点
        /// </summary>
        /// <returns>根节点ID</returns>
        public int NewRootNode()
        {
            int curObjID = 0;
            // Adds one top-level row: a new ID in column 1, 0 in column 2 and in every parent and
            // part column, and AssemblyType 100. Unlike the other methods it does not pass
            // exceptions on; any failure returns 0, and ProcessData.RootNodeID is set only after
            // the row has been added.
            try
            {
                ///
                /// 构建一个默认行
                ///
                string rootName = "工艺装配树";
 

                //获取新的节点ID
                curObjID = this.ProcessData.NewOBJID();
                DataRow row = this.DtTable.NewRow();
                row[1] = curObjID;
                row[2] = 0;
                row["POBJ_ID"] = 0;
                row["OldPObjID"] = 0;
                row["PartID"] = 0;
                row["ParentPartID"] = 0;
                row["OldParentPartID"] = 0;
                row["AssemblyType"] = 100;


                // The root's name goes into the column named by the display name of the attribute
                // whose field name is PartName. When no such attribute is defined, the row is
                // added without a name.
                BritezaDataAttr partNameAttrDef = this.DataAttrs.GetDataAttrByFieldName("PartName");

                if (partNameAttrDef != null)
                {
                    row[partNameAttrDef.AttrDisplayName] = rootName;
                }

                this.DtTable.Rows.Add(row);

                this.ProcessData.RootNodeID = curObjID;
            }
            catch
            {
                curObjID = 0;
            }
            return curObjID;
        }
    }
}
