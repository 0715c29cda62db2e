using System;
using System.Windows.Forms;
using CardModal;

namespace CardDemo
{
    /// <summary>
    /// The host's window: shows the card and does the host's part of IBritezaProcessDataForm, plainly.
    /// </summary>
    public class CardForm : Form, IBritezaProcessDataForm
    {
        /// <summary>
        /// Created when the field is initialised, so the template already exists when the
        /// constructor sets its properties and when the form adds it to its controls.
        /// </summary>
        public BritezaCardTemplate CardTemplate = new BritezaCardTemplate();
        public BritezaCardTable CurrentCardTable { get; set; }
        public bool InitFinish { get; set; }
        public int ReadOnly { get; set; }
        public string CurrentCellKnowTableName { get; set; }
        public string CurrentCellKnowFieldName { get; set; }

        public CardForm(BritezaProcessData processData, string cardName)
        {
            this.Text = cardName;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.CardTemplate.Name = cardName;
            this.CardTemplate.Dock = DockStyle.Fill;
            this.CardTemplate.ProcessData = processData;
            // The template calls back into this form through IProcessDataForm, so those calls land
            // on the methods below.
            this.CardTemplate.IProcessDataForm = this;
            this.CardTemplate.FindPara = new FcxFindPara();
            this.CardTemplate.TextEditorObject = new FcxTextEditorObject();
            this.Controls.Add(this.CardTemplate);
        }

        /// <summary>
        /// ShowKnowTable and ShowKnowRelaTable return 0. SendMessage, SetToolBar and SetPasteEnable
        /// return 1 and do nothing else.
        /// </summary>
        public int ShowKnowTable(string tabName, string cond) { return 0; }
        public int ShowKnowRelaTable(string tabName, string cond) { return 0; }
        public int SendMessage(int id, string msg, string cond) { return 1; }
        public void KnowToLib(ref string[,] cellData) { }
        public int SetToolBar(int readOnly) { return 1; }
        public int GetFirstTableRows() { return this.CardTemplate.GetFirstTableRows(); }
        public int SetPasteEnable() { return 1; }
        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet.
        /// </summary>
        public int GetFormHandle() { return this.Handle.ToInt32(); }
    }
}
