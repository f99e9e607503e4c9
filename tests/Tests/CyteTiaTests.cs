/*
 * Tests the CyteTia updater in two ways. The end-to-end tests give Programs.Run a folder, a script
 * of semicolon-separated steps (button answers, "wait:" and "click:") and the program's arguments,
 * then check the message texts in Boxes, the output Lines and Ended. The in-process tests set
 * Program's static fields and call its members, some private ones through Programs.Call. Because
 * that static state is shared, each test resets what it reads first, and the "Programs" collection
 * makes xUnit run these tests one at a time with the other classes in that collection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CyteTia;
using Microsoft.Win32;
using Xunit;

[Collection("Programs")]
public class CyteTiaTests
{
    /// <summary>
    /// The script answers the HasNewFile box, waits for the two progress values, clicks DoUpdate
    /// and answers the result box, which is why the update tests expect exactly two boxes.
    /// </summary>
    const string DownloadAndUpdate = "OK;wait:PercentOfDownload=100%;wait:UpdateProgressBar=1000;click:DoUpdate;OK";
    static readonly string ServerList = Path.Combine(Programs.Root, "stubs", "UpdateServer", "FileList.xml");

    public CyteTiaTests()
    {
        // Expected texts come from the ENG resources, so the assertions compare against the
        // English messages the program showed.
        Program.RM = new ResourceManager("CyteTia.Properties.Language.ENG", typeof(Program).Assembly);
    }

    static string Text(string key)
    {
        return Program.RM.GetString("@" + key);
    }

    /// <summary>
    /// Tests edit this file with Programs.Replace, for example swapping ":8730/" for another port
    /// to point CyteTia at a different server.
    /// </summary>
    static string Ini(string folder)
    {
        return Path.Combine(folder, "CyteTia.ini");
    }

    [Fact]
    public void ManualUpdateDownloadsCopiesEachFileToItsPathAndWritesTheFileList()
    {
        string folder = Programs.NewFolder();
        Run run = Programs.Run(folder, DownloadAndUpdate, "CyteTia", "Manual");

        Assert.Equal(new[] { Text("HasNewFile"), Text("UpdateSuccess") }, run.Boxes);
        Assert.Contains("PercentOfDownload=100%", run.Lines);
        Assert.True(run.Ended);
        string served = Path.Combine(Programs.Root, "stubs", "UpdateServer", "Update", "PMagic");
        // Execute.ini lands in the folder itself and Template.txt lands under Templates, as each
        // file's Path in the served list directs.
        Assert.Equal(File.ReadAllText(Path.Combine(served, "Execute.ini")), File.ReadAllText(Path.Combine(folder, "Execute.ini")));
        Assert.Equal(File.ReadAllText(Path.Combine(served, "Template.txt")), File.ReadAllText(Path.Combine(folder, "Templates", "Template.txt")));
        XElement list = XDocument.Load(Path.Combine(folder, "FileList.xml")).Root;
        Assert.Equal("PMagic", list.Attribute("ProductName").Value);
        // The written list records every file with its served version, and the next run compares
        // against it.
        Assert.Equal(new[] { "Execute.ini 1.0.1", "Template.txt 1.0.1" },
            list.Elements("file").Select(f => f.Attribute("Name").Value + " " + f.Attribute("Version").Value));

        // A file list that cannot be written (a folder stands in its place) fails the update.
        folder = Programs.NewFolder();
        // A directory named FileList.xml makes writing the list fail after the download, so the
        // result box is CoverFileFail instead of UpdateSuccess.
        Directory.CreateDirectory(Path.Combine(folder, "FileList.xml"));
        run = Programs.Run(folder, DownloadAndUpdate, "CyteTia", "Manual");
        Assert.Equal(new[] { Text("HasNewFile"), Text("CoverFileFail") }, run.Boxes);
        Assert.True(run.Ended);
    }

    [Fact]
    public void RunAgainSaysNoNewFileAndAutoShowsNothing()
    {
        string folder = Programs.NewFolder();
        Programs.Run(folder, DownloadAndUpdate, "CyteTia", "Manual");

        // The second run in the same folder finds the list matching the server's, so Manual shows
        // only NoNewFile and Auto shows nothing at all.
        Run manual = Programs.Run(folder, "OK", "CyteTia", "Manual");
        Assert.Equal(new[] { Text("NoNewFile") }, manual.Boxes);
        Assert.True(manual.Ended);
        Run auto = Programs.Run(folder, "", "CyteTia", "Auto");
        Assert.Empty(auto.Boxes);
        Assert.True(auto.Ended);
    }

    [Fact]
    public void ServerStoppedSaysConnectTimeoutAndNoOrAnUnknownArgumentEndsSilently()
    {
        string folder = Programs.NewFolder();
        Run none = Programs.Run(folder, "", "CyteTia");
        Assert.Empty(none.Boxes);
        Assert.True(none.Ended);
        Run unknown = Programs.Run(folder, "", "CyteTia", "Update");
        Assert.Empty(unknown.Boxes);
        Assert.False(unknown.Ended);

        // FreePort gives a port that nothing listens on, so the connection fails and the
        // ConnectTimeout box appears.
        Programs.Replace(Ini(folder), ":8730/", ":" + Programs.FreePort() + "/");
        Run stopped = Programs.Run(folder, "OK", "CyteTia", "Manual");
        Assert.Equal(new[] { Text("ConnectTimeout") }, stopped.Boxes);
        Assert.False(stopped.Ended);
    }

    /// <summary>
    /// Points the folder's CyteTia at a server on this machine whose list names one file of 2 MB.
    /// It sends that file when <paramref name="sendsTheFile"/> is set, and otherwise never answers
    /// for it, so that the download goes on.
    /// </summary>
    static HttpListener Serve(string folder, bool sendsTheFile)
    {
        int port = Programs.FreePort();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        byte[] list = Encoding.UTF8.GetBytes("<FileList><product ProductName=\"PMagic\" UpdateFolder=\"PMagic\">"
            + "<file Name=\"Large.bin\" Version=\"1.0.1\" Path=\"\" Method=\"Copy\" Size=\"2000000\" /></product></FileList>");
        // The background thread does not keep the test process alive, and it answers requests one
        // at a time.
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext request = server.GetContext();
                // The list path gets the list; any other path gets 2,000,000 zero bytes, or no
                // response at all when sendsTheFile is false, so the request stays open and the
                // client's download keeps waiting.
                byte[] body = request.Request.Url.AbsolutePath == "/FileList.xml" ? list : sendsTheFile ? new byte[2000000] : null;
                if (body != null)
                {
                    request.Response.OutputStream.Write(body, 0, body.Length);
                    request.Response.Close();
                }
            }
        }) { IsBackground = true }.Start();
        Programs.Replace(Ini(folder), ":8730/", ":" + port + "/");
        return server;
    }

    [Fact]
    public void CancelDuringTheDownloadAsksFirstAndLaterEndsWithoutCopying()
    {
        string folder = Programs.NewFolder();
        HttpListener server = Serve(folder, true);
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        // After OK on HasNewFile, the script clicks CancelUpdate while the 2 MB file is still
        // arriving, and the stopwatch bounds how long the process takes to end.
        Run later = Programs.Run(folder, "OK;click:CancelUpdate", "CyteTia", "Manual");
        // Through Application.Exit, Mono's shutdown hung here until it gave up, some 40 s later.
        Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "Later did not end the process");
        Assert.Equal(new[] { Text("HasNewFile") }, later.Boxes);
        // Neither the file nor the file list may be written when the update is put off.
        Assert.False(File.Exists(Path.Combine(folder, "Large.bin")));
        Assert.False(File.Exists(Path.Combine(folder, "FileList.xml")));
        server.Stop();

        folder = Programs.NewFolder();
        server = Serve(folder, false);
        // The file never arrives, so both clicks happen mid-download: Cancel on the first
        // IfCancelUpdate box keeps the download going, and OK on the second ends it, which gives
        // two IfCancelUpdate boxes.
        Run cancel = Programs.Run(folder, "OK;click:CancelDownload;Cancel;click:CancelDownload;OK", "CyteTia", "Manual");
        Assert.Equal(new[] { Text("HasNewFile"), Text("IfCancelUpdate"), Text("IfCancelUpdate") }, cancel.Boxes);
        Assert.False(File.Exists(Path.Combine(folder, "Large.bin")));
        server.Stop();
    }

    [Fact]
    public void WriteRegWritesTheVersionIntoTheRegistryAndTurnsItselfOff()
    {
        string folder = Programs.NewFolder();
        // The key is set to a different version first, so reading 1.0.0 afterwards proves that the
        // run wrote it.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PMagic"))
            key.SetValue("Version", "0.9.0");
        Programs.Replace(Ini(folder), "WriteReg=false", "WriteReg=true");

        Assert.True(Programs.Run(folder, "", "CyteTia").Ended);
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PMagic"))
            Assert.Equal("1.0.0", key.GetValue("Version"));
        // The run sets WriteReg back to false in the ini, so the registry is written only once.
        Assert.Equal("false", Program.GetUpdateData("Common", "WriteReg", Ini(folder)));
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\PMagic");
    }

    [Fact]
    public void ADownloadedSizeThatDoesNotMatchFailsTheDownload()
    {
        // The static fields are set by hand, as a real run would set them, and Execute.ini is
        // given a declared Size of 1, which the served file's length does not match.
        Program.DownloadUrl = "http://127.0.0.1:8730/";
        Program.ServerUpdateFolder = "Update";
        Program.UpdateFolder = "PMagic";
        Program.UpdatePath = "/CyteTiaTests/";
        Program.NeedUpdateFileList.Clear();
        Program.NeedUpdateFileList.Add(new DownloadFile { Name = "Execute.ini", Size = 1 });

        using (Download download = new Download())
        {
            // As the form's Load does, the download runs on a thread of its own; a control set
            // from that thread throws with the check that Windows makes under a debugger.
            Control.CheckForIllegalCrossThreadCalls = true;
            // Reading Handle creates the window, and Control's cross-thread check applies only to
            // controls that have one.
            Assert.NotEqual(IntPtr.Zero, download.Handle);
            Exception error = null;
            // The thread's exception is captured, so the test can assert on it instead of losing
            // it.
            Thread downloading = new Thread(() => { try { download.StartDownloadUpdateFile(); } catch (Exception e) { error = e; } });
            downloading.Start();
            // The loop waits up to 600 × 50 ms = 30 s, pumping messages so that calls the download
            // thread marshals to this thread can run.
            for (int i = 0; i < 600 && downloading.IsAlive; i++, Thread.Sleep(50))
                Application.DoEvents();
            // The flag is static, so it is reset here to keep it from reaching other tests.
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.Null(error);
            Assert.Equal(Text("DownloadFileFail"), Programs.Field<Label>(download, "WorkInfo").Text);
            Assert.False(Programs.Field<Button>(download, "DoUpdate").Enabled);
        }
    }

    [Fact]
    public void AFileListWithoutTheProductGivesNoFileAndNoUpdateFolder()
    {
        ArrayList files = new ArrayList();
        // UpdateFolder is cleared first, so the later check shows that ConvertToList left it alone
        // for a product missing from the list.
        Program.UpdateFolder = "";
        Programs.Call(typeof(Program), "ConvertToList", "WinApp", ServerList, files);
        Assert.Empty(files);
        Assert.Equal("", Program.UpdateFolder);
    }

    [Fact]
    public void OnlyNewFilesAndFilesOfAnotherVersionAreCountedAndDownloaded()
    {
        Program.NeedUpdateFileList.Clear();
        Program.TotalLength = 0;
        Programs.Call(typeof(Program), "ConvertToList", "PMagic", ServerList, Program.NeedUpdateFileList);
        // Execute.ini is an older version locally and Template.txt matches the served version, so
        // only Execute.ini should be updated.
        DownloadFile[] local = { new DownloadFile { Name = "Execute.ini", Version = "1.0.0" }, new DownloadFile { Name = "Template.txt", Version = "1.0.1" } };

        using (CyteTia.Update update = new CyteTia.Update())
            Assert.Equal(1, Programs.Call(update, "CheckUpdate", new object[] { local }));
        // CanUpdate follows the order of the served list: true for Execute.ini and false for
        // Template.txt.
        Assert.Equal(new[] { true, false }, Program.NeedUpdateFileList.Cast<DownloadFile>().Select(f => f.CanUpdate));
        // TotalLength counts only the files to update, so here it is the byte length of the served
        // Execute.ini.
        Assert.Equal(new FileInfo(Path.Combine(Programs.Root, "stubs", "UpdateServer", "Update", "PMagic", "Execute.ini")).Length, Program.TotalLength);
    }
}
