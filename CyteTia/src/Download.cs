/*
 * Runs the download-and-apply steps of an updater behind a small progress form. On load it starts
 * two threads: one fetches every updatable entry of Program.NeedUpdateFileList into a local update
 * folder, and the other sums that folder's file sizes to drive the progress bar. Once every file
 * arrives with its listed size, the apply buttons are enabled. DoUpdate waits for the main
 * application's process to end, copies the files into the application folder, writes a version XML
 * list, calls Program.WriteVersionReg and restarts the application. stateOfDownLoad records the
 * phase, and FormClosing reads it together with IsExecute and bCancel to decide between asking,
 * exiting the process or simply closing.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using System.Collections;

using System.Net;

using System.IO;
using System.Xml;


using System.Diagnostics;

using System.Net.NetworkInformation;


using System.Xml.XPath;

using Microsoft.Win32;
namespace CyteTia
{
    /// <summary>
    /// Phases in order: InitOfState before the download thread runs, ProcessInDownLoad while files
    /// are fetched, Success_DownLoad once all are verified, DoApplicationOfUpdate after the user
    /// clicks DoUpdate; Download_FormClosing switches on these.
    /// </summary>
    public enum StateOfDownLoad{
        InitOfState=0,
        ProcessInDownLoad=1,
        Success_DownLoad=2,
        DoApplicationOfUpdate=3
    }
    
    public partial class Download : Form
    {
        /// <summary>
        /// Process names come from the Common section of Program.IniFile and are looked up once,
        /// when the form is constructed; DoUpdate_Click queries MainAppProcess again before it
        /// relies on it.
        /// </summary>
        private System.Diagnostics.Process[] MainAppProcess = System.Diagnostics.Process.GetProcessesByName(Program.GetUpdateData("Common", "MainAppName", Program.IniFile));
        private System.Diagnostics.Process[] SndAppProcess = System.Diagnostics.Process.GetProcessesByName(Program.GetUpdateData("Common", "SndAppName", Program.IniFile));
        
        /// <summary>
        /// Restart targets: the startup folder and the executable file name from the ini file,
        /// joined with a backslash.
        /// </summary>
        private string MainAppPath = System.Windows.Forms.Application.StartupPath + "\\" + Program.GetUpdateData("Common", "MainAppFullName", Program.IniFile);
        private string SndAppPath = System.Windows.Forms.Application.StartupPath + "\\" + Program.GetUpdateData("Common", "SndAppFullName", Program.IniFile);
        private string AppPath = System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Files are saved as this folder plus the bare file name, so Program.UpdatePath must end
        /// with a separator; otherwise IsInsideFolder rejects every path and the download fails.
        /// </summary>
        private String MyUpdateFolder = Program.LocalAppData + Program.UpdatePath;

        // 是否相应ui线程
        private bool bAlive = true;

        /// <summary>
        /// Runs before Download_Load, so the captions, the bar range and the disabled apply buttons
        /// are all in place before any thread starts.
        /// </summary>
        public Download()
        {
            InitializeComponent();

            // 将静态库中的中文信息读到各个展示性字符窗口中
            this.Text = Program.GetWindowText("StringTable", "Title");
            CancelDownload.Text = Program.GetWindowText("StringTable", "CancelDownload");
            DoUpdate.Text = Program.GetWindowText("StringTable", "DoUpdate");
            CancelUpdate.Text = Program.GetWindowText("StringTable", "CancelUpdate");

            this.TopMost = true;
            // Hidden here and shown again in Download_Load just before the worker threads are
            // started.
            CancelDownload.Visible = false;

            UpdateProgressBar.Minimum = 0;
            // A range of 0 to 1000 gives tenths of a percent: UpdateProgressBarUI sets the value
            // to downloaded * 1000 / Program.TotalLength, so 3 MB of 8 MB gives 375.
            UpdateProgressBar.Maximum = 1000;


            DoUpdate.Visible = true;
            CancelUpdate.Visible = true;
            WorkInfo.Visible = true;

            // These stay disabled until StartDownloadUpdateFile has fetched and checked every file
            // and enables them on the form's thread.
            DoUpdate.Enabled = false;
            CancelUpdate.Enabled = false;

            // While in this state Download_FormClosing lets the form close without asking.
            stateOfDownLoad = StateOfDownLoad.InitOfState;
            
        }

        // 点击取消按钮时引发的事件，此时需杀死下载更新线程 oThread
        // 若oThread处于活动态，先挂起并向用户提示，
        // 如果选择放弃下载更新操作，需再调用Resume()方法恢复oThread线程，
        // 然后才能Abort oThread。
       
        private void CancelDownload_Click(object sender, EventArgs e)
        {
            String MyUpdateFolder;
            MyUpdateFolder = Program.LocalAppData + Program.UpdatePath;
            
            String StrMsg = Program.GetWindowText("StringTable", "IfCancelUpdate");
            String StrCaption = Program.GetWindowText("StringTable", "Cancel");
            try
            {
                // Three cases, each asking the same question: a live download thread, a finished
                // one, or none at all. OK ends the process with code 0; Cancel sets bCancel so
                // Download_FormClosing keeps the form open.
                if (oThread != null)
                {
                    if (oThread.IsAlive)
                    {
                        // The download thread is held while the question is open, so no further
                        // file starts; it is resumed before Abort on OK and also resumed on
                        // Cancel.
                        oThread.Suspend();
                        DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            oThread.Resume();
                            oThread.Abort();

                            //update bar线程也需要终止掉
                            if (pBarThread != null)
                            {
                                if (pBarThread.IsAlive)
                                {
                                    pBarThread.Abort();
                                }
                            }

                            // Records that the user chose to quit, then ends the whole process at
                            // once, worker threads included.
                            bCancel = false;
                            IsExecute = true;
                            System.Environment.Exit(0);
                        }
                        else
                        {
                            oThread.Resume();
                            // Declining leaves the download running; bCancel tells
                            // Download_FormClosing to set e.Cancel.
                            bCancel = true;
                            IsExecute = false;
                        }
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                       MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                       MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {                           
                            //update bar线程也需要终止掉
                            if (pBarThread != null)
                            {
                                if (pBarThread.IsAlive)
                                {
                                    pBarThread.Abort();
                                }
                            }

                            bCancel = false;
                            IsExecute = true;
                            System.Environment.Exit(0);
                        }
                        else
                        {
                            bCancel = true;
                            IsExecute = false;
                        }
                    }
          
                }
                else
                {
                    DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                   MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                   MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        //update bar线程也需要终止掉
                        if (pBarThread != null)
                        {
                            if (pBarThread.IsAlive)
                            {
                                pBarThread.Abort();
                            }
                        }

                        bCancel = false;
                        IsExecute = true;
                        System.Environment.Exit(0);
                    }
                    else
                    {
                        bCancel = true;
                        IsExecute = false;
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception while asking or stopping threads also ends the process.
                System.Environment.Exit(0);
            }
        }
        /// <summary>
        ///  根据根目录下的description.xml下载文件，
        ///  根目录路径，在update.ini中有写读取
        /// </summary>

        public void StartDownloadUpdateFile()
        {
            // 将静态库中的中文信息读到各个展示性字符窗口中
            // This runs on the download thread: the controls are set on the form's own thread.
            Invoke((MethodInvoker)delegate
            {
                WorkInfo.Text = Program.GetWindowText("StringTable", "WorkInfo1");
                PercentOfDownload.Text = "0%";
            });
           


            try
            {

                


                // Set before the first file is fetched, so closing the form during the download
                // goes through the confirmation in CancelDownload_Click.
                stateOfDownLoad = StateOfDownLoad.ProcessInDownLoad;
             


                // 服务器地址
                string DownloadHost;
                DownloadHost= Program.DownloadUrl;
                // With no URL only a message is shown; the state stays ProcessInDownLoad and the
                // apply buttons stay disabled.
                if (DownloadHost == null)
                {
                    // 将静态库中的中文信息读到各个展示性字符窗口中
                    String StrMsg = Program.GetWindowText("StringTable", "LoseUrl");
                    String StrCaption = Program.GetWindowText("StringTable", "Title");

                    DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.None,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                }
                else
                {
                    int StatusOfDonwload;// 下载状态
                    StatusOfDonwload = Program.UpdateFileCount;


                    DirectoryInfo d= new DirectoryInfo(MyUpdateFolder);
                    // The folder must exist before WebClient.DownloadFile can write into it.
                    if (d.Exists != true)
                    {
                        Directory.CreateDirectory(MyUpdateFolder);
                    }

                    // 逐一下载需要更新的文件。
                    foreach (DownloadFile fileCurrent in Program.NeedUpdateFileList)
                    {
                        // Entries whose CanUpdate is false are skipped and never downloaded.
                        if (fileCurrent.CanUpdate == true)
                        {
                            // 设置下载的文件名
                            string InstallName = fileCurrent.Name; //.exe


                            

                            // versions升级补充
                            if (!Program.UpdateFolder.EndsWith("/"))
                            {
                                // The trailing slashes are added to the shared Program fields
                                // themselves, so later entries and other readers see them:
                                // ServerUpdateFolder "srv" and UpdateFolder "v2" give "srv/v2/"
                                // before the name.
                                Program.UpdateFolder = Program.UpdateFolder + "/";
                            }
                            if (!Program.ServerUpdateFolder.EndsWith("/"))
                            {
                                Program.ServerUpdateFolder = Program.ServerUpdateFolder + "/";
                            }

                            // DownloadHost is joined with no separator added, so it must carry its
                            // own trailing slash.
                            String myUrl = DownloadHost + Program.ServerUpdateFolder + Program.UpdateFolder + InstallName;
                            String p = MyUpdateFolder + InstallName;
                            // A listed name that resolves outside the update folder, such as one
                            // starting with "..\", raises an exception that stops all further
                            // downloads.
                            if (!IsInsideFolder(p, MyUpdateFolder))
                            {
                                throw (new Exception());
                            }
                            
                            // A new WebClient is made for each file; DownloadFile blocks this
                            // thread until the file is written or fails.
                            MyClient = new WebClient();

                            // bAlive is cleared by UpdateProgressBarUI when it fails; it is
                            // checked before and after each file so that failure also stops this
                            // loop.
                            if (!bAlive)
                            {
                                throw (new Exception());
                            }

                            MyClient.DownloadFile(myUrl, p);


                            FileInfo f = new FileInfo(p);
                            // The saved length must equal the listed Size exactly; any difference
                            // aborts the remaining files.
                            if (fileCurrent.Size != f.Length)
                            {
                                throw (new Exception());
                            }

                            if (!bAlive)
                            {
                                throw (new Exception());
                            }
                        }
                        

                       
                    }


                    // 将静态库中的中文信息读到各个展示性字符窗口中
                    Invoke((MethodInvoker)delegate
                    {
                        WorkInfo.Text = Program.GetWindowText("StringTable", "WorkInfo2");

                        // Set inside the same form-thread delegate that enables the buttons, so
                        // from here closing goes through the Success_DownLoad branch, which ends
                        // the process.
                        stateOfDownLoad = StateOfDownLoad.Success_DownLoad;

                        CancelDownload.Enabled = false;

                        DoUpdate.Enabled = true;

                        CancelUpdate.Enabled = true;

                        this.TopMost = false; // 下载完成后其他窗口能看见
                    });
                }

            }
            catch (Exception e)
            {
                // Every failure lands here: missing URL parts, a rejected path, a network error, a
                // size mismatch or a cleared bAlive. The state stays ProcessInDownLoad and the
                // apply buttons stay disabled, so only cancelling or closing remain.
                Invoke((MethodInvoker)delegate
                {
                    WorkInfo.Text = Program.GetWindowText("StringTable", "DownloadFileFail");
                });
                return;
            }
        }       
       

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The download thread is started first, then the progress thread. Neither sets
        /// IsBackground, so either can keep the process running after the form closes; the exit
        /// paths call Environment.Exit.
        /// </summary>
        private void Download_Load(object sender, EventArgs e)
        {
            CancelDownload.Visible = true;
            // update process bar

            UpdateTS = new ThreadStart(StartDownloadUpdateFile);
            UpdateUI = new ThreadStart(UpdateProgressBarUI);
            oThread = new Thread(UpdateTS);

            oThread.Start();


            pBarThread = new Thread(UpdateUI);
            pBarThread.Start();

           
        }

        // 更新文件复制
        private void CoverFile(String SourcePath, String TargetPath, ArrayList FileList)
        {
            // 逐一检索
            DirectoryInfo d = new DirectoryInfo(SourcePath);
            // Counts every file copied, the updater's own executable included; the total must
            // equal Program.UpdateFileCount or the method throws.
            int validFileCount = 0;
            // Walks the files actually present in the download folder, so a listed entry with no
            // file there is never counted.
            foreach (FileInfo CurrentFile in d.GetFiles())
            {
                String FileName = CurrentFile.Name;
                // For the updater's own executable, any old CyteTia_N.exe is deleted, the current
                // CyteTia.exe is renamed to it, and the new file is copied under the original
                // name.
                if (FileName.Equals("CyteTia.exe")) // 针对自升级
                {
                    string appPath = AppPath + "\\CyteTia_N.exe";
                    string appPath1 = AppPath + "\\CyteTia.exe";

                    if(File.Exists(appPath)){
                        File.Delete(appPath);
                    }

                    File.Move(appPath1, appPath);

                    // SourcePath must end with a separator, as MyUpdateFolder does, for this join
                    // and the one below to name the file.
                    File.Copy(SourcePath + "CyteTia.exe", appPath1);

                    validFileCount++;
                    continue;
                }
                
                // Names are matched exactly and case-sensitively; the first matching entry is
                // used, and a file with no entry is skipped without counting.
                foreach (DownloadFile fileCurrent in FileList)
                {
                    if (FileName.Equals(fileCurrent.Name))
                    {
                        string currentSourcePath = SourcePath + FileName;
                        if (!fileCurrent.Path.EndsWith("\\"))
                        {
                            // The trailing backslash is stored back into the shared list entry, so
                            // CreateXmlFile later writes it: Path "plugins" becomes "plugins\" and
                            // the target is AppPath\plugins\name.
                            fileCurrent.Path = fileCurrent.Path + @"\";
                        }

                        string tempTargetCatalog = TargetPath + @"\"+fileCurrent.Path;
                        // Rejects an entry Path that would place the file outside the application
                        // folder; the exception reaches DoUpdate_Click's failure message.
                        if (!IsInsideFolder(tempTargetCatalog + FileName, TargetPath))
                        {
                            throw (new Exception());
                        }
                        // A missing target folder is only created when Method is "Create",
                        // compared ignoring case; otherwise the file is skipped uncounted, which
                        // makes the final count check throw.
                        if (Directory.Exists(tempTargetCatalog) == false && 
                            String.Compare(fileCurrent.Method, "Create", true) != 0)
                        {
                            break;
                        }

                        if (String.Compare(fileCurrent.Method, "Create", true) == 0)
                        {
                            // For "Create" the folder is made even if it already exists;
                            // CreateDirectory does nothing then.
                            Directory.CreateDirectory(tempTargetCatalog);
                        }
                        
                        string tempTargetPath = tempTargetCatalog + FileName;



                        // 强制覆盖
                        File.Copy(currentSourcePath, tempTargetPath, true);
                        validFileCount++;
                        break;
                    }
                }
                
            }
            // Example: UpdateFileCount 3 with only 2 files copied throws, and files already copied
            // stay in place.
            if (Program.UpdateFileCount != validFileCount)
            {
                throw(new Exception());
            }
        }
        /// <summary>
        /// Compares both full paths, ignoring case. The added separator stops a sibling folder from
        /// matching by prefix: folder C:\App becomes C:\App\, so C:\AppOld\x.dll is rejected while
        /// C:\App\sub\x.dll passes.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private void Download_Shown(object sender, EventArgs e)
        {
            
        }
        // 由已本地已更新的文件列表，生成xml文件，并将之放置于NS目录下
        public void CreateXmlFile(ArrayList FileList, String FilePath)
        {
            // Builds a FileList root with ProductName and one file element per entry carrying
            // Name, Version and Path, then saves it in FilePath under Program.FileVersionXMLName,
            // deleting any old file first.
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                XmlNode xmlNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmlNode);

                XmlNode root = xmlDoc.CreateElement("FileList");
                XmlElement rootElementr = (XmlElement)root;
                rootElementr.SetAttribute("ProductName", Program.ProductName);

                xmlDoc.AppendChild(root);
                foreach (DownloadFile fileCurrent in FileList)
                {
                    XmlElement xe = xmlDoc.CreateElement("file");

                    
                    xe.SetAttribute("Name", fileCurrent.Name);
                    xe.SetAttribute("Version", fileCurrent.Version);
                    xe.SetAttribute("Path", fileCurrent.Path);

                   root.AppendChild(xe);
                }

                FilePath = FilePath + "\\" + Program.FileVersionXMLName;
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }

                xmlDoc.Save(FilePath);
            }
            catch (Exception e)
            {
                throw;  // the caller reports the failure instead of the success
            }

        }

       
        private void WorkInfo_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Close raises FormClosing; after a finished download that branch stops the threads and
        /// ends the process.
        /// </summary>
        private void CancelUpdate_Click(object sender, EventArgs e)
        {
            Close();  // Mono's Application.Exit raises FormClosing under its lock, where Environment.Exit hangs

        }

       
        private void DoUpdate_Click(object sender, EventArgs e)
        {
            // The form is hidden first, since this handler blocks the form's thread while it waits
            // for the main application to end.
            this.Visible = false;
            // Lets the FormClosing raised by the later Application.Exit close the form without
            // asking.
            stateOfDownLoad = StateOfDownLoad.DoApplicationOfUpdate;

            String MyUpdateFolder = Program.LocalAppData + Program.UpdatePath;
            try
            {
                bool mainAppRun = false;
                bool sndAppRun = false;

                // Sends Program.CyteTia_CoverNewFileNow through Program.SendMSG before waiting for
                // the main application to end.
                Program.SendMSG(Program.CyteTia_CoverNewFileNow, 1, 0, "", true);

                // 为什么要区分下主程序和子程序，主程序存在文件一个进程存在，有子程序时
                // 需要判断父子进程是否都存在，NS这个情况下是没有子程序的。
                String MainAppName = Program.GetUpdateData("Common", "MainAppName", Program.IniFile);
                // An empty name in the ini file ends with the CoverFileFail message and no
                // copying.
                if (String.IsNullOrEmpty(MainAppName))
                {
                    throw (new Exception());
                }
                MainAppProcess = System.Diagnostics.Process.GetProcessesByName(MainAppName);
                if (MainAppProcess.Length > 0)
                {
                    mainAppRun = true;
                }

                bool bErrorFlag = false;

                // Polls every 100 ms until no process with the name is left; there is no timeout,
                // so the wait lasts as long as the main application runs.
                while (bErrorFlag == false)
                {
                    MainAppProcess = System.Diagnostics.Process.GetProcessesByName(MainAppName);
                    if (MainAppProcess.Length <= 0) 
                    {
                        // A further second passes after the last process is gone before any file
                        // is overwritten.
                        System.Threading.Thread.Sleep(1000); //wait 1s.

                        // 覆盖新的文件列表
                        try
                        {
                            CoverFile(MyUpdateFolder, AppPath, Program.NeedUpdateFileList);
                        }
                        catch (Exception ex)
                        {
                            throw (ex);
                        }
                        // The version XML is written only after every copy succeeded; an exception
                        // here, or from WriteVersionReg after the success message, still reaches
                        // the CoverFileFail message.
                        CreateXmlFile(Program.NeedUpdateFileList, AppPath);


                        String StrMsg = Program.GetWindowText("StringTable", "UpdateSuccess");
                        String StrCaption = Program.GetWindowText("StringTable", "Title");

                        DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.None,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                        bErrorFlag = true;

                        Program.WriteVersionReg();
                    }
                    //try to get mainApp process, so add sleep here to reduce the cpu cost
                    System.Threading.Thread.Sleep(100);
                }

                System.Threading.Thread.Sleep(300);

                if (sndAppRun && mainAppRun==false)
                {
                    RestartAppPath = SndAppPath;
                }
                else
                {
                    RestartAppPath = MainAppPath;
                }


                // The restart only happens if the executable exists; the updater exits either way.
                if (System.IO.File.Exists(RestartAppPath))
                {
                    System.Diagnostics.Process.Start(RestartAppPath);
                }                
                System.Windows.Forms.Application.Exit();
            }
            catch (Exception)
            {
               
                // CoverFile failed
                String StrMsg = Program.GetWindowText("StringTable", "CoverFileFail");
                String StrCaption = Program.GetWindowText("StringTable", "Title");

                DialogResult result = MessageBox.Show(StrMsg, StrCaption,
                MessageBoxButtons.OK, MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                
                // On failure the updater exits without restarting the application.
                System.Windows.Forms.Application.Exit();
            }
        }      
        /// <summary>
        /// IsExecute false means the close came from the window or a button rather than a confirmed
        /// quit, so the current phase decides what happens.
        /// </summary>
        private void Download_FormClosing(object sender, FormClosingEventArgs e)
        {
            // close by user's button press
            if (!IsExecute)
            {
                switch (stateOfDownLoad)
                {
                    case StateOfDownLoad.InitOfState:
                        {
                            break;
                        }
                    case StateOfDownLoad.ProcessInDownLoad:
                        {
                            // Reuses the confirmation: OK ends the process inside
                            // CancelDownload_Click, while declining sets bCancel true, which
                            // cancels the close below.
                            CancelDownload_Click(sender, e); // bcancel has been set
                            IsExecute = false; //  dosomething with user, reuse the variable                              
                            if (!bCancel)
                            {
                                break;
                            }
                            e.Cancel = true;
                            break;
                        }
                    case StateOfDownLoad.Success_DownLoad:
                        {
                            //release threads
                            if (oThread != null)
                            {
                                if (oThread.IsAlive)
                                {
                                    // Both worker threads are stopped before the form is disposed
                                    // and the process ends, so neither is left running.
                                    oThread.Abort();
                                }
                            }

                            //update bar线程也需要终止掉
                            if (pBarThread != null)
                            {
                                if (pBarThread.IsAlive)
                                {
                                    pBarThread.Abort();
                                }
                            }                            
                            this.Dispose();
                            System.Environment.Exit(0);
                            break;
                        }
                    case StateOfDownLoad.DoApplicationOfUpdate:
                        {
                            e.Cancel = false; // please close the UI
                            break;
                        }
                    default:
                        {
                            e.Cancel = false;
                            break;
                        }
                }               
            }
            else
            {
                // A confirmed quit disposes the form and ends the process directly.
                this.Dispose();
                System.Environment.Exit(0);
            }
        }
    }
}
