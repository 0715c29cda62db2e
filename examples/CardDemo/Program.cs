using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CardModal;
using Interop.EAPLib;

namespace CardDemo
{
    /// <summary>
    /// The host application's part: opens the PLM database (the SQLite stand-in), reads the card
    /// configuration, opens or makes a process and shows its card, with Save and Export to Excel.
    /// Usage: CardDemo database-file [process-id]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Exit codes: 2 for a usage error, 1 when the configuration or the requested process
            // cannot be loaded, 0 after the window closes.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: CardDemo database-file [process-id]");
                return 2;
            }
            string appFolder = AppDomain.CurrentDomain.BaseDirectory;
            string dbFile = Path.GetFullPath(args[0]);
            // Existence is checked before CxDalDatabase is constructed. Only a file that was
            // missing at start gets Schema.sql run on it.
            bool isNew = !File.Exists(dbFile);
            using (CxDalDatabase db = new CxDalDatabase(dbFile))
            {
                if (isNew)
                {
                    db.initialize_sql(File.ReadAllText(Path.Combine(appFolder, "ConfigFile", "Schema.sql")));
                    db.execute_sql();
                }
                // CurrentUser is static and is set before the process data instance is made.
                BritezaProcessData.CurrentUser = Environment.UserName;
                BritezaProcessData processData = new BritezaProcessData();
                processData.PlmDatabase = db;
                XmlConfigFile config = new XmlConfigFile(Path.Combine(appFolder, "ConfigFile", "CardConfig.xml"));
                // Any result other than 1 ends the run with exit code 1. The using block still
                // disposes the database.
                if (processData.ReadConfigNode(config.XmlRootNode) != 1) return 1;

                BritezaDataTable processTable = processData.ProcessTable;
                // A new process ID is made even when args[1] names a process. That process is then
                // opened with mode 0. Failing to open it ends the run with exit code 1.
                processData.ProcessObjID = processTable.NewProcess(processData.ParentObjID, processData.RegulationsName, processData.RegulationsName, "0", "", "", "");
                if (args.Length > 1 && processTable.OpenProcessDatabaseTable(args[1], 0) != 1)
                {
                    Console.Error.WriteLine("process " + args[1] + " cannot be opened for editing");
                    return 1;
                }

                // If the configuration root has no CARD element, cardNode is null and GetAttribute
                // throws.
                XmlElement cardNode = config.XmlRootNode["CARD"];
                CardForm form = new CardForm(processData, cardNode.GetAttribute("Name"));
                // The card tables are read before InitTemplate. InitFinish becomes true only after
                // the template is initialised.
                form.CardTemplate.ReadCardTablesConfigNode(cardNode);
                form.CardTemplate.InitTemplate();
                form.InitFinish = true;

                MenuStrip menu = new MenuStrip();
                menu.Items.Add("保存(&S)", null, delegate
                {
                    // Any cell edit is ended first, so a value still being typed is in the table
                    // before UpdateDataOrder runs and the save follows.
                    form.CardTemplate.EndCellEdit();
                    form.CardTemplate.UpdateDataOrder();
                    if (processTable.SaveDatabaseTableEap(0, null) == 1)
                    {
                        // The title shows the process ID only after a save that returned 1.
                        form.Text = form.CardTemplate.Name + " " + processData.ProcessObjID;
                        Console.WriteLine("saved process " + processData.ProcessObjID);
                    }
                });
                menu.Items.Add("导出Excel(&E)", null, delegate
                {
                    form.CardTemplate.EndCellEdit();
                    // The workbook goes beside the database file under the same name, for example
                    // "C:\data\plm.db" gives "C:\data\plm.xlsx".
                    string excelFile = Path.ChangeExtension(dbFile, ".xlsx");
                    ExportToExcel(processData, excelFile, Path.Combine(appFolder, "Template"));
                    Console.WriteLine("exported " + excelFile);
                });
                form.MainMenuStrip = menu;
                form.Controls.Add(menu);
                // Run blocks until the form closes, so the database stays open for the whole
                // session inside the using block.
                Application.Run(form);
            }
            return 0;
        }

        /// <summary>
        /// Builds the card's XML with the …ToExcel methods and writes it into a workbook made from the template.
        /// </summary>
        private static void ExportToExcel(BritezaProcessData processData, string excelFile, string templatePath)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("CAPPDATA");
            doc.AppendChild(root);
            // Only the template file name is recorded here. Its folder is passed separately as
            // templatePath.
            root.SetAttribute("ExcelTemplateFileName", "CardTemplate.xlsx");
            XmlElement head = XmlConfigFile.AddChildElement(doc, root, "HEAD");
            // HEAD holds the process table's common data. CARD, built below, holds the operations
            // table "T_Oper_T_ProcessOper" with its sheet names and page attributes.
            processData.ProcessTable.ExportCommonNodeToExcel(ref doc, ref head);
            BritezaDataTable operations = processData.GetDataTable("T_Oper_T_ProcessOper");
            XmlElement card = XmlConfigFile.AddChildElement(doc, root, "CARD");
            card.SetAttribute("ExcelSheetName", operations.ExcelSheetName);
            card.SetAttribute("ExcelCtnSheetName", operations.ExcelCtnSheetName);
            card.SetAttribute("TotalPage", operations.TotalPage);
            card.SetAttribute("NoPage", operations.NoPage);
            operations.ExportProcessCardTableToExcel(ref doc, ref card);
            // The finished document has the root CAPPDATA with HEAD and then CARD as its children.
            new FcxOutputExcelCard().ExportCappDataToExcelFile(ref doc, excelFile, templatePath);
        }
    }
}
