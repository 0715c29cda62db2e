/*
 * Builds the XML that drives an Excel export of operation instruction cards (TypeID 20) from a
 * tree of BritezaDataTable objects. ExportOperationCardToExcel walks the child tables and filters
 * each one's rows by roleA_id. It groups the matching rows into one CARD per ExcelSheetName,
 * writes the card head, and passes the rows to ExportOperationCardTableToExcel, which emits a
 * TABLE of LINERECORD and COLUMN elements. Each table row's roleB_id becomes the roleA_id filter
 * for its own child tables, whose values are written into the parent's LINERECORDs instead of new
 * tables. A ref recordNum counter and a shared elemList keep those line records numbered and
 * aligned across calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace CardModal
{
    public partial class BritezaDataTable : DataModal.BritezaDataMetaTable
    {
        /// <summary>
        /// Exports the cards for one parent row: each child table with rows matching roleA_id adds
        /// a TABLE to the CARD for its ExcelSheetName. When two tables share a sheet name, only the
        /// first one's card attributes and head are written. The row argument only reaches
        /// ExportCardHeadToExcel. The method returns 1 on success and rethrows any exception.
        /// </summary>
        public int ExportOperationCardToExcel(ref XmlDocument xmlDoc, ref XmlElement parentTableElem,
            ref XmlElement parentRecordElem, string roleA_id, string modalID, int row, ref int recordNum)
        {
            // Holds the last card created or reused; every card in cardEleDic is appended to the
            // document after the loop.
            XmlElement cardEle = null;
            // Counts the child tables that had matching rows; zero selects the figure-card
            // fallback after the loop.
            int tableNum = 0;

            // Shared by every child table in this call, so the second and later rows of each
            // OutputP 1 table land in the same extra LINERECORDs that an earlier table created.
            List<XmlElement> elemList = new List<XmlElement>();
            Dictionary<string, XmlElement> cardEleDic = new Dictionary<string, XmlElement>();
            try
            {
                foreach (BritezaDataTable dataTable in this.ChildList)
                {
                    // roleA_id is concatenated without quotes, so it must read as a literal in the
                    // Select expression, such as a number.
                    string strFilter = "roleA_id=" + roleA_id;
                    DataRow[] rows = dataTable.DtTable.Select(strFilter);
                    if (rows.Length > 0)
                    {
                        // Cards are keyed by sheet name, so a later table with the same
                        // ExcelSheetName reuses the card and only adds another TABLE to it.
                        string skey = dataTable.ExcelSheetName;
                        if (cardEleDic.ContainsKey(skey) == false)
                        {
                            cardEle = xmlDoc.CreateElement("", "CARD", "");
                            XmlConfigFile.SetElementAttribute(cardEle, "CardName", dataTable.CardTemplateName);
                            XmlConfigFile.SetElementAttribute(cardEle, "CardTemplateName", dataTable.CardTemplateName);
                            XmlConfigFile.SetElementAttribute(cardEle, "TypeID", "20");// 作业指导卡类型ID=20
                            XmlConfigFile.SetElementAttribute(cardEle, "CtnCardTmpName", dataTable.CtnCardTmpName);
                            // RecordNum takes the counter's value when the card is created; later
                            // increments by child exports do not update it.
                            XmlConfigFile.SetElementAttribute(cardEle, "RecordNum", recordNum.ToString());
                            XmlConfigFile.SetElementAttribute(cardEle, "ExcelSheetName", dataTable.ExcelSheetName);
                            XmlConfigFile.SetElementAttribute(cardEle, "ExcelCtnSheetName", dataTable.ExcelCtnSheetName);
                            XmlConfigFile.SetElementAttribute(cardEle, "TotalPage", dataTable.TotalPage);
                            XmlConfigFile.SetElementAttribute(cardEle, "NoPage", dataTable.NoPage);

                            // 输出卡头数据到Excel
                            ExportCardHeadToExcel(ref xmlDoc, ref cardEle, row);
                            cardEleDic.Add(skey, cardEle);
                        }
                        else
                        {
                            cardEle = cardEleDic[skey];
                        }
                        
                        if (cardEle != null)
                        {
                            // 输出卡体数据列表
                            dataTable.ExportOperationCardTableToExcel(ref xmlDoc, ref cardEle, ref rows);
                        }
                        tableNum = tableNum + 1;

                        // 导出子表中的OutputP==1的数据到父表
                        if (dataTable.OutputP == 1)
                        {
                            // The first matching row fills parentRecordElem. Each later row goes
                            // to an extra LINERECORD under parentTableElem, and any newly created
                            // one advances recordNum.
                            dataTable.ExportChildTableToParentTableToExcel(ref xmlDoc, ref rows, ref parentTableElem,
                                ref parentRecordElem, ref recordNum, ref elemList);
                        }
                    }
                }

                // With no matching child rows, no table card exists; a figure card built from
                // ProcessData is written instead, but only when modalID is not "0" and a figure
                // template is set.
                if (tableNum > 0)
                {
                    foreach (XmlElement ce in cardEleDic.Values)
                    {
                        xmlDoc.DocumentElement.AppendChild(ce);
                    }
                }
                else if (modalID != "0" && this.ProcessData.FigureTemplate != string.Empty)
                {
                    // Unlike the table cards, this card is attached at once through
                    // AddChildElement, has no TABLE, and uses the figure sheet name for both the
                    // main and the continuation sheet.
                    cardEle = XmlConfigFile.AddChildElement(xmlDoc, xmlDoc.DocumentElement, "CARD");
                    XmlConfigFile.SetElementAttribute(cardEle, "CardName", this.ProcessData.FigureTemplate);
                    XmlConfigFile.SetElementAttribute(cardEle, "CardTemplateName", this.ProcessData.FigureTemplate);
                    XmlConfigFile.SetElementAttribute(cardEle, "TypeID", "20");// 作业指导卡类型ID=20
                    XmlConfigFile.SetElementAttribute(cardEle, "CtnCardTmpName", "");
                    XmlConfigFile.SetElementAttribute(cardEle, "RecordNum", recordNum.ToString());
                    XmlConfigFile.SetElementAttribute(cardEle, "ExcelSheetName", this.ProcessData.FigureExcelSheetName);
                    XmlConfigFile.SetElementAttribute(cardEle, "ExcelCtnSheetName", this.ProcessData.FigureExcelSheetName);
                    XmlConfigFile.SetElementAttribute(cardEle, "TotalPage", this.ProcessData.FigureTotalPage);
                    XmlConfigFile.SetElementAttribute(cardEle, "NoPage", this.ProcessData.FigureNoPage);
                    
                    // 输出卡头数据到Excel
                    ExportCardHeadToExcel(ref xmlDoc, ref cardEle, row);
                }

                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Writes one TABLE under parentElem with this table's layout settings and one LINERECORD
        /// per row; returns 0 without adding anything when rows is empty, otherwise 1.
        /// </summary>
        public int ExportOperationCardTableToExcel(ref XmlDocument xmlDoc, ref XmlElement parentElem,
             ref DataRow[] rows)
        {
            // rowNum counts only this table's rows, while recordNum also counts LINERECORDs added
            // by child exports, so the two differ once a child has more than one row.
            int rowNum = 0;
            int recordNum = 0;
            try
            {
                int count = rows.Length;
                if (count < 1)
                {
                    return 0;
                }

                XmlElement dtEle = XmlConfigFile.AddChildElement(xmlDoc, parentElem, "TABLE");
                XmlConfigFile.SetElementAttribute(dtEle, "TableName", this.OutputTabName);
                // The Ctn attributes carry a second layout next to the main one, matching the
                // CtnCardTmpName and ExcelCtnSheetName set on the card.
                XmlConfigFile.SetElementAttribute(dtEle, "RowNum", this.RowNum.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "StartPos", this.StartPos.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "RowStep", this.RowStep.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "ColNum", this.ColNum.ToString());

                XmlConfigFile.SetElementAttribute(dtEle, "CtnRowNum", this.CtnRowNum.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "CtnStartPos", this.CtnStartPos.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "CtnRowStep", this.CtnRowStep.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "CtnColNum", this.CtnColNum.ToString());
                XmlConfigFile.SetElementAttribute(dtEle, "HeadInCtn", this.HeadInCtn);

                for (int i = 0; i < count; i++)
                {
                    DataRow row = rows[i];

                    string roleA_id = "0";
                    // The row's roleB_id is the key its child rows hold in their roleA_id column;
                    // a null key falls back to "0".
                    object roleA_idObj = row["roleB_id"];
                    if (roleA_idObj != System.DBNull.Value)
                    {
                        roleA_id = roleA_idObj.ToString();
                    }

                    XmlElement reEle = XmlConfigFile.AddChildElement(xmlDoc, dtEle, "LINERECORD");
                    // recordNum is also passed by ref to the child export, so child rows that add
                    // LINERECORDs advance it, keeping RecordNum unique in this TABLE.
                    XmlConfigFile.SetElementAttribute(reEle, "RecordNum", recordNum.ToString());
                    // User attributes follow the system ones, so n is shifted by SysAttrCount to
                    // index DataAttrs from zero; with SysAttrCount 3 and UserAttrCount 7, m runs
                    // from 0 to 3.
                    for (int n = this.SysAttrCount; n < this.UserAttrCount; n++)
                    {
                        int m = n - this.SysAttrCount;
                        // An attribute without a ColumnPosition has no cell on the sheet, so it is
                        // skipped.
                        if (this.DataAttrs[m].ColumnPosition == string.Empty)
                        {
                            continue;
                        }

                        string colmName = this.DataAttrs[m].AttrDisplayName;
                        // Values are read by display name, so the DataTable's columns must be
                        // named after AttrDisplayName; DBNull becomes an empty string.
                        object attrObj = row[colmName];
                        string attrValue = "";
                        if (attrObj != System.DBNull.Value)
                        {
                            attrValue = attrObj.ToString();
                        }

                        string outColumnName = this.DataAttrs[m].OutputColumnName;
                        if (outColumnName == string.Empty)
                        {
                            outColumnName = colmName;
                        }
                        // Attributes with ExcelOrder above 0 are not written as columns; their value is
                        // kept for ExportMergeColumnToExcel to combine into one merged cell.
                        if (this.DataAttrs[m].ExcelOrder > 0)
                        {
                            // 记录该属性的缺省值，供合并列时使用
                            this.DataAttrs[m].AttrValue = attrValue;
                            continue;
                        }
                        // The cell value is the element's text, and the position attributes give
                        // its placement on both the main and the continuation sheet.
                        XmlElement cEle = XmlConfigFile.AddChildElement(xmlDoc, reEle, "COLUMN", attrValue);
                        XmlConfigFile.SetElementAttribute(cEle, "name", outColumnName);
                        XmlConfigFile.SetElementAttribute(cEle, "ColumnPosition", this.DataAttrs[m].ColumnPosition);
                        XmlConfigFile.SetElementAttribute(cEle, "StartPos", this.DataAttrs[m].StartPos.ToString());
                        XmlConfigFile.SetElementAttribute(cEle, "CtnColumnPosition", this.DataAttrs[m].CtnColumnPosition);
                        XmlConfigFile.SetElementAttribute(cEle, "CtnStartPos", this.DataAttrs[m].CtnStartPos.ToString());
                    }

                    // Called after the column loop so that the AttrValue stored above for this row
                    // is already in place when merged columns are built.
                    ExportMergeColumnToExcel(ref xmlDoc, ref reEle);

                    // 若下级子对象列表不为空，输出下级子对象数据列表
                    if (this.ChildList.Count > 0)
                    {
                        // Child rows extend this record. If recordNum is 0 and a child table has 3
                        // matching rows, the first row fills reEle and two new LINERECORDs get
                        // RecordNum 1 and 2. The increment below then gives the next row 3.
                        ExportOperationCardChildTableToExcel(ref xmlDoc, ref dtEle, ref reEle, roleA_id, rowNum, ref recordNum);
                    }

                    rowNum = rowNum + 1;
                    recordNum = recordNum + 1;
                }

                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the matching rows of every child table into the given parent record, with no
        /// CARD, no TABLE and no OutputP check. elemList is new on each call, so sibling child
        /// tables share extra LINERECORDs only within one parent row.
        /// </summary>
        public int ExportOperationCardChildTableToExcel(ref XmlDocument xmlDoc, ref XmlElement parentTableElem,
           ref XmlElement parentRecordElem, string roleA_id, int row, ref int recordNum)
        {
            List<XmlElement> elemList = new List<XmlElement>();
            try
            {
                foreach (BritezaDataTable dataTable in this.ChildList)
                {
                    string strFilter = "roleA_id=" + roleA_id;
                    DataRow[] rows = dataTable.DtTable.Select(strFilter);
                    if (rows.Length > 0)
                    {
                        dataTable.ExportChildTableToParentTableToExcel(ref xmlDoc, ref rows, ref parentTableElem, 
                            ref parentRecordElem, ref recordNum, ref elemList); 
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
        /// 导出1个数据表中的附加列数据
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rows"></param>
        /// <param name="parentTableElem"></param>
        /// <param name="parentRecordElem"></param>
        /// <param name="recordNumP"></param>
        /// <param name="elemList"></param>
        public int ExportChildTableToParentTableToExcel(ref XmlDocument xmlDoc, ref DataRow[] rows, 
            ref XmlElement parentTableElem, ref XmlElement parentRecordElem, ref int recordNumP, ref List<XmlElement> elemList)
        {
            try
            {
                int count = rows.Length;
                if (count < 1)
                {
                    return 0;
                }

                // Row 0 always writes into parentRecordElem. Row i reuses elemList[i-1] if an
                // earlier sibling table created it; otherwise it appends a LINERECORD with the
                // next recordNumP. A first table with 3 rows creates two lines, and a second table
                // with 2 rows then reuses elemList[0].
                for (int i = 0; i < count; i++)
                {
                    DataRow row = rows[i];
                    XmlElement reEle = null;
                    if (i == 0)
                    {
                        reEle = parentRecordElem;
                    }
                    else
                    {
                        int eleNum = elemList.Count;
                        // i is greater than eleNum only when no line exists yet for this row;
                        // because i grows by one, at most one line is added per row.
                        if (i > eleNum )
                        {
                            recordNumP = recordNumP + 1;
                            reEle = XmlConfigFile.AddChildElement(xmlDoc, parentTableElem, "LINERECORD");
                            XmlConfigFile.SetElementAttribute(reEle, "RecordNum", recordNumP.ToString());
                            elemList.Add(reEle);
                        }
                        else
                        {
                            reEle = elemList[i -1];
                        }
                    }
                
                    for (int n = this.SysAttrCount; n < this.UserAttrCount; n++)
                    {
                        int m = n - this.SysAttrCount;
                        // The P-suffixed settings give the attribute's placement in the parent
                        // table; attributes without ColumnPositionP are not copied there.
                        if (this.DataAttrs[m].ColumnPositionP == string.Empty)
                        {
                            continue;
                        }

                        string colmName = this.DataAttrs[m].AttrDisplayName;
                        object attrObj = row[colmName];
                        string attrValue = "";
                        if (attrObj != System.DBNull.Value)
                        {
                            attrValue = attrObj.ToString();
                        }
                        string outColumnName = this.DataAttrs[m].OutputColumnNameP;
                        if (outColumnName == string.Empty)
                        {
                            outColumnName = colmName;
                        }
                        // Attributes with ExcelOrderP above 0 only store their value for
                        // ExportMergeColumnPToExcel, mirroring ExcelOrder in the table export.
                        if (this.DataAttrs[m].ExcelOrderP > 0)
                        {
                            // 记录该属性的缺省值，供合并列时使用
                            this.DataAttrs[m].AttrValue = attrValue;
                            continue;
                        }
                        XmlElement cEle = XmlConfigFile.AddChildElement(xmlDoc, reEle, "COLUMN", attrValue);
                        XmlConfigFile.SetElementAttribute(cEle, "name", outColumnName);
                        XmlConfigFile.SetElementAttribute(cEle, "ColumnPosition", this.DataAttrs[m].ColumnPositionP);
                        XmlConfigFile.SetElementAttribute(cEle, "StartPos", this.DataAttrs[m].StartPosP.ToString());
                        XmlConfigFile.SetElementAttribute(cEle, "CtnColumnPosition", this.DataAttrs[m].CtnColumnPositionP);
                        XmlConfigFile.SetElementAttribute(cEle, "CtnStartPos", this.DataAttrs[m].CtnStartPosP.ToString());
                    }

                    // As in the table export, merged P columns are built only after every
                    // attribute value of the row has been stored.
                    ExportMergeColumnPToExcel(ref xmlDoc, ref reEle);
                  
                }

                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
