/*
 * Writes a table's rows, and the rows of its child tables, into an XmlDocument as CommonNode,
 * TABLE/LINERECORD/COLUMN, HEAD/COLUMN/CELL and CARD elements, using XmlConfigFile to create
 * elements and attributes. A type "1" table enters through ExportProcessCardTable, which writes
 * one record per row and then lets ExportOperationCard match child rows whose roleA_id equals that
 * row's roleB_id. Matched child rows either go into detached CARD elements that are appended to
 * the document root at the end, or extend the parent's records with extra columns and extra
 * records. Attributes with a positive Order (OrderP when extending a parent) are held in their
 * AttrValue during a row and joined into one COLUMN by ExportMergeColumn or ExportMergeColumnP, so
 * GetMergeOutputAttrList must have filled the merge dictionaries before export or those values are
 * never written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace CardModal
{
    public partial class BritezaDataTable : DataModal.BritezaDataMetaTable
    {
        //数据写入XML文件时公用字段输出
        public int ExportCommonNode(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            // Only a type "0" table has common fields; any other type writes nothing and returns
            // 0.
            if (TabType != "0")
            {
                return 0;
            }

            try
            {
                // Common fields come from the first row only; an empty DtTable makes Rows[0]
                // throw, and the catch rethrows it.
                DataRow dr = DtTable.Rows[0];
                // DataAttrs holds only the user attributes, so the counter is shifted back by
                // SysAttrCount: with SysAttrCount 3 and UserAttrCount 7, j runs 0 to 3 over four
                // attributes.
                for (int i = SysAttrCount; i < UserAttrCount; i++)
                {
                    int j = i - SysAttrCount;

                    string attrName = DataAttrs[j].AttrDisplayName;
                    // The DataRow column is looked up by the attribute's display name, so DtTable
                    // must have a column of that name or the indexer throws.
                    object attrValue = dr[attrName];
                    string attrValueStr = "";
                    // A database null is written as an empty string rather than skipped, so every
                    // attribute still produces a node.
                    if (attrValue != DBNull.Value)
                    {
                        attrValueStr = attrValue.ToString();
                    }
                    //字段名
                    string colName = DataAttrs[j].OutputColumnName;
                    // An attribute without an OutputColumnName is named in the XML by its display
                    // name.
                    if (colName == string.Empty)
                    {
                        colName = attrName;
                    }
                    //创建节点
                    XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "CommonNode", attrValueStr);
                    // Each value becomes a CommonNode whose text is the value and whose name
                    // attribute is the column name; Order-merged attributes are not combined here.
                    XmlConfigFile.SetElementAttribute(colElem, "name", colName);
                }

                // Returns 1 once the nodes are written; 0 comes only from the type check above.
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        //数据写入XML文件时卡片头部字段输出
        //用于输出 出站卡片、设备卡片、子卡片
        public int ExportCardHead(ref XmlDocument xmlDoc, ref XmlElement parentElem, int row)
        {
            try
            {
                // row indexes this table's DtTable; ExportOperationCard passes its own row
                // counter, so a card head shows the parent row the card belongs to.
                DataRow dr = DtTable.Rows[row];

                // One HEAD per call, holding one COLUMN per user attribute.
                XmlElement headElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "HEAD");
                for (int i = SysAttrCount; i < UserAttrCount; i++)
                {
                    int j = i - SysAttrCount;

                    string attrName= DataAttrs[j].AttrDisplayName;
                    object attrValue = dr[attrName];
                    string  attrValueStr = "";
                    if (attrValue != DBNull.Value)
                    {
                        attrValueStr = attrValue.ToString();
                    }

                    //字段名
                    string colName = DataAttrs[j].OutputColumnName;
                    if (colName == string.Empty)
                    {
                        colName = attrName;
                    }

                    XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc,headElem,"COLUMN");
                    XmlConfigFile.SetElementAttribute(colElem, "name", colName);

                    XmlElement cellElem = XmlConfigFile.AddChildElement(xmlDoc, colElem, "CELL", attrValueStr);
                    // Every CELL gets Row "0", since a head holds a single row whichever DtTable
                    // row it was read from.
                    XmlConfigFile.SetElementAttribute(cellElem, "Row", "0");
                }


                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        //处理卡片(连接井/发电厂/箱变/负荷点/物理站等)
        //1---处理连接井：<connect_well />
        //2---处理发电厂：<chp_plant />
        //3---处理箱式变电站：<box_unit_substation />
        //4---处理负荷点：<load_site/>
        //5---处理物理站：<phy_station/>
        public int ExportProcessCardTable(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            // Only type "1" tables are exported here; other types return 0 without touching the
            // document.
            if (TabType != "1")
            {
                return 0;
            }
            // rowNum counts DtTable rows and is the row index used for card heads, while recordNum
            // counts LINERECORD elements and can run ahead of rowNum when child rows add extra
            // records.
            int rowNum = 0;
            int recordNum = 0;
            try
            {
                XmlElement tabelElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "TABLE");
                XmlConfigFile.SetElementAttribute(tabelElem, "TableName", OutputTabName);

                foreach (DataRow dr in DtTable.Rows)
                {
                    string roleA_id = "0";
                    // This row's roleB_id is the key that child rows match in their roleA_id
                    // column; a null key becomes "0".
                    object roleValue = dr["roleB_id"];
                    if (roleValue != DBNull.Value)
                    {
                        roleA_id = roleValue.ToString();
                    }

                    //模型ID
                    string modalID = "0";
                    // A ModalID of "0", which is also what a null gives, means no figure card is
                    // made for this row when it has no child cards.
                    object modalValue = dr["ModalID"];
                    if (modalValue != DBNull.Value)
                    {
                        modalID = modalValue.ToString();
                    }


                    //创建记录节点
                    XmlElement recordElem = XmlConfigFile.AddChildElement(xmlDoc, tabelElem, "LINERECORD");
                    // RecordNum is the running record counter, which may already include records
                    // added by child rows of earlier rows.
                    XmlConfigFile.SetElementAttribute(recordElem, "RecordNum", recordNum.ToString());


                    for (int i = SysAttrCount; i < UserAttrCount; i++)
                    {
                        int j = i - SysAttrCount;

                        //获取值
                        string attrName = DataAttrs[j].AttrDisplayName;
                        object attrValue =dr[attrName];
                        string attrValueStr = "";
                        if (attrValue != DBNull.Value)
                        {
                            attrValueStr = attrValue.ToString();
                        }
                        //字段名
                        string colName = DataAttrs[j].OutputColumnName;
                        if (colName == string.Empty)
                        {
                            colName = attrName;
                        }
                        // The held values are cleared by ExportMergeColumn after being written, so
                        // they do not carry into the next row.
                        if (DataAttrs[j].Order > 0)
                        {   //有合并输出的字段，将值先保存到内存中，最后一并输出
                            DataAttrs[j].AttrValue = attrValueStr;
                            continue;
                        }
                        //创建节点
                        XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc, recordElem, "COLUMN",attrValueStr);
                        XmlConfigFile.SetElementAttribute(colElem, "name", colName);
                    }

                    //将合并到表头记录的字段输出成一个字段
                    ExportMergeColumn(ref xmlDoc, ref recordElem);

                    //处理卡片
                    ExportOperationCard(ref xmlDoc,ref tabelElem, ref  recordElem, roleA_id,modalID,rowNum, ref recordNum);

                    // recordNum is passed by ref to ExportOperationCard, which raises it once for
                    // each extra record a child adds; this increment then gives the next row a
                    // fresh number. Example: a row at record 0 whose child has 3 rows adds records
                    // 1 and 2, leaving recordNum at 2, so the next row gets 3.
                    rowNum++;
                    recordNum++;

                }


                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        //处理普通卡片(设备卡片/子卡片)
        public int ExportOperationCard(ref XmlDocument xmlDoc,ref XmlElement parentTableElem,ref XmlElement parentRecordElem, string roleA_id,string modalID,int row, ref int recordNum)
        {
            // These three are reset for each child table below; cardElem is reused after the loop
            // for the figure card.
            XmlElement cardElem = null;
            string cardName = "";
            string cardCtnName = "";

            // Shared by all child tables of this row, so a second child table with OutputP 1
            // writes its rows after the first into the extra records the first created, instead of
            // adding new ones.
            List<XmlElement> childElemList = new List<XmlElement>();    //子表输出到主表时，保存子表生成的节点


            // Cards are built detached and collected here, then appended to the document root once
            // all child tables are done.
            List<XmlElement> cardElemList = new List<XmlElement>(); //缓存卡片节点的集合
            try
            {


                foreach (BritezaDataTable childTable in ChildList)
                {
                    cardElem = null;
                    cardName = "";
                    cardCtnName = "";
                    //按照roleA_id在子表中查找对应数据,一个主节点可以对应0/1/多个子表节点,也就是对应0/1/多个卡片
                    string rowFilter = "roleA_id=" + roleA_id;
                    // With no matching rows this child table contributes nothing for this row.
                    DataRow[] childRows = childTable.DtTable.Select(rowFilter);
                    if (childRows.Length > 0)
                    {
                        //单个子卡片
                        if (childTable.CardTemplateName != string.Empty)
                        {
                            cardName = childTable.CardTemplateName;
                            cardCtnName = childTable.CtnCardTmpName;
                        }

                        // A child table without CardTemplateName gets no card, and because
                        // cardElem stays null its rows are not written as an operation table; they
                        // can still reach the parent through OutputP.
                        if (cardName != "")
                        {
                            // CreateElement makes the card without attaching it; it joins the tree
                            // only in the append loop after the child tables.
                            cardElem = xmlDoc.CreateElement("", "CARD", "");
                            XmlConfigFile.SetElementAttribute(cardElem, "CardName", cardName);
                            XmlConfigFile.SetElementAttribute(cardElem, "CardTemplateName", cardName);
                            //TypeID是非线路信息表
                            XmlConfigFile.SetElementAttribute(cardElem, "TypeID", childTable.TypeID == "100" ? "100" : "20");
                            XmlConfigFile.SetElementAttribute(cardElem, "CtnCardTmpName", cardCtnName);
                            // The card carries the parent record's number, including any extra
                            // records that earlier child tables of this row have added.
                            XmlConfigFile.SetElementAttribute(cardElem, "RecordNum", recordNum.ToString());

                            // The head is written from this parent table's row, not from the
                            // matched child rows.
                            ExportCardHead(ref xmlDoc, ref cardElem,row);

                            cardElemList.Add(cardElem);//将卡片节点加入到集合中



                        }
                        //处理操作信息
                        if (cardElem != null)
                        {
                            // The child's matched rows become a TABLE inside the card, numbered
                            // from 0 on their own.
                            childTable.ExportOperationCardTable(ref xmlDoc, ref cardElem, ref childRows);
                        }

                        //子表内容接续父表输出
                        if (childTable.OutputP == 1)
                        {
                            // With OutputP 1 the child's rows are also written as columns of the
                            // parent record, adding records to parentTableElem for rows after the
                            // first and raising recordNum.
                            childTable.ExportChildTableToParentTable(ref xmlDoc, ref childRows, ref parentTableElem, ref parentRecordElem, ref recordNum, ref childElemList);
                        }

                    }
                }

                //将卡片加到文档中
                if (cardElemList.Count != 0)
                {
                    foreach (XmlElement elem in cardElemList)
                    {
                        // Cards go under DocumentElement, not under the table, so they follow
                        // everything already in the document; the document must already have a
                        // root element.
                        xmlDoc.DocumentElement.AppendChild(elem);
                    }
                }
                else
                {//没有子卡片时处理图元卡片(设备卡片)
                    //将独立图元生成一个卡片
                    if (modalID != "0" && FigureTemplate!=string.Empty)
                    {
                        // With no child cards, a row with a model ID on a table with a
                        // FigureTemplate still gets its own card, attached directly and holding
                        // only the head.
                        cardElem = XmlConfigFile.AddChildElement(xmlDoc, xmlDoc.DocumentElement, "CARD");
                        XmlConfigFile.SetElementAttribute(cardElem, "CardName", FigureTemplate);
                        XmlConfigFile.SetElementAttribute(cardElem, "CardTemplateName", FigureTemplate);
                        //TypeID是图元信息表
                        XmlConfigFile.SetElementAttribute(cardElem, "TypeID", "20");
                        XmlConfigFile.SetElementAttribute(cardElem, "CtnCardTmpName", "");
                        XmlConfigFile.SetElementAttribute(cardElem, "RecordNum", recordNum.ToString());

                       
                        ExportCardHead(ref xmlDoc, ref cardElem,row);
                    }

                }

                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        //处理操作卡片表（设备操作信息/线路信息/子表操作信息）
        public int ExportOperationCardTable(ref XmlDocument xmlDoc, ref XmlElement parentElem, ref DataRow[] rows)
        {
            // Both counters start at 0 on every call, so each card's table numbers its records
            // independently of the process table.
            int rowNum = 0;
            int recordNum = 0;
            try
            {
                int rowsCount = rows.Length;
                // No rows means no TABLE element and a return of 0.
                if (rowsCount < 1)
                    return 0;

                XmlElement tabelElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "TABLE");
                XmlConfigFile.SetElementAttribute(tabelElem, "TableName", OutputTabName);

                for (int i = 0; i < rowsCount; i++)
                {
                    DataRow dr = rows[i];

                    string roleA_id = "0";
                    // As in the process table, this row's roleB_id is the key that grandchild rows
                    // match.
                    object roleValue = dr["roleB_id"];
                    if (roleValue != DBNull.Value)
                    {
                        roleA_id = roleValue.ToString();
                    }


                    //创建记录节点
                    XmlElement recordElem = XmlConfigFile.AddChildElement(xmlDoc, tabelElem, "LINERECORD");
                    XmlConfigFile.SetElementAttribute(recordElem, "RecordNum", recordNum.ToString());


                    for (int j = SysAttrCount; j < UserAttrCount; j++)
                    {
                        int k = j - SysAttrCount;

                        //获取值
                        string attrName = DataAttrs[k].AttrDisplayName;
                        object attrValue = dr[attrName];
                        string attrValueStr = "";
                        if (attrValue != DBNull.Value)
                        {
                            attrValueStr = attrValue.ToString();
                        }
                        //字段名
                        string colName = DataAttrs[k].OutputColumnName;
                        if (colName == string.Empty)
                        {
                            colName = attrName;
                        }
                        if (DataAttrs[k].Order > 0)
                        {   //有合并输出的字段，将值先保存到内存中，最后一并输出
                            DataAttrs[k].AttrValue = attrValueStr;
                            continue;
                        }
                        //创建节点
                        XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc, recordElem, "COLUMN", attrValueStr);
                        XmlConfigFile.SetElementAttribute(colElem, "name", colName);
                    }

                    //将合并到表头记录的字段输出成一个字段
                    ExportMergeColumn(ref xmlDoc, ref recordElem);

                    //处理多级子表
                    if (ChildList.Count > 0)
                    {
                        // Grandchild rows are folded into this table's records whatever their
                        // OutputP, and may add records and raise recordNum.
                        ExportOperationCardChildTable(ref xmlDoc, ref tabelElem, ref recordElem, roleA_id, rowNum, ref recordNum);
                    }


                    rowNum++;
                    // recordNum, raised by ref for any extra records above, moves past them so the
                    // next row gets a fresh number.
                    recordNum++;
                }


                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        public int ExportOperationCardChildTable(ref XmlDocument xmlDoc, ref XmlElement parentTableElem, ref XmlElement parentRecordElem, string roleA_id, int row, ref int recordNum)
        {
            // One list per call, so the grandchild tables of this row share the extra records the
            // same way as in ExportOperationCard.
            List<XmlElement> childElemList = new List<XmlElement>();    //保存子表生成的节点
            try
            {
                foreach (BritezaDataTable childTable in ChildList)
                {
                    //按照roleA_id在子表中查找对应数据,一个主节点可以对应0/1/多个子表节点,也就是对应0/1/多个卡片
                    string rowFilter = "roleA_id=" + roleA_id;
                    // Same roleA_id filter as in ExportOperationCard, keyed by the current row's
                    // roleB_id.
                    DataRow[] childRows = childTable.DtTable.Select(rowFilter);
                    if (childRows.Length > 0)
                    {
                        //子表内容接续父表输出
                        childTable.ExportChildTableToParentTable(ref xmlDoc, ref childRows, ref parentTableElem, ref parentRecordElem, ref recordNum,ref childElemList);
                    }
                }
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }


        //子表内容输出到父表
        /// <summary>
        /// 子表内容输出到父表
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rows"></param>
        /// <param name="parentTableElem"></param>
        /// <param name="parentRecordElem"></param>
        /// <param name="recordNumP"></param>
        /// <param name="elemList"></param>
        /// <returns></returns>
        public int ExportChildTableToParentTable(ref XmlDocument xmlDoc, ref DataRow[] rows, ref XmlElement parentTableElem, ref XmlElement parentRecordElem, ref int recordNumP, ref List<XmlElement> elemList)
        {
            try
            {
                // No rows returns 0 and leaves the parent untouched.
                int rowsCount = rows.Length;
                if (rowsCount < 1)
                    return 0;

                //写子表内容（此处属于扩展输出 如：管段属性表的内容扩展输出到监听站、馈线段、用户接入点表中）
                for (int i = 0; i < rowsCount; i++)
                {
                    DataRow dr = rows[i];
                    XmlElement recordElem = null;

                    #region 获取父表记录节点
                    // The first child row lands in the current parent record, so its columns sit
                    // beside the parent's own.
                    if (i == 0)
                    {   //第一条记录扩展到父表当前记录
                        recordElem = parentRecordElem;
                    }
                    else
                    {
                        int elemListCount = elemList.Count;
                        // elemList holds the extra records for child rows 1 onward, so child row i
                        // maps to elemList[i - 1], and a new record is made only when the list is
                        // too short. Example: a first child table with 3 rows creates 2 records; a
                        // second with 2 rows reuses elemList[0] for its row 1.
                        if (i > elemListCount)
                        {   //新扩展需要一条新的记录
                            // The counter is raised before use, so the new record takes the number
                            // after the current last one and the caller's later increment stays
                            // ahead of it.
                            recordNumP++;
                            // New records hold only child columns; the parent's columns are not
                            // copied into them.
                            recordElem = XmlConfigFile.AddChildElement(xmlDoc, parentTableElem, "LINERECORD");
                            XmlConfigFile.SetElementAttribute(recordElem, "RecordNum", recordNumP.ToString());
                            elemList.Add(recordElem);
                        }
                        else
                        {   //继续扩展之前生成的对应节点
                            recordElem = elemList[i - 1];
                        }
                    }
                    #endregion

                    //开始扩展到父节点
                    for (int j = SysAttrCount; j < UserAttrCount; j++)
                    {
                        int k = j - SysAttrCount;

                        //获取值
                        string attrName = DataAttrs[k].AttrDisplayName;
                        object attrValue = dr[attrName];
                        string attrValueStr = "";
                        if (attrValue != DBNull.Value)
                        {
                            attrValueStr = attrValue.ToString();
                        }
                        //字段名
                        string colName = DataAttrs[k].OutputColumnNameP;
                        if (colName == string.Empty)
                        {
                            colName = attrName;
                        }
                        if (DataAttrs[k].OrderP > 0)
                        {   //有合并输出的字段，将值先保存到内存中，最后一并输出
                            // This is the same AttrValue slot used by Order merging;
                            // ExportMergeColumnP clears it after each record.
                            DataAttrs[k].AttrValue = attrValueStr;
                            continue;
                        }
                        //创建节点
                        XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc, recordElem, "COLUMN", attrValueStr);
                        XmlConfigFile.SetElementAttribute(colElem, "name", colName);
                    }

                    //将合并到表头记录的字段输出成一个字段
                    ExportMergeColumnP(ref xmlDoc, ref recordElem);
                }
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        //获取计算属性列表
        /// <summary>
        /// 获取计算属性列表
        /// </summary>
        /// <returns></returns>
        private int GetCalAttrList()
        {
            try
            {
                // Rebuilt on each call, keeping only attributes with a non-empty CalExpress.
                CalAttrs.Clear();
                foreach (BritezaDataAttr item in DataAttrs)
                {
                    if (item.CalExpress != string.Empty)
                    {
                        CalAttrs.Add(item);
                    }
                }
                if (CalAttrs.Count > 1)
                {
                    // Sorted with FcxCalAttrOrder only when there are at least two to order.
                    CalAttrs.Sort(new FcxCalAttrOrder());
                }
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        //获取EXCEL合并输出属性列表
        /// <summary>
        /// 获取EXCEL合并输出属性列表
        /// </summary>
        /// <returns></returns>
        private int GetMergeOutputExcelAttrList()
        {
            try
            {
                // Both dictionaries are cleared first, so calling again does not duplicate
                // attributes in a group.
                _MergeOutputExcelAttrList.Clear();
                _MergeOutputExcelAttrListP.Clear();
                foreach (BritezaDataAttr item in DataAttrs)
                {
                    //生成EXCEL输出的属性列表
                    if (item.ExcelOrder > 0 && item.ColumnPosition != string.Empty)
                    {
                        if (!_MergeOutputExcelAttrList.ContainsKey(item.ColumnPosition))
                        {
                            List<BritezaDataAttr> attrs = new List<BritezaDataAttr>();
                            attrs.Add(item);
                            _MergeOutputExcelAttrList.Add(item.ColumnPosition, attrs);
                        }
                        else
                        {
                            _MergeOutputExcelAttrList[item.ColumnPosition].Add(item);
                        }
                    }
                    // The P dictionary is built the same way from ExcelOrderP and ColumnPositionP.
                    if (item.ExcelOrderP > 0 && item.ColumnPositionP != string.Empty)
                    {
                        if (!_MergeOutputExcelAttrListP.ContainsKey(item.ColumnPositionP))
                        {
                            List<BritezaDataAttr> attrs = new List<BritezaDataAttr>();
                            attrs.Add(item);
                            _MergeOutputExcelAttrListP.Add(item.ColumnPositionP, attrs);
                        }
                        else
                        {
                            _MergeOutputExcelAttrListP[item.ColumnPositionP].Add(item);
                        }
                    }
                }

                //给字典的属性排序
                if (_MergeOutputExcelAttrList.Count > 0)
                {
                    foreach (List<BritezaDataAttr> attrs in _MergeOutputExcelAttrList.Values)
                    {
                        // Each group holds at least the attribute that created it and is sorted
                        // with its own comparer.
                        if (attrs.Count > 0)
                        {
                            attrs.Sort(new BritezaMergeAttrExcelOrder());
                        }
                    }
                }
                if (_MergeOutputExcelAttrListP.Count > 0)
                {
                    foreach (List<BritezaDataAttr> attrs in _MergeOutputExcelAttrListP.Values)
                    {
                        if (attrs.Count > 0)
                        {
                            attrs.Sort(new BritezaMergeAttrExcelOrderP());
                        }
                    }
                }
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        //获取合并输出属性列表
        /// <summary>
        /// 获取合并输出属性列表
        /// </summary>
        /// <returns></returns>
        private int GetMergeOutputAttrList()
        {
            try
            {
                // Both dictionaries are rebuilt from DataAttrs on each call.
                _MergeOutputAttrList.Clear();
                _MergeOutputAttrListP.Clear();
                foreach (BritezaDataAttr item in DataAttrs)
                {
                    //生成输出的属性列表
                    if (item.Order > 0 && item.OutputColumnName != string.Empty)
                    {
                        if (!_MergeOutputAttrList.ContainsKey(item.OutputColumnName))
                        {
                            List<BritezaDataAttr> attrs = new List<BritezaDataAttr>();
                            attrs.Add(item);
                            _MergeOutputAttrList.Add(item.OutputColumnName, attrs);
                        }
                        else
                        {
                            _MergeOutputAttrList[item.OutputColumnName].Add(item);
                        }
                    }
                    // P groups are keyed by OutputColumnNameP and feed ExportMergeColumnP.
                    if (item.OrderP > 0 && item.OutputColumnNameP != string.Empty)
                    {
                        if (!_MergeOutputAttrListP.ContainsKey(item.OutputColumnNameP))
                        {
                            List<BritezaDataAttr> attrs = new List<BritezaDataAttr>();
                            attrs.Add(item);
                            _MergeOutputAttrListP.Add(item.OutputColumnNameP, attrs);
                        }
                        else
                        {
                            _MergeOutputAttrListP[item.OutputColumnNameP].Add(item);
                        }
                    }
                }

                //给字典的属性排序
                if (_MergeOutputAttrList.Count > 0)
                {
                    foreach (List<BritezaDataAttr> attrs in _MergeOutputAttrList.Values)
                    {
                        if (attrs.Count > 0)
                        {
                            // The sort sets the order in which ExportMergeColumn joins the values
                            // of each group.
                            attrs.Sort(new BritezaMergeAttrOrder());
                        }
                    }
                }
                if (_MergeOutputAttrListP.Count > 0)
                {
                    foreach (List<BritezaDataAttr> attrs in _MergeOutputAttrListP.Values)
                    {
                        if (attrs.Count > 0)
                        {
                            attrs.Sort(new BritezaMergeAttrOrderP());
                        }
                    }
                }
                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// 将合并输出的字段按顺序拼接成一条字符串
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        private int ExportMergeColumn(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            try
            {
                //开始输出
                foreach (string colName in _MergeOutputAttrList.Keys)
                {
                    // Each group produces one COLUMN per record, even when all its values are
                    // empty.
                    string attrValueStr = "";

                    List<BritezaDataAttr> attrs = _MergeOutputAttrList[colName];
                    foreach (BritezaDataAttr item in attrs)
                    {
                        // Empty values are skipped and each later value is preceded by its own
                        // Sep, not the previous item's. Example: values "A", "" and "C" with Sep
                        // "-" on the third give "A-C".
                        if (item.Order > 0 && item.AttrValue != string.Empty)
                        {
                            if (attrValueStr == "")
                            {
                                attrValueStr = item.AttrValue;
                            }
                            else
                            {
                                attrValueStr = attrValueStr + item.Sep + item.AttrValue;
                            }
                        }
                        // Cleared for every item, so the next record starts empty even where this
                        // one had no value.
                        item.AttrValue = "";
                    }
                    //写节点
                    XmlElement colElem = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "COLUMN", attrValueStr);
                    XmlConfigFile.SetElementAttribute(colElem, "name", colName);

                }

                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// 将子表中需要合并输出的字段按顺序拼接成一条字符串
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        private int ExportMergeColumnP(ref XmlDocument xmlDoc, ref XmlElement parentElem)
        {
            try
            {
                //开始输出
                foreach (string colName in _MergeOutputAttrListP.Keys)
                {
                    string attrValueStr = "";

                    List<BritezaDataAttr> attrs = _MergeOutputAttrListP[colName];

                    // colElem stays null unless parentElem already has a child with this name.
                    XmlElement colElem = null;
                    //查找父节点中是否有需要的值
                    foreach (XmlNode node in parentElem.ChildNodes)
                    {
                        try
                        {
                            // A child node without a name attribute makes this lookup throw, and
                            // the catch ends the search, so later children are not checked.
                            if (node.Attributes["name"].Value == colName)
                            {
                                // An existing column's text starts the join, so values from the
                                // parent or earlier child tables accumulate. Example: existing
                                // "X", child value "Y" and SepP ";" give "X;Y".
                                attrValueStr = node.InnerText;
                                colElem = node as XmlElement;
                                break;
                            }
                        }
                        catch
                        { break; }
                    }

                    foreach (BritezaDataAttr item in attrs)
                    {
                        if (item.OrderP > 0 && item.AttrValue != string.Empty)
                        {
                            if (attrValueStr == string.Empty)
                            {
                                attrValueStr = item.AttrValue;
                            }
                            else
                            {
                                attrValueStr = attrValueStr + item.SepP + item.AttrValue;
                            }
                        }
                        // Cleared for every item so the next child row starts empty.
                        item.AttrValue = "";
                    }
                    //写节点
                    if (colElem == null)
                    {
                        // A new COLUMN is added only when no child of that name was found.
                        XmlElement colElemP = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "COLUMN", attrValueStr);
                        XmlConfigFile.SetElementAttribute(colElemP, "name", colName);
                    }
                    else
                    {
                        // Otherwise the existing node is rewritten in place and keeps its position
                        // among the record's columns.
                        colElem.InnerText = attrValueStr;
                    }
                }


                return 1;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
    }
}
