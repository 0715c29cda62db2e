/*
 * Builds a flattened bill of materials in memory by querying a PLM database through
 * ICxDalDatabase, then writes it to the TPPMTempData table. SxBom<T> is the item list and holds
 * the column names, the separator and the quantity merging. SxEapBom adds the database handle, the
 * report and BOM IDs, saving and clearing, and property readers. SxProductPartBomEx walks product
 * classes, products and part links recursively and appends one SxBomItem per object. A caller sets
 * PlmDatabase, BomTableName and RptID, calls ExpandBomEx, then calls SaveBom, which inserts every
 * item in one transaction and empties the list.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using Interop.EAPLib;
using DataModal;

namespace CardModal.Bom
{
    /// <summary>
    /// List of BOM items plus the settings the expansion reads; the *FieldName values are
    /// result-column names looked up with get_field and must match the columns the SELECT
    /// statements in SxProductPartBomEx return.
    /// </summary>
    public class SxBom<T>:List<T> where T:SxBomItem,new()
    {
        /// <summary>
        /// Static, so it is shared by every SxBom&lt;SxBomItem&gt; instance, SxEapBom and its
        /// subclasses included; ExpandPartBom increments it before each use, so the first top part
        /// expanded gets path "10001", the next "10002", and so on across expansions.
        /// </summary>
        public static int AssPath = 10000;
        /// <summary>
        /// The defaults equal the column names in the hard-coded SELECT lists below; changing one
        /// here without changing the SQL makes get_field look for a column the query does not
        /// return.
        /// </summary>
        public string CodeFieldName = "IdentityNo";
        public string NameFieldName = "name";
        public string QntyFieldName = "AssemblyQuantity";
        public string WeightFieldName = "Weight";
        /// <summary>
        /// Supplies the per-link serial number that ExpandPartChildBom joins into AssSerialNO.
        /// </summary>
        public string INoFieldName = "SerialNO";
        /// <summary>
        /// A value of "True" in any letter case, or "-1", marks the item as borrowed.
        /// </summary>
        public string BorrowFieldName = "reference";
        /// <summary>
        /// When "1", the children of a borrowed parent are marked borrowed without reading their
        /// own reference column.
        /// </summary>
        public string BorrowPass = "0";
        /// <summary>
        /// Joins parent and child serial numbers, so "1" and "3" give "1.3".
        /// </summary>
        public string Sep = ".";
        public string AppRootClass = "";
        //附加展开字段
        public List<string> ObjFieldList = new List<string>();
        //树型视图参与的链接属性
        public List<string> TreeLinkFieldList = new List<string>();
        //对象ID与直接上层件号与之间的关系
        public Dictionary<string, string> ObjToAssPath = new Dictionary<string, string>();

        public SxBom()
        {
        }

        /// <summary>
        /// Adds the new item's HeapQnty into every list item with the same ObjID and copies that
        /// total back to the new item; AssQnty is summed the same way only when the parent also
        /// matches. Returns 1 if any item matched, else 0. Callers run it before appending the new
        /// item, so it never matches itself. Example: the list holds object 42 under parent 7 with
        /// TotalQnty 2 and AssQnty 2; a new 42 under 7 with HeapQnty 3 leaves both items at 5 and
        /// 5.
        /// </summary>
        public int MergeQnty(ref SxBomItem bomItem, string objID, string parentObjID)
        {
            int intResult = 0;
            try
            {
                foreach (SxBomItem sibi in this)
                {
                    if (objID == sibi.ObjID)//合并
                    {
                        sibi.TotalQnty = sibi.TotalQnty + bomItem.HeapQnty;
                        bomItem.TotalQnty = sibi.TotalQnty;
                        intResult = 1;
                        if (parentObjID == sibi.ParentObjID)
                        {
                            sibi.AssQnty = sibi.AssQnty + bomItem.HeapQnty;
                            bomItem.AssQnty = sibi.AssQnty;
                        }
                    }
                }
                return intResult;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Returns an empty string for an object that has no recorded path.
        /// </summary>
        public string GetAssPath(string objID)
        {
            string strResult = "";
            try
            {
                if (ObjToAssPath.ContainsKey(objID))
                {
                    strResult = ObjToAssPath[objID];
                }
                return strResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    /// <summary>
    /// One row of the flattened BOM. Qnty is the quantity on the link from the parent, HeapQnty the
    /// cumulative quantity (parent HeapQnty × Qnty), TotalQnty the sum over all occurrences of the
    /// object, AssQnty the sum under the same parent, and ParentQnty the parent's HeapQnty.
    /// </summary>
    public class SxBomItem
    {
        public string ClassID = "0";
        public string ObjID = "0";
        public string PartName = "";
        public string PartCode = "";
        public string ParentObjID = "0";
        public string ParentName = "";
        public string ParentCode = "";
        public double Qnty = 1;
        public double AssQnty = 0;
        public double TotalQnty = 0;
        public double HeapQnty = 1;
        public double ParentQnty = 1;
        public double Weight = 0;
        public string AssSerialNO = "";
        /// <summary>
        /// Digit string built level by level: a top part takes the static counter, and each child
        /// appends its own counter starting at 10000, so "10001" becomes "1000110000" for the first
        /// child.
        /// </summary>
        public string AssPath = "";
        /// <summary>
        /// 0 for a top part; each child gets its parent's Layer plus 1.
        /// </summary>
        public int Layer = 0;
        /// <summary>
        /// Counts all descendants, not just direct children; SaveBom writes AssemblyType 1 when
        /// this is 0 and 2 otherwise.
        /// </summary>
        public int ChildCount = 0;
        public int Borrow = 0;
        public bool NoExpandChild = false;
        /// <summary>
        /// Position among siblings, written as ten times the index and padded to four digits: the
        /// first is "0010", the second "0020". SaveBom stores it in the JianHao column.
        /// </summary>
        public string Location = "0010";
        public List<SxExpansionAttr> UserAttrList = new List<SxExpansionAttr>();
        /// <summary>
        /// Null for top parts; SaveBom copies the parent's UserAttrList values into this item's
        /// row.
        /// </summary>
        public SxBomItem ParentItem;

        public SxBomItem()
        {
        }
        /// <summary>
        /// Appends a new attribute to UserAttrList and returns it so the caller can still change
        /// it; a dataType of "2" makes SaveBom write the value unquoted.
        /// </summary>
        public SxExpansionAttr AddUserAttr(string name, string value, string dataType, int linkAttr)
        {
            try
            {
                SxExpansionAttr sea = new SxExpansionAttr();
                sea.AttrName = name;
                sea.AttrValue = value;
                sea.AttrType = dataType;
                sea.LinkAttr = linkAttr;
                this.UserAttrList.Add(sea);
                return sea;
            }
            catch { }
            return null;
        }
    }
    /// <summary>
    /// Adds database work on top of the list: the expansion entry points that subclasses override,
    /// SaveBom and ClearBom for the TPPMTempData rows tagged with RptID, and readers for property
    /// values.
    /// </summary>
    public class SxEapBom: SxBom<SxBomItem>
    {
        /// <summary>
        /// SxProductPartBomEx.ExpandBomEx branches on 1, 2 or 3; any other value expands nothing.
        /// </summary>
        public int ApplicationScene = 0;
        public ICxDalDatabase PlmDatabase;
        public string BomID = "0";
        public string RptID = "";
        public string BomClassName = "Part";
        public string BomTableName = "T_Part";
        /// <summary>
        /// Read by SxProductPartBomEx: "3" adds only the top part, "2" stops after its direct
        /// children, and any other value expands all levels.
        /// </summary>
        public string ExpandType = "0";
        /// <summary>
        /// ExpandPartBom appends the top part itself when this is "1" or "11", or when ExpandType
        /// is "3".
        /// </summary>
        public string IncludeSelf = "1";
        /// <summary>
        /// A value above 0 replaces the top part's four quantities once its children are built; -1
        /// leaves them unchanged.
        /// </summary>
        public double UserQnty = -1;
        /// <summary>
        /// A value above 0 marks the top part as borrowed when ApplicationScene is 3.
        /// </summary>
        public int UserBorrow = -1;

        public SxEapBom()
        {
        }
        /// <summary>
        /// 展开BOM
        /// </summary>
        public virtual int ExpandBom(ref ICxOtlObject otlObj)
        {
            return 1;
        }

        public virtual int ExpandBomEx(string roleA_id)
        {
            return 1;
        }
        /// <summary>
        /// Prepares text for a single-quoted SQL literal: null becomes empty and each quote is
        /// doubled, so O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Returns the value unchanged only if it parses as a floating-point number in invariant
        /// culture, such as "12", "-3.5" or "1e3"; anything else, null included, throws
        /// FormatException and stops the statement being built.
        /// </summary>
        private static string SqlNumber(string value)
        {
            double number;
            if (value == null || !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException();
            }
            return value;
        }
        /// <summary>
        /// Inserts one TPPMTempData row for every item inside a single transaction and returns 1.
        /// It returns 0 without writing when PlmDatabase is null (after a message box) or RptID is
        /// empty. The column list is rebuilt for each item because each item and its parent can
        /// carry different UserAttrList entries. On any failure it rolls back, shows a message
        /// asking whether the table exists, and rethrows.
        /// </summary>
        public int SaveBom()
        {
            string strSQL = "";
            string valueSQL = "";
            if (PlmDatabase == null)
            {
                MessageBox.Show("数据库对象为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            if (RptID == string.Empty)
            {
                return 0;
            }
            try
            {
                this.PlmDatabase.begin_trans();
                foreach (SxBomItem bi in this)
                {
                    // The column order here must match the value order built below: fixed columns,
                    // this item's attributes, the parent's attributes, then AssemblyType, BomID
                    // and RptID.
                    strSQL = "INSERT INTO TPPMTempData(ClassID,ObjID,ParentObjID,Qnty,AssQnty,TotalQnty,HeapQnty,ParentQnty,Weight,Borrow,Layer,ChildCount,ParentName,ParentCode,AssSerialNO,AssPath,JianHao";
                    foreach (SxExpansionAttr sea in bi.UserAttrList)
                    {
                        // A LinkAttr other than 0 includes the item's own attribute here; the
                        // parent's attributes are added below only for LinkAttr other than 1.
                        if (sea.LinkAttr != 0)
                        {
                            strSQL = strSQL + "," + sea.AttrName;
                        }
                    }
                    if (bi.ParentItem != null)
                    {
                        foreach (SxExpansionAttr sea in bi.ParentItem.UserAttrList)
                        {
                            if (sea.LinkAttr != 1)
                            {
                                strSQL = strSQL + "," + sea.AttrName;
                            }
                        }
                    }
                    strSQL = strSQL + ",AssemblyType,BomID,RptID)";
                    valueSQL = " VALUES(";
                    // IDs go in unquoted after SqlNumber checks them; a non-numeric ID throws and
                    // rolls back the whole save.
                    valueSQL = valueSQL + SqlNumber(bi.ClassID) + ",";
                    valueSQL = valueSQL + SqlNumber(bi.ObjID) + ",";
                    valueSQL = valueSQL + SqlNumber(bi.ParentObjID) + ",";
                    // Invariant culture makes the decimal separator a point whatever the user's
                    // locale.
                    valueSQL = valueSQL + bi.Qnty.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.AssQnty.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.TotalQnty.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.HeapQnty.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.ParentQnty.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.Weight.ToString(CultureInfo.InvariantCulture) + ",";
                    valueSQL = valueSQL + bi.Borrow.ToString() + ",";
                    valueSQL = valueSQL + bi.Layer.ToString() + ",";
                    valueSQL = valueSQL + bi.ChildCount.ToString() + ",'";
                    valueSQL = valueSQL + bi.ParentName.Replace("'", "''") + "','";
                    valueSQL = valueSQL + bi.ParentCode.Replace("'", "''") + "','";
                    valueSQL = valueSQL + SqlText(bi.AssSerialNO) + "','";
                    valueSQL = valueSQL + SqlText(bi.AssPath) + "','";
                    // The item's Location fills the JianHao column named last in the fixed list.
                    valueSQL = valueSQL + SqlText(bi.Location) + "',";
                    foreach (SxExpansionAttr sea in bi.UserAttrList)
                    {
                        if (sea.LinkAttr != 0)
                        {
                            // Only AttrType "2" is written unquoted after the numeric check; every
                            // other type, "3" included, is written as an escaped quoted string.
                            if (sea.AttrType == "2")
                            {
                                valueSQL = valueSQL + SqlNumber(sea.AttrValue) + ",";
                            }
                            else
                            {
                                valueSQL = valueSQL + "'" + sea.AttrValue.Replace("'","''") + "',";
                            }
                        }
                    }
                    // The same LinkAttr filter as the parent-column loop, so each parent value
                    // lines up with its column.
                    if (bi.ParentItem != null)
                    {
                        foreach (SxExpansionAttr sea in bi.ParentItem.UserAttrList)
                        {
                            if (sea.LinkAttr != 1)
                            {
                                if (sea.AttrType == "2")
                                {
                                    valueSQL = valueSQL + SqlNumber(sea.AttrValue) + ",";
                                }
                                else
                                {
                                    valueSQL = valueSQL + "'" + sea.AttrValue.Replace("'","''") + "',";
                                }
                            }
                        }
                    }
                    // AssemblyType is 1 for an item with no descendants and 2 for an assembly.
                    if (bi.ChildCount == 0)
                    {
                        valueSQL = valueSQL + "1,";
                    }
                    else
                    {
                        valueSQL = valueSQL + "2,";
                    }
                    valueSQL = valueSQL + SqlNumber(this.BomID) + ",'";
                    valueSQL = valueSQL + SqlText(RptID) + "')";
                    strSQL = strSQL + valueSQL;
                    // Each row is executed at once; nothing is visible to others until the commit
                    // below.
                    this.PlmDatabase.initialize_sql(strSQL);
                    this.PlmDatabase.execute_sql();
                }
                this.PlmDatabase.commit_trans();
                // After the commit the list is emptied, so calling SaveBom again inserts nothing
                // until the BOM is expanded again.
                this.Clear();
                return 1;
            }
            catch(Exception e)
            {
                this.PlmDatabase.rollback_trans();
                MessageBox.Show("请检查数据库中是否存在表TPPMTempData！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw e;
            }
        }
        /// <summary>
        /// Deletes every TPPMTempData row for the current RptID and returns 1; it returns 0 without
        /// touching the database when PlmDatabase is null or RptID is empty, and it opens no
        /// transaction of its own.
        /// </summary>
        public int ClearBom()
        {
            string strSQL = "";
            if (PlmDatabase == null)
            {
                return 0;
            }
            if (RptID == string.Empty)
            {
                return 0;
            }
            try
            {
                strSQL = "DELETE FROM TPPMTempData WHERE RptID='" + SqlText(RptID) + "'";
                PlmDatabase.initialize_sql(strSQL);
                PlmDatabase.execute_sql();
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the property's text, or an empty string when the set is null, the property is
        /// not defined, its value is null, or reading throws; the ref parameter is only read.
        /// </summary>
        public string GetAttrValueAsString(ref ICxPropertySet propSet, string attrName)
        {
            if (propSet == null)
            {
                return "";
            }
            string strValue = "";
            try
            {
                if (propSet.is_property_defined(attrName))
                {
                    object objValue = propSet.get_property_value(attrName);
                    if (objValue != null)
                    {
                        strValue = objValue.ToString();
                    }
                }
                return strValue;
            }
            catch { }
            return "";
        }
        /// <summary>
        /// Parses the property text with double.Parse in the current culture; it returns 0 when the
        /// set is null, the property is undefined, null or empty, or the text does not parse.
        /// </summary>
        public double GetAttrValueAsDouble(ref ICxPropertySet propSet, string attrName)
        {
            if (propSet == null)
            {
                return 0;
            }
            double dblValue = 0;
            string strValue = "";
            try
            {
                if (propSet.is_property_defined(attrName))
                {
                    object objValue = propSet.get_property_value(attrName);
                    if (objValue != null)
                    {
                        strValue = objValue.ToString();
                        if (strValue != string.Empty)
                        {
                            dblValue = double.Parse(strValue);
                        }
                    }
                }
                return dblValue;
            }
            catch { }
            return 0;
        }
    }
    /// <summary>
    /// Name, value and type of one extra column that SaveBom writes. LinkAttr decides which rows
    /// get it: 1 puts it only on the owner's row, 0 only on the rows of the owner's children, and
    /// any other value on both.
    /// </summary>
    public class SxExpansionAttr
    {
        public string AttrName;
        public string AttrValue;
        public string AttrType; //1，string; 2,double; 3:int;
        public int LinkAttr = 1;//0，关联属性，两边取同一个属性； 1，正向属性     

        public SxExpansionAttr()
        {
            AttrName = "";
            AttrValue = "";
            AttrType = "1";
        }
    }
    /// <summary>
    /// Expands the BOM with a family of recursive methods. Each reads its whole result set into a
    /// local list before making nested calls, because every query replaces the single PlmDatabase
    /// result set. _ExpandedObjList stops an object from being appended twice, while the quantities
    /// of repeats are still merged.
    /// </summary>
    public class SxProductPartBomEx : SxEapBom
    {
        private string _RoleName = "";
        private string _ProductBigToProductBigRoleA = "ParentProductClass";
        private string _ProductBigToProductRoleA = "ProductClassForProductBase";
        private string _ProductToPartRoleA = "ProdWithTopAssembly";
        private string _PartToPartRoleA = "ParentAssemblyPart";
        private string _ProductBigToProductBigSQL = "";
        private string _ProductBigToProductSQL = "";
        private string _ProductToPartSQL = "";
        private string _PartToPartSQL = "";
        /// <summary>
        /// Object IDs already appended during the current expansion; ExpandBomEx clears it.
        /// </summary>
        private List<string> _ExpandedObjList = new List<string>();
        public SxProductPartBomEx() 
        {
        }
        /// <summary>
        /// The same numeric check as the base class helper, repeated here because that one is
        /// private.
        /// </summary>
        private static string SqlNumber(string value)
        {
            double number;
            if (value == null || !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException();
            }
            return value;
        }
        /// <summary>
        /// applicationScene picks the branch in ExpandBomEx; roleName is stored in _RoleName.
        /// </summary>
        public SxProductPartBomEx(int applicationScene, string roleName)
        {
            ApplicationScene = applicationScene;
            this._RoleName = roleName;
        }
        /// <summary>
        /// 展开BOM
        /// </summary>
        public override int ExpandBom(ref ICxOtlObject otlObj)
        {
            return 1;
        }
        /// <summary>
        /// Resets repeat tracking and the path map, builds the link queries for BomTableName, then
        /// starts the walk that ApplicationScene picks from roleA_id: 1 walks product classes, 2
        /// one product's parts, 3 one part. Items already in the list are kept, since SaveBom is
        /// what empties it, so they take part in merging.
        /// </summary>
        public override int ExpandBomEx(string roleA_id)
        {
            double dblQnty = 1;
            try
            {
                _ExpandedObjList.Clear();
                ObjToAssPath.Clear();
                this._ProductBigToProductBigSQL = "select roleB_id from T_ProductClassHierarchy ";
                this._ProductBigToProductSQL = "select roleB_id from T_PrdClassPrdBase ";
                // Both link queries end in a WHERE join, so callers append " and ...roleA_id=...";
                // the part query also pulls IdentityNo, name and Weight from BomTableName, the
                // names the *FieldName defaults read.
                this._ProductToPartSQL = "select T_ProductPartLink.roleB_id,T_ProductPartLink.AssemblyQuantity,T_ProductPartLink.reference";
                this._ProductToPartSQL = this._ProductToPartSQL + " from T_ProductPartLink," + BomTableName;
                this._ProductToPartSQL += " where T_ProductPartLink.roleB_id=" + this.BomTableName + ".OBJ_ID and T_ProductPartLink.ROLEB_CLASS_ID=" + this.BomTableName + ".CLASS_ID";
                this._PartToPartSQL = "select T_PartPartLink.roleB_id,T_PartPartLink.AssemblyQuantity,T_PartPartLink.reference,T_PartPartLink.SerialNO";
                this._PartToPartSQL += "," + this.BomTableName + ".IdentityNo," + this.BomTableName + ".name," + this.BomTableName + ".Weight";
                this._PartToPartSQL = this._PartToPartSQL + " from T_PartPartLink," + this.BomTableName;
                this._PartToPartSQL += " where T_PartPartLink.roleB_id=" + this.BomTableName + ".OBJ_ID and T_PartPartLink.ROLEB_CLASS_ID=" + this.BomTableName + ".CLASS_ID";

                if (this.ApplicationScene == 1)
                {
                    ExpandProductBigToProductBigBom(roleA_id);
                    ExpandProductBigToProductBom(roleA_id);
                }
                else if (this.ApplicationScene == 2)
                {
                    ExpandProductToPartBom(roleA_id);
                }
                else if (this.ApplicationScene == 3)
                {
                    // A part expanded directly is placed at "0010" with quantity 1 and no serial
                    // number; a UserBorrow above 0 marks it borrowed.
                    string location = "0010";
                    int parentBorrow = 0;
                    if (UserBorrow > 0)
                    {
                        parentBorrow = 1;
                    }
                    ExpandPartBom(roleA_id, dblQnty, parentBorrow, location, "");
                }
                return 1;
            }
            catch (Exception e)
            {
                MessageBox.Show("展开产品结构失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw e;
            }
        }
        /// <summary>
        /// Reads every roleB_id under roleA_id in T_ProductClassHierarchy, then for each one
        /// recurses into its own sub-classes and expands its products through
        /// ExpandProductBigToProductBom. Returns 0 when there are no rows, else 1; on an error it
        /// shows a message box and rethrows.
        /// </summary>
        public int ExpandProductBigToProductBigBom(string roleA_id)
        {
            List<string> objList = new List<string>();
            string strSQL = "";
            try
            {
                strSQL = this._ProductBigToProductBigSQL;
                strSQL = strSQL + " where roleA_id=" + SqlNumber(roleA_id);
                strSQL = strSQL + " order by OBJ_ID";
                this.PlmDatabase.initialize_sql(strSQL);
                this.PlmDatabase.execute_sql();
                if (this.PlmDatabase.is_eof())
                {
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }
                // IDs are gathered first because the nested calls below run new queries on the
                // same PlmDatabase and would replace this result set.
                while (!this.PlmDatabase.is_eof())
                {
                    object roleBIDValue = this.PlmDatabase.get_field("roleB_id");
                    if (roleBIDValue != null)
                    {
                        objList.Add(roleBIDValue.ToString());
                    }
                    this.PlmDatabase.move_next();
                }
                foreach (string obj in objList)
                {
                    ExpandProductBigToProductBigBom(obj);
                    ExpandProductBigToProductBom(obj);
                }
                objList.Clear();
                return 1;
            }
            catch (Exception e)
            {
                MessageBox.Show("展开产品结构失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw e;
            }
        }
        /// <summary>
        /// Reads every product linked to class roleA_id in T_PrdClassPrdBase and expands each
        /// product's parts; returns 0 when there are none, else 1.
        /// </summary>
        public int ExpandProductBigToProductBom(string roleA_id)
        {
            List<string> objList = new List<string>();
            string strSQL = "";
            try
            {
                strSQL = this._ProductBigToProductSQL;
                strSQL = strSQL + " where roleA_id=" + SqlNumber(roleA_id);
                strSQL = strSQL + " order by OBJ_ID";
                this.PlmDatabase.initialize_sql(strSQL);
                this.PlmDatabase.execute_sql();
                if (this.PlmDatabase.is_eof())
                {
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }
                while (!this.PlmDatabase.is_eof())
                {
                    object roleBIDValue = this.PlmDatabase.get_field("roleB_id");
                    if (roleBIDValue != null)
                    {
                        objList.Add(roleBIDValue.ToString());
                    }
                    this.PlmDatabase.move_next();
                }
                foreach (string obj in objList)
                {
                    ExpandProductToPartBom(obj);
                }
                objList.Clear();
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Reads every top part linked to product roleA_id, with its link quantity and borrow flag,
        /// then expands each part in link order; the nth part gets serial number n and a location
        /// of n × 10 padded to four digits.
        /// </summary>
        public int ExpandProductToPartBom(string roleA_id)
        {
            int i=0;
            int locationNo = 0;
            List<SxBomItem> itemList = new List<SxBomItem>();
            string strRoleB = "0";
            string serialNo = "";
            string strSQL = "";
            try
            {
                strSQL = this._ProductToPartSQL;
                strSQL = strSQL + " and T_ProductPartLink.roleA_id=" + SqlNumber(roleA_id);
                strSQL = strSQL + " order by T_ProductPartLink.OBJ_ID";
                this.PlmDatabase.initialize_sql(strSQL);
                this.PlmDatabase.execute_sql();
                if (this.PlmDatabase.is_eof())
                {
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }
                while (!this.PlmDatabase.is_eof())
                {
                    strRoleB = "0";
                    object roleBIDValue = this.PlmDatabase.get_field("roleB_id");
                    if (roleBIDValue != null)
                    {
                        strRoleB = roleBIDValue.ToString();
                    }
                    SxBomItem bi = new SxBomItem();
                    bi.ObjID = strRoleB;
                    // A missing or unparseable quantity leaves the default of 1.
                    object objQnty = this.PlmDatabase.get_field(this.QntyFieldName);
                    if (objQnty!=null)
                    {
                        try
                        {
                            string strQnty = objQnty.ToString();
                            if (strQnty!=string.Empty)
                            {
                                bi.Qnty = double.Parse(strQnty);
                            }
                        }
                        catch { }
                    }
                    string strBorrow = "False";
                    object objBorrow = this.PlmDatabase.get_field(this.BorrowFieldName);
                    if (objBorrow != null)
                    {
                        strBorrow = objBorrow.ToString();
                    }
                    if (string.Compare(strBorrow,"True",true)==0 || strBorrow=="-1")
                    {
                        bi.Borrow = 1;
                    }
                    else
                    {
                        bi.Borrow = 0;
                    }
                    itemList.Add(bi);
                    this.PlmDatabase.move_next();
                }
                i = 1;
                serialNo = i.ToString();
                foreach (SxBomItem sibi in itemList)
                {
                    string strLocation = "0010";
                    // Location examples: 1 gives "0010", 12 gives "0120", 123 gives "1230"; from
                    // 1000 on the text grows, so 1000 gives "10000".
                    locationNo++;
                    string strLocationNo = locationNo.ToString();
                    int locationLength = strLocationNo.Length;
                    if (locationLength == 1)
                        strLocation = "00" + strLocationNo + "0";
                    else if (locationLength == 2)
                       strLocation = "0" + strLocationNo + "0";
                    else if (locationLength == 3)
                        strLocation = strLocationNo + "0";
                    else
                        strLocation = strLocationNo + "0";
                    ExpandPartBom(sibi.ObjID, sibi.Qnty, sibi.Borrow,strLocation, serialNo);
                    i++;
                    serialNo = i.ToString();
                }
                itemList.Clear();
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Creates the item for one top part. It reads the part's code, name and weight from
        /// BomTableName, gives it the next static AssPath and sets every quantity to qnty. It
        /// merges the item with earlier items of the same object under parent "0", appends it if
        /// asked, then expands the children and rolls their weight up. Returns 0 if the part row is
        /// not found, else 1.
        /// </summary>
        public int ExpandPartBom(string roleA_id, double qnty,int parentBorrow,string location,string assSerialNO)
        {
            try
            {
                double Weight = 0;
                string strPartCode = "";
                string strPartName = "";
                // The SELECT names are fixed while the reads below use the *FieldName fields, so
                // the two must agree.
                string strSQL = "select IdentityNo,name,Weight";
                strSQL = strSQL + " from " + this.BomTableName;
                strSQL = strSQL + " where OBJ_ID=" + SqlNumber(roleA_id);
                this.PlmDatabase.initialize_sql(strSQL);
                this.PlmDatabase.execute_sql();
                if (this.PlmDatabase.is_eof())
                {
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }
                SxBomItem item = new SxBomItem();
                double mergeWeight;
                while (!this.PlmDatabase.is_eof())
                {
                    //设置件号
                    try
                    {
                        object PartCodeValue = this.PlmDatabase.get_field(this.CodeFieldName);
                        if (PartCodeValue != null)
                        {
                            strPartCode = PartCodeValue.ToString();
                            item.PartCode = strPartCode;
                        }
                    }
                    catch { }
                    //设置名称
                    try
                    {
                        object PartNameValue = this.PlmDatabase.get_field(this.NameFieldName);
                        if (PartNameValue != null)
                        {
                            strPartName = PartNameValue.ToString();
                            item.PartName = strPartName;
                        }
                    }
                    catch { }
                    //设置重量
                    try
                    {
                        object WeightValue = this.PlmDatabase.get_field(this.WeightFieldName);
                        if (WeightValue != null && WeightValue.ToString() != string.Empty)
                        {
                            Weight = double.Parse(WeightValue.ToString());
                        }
                    }
                    catch { }
                    // Only the first row is used.
                    break;
                }
                item.Weight = Weight;
                SxBom<SxBomItem>.AssPath ++;
                item.ObjID = roleA_id;
                item.AssPath = SxBom<SxBomItem>.AssPath.ToString();
                item.Qnty = qnty;
                item.HeapQnty = qnty;
                item.TotalQnty = qnty;
                item.AssQnty = qnty;
                if (parentBorrow == 1)
                {
                    item.Borrow = 1;
                }
                else
                {
                    item.Borrow = 0;
                }
                item.AssSerialNO = assSerialNO;
                if(location!=string.Empty)
                {
                    item.Location = location;
                }
                // The first path stored wins; a later expansion of the same object keeps the
                // earlier entry.
                if (!ObjToAssPath.ContainsKey(roleA_id))
                {
                    ObjToAssPath.Add(roleA_id, item.AssPath);
                }
                //合并具有相同图号的件
                MergeQnty(ref item, roleA_id, "0");
                // The top item is appended only when asked for and not already present; a repeat
                // still had its quantities merged above.
                if (IncludeSelf == "1" || IncludeSelf == "11" || ExpandType == "3")
                {
                    if (!_ExpandedObjList.Contains(roleA_id))
                    {
                        this.Add(item);
                        _ExpandedObjList.Add(roleA_id);
                    }
                }
                // ExpandType "3" stops here, with no children, no ChildCount and no weight rollup.
                if (ExpandType == "3")
                {
                    return 1;
                }
                mergeWeight = 0;
                // mergeWeight collects each child's weight times its link quantity; a 2 kg child
                // with quantity 3 and a 1 kg child with quantity 4 give 10 kg.
                ExpandPartChildBom(roleA_id, item, strPartCode, strPartName, parentBorrow, ref mergeWeight);
                // A positive rollup replaces the part's own weight; with no weighted children the
                // weight read from the part row stays.
                if (this.WeightFieldName != "")
                {
                    if (mergeWeight > 0)
                    {
                        item.Weight = mergeWeight;
                    }
                    else
                    {
                        item.Weight = Weight;
                    }
                }
                // UserQnty applies only after the children are built, so their HeapQnty was worked
                // out from the original qnty.
                if (UserQnty > 0)
                {
                    item.Qnty = UserQnty;
                    item.HeapQnty = UserQnty;
                    item.TotalQnty = UserQnty;
                    item.AssQnty = UserQnty;
                }
                // If nothing was appended, because the part left itself out and no children were
                // added, the part is appended so the list is not left empty.
                if (this.Count < 1)
                {
                    this.Add(item);
                }
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Appends one item per link row of part roleA_id, then recurses into each child. Each
        /// child gets parent data, Layer = parent Layer + 1, a path extended from the parent's, a
        /// location, cumulative quantities, a joined serial number, a borrow flag, a code, a name
        /// and a weight. Afterwards it sets parentItem.ChildCount to the number of descendants and
        /// adds the children's weight into mergeWeight. Returns 0 when the part has no children,
        /// leaving both unchanged.
        /// </summary>
        public int ExpandPartChildBom(string roleA_id, SxBomItem parentItem, string parentPartCode, string parentPartName,int parentBorrow,ref double mergeWeight)
        {
            int childCount = 0;
            string strRoleB = "0";
            string parentAssSerialNO = parentItem.AssSerialNO;
            List<SxBomItem> itemList = new List<SxBomItem>();
            int childLayer = parentItem.Layer + 1;
            // A counter local to each call: the children of one parent get suffixes 10000, 10001
            // and so on after the parent's AssPath, so parent "10001" gives "1000110000" and
            // "1000110001".
            int assPath = 10000;
            int locationNo = 0;
            string strSQL = "";
            try
            {
                strSQL = this._PartToPartSQL;
                strSQL = strSQL + " and T_PartPartLink.roleA_id=" + SqlNumber(roleA_id);
                strSQL = strSQL + " order by T_PartPartLink.OBJ_ID";
                this.PlmDatabase.initialize_sql(strSQL);
                this.PlmDatabase.execute_sql();
                if (this.PlmDatabase.is_eof())
                {
                    return 0;
                }
                if (this.PlmDatabase.get_record_count() == 0)
                {
                    return 0;
                }
                while (!this.PlmDatabase.is_eof())
                {
                    double dblQnty = 1;
                    double itemWeight = 0;
                    string strSerialNo = "";
                    string strPartCode = "";
                    string strPartName = "";
                    string strBorrow = "False";
                    strRoleB = "0";
                    object roleBIDValue = this.PlmDatabase.get_field("roleB_id");
                    if (roleBIDValue != null)
                    {
                        strRoleB = roleBIDValue.ToString();
                    }
                    SxBomItem bi = new SxBomItem();
                    bi.ObjID = strRoleB;
                    bi.ParentObjID = parentItem.ObjID;
                    bi.ParentCode = parentPartCode;
                    bi.ParentName = parentPartName;
                    bi.Layer = childLayer;
                    bi.AssPath = parentItem.AssPath + assPath.ToString();
                    bi.ParentItem = parentItem;
                    locationNo = locationNo + 1;
                    string strLocation = "0010";
                    string strLocationNo = locationNo.ToString();
                    int locationLength = strLocationNo.Length;
                    if (locationLength == 1)
                        strLocation = "00" + strLocationNo + "0";
                    else if (locationLength == 2)
                        strLocation = "0" + strLocationNo + "0";
                    else if (locationLength == 3)
                        strLocation = strLocationNo + "0";
                    else
                        strLocation = strLocationNo + "0";
                    bi.Location = strLocation;
                    assPath = assPath + 1;
                    try
                    {
                        object objQnty = this.PlmDatabase.get_field(this.QntyFieldName);
                        if (objQnty != null)
                        {
                            try
                            {
                                string strQnty = objQnty.ToString();
                                if (strQnty != string.Empty)
                                {
                                    dblQnty = double.Parse(strQnty);
                                }
                                bi.Qnty = dblQnty;
                                // Example: a parent HeapQnty of 2 and a link quantity of 3 give a
                                // HeapQnty of 6; TotalQnty and AssQnty also start at 6 before
                                // merging.
                                bi.HeapQnty = parentItem.HeapQnty * dblQnty;
                                bi.TotalQnty = bi.HeapQnty;
                                bi.AssQnty = bi.HeapQnty;
                                bi.ParentQnty = parentItem.HeapQnty;
                                // Merging runs before the item is appended, so a repeated object
                                // adds into the existing item's totals.
                                MergeQnty(ref bi, strRoleB, parentItem.ObjID);
                            }
                            catch { }
                        }
                    }
                    catch { }
                    //获取件号
                    try
                    {
                        object serialNoValue = this.PlmDatabase.get_field(this.INoFieldName);
                        if (serialNoValue != null)
                        {
                            strSerialNo = serialNoValue.ToString();
                        }
                        //串流水号
                        if (parentAssSerialNO != string.Empty)
                        {
                            // Example: parent "1", Sep "." and serial "3" give "1.3"; under a
                            // parent with no serial the child's own serial is used alone.
                            bi.AssSerialNO = parentAssSerialNO + this.Sep + strSerialNo;
                        }
                        else
                        {
                            bi.AssSerialNO = strSerialNo;
                        }
                    }
                    catch { }
                    //是否借用
                    try
                    {
                        // With BorrowPass "1", a borrowed parent passes its flag down without this
                        // row's reference column being read.
                        if(BorrowPass=="1" && parentBorrow==1)
                        {
                            strBorrow = "True";
                            bi.Borrow = 1;
                        }
                        else
                        {
                            object objBorrow = this.PlmDatabase.get_field(this.BorrowFieldName);
                            if (objBorrow != null)
                            {
                                strBorrow = objBorrow.ToString();
                            }
                            if (string.Compare(strBorrow, "True", true) == 0 || strBorrow == "-1")
                            {
                                bi.Borrow = 1;
                            }
                            else
                            {
                                bi.Borrow = 0;
                            }
                        }
                    }
                    catch { }
                    //获取件号
                    try
                    {
                        object PartCodeValue = this.PlmDatabase.get_field(this.CodeFieldName);
                        if (PartCodeValue != null)
                        {
                            strPartCode = PartCodeValue.ToString();
                            bi.PartCode = strPartCode;
                        }
                    }
                    catch { }
                    //设置名称
                    try
                    {
                        object PartNameValue = this.PlmDatabase.get_field(this.NameFieldName);
                        if (PartNameValue != null)
                        {
                            strPartName = PartNameValue.ToString();
                            bi.PartName = strPartName;
                        }
                    }
                    catch { }
                    try
                    {
                        object itemWeightValue = this.PlmDatabase.get_field(this.WeightFieldName);
                        if (itemWeightValue != null)
                        {
                            try
                            {
                                string strWeight = itemWeightValue.ToString();
                                if (strWeight != string.Empty)
                                {
                                    itemWeight = double.Parse(strWeight);
                                }
                                bi.Weight = itemWeight;
                            }
                            catch { }
                        }
                    }
                    catch { }
                    // A repeated object is appended only once but still goes into itemList, so its
                    // subtree is walked again and its children's quantities are merged too.
                    if (!_ExpandedObjList.Contains(strRoleB))
                    {
                        this.Add(bi);
                        _ExpandedObjList.Add(strRoleB);
                    }
                    itemList.Add(bi);
                    this.PlmDatabase.move_next();
                }
                // Recursion starts only after all rows are read, since the nested queries replace
                // this result set.
                foreach (SxBomItem bi in itemList)
                {
                    double childMergeWeight = 0;
                    // ExpandType "2" stops at direct children.
                    if (ExpandType != "2" && !bi.NoExpandChild)
                    {
                        ExpandPartChildBom(bi.ObjID, bi, bi.PartCode, bi.PartName, bi.Borrow, ref childMergeWeight);
                    }
                    // This counts descendants: children with 3 and 0 descendants of their own give
                    // (3+1)+(0+1) = 5.
                    childCount = childCount + bi.ChildCount + 1;
                    if (this.WeightFieldName != "")
                    {
                        if (childMergeWeight > 0)
                        {
                            bi.Weight = childMergeWeight;
                            // Weights roll up one level at a time using the link quantity Qnty
                            // rather than HeapQnty, because each child's weight already includes
                            // its own subtree.
                            mergeWeight = mergeWeight + childMergeWeight * bi.Qnty;
                        }
                        else
                        {
                            mergeWeight = mergeWeight + bi.Weight * bi.Qnty;
                        }
                    }
                }
                itemList.Clear();
                parentItem.ChildCount = childCount;
                return 1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
