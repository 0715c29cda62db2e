/*
 * Fills an Excel workbook from an XML document of process cards, one worksheet per card page.
 * ExportCappDataToExcelFile starts Excel and calls ExportProcessDataToExcelWorkbook, which opens
 * the template, renames its sheets, reads common items from the root HEAD and walks each CARD.
 * Each card copies a template sheet into a new page through InsertPage, writes common and head
 * items, then writes its LINERECORD rows through ExportContentToExcelWorkbook, which opens
 * continuation pages as pages fill. Position settings and counters are fields shared across these
 * calls, so cards run in document order and template sheets are deleted and page totals written
 * only after the last card.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using DataModal;
using System.Runtime.InteropServices;
using System.Threading;

namespace CardModal
{
    /// <summary>
    /// Apart from _Dic_ExcelSheetName, which is cleared after the card walk, the dictionaries and
    /// _SheetNo are never reset, so a second export on the same instance carries their contents
    /// over.
    /// </summary>
    public class FcxOutputExcelCard
    {
        #region 变量定义
        //样式EXCEL模板文件
        public string ExcelTemplateFileName = "";
        //模板中的公共项位置
        public List<BritezaDataAttr> CommonColumnPosition = new List<BritezaDataAttr>();
        //模板中的表头项位置
        public List<BritezaDataAttr> HeadColumnPosition = new List<BritezaDataAttr>();
        //操作记录中的内容项位置
        public List<BritezaDataAttr> ContentColumnPosition = new List<BritezaDataAttr>();

        //已输出的SHEET页SHEETNAME列表
        private Dictionary<string, string> _Dic_OutputSheetName = new Dictionary<string, string>();
        //输出页总数的位置
        private Dictionary<string, string> _Dic_TolPagePos = new Dictionary<string, string>();
        //存储已导出表格SHEET页修改后的SHEETNAME
        private Dictionary<string, string> _Dic_ExcelSheetName = new Dictionary<string, string>();
        //EXCEL工作簿中总的SHEET数
        private Int32 _ExcelSheetCount = 0;
        //输出SHEET总数
        private Int32 _SheetNo = 0;

        //EXCEL文档中SHEET当前页数在模板中位置
        public string NoPage = "";

        //输出EXCEL页的操作对象
        public ApplicationClass ObjExcelApp;//EXCEL 应用程序
        /// <summary>
        /// Created by ExportProcessDataToExcelWorkbook; InsertPage copies template sheets into it
        /// and SaveCopyAs writes it out.
        /// </summary>
        public Workbook ObjExcelWorkbook;//EXCEL 应用程序新的工作簿
        public Worksheet ObjExcelWorksheet;//EXCEL 应用程序新的工作表    
        /// <summary>
        /// InsertPage returns 0 while this is null; it is set per card from ExcelSheetName, and from
        /// ExcelCtnSheetName for continuation pages.
        /// </summary>
        public Worksheet ObjExcelTemplate;//EXCEL 应用程序模板工作表


        /// <summary>
        /// Original template sheet name for a card's first page, translated to its renamed sheet
        /// through _Dic_ExcelSheetName.
        /// </summary>
        public string ExcelSheetName = "";//EXCEL中SHEETNAME
        public string ExcelCtnSheetName = "";//EXCEL中SHEETNAME
        /// <summary>
        /// InsertPage stores this address for every output page in _Dic_TolPagePos, and the final
        /// page count is written there after all cards are done.
        /// </summary>
        public string TotalPage = "";//EXCEL文档中SHEET总页数在模板中位置
        /// <summary>
        /// When empty, InsertPage names the page "第N页" from the running page number.
        /// </summary>
        public string UserPageName = "";//EXCEL文档中SHEET输出名称

        public Int32 TolTempRows = 0;//内容行总行数
        public Int32 CurrentRow = 0;//输出的当前行号
        public Int32 PageRows = 26;//页行数

        public Int32 ColPos = 0;//内容输出开始列从第几列开始输出

        /// <summary>
        /// Records allowed on a card's first page before a continuation page is opened.
        /// </summary>
        public Int32 RowNum = 26;//内容输出个数
        public Int32 StartPos = 6;//内容输出的开始行号
        /// <summary>
        /// Rows between consecutive records; with 2, each record sits two rows below the previous
        /// one.
        /// </summary>
        public Int32 RowStep = 1;//内容输出的行间距
        public Int32 ColNum = 1;//内容输出的列个数

        /// <summary>
        /// Records written on the current page; reset to 0 whenever a new page is inserted and
        /// multiplied by the row step to place the next record.
        /// </summary>
        public Int32 TemplateExportRows = 0;//已输出内容行数

        /// <summary>
        /// Negative values mean "not set": the first table read copies the main value in, unless
        /// the table gives its own Ctn attribute; once non-negative, a later table's main value no
        /// longer replaces it.
        /// </summary>
        public Int32 CtnRowNum = -26;//内容输出个数
        public Int32 CtnStartPos = -6;
        public Int32 CtnRowStep = -1;
        public Int32 CtnColNum = -1;
        public string HeadInCtn = "";
        /// <summary>
        /// 0 while a card is on its first page; any positive value makes
        /// ExportContentToExcelWorkbook use the Ctn settings.
        /// </summary>
        public Int32 CurrentContinuePage = 0;  //后续页续起始页号
        #endregion

        #region 退出EXCEL应用程序
        //退出EXCEL应用程序
        private Int32 QuitExcelApp()
        {
            try
            {
                // With no application there is nothing to close, but the finally block still runs
                // the garbage collection.
                if (ObjExcelApp == null)
                {
                    return 0;
                }
                // Workbooks are closed before Quit; the workbook itself is never saved, only
                // copied by SaveCopyAs.
                ObjExcelApp.Workbooks.Close();
                ObjExcelApp.Quit();
                // ReleaseComObject returns the remaining reference count, so this loops until it
                // reaches 0, pausing 500 ms between releases; only a COM object is released.
                while (Marshal.IsComObject(ObjExcelApp) && Marshal.ReleaseComObject(ObjExcelApp) != 0)
                {
                    Thread.Sleep(500);
                }
                return 1;
            }
            catch (Exception exp)
            {
                //向主程序抛出出错误处理
                throw exp;
            }
            finally
            {
                // Clearing the field makes later calls return 0; collecting and waiting for
                // finalizers lets leftover COM wrappers for sheets and ranges be released so the
                // Excel process can end.
                ObjExcelApp = null;
                //回收垃圾资源
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        #endregion

        #region 读取和导出公共项(公共部位)
        //读取公共项:EXCEL模板中公共部位的属性(在WORD模板中表格外部部位)
        public Int32 ReadCommonConfigNode(XmlNode parentNode)
        {
            try
            {
                // Replaces any earlier list; each CommonNode element with a non-empty
                // ColumnPosition attribute yields one cell address and its inner text as the
                // value.
                CommonColumnPosition.Clear();

                foreach (XmlNode xnDoc in parentNode.ChildNodes)
                {
                    // Skips comments, whitespace and other element names.
                    if (xnDoc.NodeType != XmlNodeType.Element || xnDoc.LocalName != "CommonNode")
                    {
                        continue;
                    }
                    XmlAttributeCollection xac = xnDoc.Attributes;
                    string sName = "";
                    string sValue = "";
                    Int32 ic = xac.Count;
                    for (Int32 i = 0; i < ic; ++i)
                    {
                        XmlAttribute xa = xac[i];
                        sName = xa.Name;
                        sValue = xa.Value;
                        if (sName == "ColumnPosition" && sValue != String.Empty)
                        {
                            BritezaDataAttr attr = new BritezaDataAttr();
                            attr.ColumnPosition = sValue;
                            attr.AttrValue = xnDoc.InnerText;
                            CommonColumnPosition.Add(attr);
                        }
                    }
                }
                return 1;
            }
            catch
            {
            }
            // On an exception the list keeps whatever was added before the failure.
            return 0;
        }
        //导出公共项:将EXCEL模板公共项目的数据输出到EXCEL文档
        private Int32 ExportCommonToExcelWorkbook()
        {
            try
            {
                // No page has been inserted yet, or the last InsertPage failed and cleared the
                // sheet.
                if (ObjExcelWorksheet == null)
                {
                    return 0;
                }
                foreach (BritezaDataAttr attr in CommonColumnPosition)
                {
                    // Per-cell try, so a malformed address loses only that cell.
                    try
                    {
                        string sCol = attr.ColumnPosition;
                        ObjExcelWorksheet.get_Range(sCol, sCol).Value2 = attr.AttrValue;
                    }
                    catch
                    {
                    }
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        #endregion

        #region 读取和导出表头项
        //读取表头项:EXCEL模板中表头项目的属性(在WORD模板中表格外部部位)
        public Int32 ReadHeadConfigNode(XmlNode parentNode)
        {
            try
            {
                // Head items belong to one card, so the list is rebuilt for each card HEAD.
                HeadColumnPosition.Clear();

                foreach (XmlNode xnDoc in parentNode.ChildNodes)
                {
                    if (xnDoc.NodeType != XmlNodeType.Element || xnDoc.LocalName != "COLUMN")
                    {
                        continue;
                    }
                    XmlAttributeCollection xac = xnDoc.Attributes;
                    string sName = "";
                    string sValue = "";
                    Int32 ic = xac.Count;
                    for (Int32 i = 0; i < ic; ++i)
                    {
                        XmlAttribute xa = xac[i];
                        sName = xa.Name;
                        sValue = xa.Value;
                        if (sName == "ColumnPosition" && sValue != String.Empty)
                        {
                            BritezaDataAttr attr = new BritezaDataAttr();
                            attr.ColumnPosition = sValue;
                            // The value is the first child's text; XmlNodeList returns null when
                            // there is no child, so a childless COLUMN is dropped.
                            XmlNode xnSubItem = xnDoc.ChildNodes[0];
                            if (xnSubItem != null)
                            {
                                attr.AttrValue = xnSubItem.InnerText;
                                HeadColumnPosition.Add(attr);
                            }
                        }
                    }
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        //导出表头项:将表头项目的数据从EXCEL模板输出到EXCEL文档
        private Int32 ExportHeadToExcelWorkbook()
        {
            try
            {
                if (ObjExcelWorksheet == null)
                {
                    return 0;
                }
                // Writes to whichever page is current, so a HEAD placed after a TABLE lands on
                // that table's last page.
                foreach (BritezaDataAttr attr in HeadColumnPosition)
                {
                    try
                    {
                        string sCol = attr.ColumnPosition;
                        ObjExcelWorksheet.get_Range(sCol, sCol).Value2 = attr.AttrValue;
                    }
                    catch
                    {
                    }
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        #endregion

        #region 读取和导出操作卡至EXCEL表格
        //导出数据表格
        public Int32 ExportTableToExcelWorkbook2(XmlNode parentNode)
        {
            try
            {
                //基类中预设值
                Int32 iSuccess = 0;
                //取LINERECORD结点属性
                XmlAttributeCollection xac = parentNode.Attributes;//XmlNode
                string sAttrName = "";
                string sAttrValue = "";
                // Attribute order does not let a main value override an explicit Ctn value: if
                // CtnRowNum comes first it is already non-negative, and if it comes later it
                // overwrites the copy. With only RowNum="20", CtnRowNum changes from -26 to 20.
                foreach (XmlAttribute xa in xac)
                {
                    sAttrName = xa.Name;
                    sAttrValue = xa.Value;
                    if (sAttrName == "RowNum")
                    {
                        RowNum = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                        if (CtnRowNum < 0)
                        {
                            CtnRowNum = RowNum;
                        }
                    }
                    else if (sAttrName == "StartPos")
                    {
                        StartPos = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                        if (CtnStartPos < 0)
                        {
                            CtnStartPos = StartPos;
                        }
                    }
                    else if (sAttrName == "RowStep")
                    {
                        RowStep = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                        if (CtnRowStep < 0)
                        {
                            CtnRowStep = RowStep;
                        }
                    }
                    else if (sAttrName == "ColNum")
                    {
                        ColNum = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                        if (CtnColNum < 0)
                        {
                            CtnColNum = ColNum;
                        }
                    }
                    else if (sAttrName == "CtnRowNum")
                    {
                        CtnRowNum = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                    }
                    else if (sAttrName == "CtnStartPos")
                    {
                        CtnStartPos = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                    }
                    else if (sAttrName == "CtnRowStep")
                    {
                        CtnRowStep = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                    }
                    else if (sAttrName == "CtnColNum")
                    {
                        CtnColNum = BritezaDataType.StringToInt(sAttrValue, ref iSuccess);
                    }
                    else if (sAttrName == "HeadInCtn")
                    {
                        HeadInCtn = sAttrValue;
                    }
                }
                // Each LINERECORD is one record, written in document order.
                foreach (XmlNode xnDoc in parentNode.ChildNodes)
                {
                    if (xnDoc.NodeType != XmlNodeType.Element || xnDoc.LocalName != "LINERECORD")
                    {
                        continue;
                    }
                    //取LINERECORD结点内容
                    ExportRowToExcelWorkbook(xnDoc);
                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        //输出数据行
        public Int32 ExportRowToExcelWorkbook(XmlNode parentNode)
        {
            try
            {
                Int32 iSuccess = 0;
                // Cleared per record, so the list holds only this record's columns.
                ContentColumnPosition.Clear();
                foreach (XmlNode xnDoc in parentNode.ChildNodes)
                {
                    if (xnDoc.NodeType != XmlNodeType.Element || xnDoc.LocalName != "COLUMN")
                    {
                        continue;
                    }
                    //取COLUMN结点内容
                    XmlAttributeCollection xac = xnDoc.Attributes;
                    string sName = "";
                    string sValue = "";
                    Int32 ic = xac.Count;
                    for (Int32 i = 0; i < ic; ++i)
                    {
                        XmlAttribute xa = xac[i];
                        sName = xa.Name;
                        sValue = xa.Value;
                        if (sName == "ColumnPosition" && sValue != String.Empty)
                        {
                            BritezaDataAttr attr = new BritezaDataAttr();
                            attr.ColumnPosition = sValue;
                            attr.AttrValue = xnDoc.InnerText;
                            // GetAttribute gives an empty string when the attribute is absent; the
                            // parsed row is only used when positive, otherwise the table's start
                            // row applies.
                            attr.StartPos = BritezaDataType.StringToInt(((XmlElement)xnDoc).GetAttribute("StartPos"), ref iSuccess);
                            // Left empty when absent, which keeps the same column on continuation
                            // pages.
                            attr.CtnColumnPosition = ((XmlElement)xnDoc).GetAttribute("CtnColumnPosition");
                            attr.CtnStartPos = BritezaDataType.StringToInt(((XmlElement)xnDoc).GetAttribute("CtnStartPos"), ref iSuccess);
                            ContentColumnPosition.Add(attr);
                        }
                    }
                }
                return ExportContentToExcelWorkbook();
            }
            catch
            {
            }
            return 0;
        }
        //导出数据行的内容项:当前页已输出RowNum行时,由续页模板插入新页;行号为StartPos+已输出行数*RowStep,续页用Ctn值
        private Int32 ExportContentToExcelWorkbook()
        {
            // True when the card has already moved to a continuation page.
            bool isCtn = CurrentContinuePage > 0;
            // Checked before writing: with RowNum 26, records 1–26 use counters 0–25, and the 27th
            // sees 26 ≥ 26 and gets a new page.
            if (TemplateExportRows >= (isCtn && CtnRowNum > 0 ? CtnRowNum : RowNum))
            {
                // An empty or unknown continuation name falls back to the first template sheet.
                ObjExcelTemplate = GetTemplateSheet(ExcelCtnSheetName);
                // On failure the counter is not reset, so the next record tries to insert a page
                // again.
                if (InsertPage(UserPageName, TotalPage, NoPage) != 1)
                {
                    return 0;
                }
                // Common items repeat on every page; head items are written only once.
                ExportCommonToExcelWorkbook();
                CurrentContinuePage++;
                TemplateExportRows = 0;
                isCtn = true;
            }
            // Non-positive Ctn values fall back to the main settings, also on continuation pages.
            Int32 iStartPos = isCtn && CtnStartPos > 0 ? CtnStartPos : StartPos;
            Int32 iRowStep = isCtn && CtnRowStep > 0 ? CtnRowStep : RowStep;
            foreach (BritezaDataAttr attr in ContentColumnPosition)
            {
                try
                {
                    // A COLUMN's own StartPos (CtnStartPos, CtnColumnPosition on continuation pages)
                    // wins over the table's.
                    string sCol = isCtn && attr.CtnColumnPosition != string.Empty ? attr.CtnColumnPosition : attr.ColumnPosition;
                    Int32 iRow = isCtn ? attr.CtnStartPos : attr.StartPos;
                    // Example: column "C", no own start row, table start 6, three records already
                    // on the page, row step 2 gives 6 + 3 × 2 = 12, so cell "C12".
                    string sCell = sCol + ((iRow > 0 ? iRow : iStartPos) + TemplateExportRows * iRowStep).ToString();
                    ObjExcelWorksheet.get_Range(sCell, sCell).Value2 = attr.AttrValue;
                }
                catch
                {
                }
            }
            // The record counts toward the page even if some of its cells failed.
            TemplateExportRows++;
            return 1;
        }
        //取模板SHEET页;模板中没有该页时(如模板文件不存在时的空白工作簿)取第一页
        private Worksheet GetTemplateSheet(string sheetName)
        {
            // The lookup uses the sheet names from before the renaming, so callers pass names as
            // they appear in the template.
            string sSheetName = "SxSheetName1";
            if (this._Dic_ExcelSheetName.ContainsKey(sheetName))
            {
                sSheetName = this._Dic_ExcelSheetName[sheetName];
            }
            // Resolved through the application's Worksheets, meaning the workbook Excel treats as
            // active.
            return (Worksheet)this.ObjExcelApp.Worksheets[sSheetName];
        }
        //导出操作卡片
        public Int32 ExportCardToExcelWorkbook(XmlNode parentNode)
        {
            try
            {
                // Attributes missing on this card keep the previous card's values, since these
                // fields are not reset here.
                XmlAttributeCollection xac = parentNode.Attributes;//XmlNode
                string sAttrName = "";
                string sAttrValue = "";
                foreach (XmlAttribute xa in xac)
                {
                    sAttrName = xa.Name;
                    sAttrValue = xa.Value;
                    if (sAttrName == "ExcelSheetName")
                    {
                        ExcelSheetName = sAttrValue;
                    }
                    else if (sAttrName == "ExcelCtnSheetName")
                    {
                        ExcelCtnSheetName = sAttrValue;
                    }
                    else if (sAttrName == "TotalPage")
                    {
                        TotalPage = sAttrValue;
                    }
                    else if (sAttrName == "NoPage")
                    {
                        NoPage = sAttrValue;
                    }
                    else if (sAttrName == "UserPageName")
                    {
                        UserPageName = sAttrValue;
                    }
                }
                if (ExcelSheetName == string.Empty)
                {
                    return 0;
                }
                //插入一个新的SHEET页
                ObjExcelTemplate = GetTemplateSheet(ExcelSheetName);
                InsertPage(UserPageName, TotalPage, NoPage);
                ExportCommonToExcelWorkbook();
                // Reset after the first page so the first record starts at StartPos with the main
                // settings.
                TemplateExportRows = 0;
                CurrentContinuePage = 0;
                // HEAD and TABLE children are handled in document order against the current page.
                foreach (XmlNode xnDoc in parentNode.ChildNodes)
                {
                    if (xnDoc.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string sNodeName = xnDoc.LocalName;
                    if (sNodeName == "HEAD")
                    {
                        //读取表头部位属性
                        ReadHeadConfigNode(xnDoc);
                        //导出表头部件
                        ExportHeadToExcelWorkbook();
                    }
                    else if (sNodeName == "TABLE")
                    {
                        ExportTableToExcelWorkbook2(xnDoc);
                    }

                }
                return 1;
            }
            catch
            {
            }
            return 0;
        }
        //导出工艺数据
        public Int32 ExportProcessDataToExcelWorkbook(ref XmlDocument xmlDoc, string excelTemplateFile)
        {
            try
            {
                //根据模板创建新的EXCEL工作簿
                if (excelTemplateFile == string.Empty)
                {
                    this.ObjExcelWorkbook = this.ObjExcelApp.Workbooks.Add(System.Reflection.Missing.Value);
                }
                else
                {
                    if (File.Exists(excelTemplateFile) == false)
                    {
                        this.ObjExcelWorkbook = this.ObjExcelApp.Workbooks.Add(System.Reflection.Missing.Value);
                    }
                    else
                    {
                        try
                        {
                            this.ObjExcelWorkbook = this.ObjExcelApp.Workbooks.Add(excelTemplateFile);
                        }
                        catch
                        {
                            MessageBox.Show("加载Excel模板文件" + excelTemplateFile + "失败，检查一下本机是否安装Excel软件或Excel模板文件版本太高！",
                                "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return 0;
                        }
                    }
                }
                //已经存在的sheet总数
                this._ExcelSheetCount = this.ObjExcelApp.Sheets.Count;
                string sSheetName = "";
                //将所有已经的SHEET页名修改掉
                for (Int32 i = 1; i <= this.ObjExcelApp.Sheets.Count; ++i)
                {
                    sSheetName = "SxSheetName" + i.ToString();
                    this._Dic_ExcelSheetName.Add(((Worksheet)this.ObjExcelApp.Worksheets[i]).Name, sSheetName);
                    ((Worksheet)this.ObjExcelApp.Worksheets[i]).Name = sSheetName;
                }
                // The root HEAD must come before the CARDs for common items to reach their pages,
                // because elements are handled in order.
                foreach (XmlNode xnDoc in xmlDoc.DocumentElement.ChildNodes)
                {
                    if (xnDoc.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string sNodeName = xnDoc.LocalName;
                    if (sNodeName == "HEAD")
                    {
                        //读取公共部位的位置
                        ReadCommonConfigNode(xnDoc);
                    }
                    else if (sNodeName == "CARD")
                    {
                        ExportCardToExcelWorkbook(xnDoc);
                    }
                }
                this._Dic_ExcelSheetName.Clear();
                // An unchanged sheet count means no page was inserted, so nothing was exported.
                if (this.ObjExcelApp.Sheets.Count == this._ExcelSheetCount)
                {
                    MessageBox.Show("输出Excel文件失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                //删除以前的所有SHEET页
                for (Int32 i = this._ExcelSheetCount; i > 0; --i)
                {
                    sSheetName = "SxSheetName" + i.ToString(); ;
                    ((Worksheet)this.ObjExcelApp.Worksheets[sSheetName]).Delete();
                }
                //将总页数写入相应的数据中
                foreach (string key in this._Dic_TolPagePos.Keys)
                {
                    try
                    {
                        string sTolPagePos = this._Dic_TolPagePos[key];
                        ((Worksheet)this.ObjExcelApp.Worksheets[key]).get_Range(
                            sTolPagePos, sTolPagePos).Value2 = "共" + this._SheetNo.ToString() + "页";
                    }
                    catch
                    {
                    }
                }

                return 1;
            }
            catch
            {
                MessageBox.Show("输出Excel失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return 0;
        }
        //导出Excel文件
        public void ExportCappDataToExcelFile(ref XmlDocument xmlDoc, string excelFileName, string excelTemplatePath)
        {
            // Constructing ApplicationClass fails when Excel cannot be started through COM.
            try
            {
                //新建一个EXCEL应用程序
                this.ObjExcelApp = new Excel.ApplicationClass();
            }
            catch
            {
                MessageBox.Show("创建Excel对象失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                //不提示
                this.ObjExcelApp.DisplayAlerts = false;
                //先取出EXCEL模板文档文件中存储的模板文件名
                XmlAttributeCollection xac = xmlDoc.DocumentElement.Attributes;//读取EXCEL模板文档件的属性
                string sAttrName = "";
                string sAttrValue = "";
                foreach (XmlAttribute xa in xac)
                {
                    sAttrName = xa.Name;
                    sAttrValue = xa.Value;
                    if (sAttrName == "ExcelTemplateFileName")
                    {
                        this.ExcelTemplateFileName = sAttrValue;
                    }
                }
                string excelTemplateFile = "";
                if (this.ExcelTemplateFileName != string.Empty)
                {
                    // Path.Combine returns the template name unchanged when it is already rooted.
                    excelTemplateFile = Path.Combine(excelTemplatePath, this.ExcelTemplateFileName);
                }
                //将工艺数据导出到EXCEL工作簿
                if (ExportProcessDataToExcelWorkbook(ref xmlDoc, excelTemplateFile) != 1)
                {
                    // Excel is shut down on the failure path too.
                    this.QuitExcelApp();
                    return;
                }
                try
                {
                    // The copy is written under the given name while the workbook in Excel stays
                    // unsaved.
                    this.ObjExcelWorkbook.SaveCopyAs(excelFileName);
                }
                catch
                {
                    MessageBox.Show("工艺数据保存到Excel文件" + excelFileName 
                        + "失败，检查一下本机是否安装Excel软件或Excel文件处于打开状态！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            { }
            // Runs after success, after a save error and after any exception caught above.
            this.QuitExcelApp();
        }
        //插入新的SHEET页
        private Int32 InsertPage(string userPageName,
            string totalPage, string noPage)
        {

            string sSheetName = "";
            try
            {
                // Cleared first so a failure leaves no current page, which makes the common and
                // head writers skip.
                ObjExcelWorksheet = null;
                if (ObjExcelTemplate == null)
                {
                    return 0;
                }
                // The count is taken before the copy. With 3 template sheets, the first insert has
                // Count 3, giving index 1, and the copy goes before sheet 1; the second has Count
                // 4, giving index 2, and goes after the first output page. Output pages therefore
                // stay in order ahead of the templates.
                Int32 iIndex = this.ObjExcelWorkbook.Worksheets.Count - this._ExcelSheetCount + 1;
                //模板SHEET页数据输出到工作湖中
                this.ObjExcelTemplate.Copy(this.ObjExcelWorkbook.Worksheets[iIndex], Missing.Value);
                ObjExcelWorksheet = this.ObjExcelWorkbook.Worksheets[iIndex] as Worksheet;
                // Numbering runs across the whole workbook, not per card.
                this._SheetNo++;
                //输出的SHEET名
                if (userPageName != string.Empty)
                {
                    sSheetName = userPageName;
                }
                else
                {
                    sSheetName = "第" + this._SheetNo.ToString() + "页";
                }
                string sPageName = sSheetName;
                Int32 iNameSuffix = 0;
                try
                {
                    // Example: if "卡片" and "卡片1" are already used, the new page becomes "卡片2".
                    while (this._Dic_OutputSheetName.ContainsKey(sPageName))
                    {
                        iNameSuffix++;
                        sPageName = sSheetName + iNameSuffix.ToString();
                    }
                }
                catch
                { }
                //记录总SHEET页数的地方
                if (totalPage != string.Empty)
                {
                    // Keyed by the final unique name, so this Add cannot collide.
                    this._Dic_TolPagePos.Add(sPageName, totalPage);
                }
                //记录当前页数的地方
                if (noPage != string.Empty)
                {
                    try
                    {
                        this.ObjExcelWorksheet.get_Range(noPage, noPage).Value2 = "第" + this._SheetNo.ToString() + "页";
                    }
                    catch
                    { }
                }
                //插入一个新工作表,作为输出的SHEET页
                ObjExcelWorksheet.Name = sPageName;
                this._Dic_OutputSheetName.Add(sPageName, "0");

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
