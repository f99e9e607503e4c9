/*
 * Checks a server for updated product files and then opens the update window. Main reads its
 * settings from CyteTia.ini next to the executable through GetUpdateData. It clears the local
 * download folder and can record a version in the registry. It then downloads the server's XML
 * file list into that folder and fills NeedUpdateFileList with the entries for this product,
 * before showing the Update form for an "Auto" or "Manual" argument. The static fields are the
 * state left for that form, and a named mutex stops a second instance from clearing the folder or
 * downloading. SendMSG passes two integers and a 260-byte string to another window through
 * WM_COPYDATA.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Net;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Threading;
namespace CyteTia
{
    static class Program
    {
        /// <summary>
        /// Layout of the WM_COPYDATA parameter: dwData carries the message type, lpData points to
        /// the payload and cbData gives its length in bytes. Sequential layout keeps the fields in
        /// this order in unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public Int32 cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// 要轉換結構體的類型
        /// </summary>
        public struct WebStruct
        {
            /// <summary>
            /// With the default sequential layout, data1 sits at offset 0, data2 at offset 4 and
            /// data3 at offset 8. That gives a marshalled size of 4 + 4 + 260 = 268 bytes, which
            /// SendMSG passes as cbData.
            /// </summary>
            public int data1;
            public int data2;

            /// <summary> 
            /// 內嵌固定大小陣列必須使用 UnmanagedType.ByValArray
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            public byte[] data3;
        }

        /// <summary>
        /// Built-in English strings, assigned in Main only for the first instance. GetWindowText
        /// falls back to this, so it must be set before that method runs.
        /// </summary>
        public static ResourceManager RM;
        public static string RunType="";
        /// <summary>
        /// Holds one DownloadFile for each file listed under the product, filled by ConvertToList.
        /// Main exits when it stays empty.
        /// </summary>
        public static ArrayList NeedUpdateFileList = new ArrayList();
        public static int CyteTia_CoverNewFileNow = 0x0D48;
        public static string FileVersionXMLName = "";
        /// <summary>
        /// Static fields are initialized in textual order, so IniFile must stay above LanguageFile,
        /// whose initializer reads this file through GetLanguageFolder.
        /// </summary>
        public static string IniFile = System.Windows.Forms.Application.StartupPath + "\\CyteTia.ini";
        public static string ExecuteIniFile = System.Windows.Forms.Application.StartupPath + "\\Execute.ini";
        public static string DownloadUrl = "";
        public static string ProductName = "";
        public static string UpdateFolder = "";
        public static int UpdateFileCount = 0;
        public static string LocalAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        public static string UpdatePath = "";
        public static string ServerUpdateFolder = "";
        /// <summary>
        /// Sum of the Size attributes of all listed files, added up by ConvertToList.
        /// </summary>
        public static long TotalLength = 0;

        #region 讀取語言檔
        //INI 名稱
        public static string LanguageFile = GetLanguageFolder() + "CyteTia.str";
        
        /// <summary>
        /// Builds the path StartupPath\LanguageFolder\culture\ from the [Common] LanguageFolder
        /// value and the installed UI culture name. For example, folder "Lang" and culture "zh-TW"
        /// give "&lt;startup&gt;\Lang\zh-TW\". When CovertLanguage is true, the culture name is
        /// first mapped through ConvertLanguageName.
        /// </summary>
        private static string GetLanguageFolder()
        {
            string Folder = "";
            //取得系統語系
            string OSLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            string AppPath = System.Windows.Forms.Application.StartupPath;
            bool CovertLanguage = Program.ReadBool("Common", "CovertLanguage", Program.IniFile);
            if (CovertLanguage)
            {
                OSLanguage = ConvertLanguageName(OSLanguage);
            }
            Folder = AppPath + "\\" + GetUpdateData("Common", "LanguageFolder", IniFile) + "\\" + OSLanguage + "\\";
            return Folder;
        }

        /// <summary>
        /// 系統語系轉換為語系名稱
        /// </summary>
        /// <param name="OSLanguage"></param>
        /// <returns></returns>
        private static string ConvertLanguageName(string OSLanguage)
        {
            string LanguageName = "";
            // Uses the culture name as a key in the [Language] section. A culture with no mapping
            // uses the folder name DEFAULT.
            LanguageName = Program.GetUpdateData("Language", OSLanguage, Program.IniFile);
            if (string.IsNullOrEmpty(LanguageName))
            {
                LanguageName = "DEFAULT";
            }
            return LanguageName;
        }

        /// <summary>
        /// 取得視窗文字
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetWindowText(string section, string key)
        {
            // Text from the language file wins. An empty or missing entry falls back to the
            // built-in resource named "@" plus the key, so key ConnectTimeout reads
            // "@ConnectTimeout" from RM.
            string Text = GetUpdateData(section, key, LanguageFile);

            if (string.IsNullOrEmpty(Text))
            {
                Text = RM.GetString("@" + key);
            }
            return Text;
        }

        /// <summary>
        /// 讀取語言字串(INI)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, int nSize, string lpFileName);

        public static string GetUpdateData(string section, string key, string file)
        {
            // A missing section, key or file yields the empty default, and longer values are cut
            // to 254 characters to fit the buffer. The result is trimmed, so callers only need to
            // test for empty.
            System.Text.StringBuilder result = new System.Text.StringBuilder(255);
            GetPrivateProfileString(section, key, "", result, 255, file);
            string ReturnStr = result.ToString();
            return ReturnStr.Trim();
        }

        /// <summary>
        /// Returns true only for text that Convert.ToBoolean accepts as true, such as "true" in any
        /// case. Empty, missing or unparsable values reach the catch and give false.
        /// </summary>
        private static bool ReadBool(string section, string key, string file)
        {
            bool bRtn = false;
            try
            {
                string TempStr = GetUpdateData(section, key, Program.IniFile);
                return Convert.ToBoolean(TempStr);
            }
            catch (Exception e)
            {
                return bRtn;
            }
        }
        #endregion
        [STAThread]
        static void Main(string[] args)
        {
            Boolean boolRun;
            // boolRun is true only when this call created the named mutex. So only the first
            // running instance clears the download folder and performs the update, and it owns the
            // mutex from creation until ReleaseMutex at the end of that branch.
            Mutex mutex = new Mutex(true, "CYTETIA", out boolRun);
            #region 刪除之前下載的檔案
            UpdatePath = GetUpdateData("Common", "UpdatePath", IniFile);
            // Plain concatenation: UpdatePath must start with a backslash and, because the XML
            // file name is appended directly later, also end with one. For example, "\CyteTia\"
            // gives the CyteTia folder under local application data.
            string tempUpdatePathFolder = LocalAppData + UpdatePath;
            if (!Directory.Exists(tempUpdatePathFolder))
            {
                Directory.CreateDirectory(tempUpdatePathFolder);
            }
            else if (boolRun)  // not while another instance is downloading into it
            {
                DeleteAllFile(tempUpdatePathFolder);
            }
            #endregion

            #region 是否寫入軟體版本號碼及名稱到註冊表
            // Runs before the instance check, so a second instance also writes the registry while
            // WriteReg is still true in the ini file.
            bool bWriteReg = Program.ReadBool("Common", "WriteReg", Program.IniFile);
            if (bWriteReg)
            {
                WriteReg();
            }
            #endregion

            if (boolRun)
            {
                #region 讀取語言檔
                // The resource name is resolved inside this assembly; GetWindowText depends on it
                // as its fallback.
                RM = new ResourceManager("CyteTia.Properties.Language.ENG",
                               Assembly.GetExecutingAssembly());
                #endregion


                Application.EnableVisualStyles();
                // SetCompatibleTextRenderingDefault must run before the first window is created,
                // so it stays ahead of every MessageBox and form below.
                Application.SetCompatibleTextRenderingDefault(false);

                #region 取得Server上的XML檔案
                // Each required setting that is empty ends the process silently, without a
                // message, and every Environment.Exit here skips the ReleaseMutex below.
                FileVersionXMLName = GetUpdateData("Common", "XMLFileName", IniFile);
                if (string.IsNullOrEmpty(FileVersionXMLName))
                {
                    Environment.Exit(0);
                }


                //下載Server的XML檔
                string tempXmlFile = LocalAppData + UpdatePath + FileVersionXMLName;
                DownloadUrl = GetUpdateData("Common", "DownloadUrl", IniFile);
                if (string.IsNullOrEmpty(DownloadUrl))
                {
                    Environment.Exit(0);
                }
                // The base address is joined directly to the file name, so DownloadUrl must end
                // with "/". For example, a base ending in "/upd/" plus "List.xml" gives
                // ".../upd/List.xml".
                string ServerXmlFile = DownloadUrl + FileVersionXMLName;
                WebClient wc = new WebClient();
                try
                {
                    // Any download failure, such as an unreachable server, shows the localized
                    // ConnectTimeout text on the default desktop and ends the process.
                    wc.DownloadFile(ServerXmlFile, tempXmlFile);
                }
                catch (Exception ex_xml)
                {
                    string message = Program.GetWindowText("StringTable", "ConnectTimeout");
                    string title = Program.GetWindowText("StringTable", "Title");
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    Environment.Exit(0);
                }

                if (!File.Exists(tempXmlFile))
                {
                    Environment.Exit(0);
                }
                #endregion

                #region XML中尋找對應的File List
                ServerUpdateFolder = GetUpdateData("Common", "ServerUpdateFolder", IniFile);
                if (string.IsNullOrEmpty(ServerUpdateFolder))
                {
                    Environment.Exit(0);
                }

                // The product name comes first from the FileList root of the XML copy in the
                // startup folder. Only when that is missing or empty is [Common] ProductName used.
                ProductName = GetInfoFromXML("ProductName");
                if (string.IsNullOrEmpty(ProductName))
                {
                    ProductName = GetUpdateData("Common", "ProductName", IniFile);
                    if (string.IsNullOrEmpty(ProductName))
                    {
                        Environment.Exit(0);
                    }
                }

                try
                {
                    // Any parse failure, including a missing or non-numeric Size, ends the
                    // process, even if some entries were already added to the list.
                    ConvertToList(ProductName, tempXmlFile, NeedUpdateFileList);
                }
                catch (Exception ex_xmllist)
                {
                    Environment.Exit(0);
                }

                // The downloaded list is removed once parsed. UpdateFolder stays empty when no
                // product entry matched, which also ends the process.
                File.Delete(tempXmlFile);
                if (string.IsNullOrEmpty(UpdateFolder))
                {
                    Environment.Exit(0);
                }
                if (NeedUpdateFileList.Count == 0)
                {
                    Environment.Exit(0);
                }
                #endregion


                #region 是否為Manual or Auto Run
                // Only a single argument of exactly "Auto" or "Manual" (case-sensitive) opens the
                // Update form, and RunType records which one was given. Any other single argument
                // exits, while zero or several arguments fall through to release the mutex without
                // showing a window.
                if (args.Length == 1)
                {
                    if ((args[0] == "Auto") || (args[0] == "Manual"))
                    {
                        RunType = args[0];
                        Update f = new Update();
                        f.StartPosition = FormStartPosition.CenterScreen;
                        // Application.Run blocks until the form closes, so the mutex stays held
                        // for the whole update.
                        Application.Run(f);
                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }

                #endregion
                mutex.ReleaseMutex();
            }
        }

        

        /// <summary>
        /// Padding byte that CodeBytes writes after the encoded text.
        /// </summary>
        private static byte _fillChar = 0x00;

        /// <summary>
        /// 取定長的 byte 陣列 
        /// </summary>
        /// <param name="str">字串</param>
        /// <param name="len">要取的長度</param>
        /// <remarks>缺點是佔用了額外的空間</remarks>
        public static byte[] CodeBytes(string str, int len)
        {
            if (string.IsNullOrEmpty(str))
            {
                str = string.Empty;
            }
            byte[] result = new byte[len];
            byte[] buffer = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < len; i++)
            {
                result[i] = (i < buffer.Length) ? buffer[i] : _fillChar;
            }
            return result;
        }

        #region 連線SendMessage
        [DllImport("User32.dll")]
        static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);


        const int WM_COPYDATA = 0x004A;

        // 訊息 #s
        const int PRM806 = 80006;
        /// <summary>
        /// 傳送訊息
        /// </summary>
        /// <param name="MsgType"></param>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <param name="val3"></param>
        /// <param name="bMainWnd"></param>
        public static void SendMSG(int MsgType,int val1, int val2, string val3, bool bMainWnd)
        {
            // The target window is looked up by the class name in [Common] MainWindow or
            // SecondWindow. With no name configured, or no such window open, nothing is sent.
            string sMainWindow = "";
            if (bMainWnd)
            {
                sMainWindow = GetUpdateData("Common", "MainWindow", IniFile);
            }
            else
            {
                sMainWindow = GetUpdateData("Common", "SecondWindow", IniFile);
            }

            if (string.IsNullOrEmpty(sMainWindow))
            {
                return;
            }

            int result = FindWindow(sMainWindow, null);
            if (result != 0)
            {
                COPYDATASTRUCT cds;
                // MsgType travels in dwData so the receiver can tell messages apart, while val1,
                // val2 and val3 travel in the payload.
                cds.dwData = (IntPtr)MsgType;
                WebStruct tmp = new WebStruct();
                tmp.data1 = val1;
                tmp.data2 = val2;
                tmp.data3 = CodeBytes(val3, 260);
                int structSize = Marshal.SizeOf(tmp);

                //配置記憶體空間
                IntPtr tempPtr = Marshal.AllocHGlobal(structSize);
                //將結構體複製到非託管的記憶體空間
                Marshal.StructureToPtr(tmp, tempPtr, true);

                cds.lpData = tempPtr;
                cds.cbData = structSize;

                // SendMessage waits until the receiving window has handled the message, so the
                // unmanaged copy only has to live until it returns. The receiver must copy
                // anything it wants to keep, because the memory is freed right after.
                SendMessage(result, WM_COPYDATA, 0, ref cds);
                Marshal.FreeHGlobal(tempPtr);
            }
        }
        #endregion



        /// <summary>
        /// Finds the first child of the first FileList element whose ProductName attribute matches
        /// exactly, and turns each of that product's child nodes into a DownloadFile; later
        /// matching products are ignored. A missing FileList, a child that is not an element, or a
        /// missing or non-numeric Size throws to the caller.
        /// </summary>
        private static void ConvertToList(string ProductName, string xmlFile, ArrayList list)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading never fetches external DTDs or entities that the server's
            // file refers to.
            doc.XmlResolver = null;
            doc.Load(xmlFile);

            XmlNodeList ProductList = doc.SelectSingleNode("//FileList").ChildNodes;

            foreach (XmlNode prod in ProductList)
            {
                XmlElement prod_element = (XmlElement)prod;
                if (prod_element.GetAttribute("ProductName").Equals(ProductName))
                {
                    UpdateFolder = prod_element.GetAttribute("UpdateFolder");

                    XmlNodeList childList = prod_element.ChildNodes;
                    foreach (XmlNode child in childList)
                    {
                        XmlElement ele = (XmlElement)child;
                        DownloadFile df = new DownloadFile();
                        df.Name = ele.GetAttribute("Name");
                        df.Version = ele.GetAttribute("Version");
                        df.Path = ele.GetAttribute("Path");
                        df.Method = ele.GetAttribute("Method");
                        df.Size = Convert.ToInt32(ele.GetAttribute("Size"));
                        // Sizes accumulate across entries; for example, files of size 1200 and 800
                        // add 2000 to TotalLength.
                        Program.TotalLength += df.Size;
                        df.CanUpdate = true;
                        list.Add(df);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reads an attribute of the FileList root from the copy of the list in the startup folder,
        /// not the downloaded one. It returns null when that file is absent or has no FileList
        /// element, and an empty string when only the attribute is missing.
        /// </summary>
        private static string GetInfoFromXML(string KeyWord)
        {
            //讀取之前傳輸的檔案列表
            string TempXmlFile = System.Windows.Forms.Application.StartupPath;
            TempXmlFile = TempXmlFile + "\\" + FileVersionXMLName;
            if (!File.Exists(TempXmlFile))
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(TempXmlFile);
            //讀取ProductName
            try
            {
                XmlNode node1 = doc.SelectSingleNode("//FileList");
                XmlElement element1 = (XmlElement)node1;
                return element1.GetAttribute(KeyWord);
            }catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes only the files directly inside the folder and leaves subfolders alone. The first
        /// failure, such as a locked file, silently stops the loop and leaves the remaining files
        /// in place.
        /// </summary>
        private static void DeleteAllFile(string Folder)
        {
            DirectoryInfo rootFolder = new DirectoryInfo(Folder);
            try
            {
                if (rootFolder.GetFiles().Length > 0)
                {
                    foreach (FileInfo file in rootFolder.GetFiles())
                    {
                        string Filename = file.FullName;
                        File.Delete(Filename);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }





        public static int EXE_Version = 0;
        public static string PCODE = "";
        //INI 名稱
        public static string ExecuteINI = System.Windows.Forms.Application.StartupPath + "\\Execute.ini";
        public static string DalmevikINI = System.Windows.Forms.Application.StartupPath + "\\DALMEVIK.ini";


        /// <summary>
        /// 寫入版號
        /// </summary>
        public static void WriteVersionReg()
        {
            // Copies [Version] Version from Execute.ini into the Version value under LocalMachine,
            // preferring the RegPath_64 key and falling back to RegPath_32. A missing file or
            // empty version leaves the registry untouched, and the value is only rewritten when it
            // differs.
            string EXE_Version = "";
            try
            {
                FileInfo fi = new FileInfo(ExecuteIniFile);
                if (fi.Exists)
                {
                    EXE_Version = GetUpdateData("Version", "Version", ExecuteIniFile);
                }
                else
                {
                    EXE_Version = "";
                }
            }
            catch (Exception ex)
            {
                return;
            }

            if (string.IsNullOrEmpty(EXE_Version) || EXE_Version.Trim().Length <= 0)
            {
                return;
            }

            try
            {
                string RegPath32 = GetUpdateData("WriteReg", "RegPath_32", IniFile);
                string RegPath64 = GetUpdateData("WriteReg", "RegPath_64", IniFile);
                RegistryKey regLocalMachine = Microsoft.Win32.Registry.LocalMachine;
                RegistryKey regKey;
                // Opening for write needs permission to change LocalMachine. Any failure from here
                // on, including a missing RegPath_32 key, is caught below and ends the method.
                if ((regKey = regLocalMachine.OpenSubKey(RegPath64, true)) != null)
                {
                    string Version = regKey.GetValue("Version", "").ToString();
                    if (!Version.Equals(EXE_Version))
                    {
                        regKey.SetValue("Version", EXE_Version);
                    }
                }
                else
                {
                    regKey = regLocalMachine.OpenSubKey(RegPath32, true);
                    string Version = regKey.GetValue("Version", "").ToString();
                    if (!Version.Equals(EXE_Version))
                    {
                        regKey.SetValue("Version", EXE_Version);
                    }
                }
                regKey.Close();
            }
            catch (Exception ex)
            {

            }
            return;
        }
        #region 寫入註冊表
        /// <summary>
        /// Performs the same registry update as WriteVersionReg, but with the version taken from
        /// [WriteReg] Version, and it also requires [Common] ProductName to be set.
        /// </summary>
        private static void WriteReg()
        {
            string Version;
            string RegPath;
            try
            {
                Version = GetUpdateData("WriteReg", "Version", IniFile);
                RegPath = GetUpdateData("Common", "ProductName", IniFile);
            }
            catch (Exception ex)
            {
                return;
            }

            if (string.IsNullOrEmpty(Version) || string.IsNullOrEmpty(RegPath))
            {
                return;
            }

            try
            {
                string RegPath32 = GetUpdateData("WriteReg", "RegPath_32", IniFile);
                string RegPath64 = GetUpdateData("WriteReg", "RegPath_64", IniFile);
                RegistryKey regLocalMachine = Microsoft.Win32.Registry.LocalMachine;
                RegistryKey regKey;
                if ((regKey = regLocalMachine.OpenSubKey(RegPath64, true)) != null)
                {
                    string RegisterVersion = regKey.GetValue("Version", "").ToString();
                    if (!RegisterVersion.Equals(Version))
                    {
                        regKey.SetValue("Version", Version);
                    }
                }
                else
                {
                    regKey = regLocalMachine.OpenSubKey(RegPath32, true);
                    string RegisterVersion = regKey.GetValue("Version", "").ToString();
                    if (!RegisterVersion.Equals(Version))
                    {
                        regKey.SetValue("Version", Version);
                    }
                }
                regKey.Close();
                // Reached only when every registry step succeeded, so a failed write is tried
                // again on the next start.
                WritePrivateProfileString("Common", "WriteReg", "false", IniFile);
            }
            catch (Exception ex)
            {

            }
            return;
        }
        //寫fun
        [DllImport("kernel32")]
        static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);
        #endregion
    }
}
