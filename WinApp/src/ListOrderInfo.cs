/*
 * Lists the chosen product's type, size, material, quantity and subtotal from ClientData, then
 * moves forward to Upload or back to PaperPrintInfo. Both buttons hide this form instead of
 * closing it, while closing it sends the cancel message and exits.
 */
using System;
using System.Windows.Forms;

namespace WinApp
{
    /// <summary>
    /// Wizard step that lists the chosen order before it is uploaded.
    /// </summary>
    public class ListOrderInfo : System.Windows.Forms.Form
    {
        public ListOrderInfo()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            label_Order = new System.Windows.Forms.Label();
            btn_GotoUpload = new System.Windows.Forms.Button();
            btn_BacktoPaperPrintInfo = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label_Order
            // 
            label_Order.Location = new System.Drawing.Point(40, 40);
            label_Order.Name = "label_Order";
            label_Order.Size = new System.Drawing.Size(520, 200);
            label_Order.TabIndex = 0;
            // 
            // btn_GotoUpload
            // 
            btn_GotoUpload.Location = new System.Drawing.Point(493, 406);
            btn_GotoUpload.Name = "btn_GotoUpload";
            btn_GotoUpload.Size = new System.Drawing.Size(88, 28);
            btn_GotoUpload.TabIndex = 1;
            btn_GotoUpload.Text = "確認訂購";
            btn_GotoUpload.UseVisualStyleBackColor = true;
            btn_GotoUpload.Click += new System.EventHandler(this.btn_GotoUpload_Click);
            // 
            // btn_BacktoPaperPrintInfo
            // 
            btn_BacktoPaperPrintInfo.Location = new System.Drawing.Point(399, 406);
            btn_BacktoPaperPrintInfo.Name = "btn_BacktoPaperPrintInfo";
            btn_BacktoPaperPrintInfo.Size = new System.Drawing.Size(88, 28);
            btn_BacktoPaperPrintInfo.TabIndex = 2;
            btn_BacktoPaperPrintInfo.Text = "上一步";
            btn_BacktoPaperPrintInfo.UseVisualStyleBackColor = true;
            btn_BacktoPaperPrintInfo.Click += new System.EventHandler(this.btn_BacktoPaperPrintInfo_Click);
            // 
            // ListOrderInfo
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(607, 466);
            Controls.Add(label_Order);
            Controls.Add(btn_GotoUpload);
            Controls.Add(btn_BacktoPaperPrintInfo);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ListOrderInfo";
            Text = "預覽效果";
            Load += new System.EventHandler(this.ListOrderInfo_Load);
            FormClosing += new FormClosingEventHandler(this.ListOrderInfo_FormClosing);
            ResumeLayout(false);
        }
        #endregion

        private Label label_Order;
        private Button btn_GotoUpload;
        private Button btn_BacktoPaperPrintInfo;

        private void ListOrderInfo_Load(object sender, EventArgs e)
        {
            // Empty ClientData fields simply show as blanks after their labels.
            label_Order.Text = "類別：" + ClientData.PtypeName + "\n\n"
                + "紙張大小：" + ClientData.PfinishedSize + "\n\n"
                + "紙質：" + ClientData.Pmaterial + "\n\n"
                + "數量：" + ClientData.Pquantity + " " + ClientData.PthisUnit + "\n\n"
                + "小計：" + ClientData.Pamount + " 元";
        }

        private void btn_GotoUpload_Click(object sender, EventArgs e)
        {
            Hide();
            Upload frm = new Upload();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Show();
        }

        private void btn_BacktoPaperPrintInfo_Click(object sender, EventArgs e)
        {
            Hide();
            // A new instance is created on every click instead of showing an earlier one, so only
            // the static ClientData fields carry values across.
            PaperPrintInfo frm = new PaperPrintInfo();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Show();
        }

        private void ListOrderInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);  //send cancel msg to WebPrint.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();  // Mono raises this again from Application.Exit
        }
    }
}
