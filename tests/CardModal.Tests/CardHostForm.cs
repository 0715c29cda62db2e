using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace CardModal.Tests
{
    /// <summary>
    /// The host's part for the card tests: a form implementing IBritezaProcessDataForm that reads the
    /// shipped configuration, builds the card from its CARD node and shows it; plus the user's input
    /// (keys, clicks, menu items, answers to dialogs).
    /// </summary>
    internal class CardHostForm : Form, IBritezaProcessDataForm
    {
        public BritezaProcessData ProcessData = new BritezaProcessData();
        public BritezaCardTemplate Template;
        public XmlElement ConfigRoot;
        public string KnowRelaQuery;
        public string[,] KnowCells;

        public BritezaCardTable CurrentCardTable { get; set; }
        public bool InitFinish { get; set; }
        public int ReadOnly { get; set; }
        public string CurrentCellKnowTableName { get; set; } = "";
        public string CurrentCellKnowFieldName { get; set; } = "";
        public int ShowKnowTable(string tabName, string cond) { return 1; }
        public int ShowKnowRelaTable(string tabName, string cond) { KnowRelaQuery = tabName; return 1; }
        public int SendMessage(int id, string msg, string cond) { return 1; }
        public void KnowToLib(ref string[,] cellData) { KnowCells = cellData; }
        public int SetToolBar(int readOnly) { return 1; }
        public int GetFirstTableRows() { return Template.GetFirstTableRows(); }
        public int SetPasteEnable() { return 1; }
        public int GetFormHandle() { return Handle.ToInt32(); }

        /// <summary>
        /// Reads the shipped configuration into ProcessData (settings, attributes, data tables), on the
        /// PLM database when one is given.
        /// </summary>
        public CardHostForm(int allowAddNew = 1, Interop.EAPLib.ICxDalDatabase db = null)
        {
            ConfigRoot = TestFiles.LoadConfig().DocumentElement;
            ProcessData.PlmDatabase = db;
            ProcessData.ReadConfigNode(ConfigRoot);
            ProcessData.AllowAddNew = allowAddNew;
            ClientSize = new Size(900, 560);
        }

        /// <summary>
        /// A new template for ProcessData with the host's find parameters and text editor.
        /// </summary>
        public BritezaCardTemplate NewTemplate()
        {
            BritezaCardTemplate template = new BritezaCardTemplate();
            template.ProcessData = ProcessData;
            template.IProcessDataForm = this;
            template.FindPara = new FcxFindPara();
            template.TextEditorObject = new FcxTextEditorObject();
            template.TextEditorObject.GridRowHeight = ProcessData.GridRowHeight;
            template.Dock = DockStyle.Fill;
            return template;
        }

        /// <summary>
        /// Builds the card from the CARD node, binds its grids (InitTemplate) and shows it.
        /// </summary>
        public CardHostForm ShowCard()
        {
            Template = NewTemplate();
            Controls.Add(Template);
            Template.ReadCardTablesConfigNode(ConfigRoot["CARD"]);
            Template.InitTemplate();
            Show();
            Application.DoEvents();
            return this;
        }

        public BritezaDataTable Table(string name) { return ProcessData.GetDataTable(name); }
        public BritezaDataTable Opers { get { return Table("T_Oper_T_ProcessOper"); } }
        public BritezaCardTable OperCard { get { return Card("T_Oper_T_ProcessOper"); } }
        public UltraGrid OperGrid { get { return OperCard.ultraGrid1; } }
        public BritezaCardTable Card(string gridName)
        {
            foreach (BritezaCardTable table in Template.CardTables)
            {
                if (table.ultraGrid1.Name == gridName) return table;
            }
            return null;
        }

        /// <summary>
        /// A process with operations 10, 20 and 30; operation 10 has a machine and a step with a tool.
        /// Returns the operation rows.
        /// </summary>
        public List<DataRow> AddProcess()
        {
            int processID = ProcessData.ProcessTable.NewProcess(0, "P1", "机加工艺", "1", "", "", "");
            ProcessData.ProcessObjID = processID;
            ProcessData.ParentObjID = 7;
            DataRow process = Find(ProcessData.ProcessTable, processID);
            process["工艺编号"] = "GY-1";
            process["材料"] = "45钢";
            List<DataRow> opers = new List<DataRow>();
            string[,] values = { { "10", "车削", "车外圆" }, { "20", "铣削", "铣平面" }, { "30", "钻孔", "钻孔 φ10" } };
            for (int i = 0; i < 3; i++)
            {
                int operID = Opers.AddObjectAfter(7, 0, 0, processID, processID);
                DataRow oper = Find(Opers, operID);
                oper["零件号"] = "LJ-1";
                oper["工序号"] = values[i, 0];
                oper["工序名称"] = values[i, 1];
                oper["工序内容"] = values[i, 2];
                oper["ObjState"] = 2;
                oper["IsUpdate"] = 0;
                opers.Add(oper);
            }
            int firstOper = (int)opers[0]["roleB_id"];
            int equipID = Table("T_Equip_T_OperEquip").AddObjectAfter(7, 0, 0, firstOper, firstOper);
            Find(Table("T_Equip_T_OperEquip"), equipID)["设备名称"] = "车床";
            int stepID = Table("T_Step_T_OperStep").AddObjectAfter(7, 0, 0, firstOper, firstOper);
            Find(Table("T_Step_T_OperStep"), stepID)["工步内容"] = "粗车";
            int toolID = Table("T_Tool_T_StepTool").AddObjectAfter(7, 0, 0, stepID, stepID);
            Find(Table("T_Tool_T_StepTool"), toolID)["工装名称"] = "外圆车刀";
            return opers;
        }
        /// <summary>
        /// The row whose roleB_id is id (the value the Add/Insert calls return).
        /// </summary>
        public static DataRow Find(BritezaDataTable table, int id) { return table.DtTable.Select("roleB_id=" + id)[0]; }
        /// <summary>
        /// The values of a column in DataTable order.
        /// </summary>
        public static string Column(BritezaDataTable table, string column)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in table.DtTable.Rows) values.Add(Convert.ToString(row[column]));
            return string.Join(",", values);
        }

        #region user input
        public static void Key(Control grid, Keys keys)
        {
            KeyEventArgs e = new KeyEventArgs(keys);
            Invoke(grid, "OnKeyDown", e);
            if (!e.SuppressKeyPress && (keys & Keys.Modifiers) == 0 && (keys & Keys.KeyCode) >= Keys.A && (keys & Keys.KeyCode) <= Keys.Z)
            {
                Invoke(grid, "OnKeyPress", new KeyPressEventArgs(char.ToLower((char)(keys & Keys.KeyCode))));
            }
            Application.DoEvents();
        }
        /// <summary>
        /// A click on the cell (left button) or a right click on it.
        /// </summary>
        public static void Click(UltraGridCell cell, MouseButtons button = MouseButtons.Left, int dy = 0)
        {
            UltraGrid grid = GridOf(cell);
            Rectangle r = CellBounds(cell);
            if (r.IsEmpty) throw new InvalidOperationException("cell not shown");
            MouseEventArgs e = new MouseEventArgs(button, 1, r.X + 3, r.Y + 3 + dy, 0);
            Invoke(grid, "OnMouseDown", e);
            Invoke(grid, "OnMouseUp", e);
            Application.DoEvents();
        }
        /// <summary>
        /// Where the grid shows the cell; empty when it is not shown.
        /// </summary>
        public static Rectangle CellBounds(UltraGridCell cell)
        {
            return (Rectangle)typeof(UltraGrid).GetMethod("CellBounds", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GridOf(cell), new object[] { cell });
        }
        public static void Mouse(Control control, string method, MouseButtons button)
        {
            Invoke(control, method, new MouseEventArgs(button, 1, 3, 3, 0));
            Application.DoEvents();
        }
        private static UltraGrid GridOf(UltraGridCell cell)
        {
            return (UltraGrid)typeof(UltraGridBand).GetField("Grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell.Band);
        }
        private static void Invoke(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
        /// <summary>
        /// Clicks one of the card table's own menu items, by its field name.
        /// </summary>
        public static void Menu(BritezaCardTable card, string item)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)typeof(BritezaCardTable).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card);
            menuItem.Enabled = true;
            menuItem.PerformClick();
            Application.DoEvents();
        }
        /// <summary>
        /// Answers the next modal dialog of the action: answer gets each open form but this one and
        /// returns true once it has answered. A dialog still open after 10 s is closed and fails the test.
        /// </summary>
        public void Answer(Action action, Func<Form, bool> answer)
        {
            bool answered = false;
            DateTime end = DateTime.Now.AddSeconds(10);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Forms())
                {
                    if (form == this || answered) continue;
                    if (answer(form)) answered = true;
                    else if (DateTime.Now > end) form.Close();
                }
                if (answered || DateTime.Now > end) timer.Stop();
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            if (!answered) throw new TimeoutException("no dialog answered");
        }
        private static List<Form> Forms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form form in Application.OpenForms) forms.Add(form);
            return forms;
        }
        /// <summary>
        /// Clicks the button with this text (a message box's Yes or OK).
        /// </summary>
        public static bool Button(Form form, string text)
        {
            foreach (Control control in form.Controls)
            {
                if (control is Button && control.Text.Replace("&", "") == text)
                {
                    ((Button)control).PerformClick();
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
