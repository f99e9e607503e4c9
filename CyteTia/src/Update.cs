/*
 * Checks for newer files behind a minimized form. Loading the form starts a worker thread running
 * CheckFileVersion, which reads the local version XML and lets CheckUpdate compare it with
 * Program.NeedUpdateFileList. That sets CanUpdate flags, lowers Program.TotalLength and yields the
 * count stored in Program.UpdateFileCount. A positive count offers the Download form, and every
 * path, exceptions included, ends in Application.Exit.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.IO;
namespace CyteTia
{
    public partial class Update : Form
    {
        ThreadStart UpdateTS;
        Thread oThread;
        string[] s = new string[1];
        /// <summary>
        /// Local list of file versions in the startup folder; if it is absent, every server entry
        /// counts as an update.
        /// </summary>
        private string FileListXML = System.Windows.Forms.Application.StartupPath + "\\" + Program.FileVersionXMLName;        

        public Update()
        {
            InitializeComponent();
            this.Text = Program.GetWindowText("StringTable", "Title");
            Label_CheckVer.Text = Program.GetWindowText("StringTable", "CheckingVersion");
            Control.CheckForIllegalCrossThreadCalls = false;
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
        }

        public void  CheckFileVersion()
        {
            string Title = Program.GetWindowText("StringTable", "Title");
            
            try
            {
                #region 取得更新檔清單
                int UpdateFileCount;
                // Without the local list, the CanUpdate flags and Program.TotalLength are left as
                // they are.
                if (!File.Exists(FileListXML))
                {
                    //所有檔案都需要更新
                    UpdateFileCount = Program.NeedUpdateFileList.Count;
                    Program.UpdateFileCount = UpdateFileCount;
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(FileListXML);
                    // Uses the children of the first FileList element anywhere in the document. A
                    // missing FileList or a non-element child throws, which reaches the catch
                    // below and exits.
                    XmlNodeList ProductList = doc.SelectSingleNode("//FileList").ChildNodes;

                    int Count = ProductList.Count;
                    DownloadFile[] LocalFileList = new DownloadFile[Count];
                    int j = 0;
                    foreach (XmlNode prod in ProductList)
                    {
                        XmlElement prod_element = (XmlElement)prod;
                        LocalFileList[j] = new DownloadFile();
                        LocalFileList[j].Name = prod_element.GetAttribute("Name");
                        LocalFileList[j].Version = prod_element.GetAttribute("Version");
                        j++;
                    }
                    UpdateFileCount = CheckUpdate(LocalFileList);
                    Program.UpdateFileCount = UpdateFileCount;
                }
                #endregion

                #region 有無需要更新的文件
                if (UpdateFileCount > 0)
                {
                    string message = Program.GetWindowText("StringTable", "HasNewFile");
                    // Either answer ends the application; OK first runs the Download form modally
                    // on this worker thread.
                    if (MessageBox.Show(message, Title, MessageBoxButtons.OKCancel,
                          MessageBoxIcon.None, MessageBoxDefaultButton.Button1,
                          MessageBoxOptions.DefaultDesktopOnly) == DialogResult.OK)
                    {
                        Download  d = new Download();
                        d.StartPosition = FormStartPosition.CenterScreen;
                        d.ShowDialog();
                        Application.Exit();
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
                else
                {
                    // Only a manual run reports that nothing is new; an automatic run exits
                    // silently.
                    if (Program.RunType == "Manual")
                    {
                        string message = Program.GetWindowText("StringTable", "NoNewFile");
                        MessageBox.Show(message, Title, MessageBoxButtons.OK,
                            MessageBoxIcon.None, MessageBoxDefaultButton.Button1,
                          MessageBoxOptions.DefaultDesktopOnly);
                    }
                    Application.Exit();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, not only a timeout, lands here, and only a manual run shows the
                // message.
                if (Program.RunType == "Manual")
                {
                    string message = Program.GetWindowText("StringTable", "ConnectTimeout");
                    MessageBox.Show(message, Title, MessageBoxButtons.OK,
                        MessageBoxIcon.None, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.DefaultDesktopOnly);
                }
                Application.Exit();
                return;
            }
        }

        private void Update_Activated(object sender, EventArgs e)
        {
            // Hides the form each time it is activated in automatic mode, on top of the minimized,
            // taskbar-less state set in the constructor.
            if (Program.RunType == "Auto")
            {
                this.Visible = false;
            }
        }

        private void Update_Load(object sender, EventArgs e)
        {
            CancelCheckNewVer.Visible = false;
            // Runs the check on its own thread so the form's message loop keeps running while the
            // check blocks on message boxes and the Download dialog.
            UpdateTS = new ThreadStart(CheckFileVersion);
            oThread = new Thread(UpdateTS);
            oThread.Start();
        }

        private void CancelCheckNewVer_Click(object sender, EventArgs e)
        {
        }

        private void Update_Shown(object sender, EventArgs e)
        {
         
        }

        /// <summary>
        /// Counts server entries needing download. Example: server A v2, B v1 and C v1 against
        /// local A v1 and B v1 counts A, marks B not updatable and subtracts its size, and counts C
        /// as new, returning 2.
        /// </summary>
        private int CheckUpdate(DownloadFile[] LocalFileList)
        {
            int UpdateFileCount = 0;
            foreach (DownloadFile ServerFile in Program.NeedUpdateFileList)
            {
                bool bNew = true;
                foreach (DownloadFile LocalFile in LocalFileList)
                {
                    if (ServerFile.Name.Equals(LocalFile.Name))
                    {
                        bNew = false;
                        if (ServerFile.Version != LocalFile.Version)
                        {
                            ServerFile.CanUpdate = true;
                            UpdateFileCount++;
                            break;
                        }
                        else
                        {
                            ServerFile.CanUpdate = false;
                            // Subtracts once per call for each unchanged entry, so the total
                            // depends on CheckUpdate running once per check.
                            Program.TotalLength -= ServerFile.Size;
                            break;
                        }
                    }
                }
                // Entries missing locally are counted but keep whatever CanUpdate value they
                // already had.
                if (bNew)
                {
                    UpdateFileCount++;
                }
            }
            return UpdateFileCount;
        }
  
    }
}
