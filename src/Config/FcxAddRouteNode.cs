using System;
using System.Windows.Forms;

namespace Config
{
    /// <summary>
    /// 添加路线点对话框
    /// </summary>
    /// <!--eng>
    ///  Add Route Node Dialog
    /// </eng-->
    public class FcxAddRouteNode : Form
    {
        /// <summary>
        /// 路线点列表(序号,名称;Tag为路线点ID)
        /// </summary>
        public ListView RouteNodeList = new ListView();
        /// <summary>
        /// 选中的路线点ID(""表示没有选择)
        /// </summary>
        /// <!--eng>
        /// ID of the chosen route node ("" when none is chosen)
        /// </eng-->
        public string RouteNodeID = "";
        /// <summary>
        /// 选中的路线点名称
        /// </summary>
        /// <!--eng>
        /// Name of the chosen route node
        /// </eng-->
        public string RouteNodeName = "";
        /// <summary>
        /// 对话框标题
        /// </summary>
        /// <!--eng>
        /// Caption of the dialog
        /// </eng-->
        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
        public FcxAddRouteNode()
        {
            Button buttonOK = new Button();
            Button buttonCancel = new Button();
            this.RouteNodeList.View = View.Details;
            this.RouteNodeList.FullRowSelect = true;
            this.RouteNodeList.MultiSelect = false;
            this.RouteNodeList.Columns.Add("序号", 60);
            this.RouteNodeList.Columns.Add("路线点", 200);
            this.RouteNodeList.SetBounds(12, 12, 280, 200);
            this.RouteNodeList.DoubleClick += new EventHandler(buttonOK_Click);
            buttonOK.Text = "确定";
            buttonOK.SetBounds(136, 222, 75, 23);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.Text = "取消";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(217, 222, 75, 23);
            this.Text = "添加路线点";
            this.ClientSize = new System.Drawing.Size(304, 257);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = buttonCancel;
            this.Controls.Add(this.RouteNodeList);
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
        }
        /// <summary>
        /// 添加一个可选路线点
        /// </summary>
        /// <!--eng>
        /// Adds a route node that can be chosen
        /// </eng-->
        public void AddRouteNode(string routeNodeID, string orderNo, string nodeName)
        {
            ListViewItem item = new ListViewItem(new string[] { orderNo, nodeName });
            item.Tag = routeNodeID;
            this.RouteNodeList.Items.Add(item);
        }
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.RouteNodeList.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.RouteNodeList.SelectedItems[0];
            this.RouteNodeID = item.Tag.ToString();
            this.RouteNodeName = item.SubItems[1].Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
