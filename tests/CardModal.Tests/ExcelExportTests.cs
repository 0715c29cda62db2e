using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using CardModal;
using ClosedXML.Excel;
using Xunit;

namespace CardModal.Tests
{
    /// <summary>
    /// Job 15: export to Excel. The host builds the XML with the …ToExcel methods from a process in
    /// memory and FcxOutputExcelCard writes the workbook from the shipped template
    /// (Template/CardTemplate.xlsx): sheets 工艺过程卡 (operations, rows 4-13), 工序卡 (steps, rows
    /// 5-12) and 工序卡续页 (steps, rows 4-12); common cells B2, D2; card head B3, D3; page F1, total G1.
    /// </summary>
    public class ExcelExportTests
    {
        private static readonly string TemplateFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template");

        [Fact]
        public void ProcessIsWrittenOnePagePerCardFromTheTemplate()
        {
            string template = Path.Combine(TemplateFolder, "CardTemplate.xlsx");
            byte[] templateHash = Hash(template);

            using (XLWorkbook book = Export(new[] { 2, 1 }, TemplateFolder))
            {
                Assert.Equal(new[] { "第1页", "第2页", "第3页" }, book.Worksheets.Select(ws => ws.Name));
                IXLWorksheet process = book.Worksheet(1);
                Assert.Equal(new[] { "工艺过程卡", "GY-001", "45钢", "第1页", "共3页" }, Cells(process, "A1", "B2", "D2", "F1", "G1"));
                // operation 10 with its two steps merged in (column F), then operation 20
                Assert.Equal(new[] { "10", "车削", "粗车外圆", "金工", "1.5", "工步10-1", "工步10-2", "20" },
                    Cells(process, "A4", "B4", "C4", "D4", "E4", "F4", "F5", "A6"));
                IXLWorksheet steps = book.Worksheet(2);
                Assert.Equal(new[] { "工序卡", "GY-001", "10", "车削", "第2页", "共3页" }, Cells(steps, "A1", "B2", "B3", "D3", "F1", "G1"));
                Assert.Equal(new[] { "1", "工步10-1", "2", "工步10-2", "" }, Cells(steps, "A5", "B5", "A6", "B6", "A7"));
                Assert.Equal(new[] { "20", "工步20-1" }, Cells(book.Worksheet(3), "B3", "B5"));
            }
            Assert.Equal(templateHash, Hash(template));
        }

        [Fact]
        public void FullPagesContinueOnTheContinuationSheetAndPageNamesStayUnique()
        {
            Action<XmlDocument> stepPageNames = delegate(XmlDocument doc)
            {
                foreach (XmlElement card in doc.DocumentElement.SelectNodes("CARD[@ExcelSheetName='工序卡']"))
                {
                    card.SetAttribute("UserPageName", "工序卡");
                }
            };

            using (XLWorkbook book = Export(new[] { 18, 1 }, TemplateFolder, stepPageNames))
            {
                // 18 steps: 8 on the first page, 9 on a continuation page, 1 on a second one
                Assert.Equal(new[] { "第1页", "第2页", "工序卡", "工序卡1", "工序卡2", "工序卡3" }, book.Worksheets.Select(ws => ws.Name));
                // the operations' 19 records fill the process card's 10 rows and go on from the same sheet
                Assert.Equal(new[] { "工艺过程卡", "工步10-11", "工步10-18", "20", "" }, Cells(book.Worksheet(2), "A1", "F4", "F11", "A12", "A13"));
                Assert.Equal(new[] { "工序卡", "10", "工步10-1", "工步10-8", "" }, Cells(book.Worksheet(3), "A1", "B3", "B5", "B12", "B13"));
                Assert.Equal(new[] { "工序卡续页", "GY-001", "第4页", "共6页", "9", "工步10-9", "工步10-17" },
                    Cells(book.Worksheet(4), "A1", "B2", "F1", "G1", "A4", "B4", "B12"));
                Assert.Equal(new[] { "工序卡续页", "工步10-18" }, Cells(book.Worksheet(5), "A1", "B4"));
                Assert.Equal(new[] { "工序卡", "20" }, Cells(book.Worksheet(6), "A1", "B3"));
            }
        }

        [Fact]
        public void AnOperationWhoseChildTablesUseTwoSheetsGetsACardForEach()
        {
            BritezaProcessData data = NewProcess(new[] { 1 });
            int operID = (int)data.GetDataTable("T_Oper_T_ProcessOper").DtTable.Rows[0]["roleB_id"];
            AddRow(data.GetDataTable("T_Equip_T_OperEquip"), operID, "设备名称", "车床");
            XmlNodeList cards = ExportXml(data).DocumentElement.SelectNodes("CARD[@TypeID='20']");
            Assert.Equal(new[] { "", "工序卡" }, cards.Cast<XmlElement>().Select(card => card.GetAttribute("ExcelSheetName")));
        }

