using System;
using System.Windows.Forms;

namespace DataModal
{
    /// <summary>
    /// 输入数量对话框
    /// </summary>
    /// <!--eng>
    ///  Input Number Dialog
    /// </eng-->
    public class BritezaInputNumber : Form
    {
        private NumericUpDown numericUpDown1 = new NumericUpDown();
        /// <summary>
        /// 输入的数量
        /// </summary>
        /// <!--eng>
        /// The number entered
        /// </eng-->
        public int NumberValue
        {
            get { return (int)this.numericUpDown1.Value; }
            set { this.numericUpDown1.Value = value; }
        }
        public BritezaInputNumber()
        {
            Button buttonOK = new Button();
            Button buttonCancel = new Button();
            this.numericUpDown1.Minimum = 1;
            this.numericUpDown1.Maximum = 1000;
            this.numericUpDown1.Location = new System.Drawing.Point(12, 12);
            buttonOK.Text = "确定";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(12, 44);
            buttonCancel.Text = "取消";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(96, 44);
            this.Text = "输入数量";
            this.ClientSize = new System.Drawing.Size(184, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
        }
    }
}
