/*
 * Runs the paper-selection step of an ordering flow. It loads a product catalogue from a web
 * service once, caches it in ClientData.dt_Alldatas, and narrows it to the current paper kind,
 * print face and paint mode to get MyTypeDT. Selection then cascades through the combo boxes from
 * type to size, material, quantity with unit, and price. Each change rebinds the next box from
 * MyTypeDT, so a change upstream refreshes everything below it. The "next" button stays hidden
 * while the subtotal reads "0". Clicking it copies the chosen row's fields into ClientData and
 * sends the bleed size, smaller side first, to the client. WM_COPYDATA replies then open
 * ConfirmPaperScale or end the process.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using WinApp.MyService;


namespace WinApp
{
    public partial class PaperPrintInfo : Form
    {
        #region Data

        //個人訂購數據庫
        DataTable dt_Alldatas;
        //紙型資訊數據庫
        DataTable dt_Product;
        //partialProduct
        DataTable dt_partialProduct;
        //必备datatable集合
        DataTable MyTypeDT;
        /// <summary>
        /// The catalogue rows narrowed by GetTypeByKindNO for the current kind, face and paint
        /// mode; every later filter reads from this table, never from dt_Alldatas directly.
        /// </summary>
        DataTable MyDT2;

        /// <summary>
        /// The web service proxy that supplies the catalogue; it is called only when the shared
        /// ClientData cache is still null.
        /// </summary>
        private MyService.Service TWservice = new MyService.Service();  //new the webservice
        /// <summary>
        /// Filled with the application name and the AES-encoded password just before each catalogue
        /// request.
        /// </summary>
        private MyService.APcredential credential = new MyService.APcredential(); //Ap info

        /// <summary>
        /// Bleed width and height in millimetres, parsed from the chosen row's BleedSize in
        /// InitAllData; they keep their previous values (0 at first) when the size carries neither
        /// an "mm" nor a "cm" unit.
        /// </summary>
        int GPaperWidth;
        int GPaperHeight;
        /// <summary>
        /// Set to 1 by the next button; DefWndProc acts on a rescale or error reply only while it
        /// is 1, and raises it to 2 so ConfirmPaperScale opens once per click.
        /// </summary>
        int ClickBtn;
        int AP_ERROR;
        /// <summary>
        /// 0 when this form fetched the catalogue itself, 1 when it found the shared cache already
        /// filled.
        /// </summary>
        int BackFromList;
        #endregion

        /// <summary>
        /// Only the layout is prepared here; the catalogue is not loaded until the Load event.
        /// </summary>
        public PaperPrintInfo()
        {
            // Builds the controls; the flags below must come after it, because the controls do not
            // exist before this call.
            InitializeComponent();

            //UI
            cBox_DoublePrint.Visible = false;

            // Hidden until a non-zero subtotal exists, so an order cannot move on without a price.
            btn_GotoOrderList.Visible = false;

            //测试按钮隐藏，只作debug查看用
            button1.Visible = false;
            // The test checkbox drives CheckBox_Test_CheckedChanged, which reloads the types;
            // hiding it keeps that path out of normal use.
            CheckBox_Test.Visible = false;
        }

        #region Events Of Page   

        /// <summary>
        /// The order of steps matters: the double-print box is set first because GetTypeByKindNO
        /// reads it to choose the Face filter, then the catalogue is loaded, then the type cascade
        /// is started.
        /// </summary>
        private void NewPaperInfo_Load(object sender, EventArgs e)
        {
            // These combo boxes only hold intermediate tables (the ID, price, full row and unit)
            // that other methods read back, so the user never sees them.
            cbPtypeName.Visible = false;
            cbPrice.Visible = false;
            comboBox1.Visible = false;
            cb_Unit.Visible = false;

            // The double-sided choice is offered only for paper kind 3 with a two-page job. It
            // restores the earlier ClientData.DoubleChecked state, so returning to this form keeps
            // the user's choice. Setting Checked to true raises cBox_DoublePrint_CheckedChanged
            // before the catalogue load below.
            if (ClientData.Client_PaperKindOfNum == 3)
            {
                if (ClientData.Client_PageNum == 2)
                {
                    if (ClientData.DoubleChecked == 0)
                    {                        
                        cBox_DoublePrint.Visible = true;
                        cBox_DoublePrint.Checked = false;
                    }
                    else
                    {                        
                        cBox_DoublePrint.Visible = true;
                        cBox_DoublePrint.Checked = true;
                    }
                }
                else
                {
                    cBox_DoublePrint.Visible = false;
                    cBox_DoublePrint.Checked = false;
                }
            }
            // If the double-print handler has already filled ClientData.dt_Alldatas, this call
            // skips the request and sets BackFromList to 1.
            GetPaperInfoFormServer();
            if (dt_Alldatas == null) return;  // the catalogue could not be fetched, and the program ends
            // Called directly so the size, material, quantity and price boxes are filled for the
            // first type even if no selection change fired during binding.
            cbPtypeName_SelectedIndexChanged(sender, e);
            // The type name is mirrored into a label next to the double-print box.
            label_Kinds.Text = cbPtypeName.Text;                   
        }

        /// <summary>
        /// Its button is hidden in the constructor, and the handler does nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {  
        }

        /// <summary>
        /// Runs on every activation and sends the form title with the activation message each time.
        /// </summary>
        private void NewPaperInfo_Activated(object sender, EventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_ClientActivePMagic, 0, 0, this.Text, 0);     //2015.7.9 Send msg to client for active PMagic
        }

        /// <summary>
        /// Both the closed and the closing handlers send Cancel, so one user close can send the
        /// message more than once.
        /// </summary>
        private void NewPaperInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);  //send cancel msg to WebPrint.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();  // Mono raises this again from Application.Exit
        }
        private void NewPaperInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);  //send cancel msg to WebPrint.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();  // Mono raises this again from Application.Exit
        }
        #endregion

        #region GetDataMethods

        /// <summary>
        /// Fills the type combo box from the cached catalogue. A failed request shows a message,
        /// sends Cancel and exits; Load then sees a null table and stops. The final SelectedIndex =
        /// 0 requires at least one matching type; an empty result makes that assignment throw.
        /// </summary>
        private void GetPaperInfoFormServer()    //初始化选择名称的ComboBox数据源
        {
            try
            {
                // The catalogue is shared through ClientData, so a form reopened later reuses it
                // without a second service call.
                if (ClientData.dt_Alldatas == null)
                {
                    credential.ApName = "YOUR_AP_NAME";
                    credential.ApPassword = ClientData.AESEncoder("YOUR_AP_PASSWORD");
                    ClientData.dt_Alldatas = TWservice.GetAllProductInfoByUserID(credential,ClientData.Client_UID);   //若帳號登入則有優惠折扣
                    BackFromList = 0;
                }
                else
                {
                    BackFromList = 1;
                }
                dt_Alldatas = ClientData.dt_Alldatas;                        

            }
            catch (System.Exception)
            {
                MessageBox.Show("從伺服器獲取紙型資料失敗，請檢查網路連接或稍後再試");
                ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);  //send cancel msg to WebPrint.
                Application.Exit();
                return;  // Exit only closes the forms: nothing is left to list
            }

              
            // Unbinding first is required before Items.Clear, because a bound ComboBox does not
            // allow its item list to be changed directly.
            cbPtypeName.DataSource = null;
            cbPtypeName.Items.Clear();
            MyTypeDT = GetTypeByKindNO(ClientData.Client_PaperKindOfNum.ToString(), ClientData.Client_BePaint, dt_Alldatas);
            // Binding starts the selection cascade; the null guard in
            // cbPtypeName_SelectedIndexChanged covers events raised while the source is being
            // swapped.
            cbPtypeName.DataSource = DistinctPtype(MyTypeDT);
            cbPtypeName.DisplayMember = "PtypeName";    //select option text
            cbPtypeName.ValueMember = "PtypeID";    //select option value
            cbPtypeName.SelectedIndexChanged += new EventHandler(cbPtypeName_SelectedIndexChanged);

            cbPtypeName.SelectedIndex = 0;
        }

        //用ptypeid 區分模板類型
        private DataTable DistinctPtype(DataTable dtAll)     //过滤不重复的第一列name信息
        {
            // With distinct set to true, rows that share both the ID and the name collapse to one
            // entry; an ID that appears with two different names stays as two entries.
            return dtAll.DefaultView.ToTable("PtypeDT", true, new string[] { "PtypeID", "PtypeName" });    //第一个参数表名，第二个参数true不重复，string数组过滤列名
        }
        /// <summary>
        /// Copies every row with the given type ID into a table with the same schema, then keeps
        /// only the listed columns without duplicate rows. The ID is inserted inside quotes, so the
        /// column is compared as text.
        /// </summary>
        private DataTable filterProduct(string PtypeID, DataTable dtAll)    //根据PName过滤得到某个产品的所有尺寸信息
        {
            DataTable dtNeed = dtAll.Clone();      //同列表
            string filter = string.Format("PtypeID='{0}' ", PtypeID);  //format  查询where ID = xxx , 
            DataRow[] rows = dtAll.Select(filter);     //过滤后assign到rows

            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);

            return dtNeed.DefaultView.ToTable("ProductDT", true, new string[] { "PtypeID", "PID", "PageCode", "BleedSize",
                                                                               "FinishedSize", "unit", "material", "Face", "modulu", "quantity", "amount" });         //20140620 hide PName
        }
        /// <summary>
        /// The result is also stored in dt_partialProduct as well as being returned.
        /// </summary>
        private DataTable filterPartialProduct(DataTable dtProduct)    
        {
            dt_partialProduct = dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "PageCode", "FinishedSize", "material" });         //过滤重复列
            return dt_partialProduct;
        }
        /// <summary>
        /// Each filter* helper below projects to the named columns and drops duplicate rows, so a
        /// combo box lists each value once. For example, three rows of size 90x54 that differ only
        /// in quantity give a single size entry.
        /// </summary>
        private DataTable filterSize(DataTable dtProduct)    
        {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "PtypeID", "FinishedSize" });         //过滤重复列
        }
        private DataTable filterMaterial(DataTable dtProduct)    
        {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "FinishedSize", "material" });         //过滤重复列
        }
        private DataTable filterCount(DataTable dtProduct)    
        {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "material", "quantity" });         //20140623 帳號優惠價格
        }
        private DataTable filterUnit(DataTable dtProduct)
        {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "material", "unit" });         //20140623 帳號優惠價格
        }
        private DataTable filterPrice(DataTable dtProduct)    
        {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "quantity", "amount" });         //20140623 帳號優惠價格
        }
        private DataTable filterAll(DataTable dtProduct)    {
            return dtProduct.DefaultView.ToTable("PartialProductDT", true, new string[] { "PtypeID","PtypeName","PID","PageCode","BleedSize","FinishedSize","unit",
                                                                                          "material","Face","modulu","PDID","quantity","amount" });         //20140620 hide PName
        } 

        

        /// <summary>
        /// Assigning DataSource last, after DisplayMember and ValueMember, moves the selection to
        /// the first size and raises cbSize_SelectedIndexChanged, which carries the cascade on to
        /// material.
        /// </summary>
        private void InitSizeData()     //初始化产品类别size的ComboBox数据源
        {
            // Throws if no type is selected; callers run only after the type box has been bound
            // with at least one row.
            string PtypeID = cbPtypeName.SelectedValue.ToString();
            
            DataTable dtSize = filterProduct(PtypeID, MyTypeDT);     //根据选择的名称过滤得到该名称的产品尺寸集合
            DataTable dt = filterSize(dtSize);

            cbSize.DisplayMember = "FinishedSize";  //将显示的列名更换为产品尺寸
            cbSize.ValueMember = "PtypeID";         //值列名更换为类别
            cbSize.DataSource = dt;    //新建数据源表
        }

        /// <summary>
        /// Uses the displayed size text as the filter key, so it must match the FinishedSize value
        /// exactly, including any spaces.
        /// </summary>
        private void InitMaterialData()     //初始化产品纸张文字
        {
            string PtypeID = cbPtypeName.SelectedValue.ToString();
            string size = cbSize.Text.ToString();

            DataTable dtMaterial = GetMaterialBySize(PtypeID, size, MyTypeDT);
            DataTable dt = filterMaterial(dtMaterial);

            cbMaterial.DisplayMember = "material";    
            cbMaterial.ValueMember = "FinishedSize";
            cbMaterial.DataSource = dt;
        }

        /// <summary>
        /// Quantity and unit are taken from the same type, size and material rows; cb_Unit stays
        /// hidden and is read by cbMaterial_SelectedIndexChanged.
        /// </summary>
        private void InitCountData()     //初始化产品数量
        {
            string PtypeID = cbPtypeName.SelectedValue.ToString();
            string size = cbSize.Text.ToString();
            string Material = cbMaterial.Text.ToString();

            DataTable dtCount = GetCountByMaterial(PtypeID, size, Material, MyTypeDT);
            DataTable dt = filterCount(dtCount);
            DataTable dt2 = filterUnit(dtCount);

            cbCount.DisplayMember = "quantity";
            cbCount.ValueMember = "material";
            cbCount.DataSource = dt;
            cb_Unit.DisplayMember = "unit";
            cb_Unit.ValueMember = "material";
            cb_Unit.DataSource = dt2;
        }

        /// <summary>
        /// Finds the amount for the selected size, material and quantity and shows it in the hidden
        /// cbPrice box. cbCount_SelectedIndexChanged copies that text into the subtotal label.
        /// </summary>
        private void InitPriceData()     //初始化小计
        {
            // The type ID here comes from ClientData.Client_PaperKindOfNum, not from cbPtypeName.
            string PtypeID = ClientData.Client_PaperKindOfNum.ToString();
            string size = cbSize.Text.ToString();
            string Material = cbMaterial.Text.ToString();
            string count = cbCount.Text.ToString();

            DataTable dtPrice = GetPriceByCount(PtypeID, size, Material, count, MyTypeDT);
            DataTable dt = filterPrice(dtPrice);
            cbPrice.Text = "0";
            cbPrice.DisplayMember = "amount";
            cbPrice.ValueMember = "quantity";//select option value
            cbPrice.DataSource = dt;

            // When no row matches, the box is set to "0" so the subtotal shows zero and the next
            // button stays hidden.
            if (cbPrice.Items.Count <= 0)   //強制清零
            {
                cbPrice.Text = "0";
            }
        }

        /// <summary>
        /// Reads the full catalogue row for the current selection and publishes its fields into
        /// ClientData for the next step, then derives the zip name and the paper size in
        /// millimetres. At least one row must match, or SelectedValue is null and ToString throws.
        /// </summary>
        private void InitAllData()     //得到所有信息
        {
            string PtypeID = cbPtypeName.SelectedValue.ToString();
            string size = cbSize.Text.ToString();
            string Material = cbMaterial.Text.ToString();
            string count = cbCount.Text.ToString();
            string price = cbPrice.Text.ToString();

            // The price text is part of the filter, so it must match the amount column as text.
            DataTable dtPrice = GetAllBySelected(PtypeID, size, Material, count, price, MyTypeDT);
            DataTable dtAll = filterAll(dtPrice);
            comboBox1.DataSource = dtAll;

            //json 20140623
            ClientData.PtypeName = cbPtypeName.Text.ToString();
            ClientData.PfinishedSize = cbSize.Text.ToString();
            ClientData.Pmaterial = cbMaterial.Text.ToString();
            ClientData.Pquantity = cbCount.Text.ToString();
            ClientData.Pamount = txt_Subtotal.Text.ToString();

            // One bound row serves as a record: each change of ValueMember makes SelectedValue
            // read a different column of the same first row.
            comboBox1.ValueMember = "PtypeID";
            ClientData.PtypeID = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "PDID";
            ClientData.PDID = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "PID";
            ClientData.PID = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "PageCode";
            ClientData.PageCode = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "BleedSize";
            ClientData.PbleedSize = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "Face";
            ClientData.Pface = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "modulu";
            ClientData.Pmodule = comboBox1.SelectedValue.ToString();
            comboBox1.ValueMember = "unit";
            ClientData.Punit = comboBox1.SelectedValue.ToString();

            //joson.zipFileName
            ClientData.PzipFileName = "NS-" + ClientData.Client_UID + ClientData.Client_OrderCount + "-" + ClientData.Pquantity + ClientData.PageCode + ClientData.Pface + ClientData.Pmodule; //2014/09/01 + "" ClientData.Client_OrderCount WebService Rqst
            // Worked example: UID "u1", order count 3, quantity "100", PageCode "P", Face "V",
            // modulu "M" give "NS-u13-100PVM"; kinds 2 and 6 then get their bracketed suffix
            // added.
            if (ClientData.Client_PaperKindOfNum == 2)
                ClientData.PzipFileName += "[PressureLine]";
            else if (ClientData.Client_PaperKindOfNum == 6)
                ClientData.PzipFileName += "[Cut5x15cm]";//idCard-cut

            //讓webprint知道webpace大小
            string str_PbleedSize = ClientData.PbleedSize.Trim();   //per . 1000*1500*
            string mm = "mm";
            string cm = "cm";
            // Expects at least two parts split on '*'; a bleed size without '*' makes
            // pbleedArray[1] throw.
            string[] pbleedArray = str_PbleedSize.Split('*');
            // Regex.Match returns the first match at the start of each part, so the leading number
            // is taken; a part that begins with a letter gives an empty value.
            string getNum = @"[0-9]*\.{0,1}[0-9]*";  //2014-09-01
            Match MPbleedWidth = Regex.Match(pbleedArray[0], getNum);   //將數字取出
            string paperWidth = MPbleedWidth.Value;
            Match MPbleedHeight = Regex.Match(pbleedArray[1], getNum);
            string paperHeight = MPbleedHeight.Value;

            // Worked example: "90*54mm" splits into "90" and "54mm", the digits give 90 and 54,
            // and "mm" leads to integer parsing. "9.4*5.8cm" gives 9.4 and 5.8, which become 94
            // and 58 mm after multiplying by 10 and rounding.
            if (str_PbleedSize.ToLower().IndexOf(mm) > -1)   //取得數字的部分，和單位分離
            {
                GPaperWidth = Int32.Parse(paperWidth);
                GPaperHeight = Int32.Parse(paperHeight);
            }            
            else if (str_PbleedSize.ToLower().IndexOf(cm) > -1)
            {
                float pWidth = float.Parse(paperWidth);
                float pHeight = float.Parse(paperHeight);
                pWidth = pWidth * 10;
                pHeight = pHeight * 10;
                GPaperWidth = System.Convert.ToInt32(pWidth);
                GPaperHeight = System.Convert.ToInt32(pHeight);
            }
      
        }

        /// <summary>
        /// Returns only the digits, the letter "A" and spaces from the input, in order. For
        /// example, "A4 size" gives "A4 ". Char.IsNumber also accepts non-ASCII numeric characters.
        /// </summary>
        public string IsNumber(string str)
        {
            string number = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                if (Char.IsNumber(str, i))
                {
                    number += str.Substring(i, 1);
                }
                else if (str.Substring(i, 1) == "A" || str.Substring(i, 1) == " ")
                {
                    number += str.Substring(i, 1);
                }
            }
            return number;
        }

        #endregion

        #region WorkMethods
        /// <summary>
        /// 根据PID获得Ptype集合
        /// </summary>
        /// <param name="PtypeID"></param>
        /// <returns></returns>
        private DataTable GetTypeByKindNO(string PtypeID,int BePaint, DataTable dtAll)    //根据KIND获得Ptype集合
        {
            // Clone copies only the schema, so matching rows can be imported into an empty table
            // with the same columns.
            DataTable dtNeed = dtAll.Clone();      //同列表                  
            string filter;
            string strPaper = "模造";
            string strPaperHead = "A4";

            // Builds one row filter from three inputs: paint mode (1 keeps only materials
            // containing strPaper), the double-print box (Face 'W' when checked, 'V' when not) and
            // the kind. Kind "2" never filters on Face. For kind "1" outside paint mode, materials
            // containing strPaper are excluded.
            if (BePaint == 1)//藝術填色只有正標，模造
            {
                if (cBox_DoublePrint.Checked == false)
                {
                    if (PtypeID == "2")
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND material LIKE '%{1}%' ", PtypeID, strPaper);         //對聯是兩面一定要現出兩面
                    }
                    else
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='V' AND material LIKE '%{1}%' ", PtypeID, strPaper);
                    }
                }
                else
                {
                    if (PtypeID == "2")
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND material LIKE '%{1}%' ", PtypeID, strPaper);
                    }
                    else
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='W' AND material LIKE '%{1}%' ", PtypeID, strPaper);
                    }
                }
                
            }
            else
            {
                if (cBox_DoublePrint.Checked == false)
                {
                    if (PtypeID == "2")
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1", PtypeID);         //對聯是兩面一定要現出兩面
                    }
                    else if (PtypeID == "1")
                    {
                        // The OR is grouped, so an A4 row joins only with this PtypeID, on
                        // shelf and face V, whatever its material.
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='V' AND (material NOT LIKE '%{2}%' OR FinishedSize LIKE '%{1}%') ", PtypeID, strPaperHead, strPaper);         //名片只有報價指定的大小正面，頭版頭頁一張是藝術填色，所以沒有模造紙
                    }
                    else
                    {   //身份證
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='V' ", PtypeID);
                    }
                }
                else
                {
                    if (PtypeID == "2")
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1", PtypeID);         //對聯是兩面一定要現出兩面
                    }
                    else if (PtypeID == "1")
                    {
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='W' AND material NOT LIKE '%{1}%' ", PtypeID, strPaper);         //名片只有報價指定的大小正面，頭版頭頁一張是藝術填色，所以沒有模造紙
                    }
                    else
                    {   //身份證
                        filter = string.Format("PtypeID='{0}' AND IsOnShelf=1 AND Face='W' ", PtypeID);
                    }
                }
            }
                       

            // Only rows that are on shelf are kept; a kind with no matching rows returns an empty
            // table, and the type box then has nothing to select.
            DataRow[] rows = dtAll.Select(filter);     //过滤后assign到rows

            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);

            // Trims the cells at column positions 5 and 8 of each copied row so that later exact
            // '=' filters compare without padding.
            for (int i = 0, count = dtNeed.Rows.Count; i < count; i++)     //數據處理 清除白格
            {
                dtNeed.Rows[i][5] = dtNeed.Rows[i][5].ToString().Trim();
                dtNeed.Rows[i][8] = dtNeed.Rows[i][8].ToString().Trim();                
            }
            return dtNeed;      //过滤得到的数据
        }


        /// <summary>
        /// 根据Size获得Material集合
        /// </summary>
        /// <param name="PtypeID"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private DataTable GetMaterialBySize(string PtypeID,string size, DataTable dtAll)    //根据Size获得Material集合
        {
            // Returns full rows, not a projection, so InitMaterialData can project them to
            // distinct materials.
            DataTable dtNeed = dtAll.Clone();      //同列表
            string filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}'", PtypeID,size);   //20140523
            DataRow[] rows = dtAll.Select(filter);     //过滤后assign到rows
            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);
            return dtNeed;      //过滤得到的数据
        }
        /// <summary>
        /// Narrows the rows by type, size and material; the caller projects the result twice, to
        /// quantities and to units.
        /// </summary>
        private DataTable GetCountByMaterial(string PtypeID, string size, string Material, DataTable dtAll)    
        {
            DataTable dtNeed = dtAll.Clone();      //同列表
            
            string filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}' AND material='{2}'", PtypeID, size, Material);
            DataRow[] rows = dtAll.Select(filter);     //筛选出Quantity

            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);
            return dtNeed;      //过滤得到的数据
        }

        private DataTable GetPriceByCount(string PtypeID, string size, string Material, string count, DataTable dtAll)
        {
            DataTable dtNeed = dtAll.Clone();      //同列表
            string filter;
            if (cBox_DoublePrint.Checked || PtypeID == "2")
                filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}' AND material='{2}' AND quantity='{3}' AND Face='W' ", PtypeID, size, Material, count);   //判斷要不要印刷雙面對聯強制雙面在此
            else
                filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}' AND material='{2}' AND quantity='{3}' AND Face='V' ", PtypeID, size, Material, count);  

            filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}' AND material='{2}' AND quantity='{3}' ", PtypeID, size, Material, count);       //判斷要不要印刷雙面先去掉
            
            DataRow[] rows = dtAll.Select(filter);     //筛选出Quantity

            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);
            return dtNeed;      //过滤得到的数据
        }

        /// <summary>
        /// The strictest filter, using all five selections. Any whitespace or formatting difference
        /// in the amount text yields no rows.
        /// </summary>
        private DataTable GetAllBySelected(string PtypeID, string size, string Material, string count, string price, DataTable dtAll)
        {
            DataTable dtNeed = dtAll.Clone();      //同列表

            string filter = string.Format("PtypeID='{0}' AND FinishedSize='{1}' AND material='{2}' AND quantity='{3}' AND amount ='{4}'", PtypeID, size, Material, count, price);

            DataRow[] rows = dtAll.Select(filter);
            foreach (DataRow row in rows)               //将过滤后的值导入dt list
                dtNeed.ImportRow(row);
            return dtNeed;      //过滤得到的数据
        }

        #endregion

        #region SelectedChange

        /// <summary>
        /// Starts the cascade for a newly chosen type: it stores that type's rows and rebinds the
        /// sizes, and size binding then fills the material, quantity and price boxes.
        /// </summary>
        private void cbPtypeName_SelectedIndexChanged(object sender, EventArgs e)      //加载一个外来程序入口InitSizeData
        {
            // Clearing the data source for a reload raises this with nothing selected.
            if (cbPtypeName.SelectedValue == null) return;
            string PtypeID = cbPtypeName.SelectedValue.ToString();      //类别
            DataTable dtPtype = filterProduct(PtypeID, MyTypeDT);       //过滤得到Ptype表
            dt_Product = dtPtype;
            dt_partialProduct = filterPartialProduct(dtPtype);          //过滤加载到size的表
            InitSizeData();
        }

        /// <summary>
        /// Rebinding materials raises cbMaterial_SelectedIndexChanged in turn.
        /// </summary>
        private void cbSize_SelectedIndexChanged(object sender, EventArgs e)      //加载size改变的数据源MaterialData
        {
            InitMaterialData();
        }

        /// <summary>
        /// Needs at least one unit row after InitCountData; with no rows for the chosen material,
        /// Items[0] throws.
        /// </summary>
        private void cbMaterial_SelectedIndexChanged(object sender, EventArgs e)     //加载面积改变的CountData和基础材料单位unit
        {

            InitCountData();
            
            string Unit = cb_Unit.GetItemText(cb_Unit.Items[0]).ToString();//印刷區unit一定是張           
            label_Unit.Text = Unit;           
            ClientData.PthisUnit = label_Unit.Text;          
        }

        /// <summary>
        /// The subtotal is reset to "0" before the lookup so a stale price never remains when the
        /// new quantity has no price.
        /// </summary>
        private void cbCount_SelectedIndexChanged(object sender, EventArgs e)      //加载Quantity改变的Price数据源
        {
            txt_Subtotal.Text = "0";
            InitPriceData();
            txt_Subtotal.Text = cbPrice.Text;
            if (txt_Subtotal.Text == "0")
            {
                btn_GotoOrderList.Visible = false;
            }
            else
            {
                btn_GotoOrderList.Visible = true;
            }            
        }

        /// <summary>
        /// Keeps the next button in step with the price box when it changes on its own, using the
        /// same "0" rule as the quantity handler.
        /// </summary>
        private void cbPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbPrice.Text == "0")
            {
                btn_GotoOrderList.Visible = false;
            }
            else
            {
                btn_GotoOrderList.Visible = true;
            }
        }
        #endregion
       
        /// <summary>
        /// After InitAllData has filled ClientData and the millimetre size, the smaller side is
        /// sent first. For example, 1500 by 1000 is sent as 1000, 1500, so the receiver always gets
        /// width ≤ height.
        /// </summary>
        private void btn_GotoOrderList_Click(object sender, EventArgs e)
        {
            ClickBtn = 1;
            InitAllData();
            if (GPaperWidth <= GPaperHeight)
            {
                ClientData.SendMSG(ClientData.WebPrint_Client_PaperSize, GPaperWidth, GPaperHeight, ClientData.Client_DoublePrint, 0);
            }
            else
            {
                ClientData.SendMSG(ClientData.WebPrint_Client_PaperSize, GPaperHeight,GPaperWidth, ClientData.Client_DoublePrint,0);
            }
        }

        /// <summary>
        /// Win32's COPYDATASTRUCT: dwData and lpData are pointer-sized, as Windows delivers and
        /// reads it in a process of either bitness.
        /// </summary>
        public struct COPYDATASTRUCT    //接到一組資訊，並轉型為DATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// With the default sequential layout, data3 is an inline 260-byte buffer between data2 and
        /// data4, matching the block that lpData points to.
        /// </summary>
        public struct WebStruct //接到一組資訊，並轉型為DATASTRUCT
        {
            public int data1;
            public int data2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            public byte[] data3;
            public int data4;
 
        }
        //接收對方的數值並丟進來
        protected override void DefWndProc(ref Message m)
        {
            // Handles only WM_COPYDATA; every other message goes to the base handler.
            switch (m.Msg)
            {
                case ClientData.WM_COPYDATA:
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();        //也是一組資訊
                    Type mytype = cds.GetType();
                    cds = (COPYDATASTRUCT)m.GetLParam(mytype);

                    // dwData carries the kind of reply, and lpData points to the WebStruct
                    // payload.
                    int n = (int)cds.dwData;
                    IntPtr ptr = cds.lpData;
                                        
                    if (n == ClientData.WebPrint_Ap_Rescale)
                    {
                        WebStruct webdata = (WebStruct)Marshal.PtrToStructure(ptr, typeof(WebStruct));
                        ClientData.Client_IfScale = webdata.data2;
                        ClientData.Client_ThumbCount = webdata.data1;
                        // The 260 bytes are decoded with the system code page and cut at the first
                        // NUL. For example, a 4-byte ASCII path followed by NULs decodes to 260
                        // characters, the tail from the NUL is 256 long, and 4 characters are
                        // kept. A buffer with no NUL makes IndexOf return -1 and Substring throw.
                        ClientData.Client_ThumbPath = System.Text.Encoding.Default.GetString(webdata.data3);
                        int contentSize = ClientData.Client_ThumbPath.Length;
                        int contentSize2 = ClientData.Client_ThumbPath.Substring(ClientData.Client_ThumbPath.IndexOf("\0")).Length;
                        string result = ClientData.Client_ThumbPath.Substring(0, contentSize - contentSize2);
                        ClientData.Client_ThumbPath = result;
                        
                        // Opens ConfirmPaperScale once, and only when thumbnails were reported
                        // after a click of the next button; raising ClickBtn to 2 ends the loop
                        // after one pass.
                        while (ClientData.Client_ThumbCount != 0 && ClickBtn == 1)
                        {
                            ClickBtn++;
                            this.Hide();
                            ConfirmPaperScale confirmPaperScale = new ConfirmPaperScale();
                            confirmPaperScale.StartPosition = FormStartPosition.CenterScreen;
                            confirmPaperScale.Show();
                        }
                    }
                    else if (n == ClientData.WebPrint_Ap_Thumb_ERROR)
                    {
                        // A thumbnail failure after a click shows a message, sends Cancel and ends
                        // the process immediately.
                        AP_ERROR = 1;
                        while (AP_ERROR == 1 && ClickBtn == 1)
                        {
                            for (int i = 0; i < 1; i++)
                            {
                                MessageBox.Show("預覽圖產生失敗", "WinApp");
                                ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);
                                Process.GetCurrentProcess().Kill();
                            }
                        }
                    }
                    
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Stores the choice in ClientData both as "1"/"0" for the size message and as 1/0 for
        /// Load. It then refilters the types for the new Face and recomputes the price. When the
        /// catalogue cache is empty, it is filled through GetAllProductInfo without the user ID.
        /// </summary>
        private void cBox_DoublePrint_CheckedChanged(object sender, EventArgs e)
        {
            if (cBox_DoublePrint.Checked)
            {
                ClientData.Client_DoublePrint = "1";
                ClientData.DoubleChecked = 1;
            }
            else
            {
                ClientData.Client_DoublePrint = "0";
                ClientData.DoubleChecked = 0;
            }
            #region Reload paper types
            if (ClientData.dt_Alldatas == null)
            {
                credential.ApName = "YOUR_AP_NAME";
                credential.ApPassword = ClientData.AESEncoder("YOUR_AP_PASSWORD");
                ClientData.dt_Alldatas = TWservice.GetAllProductInfo(credential);
                        
            }
            dt_Alldatas = ClientData.dt_Alldatas;

            
            // The same rebuild as in GetPaperInfoFormServer; it must follow the flag update,
            // because GetTypeByKindNO reads cBox_DoublePrint.Checked.
            cbPtypeName.DataSource = null;
            cbPtypeName.Items.Clear();
            MyTypeDT = GetTypeByKindNO(ClientData.Client_PaperKindOfNum.ToString(), ClientData.Client_BePaint, dt_Alldatas);
            cbPtypeName.DataSource = DistinctPtype(MyTypeDT);
            cbPtypeName.DisplayMember = "PtypeName";    //select option text
            cbPtypeName.ValueMember = "PtypeID";    //select option value
            cbPtypeName.SelectedIndexChanged += new EventHandler(cbPtypeName_SelectedIndexChanged);

            cbPtypeName.SelectedIndex = 0;
            #endregion

            // Repeats the quantity handler's subtotal rule, so the button hides when the new face
            // has no price.
            txt_Subtotal.Text = "0";
            InitPriceData();
            txt_Subtotal.Text = cbPrice.Text;
            if (txt_Subtotal.Text == "0")
            {
                btn_GotoOrderList.Visible = false;
            }
            else
            {
                btn_GotoOrderList.Visible = true;
            }
        }

        /// <summary>
        /// Sets only Client_DoublePrint. GetTypeByKindNO reads cBox_DoublePrint, not this box, so
        /// the rebuilt type list keeps the same Face filter. It also uses the form's dt_Alldatas as
        /// it stands, without checking the cache.
        /// </summary>
        private void CheckBox_Test_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBox_Test.Checked)
            {
                ClientData.Client_DoublePrint = "1";
            }
            else
            {
                ClientData.Client_DoublePrint = "0";
            }
            #region Reload paper types

            cbPtypeName.DataSource = null;
            cbPtypeName.Items.Clear();
            MyTypeDT = GetTypeByKindNO(ClientData.Client_PaperKindOfNum.ToString(), ClientData.Client_BePaint, dt_Alldatas);
            cbPtypeName.DataSource = DistinctPtype(MyTypeDT);
            cbPtypeName.DisplayMember = "PtypeName";    //select option text
            cbPtypeName.ValueMember = "PtypeID";    //select option value
            cbPtypeName.SelectedIndexChanged += new EventHandler(cbPtypeName_SelectedIndexChanged);

            cbPtypeName.SelectedIndex = 0;
            #endregion

        }

        
    }
}
