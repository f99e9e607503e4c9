namespace WinApp
{
    partial class PaperPrintInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperPrintInfo));
            this.cBox_DoublePrint = new System.Windows.Forms.CheckBox();
            this.txt_Subtotal = new System.Windows.Forms.Label();
            this.label_Kinds = new System.Windows.Forms.Label();
            this.cbCount = new System.Windows.Forms.ComboBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.cbSize = new System.Windows.Forms.ComboBox();
            this.btn_GotoOrderList = new System.Windows.Forms.Button();
            this.label_SubTotal = new System.Windows.Forms.Label();
            this.label_Count = new System.Windows.Forms.Label();
            this.label_Texture = new System.Windows.Forms.Label();
            this.label_Size = new System.Windows.Forms.Label();
            this.label_Style = new System.Windows.Forms.Label();
            this.cbPtypeName = new System.Windows.Forms.ComboBox();
            this.cbPrice = new System.Windows.Forms.ComboBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.Label_Yuan = new System.Windows.Forms.Label();
            this.label_Fare = new System.Windows.Forms.Label();
            this.CheckBox_Test = new System.Windows.Forms.CheckBox();
            this.label_Unit = new System.Windows.Forms.Label();
            this.cb_Unit = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // cBox_DoublePrint
            // 
            this.cBox_DoublePrint.AutoSize = true;
            this.cBox_DoublePrint.BackColor = System.Drawing.Color.Transparent;
            this.cBox_DoublePrint.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cBox_DoublePrint.ForeColor = System.Drawing.Color.Black;
            this.cBox_DoublePrint.Location = new System.Drawing.Point(387, 96);
            this.cBox_DoublePrint.Name = "cBox_DoublePrint";
            this.cBox_DoublePrint.Size = new System.Drawing.Size(78, 17);
            this.cBox_DoublePrint.TabIndex = 32;
            this.cBox_DoublePrint.Text = "雙面印刷";
            this.cBox_DoublePrint.UseVisualStyleBackColor = false;
            this.cBox_DoublePrint.CheckedChanged += new System.EventHandler(this.cBox_DoublePrint_CheckedChanged);
            // 
            // txt_Subtotal
            // 
            this.txt_Subtotal.AutoEllipsis = true;
            this.txt_Subtotal.AutoSize = true;
            this.txt_Subtotal.BackColor = System.Drawing.Color.Transparent;
            this.txt_Subtotal.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txt_Subtotal.ForeColor = System.Drawing.Color.Red;
            this.txt_Subtotal.Location = new System.Drawing.Point(315, 249);
            this.txt_Subtotal.Name = "txt_Subtotal";
            this.txt_Subtotal.Size = new System.Drawing.Size(14, 13);
            this.txt_Subtotal.TabIndex = 31;
            this.txt_Subtotal.Text = "0";
            // 
            // label_Kinds
            // 
            this.label_Kinds.AutoSize = true;
            this.label_Kinds.BackColor = System.Drawing.Color.Transparent;
            this.label_Kinds.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Kinds.ForeColor = System.Drawing.Color.Black;
            this.label_Kinds.Location = new System.Drawing.Point(310, 97);
            this.label_Kinds.Name = "label_Kinds";
            this.label_Kinds.Size = new System.Drawing.Size(59, 13);
            this.label_Kinds.TabIndex = 30;
            this.label_Kinds.Text = "模板类型";
            // 
            // cbCount
            // 
            this.cbCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCount.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbCount.FormattingEnabled = true;
            this.cbCount.Location = new System.Drawing.Point(314, 207);
            this.cbCount.Name = "cbCount";
            this.cbCount.Size = new System.Drawing.Size(195, 21);
            this.cbCount.TabIndex = 29;
            this.cbCount.SelectedIndexChanged += new System.EventHandler(this.cbCount_SelectedIndexChanged);
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(313, 169);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(196, 21);
            this.cbMaterial.TabIndex = 28;
            this.cbMaterial.SelectedIndexChanged += new System.EventHandler(this.cbMaterial_SelectedIndexChanged);
            // 
            // cbSize
            // 
            this.cbSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSize.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbSize.FormattingEnabled = true;
            this.cbSize.Location = new System.Drawing.Point(313, 131);
            this.cbSize.Name = "cbSize";
            this.cbSize.Size = new System.Drawing.Size(196, 21);
            this.cbSize.TabIndex = 27;
            this.cbSize.SelectedIndexChanged += new System.EventHandler(this.cbSize_SelectedIndexChanged);
            // 
            // btn_GotoOrderList
            // 
            this.btn_GotoOrderList.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btn_GotoOrderList.Location = new System.Drawing.Point(493, 406);
            this.btn_GotoOrderList.Name = "btn_GotoOrderList";
            this.btn_GotoOrderList.Size = new System.Drawing.Size(75, 32);
            this.btn_GotoOrderList.TabIndex = 26;
            this.btn_GotoOrderList.Text = "下一步";
            this.btn_GotoOrderList.UseVisualStyleBackColor = true;
            this.btn_GotoOrderList.Click += new System.EventHandler(this.btn_GotoOrderList_Click);
            // 
            // label_SubTotal
            // 
            this.label_SubTotal.AutoSize = true;
            this.label_SubTotal.BackColor = System.Drawing.Color.Transparent;
            this.label_SubTotal.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_SubTotal.ForeColor = System.Drawing.Color.Black;
            this.label_SubTotal.Location = new System.Drawing.Point(258, 249);
            this.label_SubTotal.Name = "label_SubTotal";
            this.label_SubTotal.Size = new System.Drawing.Size(46, 13);
            this.label_SubTotal.TabIndex = 24;
            this.label_SubTotal.Text = "小計：";
            // 
            // label_Count
            // 
            this.label_Count.AutoSize = true;
            this.label_Count.BackColor = System.Drawing.Color.Transparent;
            this.label_Count.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Count.ForeColor = System.Drawing.Color.Black;
            this.label_Count.Location = new System.Drawing.Point(258, 211);
            this.label_Count.Name = "label_Count";
            this.label_Count.Size = new System.Drawing.Size(46, 13);
            this.label_Count.TabIndex = 23;
            this.label_Count.Text = "數量：";
            // 
            // label_Texture
            // 
            this.label_Texture.AutoSize = true;
            this.label_Texture.BackColor = System.Drawing.Color.Transparent;
            this.label_Texture.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Texture.ForeColor = System.Drawing.Color.Black;
            this.label_Texture.Location = new System.Drawing.Point(258, 173);
            this.label_Texture.Name = "label_Texture";
            this.label_Texture.Size = new System.Drawing.Size(46, 13);
            this.label_Texture.TabIndex = 22;
            this.label_Texture.Text = "紙質：";
            // 
            // label_Size
            // 
            this.label_Size.AutoSize = true;
            this.label_Size.BackColor = System.Drawing.Color.Transparent;
            this.label_Size.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Size.ForeColor = System.Drawing.Color.Black;
            this.label_Size.Location = new System.Drawing.Point(232, 135);
            this.label_Size.Name = "label_Size";
            this.label_Size.Size = new System.Drawing.Size(72, 13);
            this.label_Size.TabIndex = 21;
            this.label_Size.Text = "紙張大小：";
            // 
            // label_Style
            // 
            this.label_Style.AutoSize = true;
            this.label_Style.BackColor = System.Drawing.Color.Transparent;
            this.label_Style.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Style.ForeColor = System.Drawing.Color.Black;
            this.label_Style.Location = new System.Drawing.Point(258, 97);
            this.label_Style.Name = "label_Style";
            this.label_Style.Size = new System.Drawing.Size(46, 13);
            this.label_Style.TabIndex = 20;
            this.label_Style.Text = "類別：";
            // 
            // cbPtypeName
            // 
            this.cbPtypeName.FormattingEnabled = true;
            this.cbPtypeName.Location = new System.Drawing.Point(474, 94);
            this.cbPtypeName.Name = "cbPtypeName";
            this.cbPtypeName.Size = new System.Drawing.Size(121, 21);
            this.cbPtypeName.TabIndex = 34;
            // 
            // cbPrice
            // 
            this.cbPrice.FormattingEnabled = true;
            this.cbPrice.Location = new System.Drawing.Point(474, 242);
            this.cbPrice.Name = "cbPrice";
            this.cbPrice.Size = new System.Drawing.Size(121, 21);
            this.cbPrice.TabIndex = 35;
            this.cbPrice.SelectedIndexChanged += new System.EventHandler(this.cbPrice_SelectedIndexChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(474, 281);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 36;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(158, 66);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 37;
            this.button1.Text = "獲取紙張";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Label_Yuan
            // 
            this.Label_Yuan.AutoSize = true;
            this.Label_Yuan.BackColor = System.Drawing.Color.Transparent;
            this.Label_Yuan.Font = new System.Drawing.Font("PMingLiU", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label_Yuan.Location = new System.Drawing.Point(359, 248);
            this.Label_Yuan.Name = "Label_Yuan";
            this.Label_Yuan.Size = new System.Drawing.Size(22, 14);
            this.Label_Yuan.TabIndex = 38;
            this.Label_Yuan.Text = "元";
            // 
            // label_Fare
            // 
            this.label_Fare.AutoSize = true;
            this.label_Fare.BackColor = System.Drawing.Color.Transparent;
            this.label_Fare.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Fare.Location = new System.Drawing.Point(315, 282);
            this.label_Fare.Name = "label_Fare";
            this.label_Fare.Size = new System.Drawing.Size(151, 15);
            this.label_Fare.TabIndex = 39;
            this.label_Fare.Text = "運費將於結帳時顯示";
            // 
            // CheckBox_Test
            // 
            this.CheckBox_Test.AutoSize = true;
            this.CheckBox_Test.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CheckBox_Test.ForeColor = System.Drawing.Color.DarkGreen;
            this.CheckBox_Test.Location = new System.Drawing.Point(349, 47);
            this.CheckBox_Test.Name = "CheckBox_Test";
            this.CheckBox_Test.Size = new System.Drawing.Size(70, 24);
            this.CheckBox_Test.TabIndex = 40;
            this.CheckBox_Test.Text = "測試";
            this.CheckBox_Test.UseVisualStyleBackColor = true;
            this.CheckBox_Test.CheckedChanged += new System.EventHandler(this.CheckBox_Test_CheckedChanged);
            // 
            // label_Unit
            // 
            this.label_Unit.AutoSize = true;
            this.label_Unit.BackColor = System.Drawing.Color.Transparent;
            this.label_Unit.Font = new System.Drawing.Font("PMingLiU", 9.75F);
            this.label_Unit.ForeColor = System.Drawing.Color.Black;
            this.label_Unit.Location = new System.Drawing.Point(511, 211);
            this.label_Unit.Name = "label_Unit";
            this.label_Unit.Size = new System.Drawing.Size(33, 13);
            this.label_Unit.TabIndex = 41;
            this.label_Unit.Text = "單位";
            // 
            // cb_Unit
            // 
            this.cb_Unit.FormattingEnabled = true;
            this.cb_Unit.Location = new System.Drawing.Point(474, 307);
            this.cb_Unit.Name = "cb_Unit";
            this.cb_Unit.Size = new System.Drawing.Size(121, 21);
            this.cb_Unit.TabIndex = 42;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.groupBox1.Location = new System.Drawing.Point(-2, -8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(142, 478);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(172)))), ((int)(((byte)(172)))));
            this.label5.Location = new System.Drawing.Point(30, 167);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "預覽效果";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(172)))), ((int)(((byte)(172)))));
            this.label4.Location = new System.Drawing.Point(30, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "確認設定結果";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::WinApp.Properties.Resources.tick;
            this.pictureBox2.Location = new System.Drawing.Point(11, 37);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(13, 13);
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(172)))), ((int)(((byte)(172)))));
            this.label1.Location = new System.Drawing.Point(30, 247);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "完成";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(172)))), ((int)(((byte)(172)))));
            this.label7.Location = new System.Drawing.Point(30, 207);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 5;
            this.label7.Text = "確認訂購與上傳";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(30, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 35);
            this.label3.TabIndex = 1;
            this.label3.Text = "選擇紙張與印刷資訊";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(30, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "登入線上印刷服務";
            // 
            // PaperPrintInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::WinApp.Properties.Resources.PM8_bg;
            this.ClientSize = new System.Drawing.Size(607, 466);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cb_Unit);
            this.Controls.Add(this.label_Unit);
            this.Controls.Add(this.CheckBox_Test);
            this.Controls.Add(this.label_Fare);
            this.Controls.Add(this.Label_Yuan);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.cbPrice);
            this.Controls.Add(this.cbPtypeName);
            this.Controls.Add(this.cBox_DoublePrint);
            this.Controls.Add(this.txt_Subtotal);
            this.Controls.Add(this.label_Kinds);
            this.Controls.Add(this.cbCount);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.cbSize);
            this.Controls.Add(this.btn_GotoOrderList);
            this.Controls.Add(this.label_SubTotal);
            this.Controls.Add(this.label_Count);
            this.Controls.Add(this.label_Texture);
            this.Controls.Add(this.label_Size);
            this.Controls.Add(this.label_Style);
            this.Font = new System.Drawing.Font("PMingLiU", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaperPrintInfo";
            this.Text = "選擇紙張與印刷資訊";
            this.Load += new System.EventHandler(this.NewPaperInfo_Load);
            this.Activated += new System.EventHandler(this.NewPaperInfo_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NewPaperInfo_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewPaperInfo_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cBox_DoublePrint;
        private System.Windows.Forms.Label txt_Subtotal;
        private System.Windows.Forms.Label label_Kinds;
        private System.Windows.Forms.ComboBox cbCount;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.ComboBox cbSize;
        private System.Windows.Forms.Button btn_GotoOrderList;
        private System.Windows.Forms.Label label_SubTotal;
        private System.Windows.Forms.Label label_Count;
        private System.Windows.Forms.Label label_Texture;
        private System.Windows.Forms.Label label_Size;
        private System.Windows.Forms.Label label_Style;
        private System.Windows.Forms.ComboBox cbPtypeName;
        private System.Windows.Forms.ComboBox cbPrice;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label Label_Yuan;
        private System.Windows.Forms.Label label_Fare;
        private System.Windows.Forms.CheckBox CheckBox_Test;
        private System.Windows.Forms.Label label_Unit;
        private System.Windows.Forms.ComboBox cb_Unit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