        [Fact]
        public void MissingTemplateFileGivesABlankWorkbook()
        {
            using (XLWorkbook book = Export(new[] { 1 }, TestFiles.NewFolder()))
            {
                Assert.Equal(new[] { "第1页", "第2页" }, book.Worksheets.Select(ws => ws.Name));
                Assert.Equal(new[] { "", "GY-001", "10", "工步10-1", "共2页" }, Cells(book.Worksheet(1), "A1", "B2", "A4", "F4", "G1"));
                Assert.Equal(new[] { "", "10", "工步10-1" }, Cells(book.Worksheet(2), "A1", "B3", "B5"));
            }
        }

        /// <summary>
        /// The host's part: a process made from the shipped configuration, its XML (changed by edit
        /// when given) and the workbook written from it into a new folder, read back. A message box
        /// shown on the way is closed and fails the test.
        /// </summary>
        private static XLWorkbook Export(int[] stepCounts, string templateFolder, Action<XmlDocument> edit = null)
        {
            string fileName = Path.Combine(TestFiles.NewFolder(), "Card.xlsx");
            using (DialogGuard guard = new DialogGuard())
            {
                XmlDocument doc = ExportXml(NewProcess(stepCounts));
                if (edit != null)
                {
                    edit(doc);
                }
                new FcxOutputExcelCard().ExportCappDataToExcelFile(ref doc, fileName, templateFolder);
                Assert.Empty(guard.Shown);
            }
            return new XLWorkbook(fileName);
        }

        /// <summary>
        /// A process with operations 10, 20 … and stepCounts[i] steps under operation i.
        /// </summary>
        private static BritezaProcessData NewProcess(int[] stepCounts)
        {
            XmlDocument config = TestFiles.LoadConfig();
            BritezaProcessData data = new BritezaProcessData();
            Assert.Equal(1, data.ReadConfigNode(config.DocumentElement));
            int processID = data.ProcessTable.NewProcess(0, "工艺1", "机加工艺", "1", "", "", "");
            data.ProcessTable.DtTable.Rows[0]["工艺编号"] = "GY-001";
            data.ProcessTable.DtTable.Rows[0]["材料"] = "45钢";
            BritezaDataTable operations = data.GetDataTable("T_Oper_T_ProcessOper");
            BritezaDataTable steps = data.GetDataTable("T_Step_T_OperStep");
            for (int i = 0; i < stepCounts.Length; i++)
            {
                string operNo = ((i + 1) * 10).ToString();
                int operID = AddRow(operations, processID, "工序号", operNo, "工序名称", "车削", "工序内容", "粗车外圆", "车间", "金工", "单件工时", 1.5);
                for (int j = 1; j <= stepCounts[i]; j++)
                {
                    AddRow(steps, operID, "工步号", j.ToString(), "工步内容", "工步" + operNo + "-" + j);
                }
            }
            return data;
        }

        private static int AddRow(BritezaDataTable table, int parentID, params object[] values)
        {
            int objID = table.NewObject(parentID);
            DataRow row = table.DtTable.Rows[table.DtTable.Rows.Count - 1];
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            return objID;
        }

        /// <summary>
        /// The root names the template, HEAD holds the common items, and the process card is a CARD
        /// laid out as the operation table says; the operation cards follow it.
        /// </summary>
        private static XmlDocument ExportXml(BritezaProcessData data)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("CAPPDATA");
            doc.AppendChild(root);
            root.SetAttribute("ExcelTemplateFileName", "CardTemplate.xlsx");
            XmlElement head = XmlConfigFile.AddChildElement(doc, root, "HEAD");
            Assert.Equal(1, data.ProcessTable.ExportCommonNodeToExcel(ref doc, ref head));
            BritezaDataTable operations = data.GetDataTable("T_Oper_T_ProcessOper");
            XmlElement card = XmlConfigFile.AddChildElement(doc, root, "CARD");
            card.SetAttribute("ExcelSheetName", operations.ExcelSheetName);
            card.SetAttribute("ExcelCtnSheetName", operations.ExcelCtnSheetName);
            card.SetAttribute("TotalPage", operations.TotalPage);
            card.SetAttribute("NoPage", operations.NoPage);
            Assert.Equal(1, operations.ExportProcessCardTableToExcel(ref doc, ref card));
            return doc;
        }

        private static string[] Cells(IXLWorksheet sheet, params string[] cells)
        {
            return cells.Select(cell => sheet.Cell(cell).GetString()).ToArray();
        }

        private static byte[] Hash(string fileName)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return sha.ComputeHash(File.ReadAllBytes(fileName));
            }
        }
    }
}
