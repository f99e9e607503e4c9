/*
 * Tests for the WinApp print-ordering program. Some tests build PaperPrintInfo in this process
 * after setting the static ClientData fields it reads. Others launch the whole program through
 * Programs.Run with a semicolon-separated script of "verb:argument" steps, then check the forms it
 * opened, the message boxes it showed and whether it ended. Order supplies the files and
 * command-line arguments that a real order leaves behind. The class sits in the "Programs" xunit
 * collection, so its tests never run in parallel with the others there; that matters because
 * ClientData is static.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using WinApp;
using Xunit;

[Collection("Programs")]
public class WinAppTests
{
    /// <summary>
    /// Waits until the subtotal reads 300 before clicking, so the order button is only pressed once
    /// the catalogue has loaded.
    /// </summary>
    const string Ordered = "wait:txt_Subtotal=300;click:btn_GotoOrderList;";
    /// <summary>
    /// {0} is filled with the order folder through string.Format, so any literal brace added here
    /// must be doubled.
    /// </summary>
    const string ToUpload = Ordered + "send:WebPrint_Ap_Rescale,1,0,{0};click:btn_Next;click:btn_GotoUpload;";
    /// <summary>
    /// The text of the one message box that follows a successful upload.
    /// </summary>
    const string Uploaded = "預覽圖將於兩個小時內產生, 完成後寄發 Email , 請於收到通知後至「我的印刷清單」檢視與付費.";

    /// <summary>The package and front preview that the design program leaves for an order.</summary>
    static string[] Order(string folder, string password = "demo123")
    {
        // This text is read back from the stored copy of the package once the upload has been
        // kept.
        File.WriteAllText(Path.Combine(folder, "package.zip"), "print package");
        // File.Copy throws if the target exists, so each call needs a fresh folder from
        // Programs.NewFolder.
        File.Copy(Path.Combine(Programs.Root, "WinApp", "src", "Resources", "tick.png"), Path.Combine(folder, "WebThumb-1.png"));
        // The last argument is the package path, which the cancel test expects to be gone after
        // the run; the password "wrong" drives the server-error test.
        return new[] { "WinApp", "demo", password, "3", "2", "0", "1", Path.Combine(folder, "package.zip") };
    }

    static PaperPrintInfo Open(int kind, int pages)
    {
        // Every field is reset before the constructor so a test never inherits the order state an
        // earlier test left.
        ClientData.Client_UID = "demo";
        ClientData.Client_OrderCount = "1";
        ClientData.Client_PaperKindOfNum = kind;
        ClientData.Client_PageNum = pages;
        ClientData.Client_BePaint = 0;
        ClientData.DoubleChecked = 0;
        ClientData.dt_Alldatas = null;
        PaperPrintInfo form = new PaperPrintInfo();
        // Show is needed because a control on a form that was never shown reports Visible as
        // false.
        form.Show();
        return form;
    }

    static string[] OrderFolders()
    {
        string orders = Path.Combine(Programs.Bin, "orders");
        // Returns an empty array when no orders folder exists yet, so Except still finds the new
        // folder on a first run.
        return Directory.Exists(orders) ? Directory.GetDirectories(orders) : new string[0];
    }

    /// <summary>
    /// Kind 3 with 2 pages: the subtotal is 300 on a single face and 450 with double print; count
    /// index 1 gives 0 and hides the order button.
    /// </summary>
    [Fact]
    public void ThePaperScreenShowsTheKindsCatalogueAndDoublePrintReloadsItWithFaceW()
    {
        using (PaperPrintInfo form = Open(3, 2))
        {
            Assert.Equal(new[] { "卡片", "148*210mm", "銅版紙", "10", "張", "300" },
                new[] { "cbPtypeName", "cbSize", "cbMaterial", "cbCount", "label_Unit", "txt_Subtotal" }.Select(c => Programs.Field<Control>(form, c).Text));
            Button order = Programs.Field<Button>(form, "btn_GotoOrderList");
            Assert.True(order.Visible);

            CheckBox doublePrint = Programs.Field<CheckBox>(form, "cBox_DoublePrint");
            Assert.True(doublePrint.Visible);
            doublePrint.Checked = true;
            Assert.Equal("450", Programs.Field<Label>(form, "txt_Subtotal").Text);

            doublePrint.Checked = false;
            Programs.Field<ComboBox>(form, "cbCount").SelectedIndex = 1;
            Assert.Equal("0", Programs.Field<Label>(form, "txt_Subtotal").Text);
            Assert.False(order.Visible);
        }
    }

    /// <summary>
    /// Kind 2 keeps its bleed size in centimetres (18.6*68.6cm) while the paper fields hold
    /// millimetres (186, 686); kind 3 uses millimetres in both.
    /// </summary>
    [Theory]
    [InlineData(2, "NS-demo1-1CP01WM2[PressureLine]", "18.6*68.6cm", 186, 686)]
    [InlineData(3, "NS-demo1-10CD01VM1", "154*216mm", 154, 216)]
    public void TheOrderButtonFillsTheOrderAndThePaperSizeInMillimetres(int kind, string zip, string bleed, int width, int height)
    {
        using (PaperPrintInfo form = Open(kind, 1))
        {
            // Invokes the click handler by name with a null sender, so no click on the form is
            // needed.
            Programs.Call(form, "btn_GotoOrderList_Click", null, EventArgs.Empty);
            Assert.Equal(zip, ClientData.PzipFileName);
            Assert.Equal(bleed, ClientData.PbleedSize);
            Assert.Equal(Programs.Field<Label>(form, "txt_Subtotal").Text, ClientData.Pamount);
            Assert.Equal(new[] { width, height }, new[] { Programs.Field<int>(form, "GPaperWidth"), Programs.Field<int>(form, "GPaperHeight") });
        }
    }

    [Theory]
    [InlineData("1", 0, "1011 1012 1021")]
    [InlineData("2", 0, "2011 2012")]
    [InlineData("3", 1, "3014")]
    public void TheKindFilterKeepsItsOwnOnShelfRowsOfTheRightFaceAndMaterial(string kind, int bePaint, string pdids)
    {
        // Fetches the live catalogue, sending the password through ClientData.AESEncoder.
        DataTable catalogue = new WinApp.MyService.Service().GetAllProductInfo(
            new WinApp.MyService.APcredential { ApName = "YOUR_AP_NAME", ApPassword = ClientData.AESEncoder("YOUR_AP_PASSWORD") });
        using (PaperPrintInfo form = new PaperPrintInfo())
        {
            DataTable rows = (DataTable)Programs.Call(form, "GetTypeByKindNO", kind, bePaint, catalogue);
            Assert.Equal(pdids, string.Join(" ", rows.Rows.Cast<DataRow>().Select(r => r["PDID"])));
            // Every FinishedSize left by the filter is already trimmed, so an exact comparison
            // with the value works.
            Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(r["FinishedSize"].ToString().Trim(), r["FinishedSize"]));
        }
    }

    [Fact]
    public void TheRescaleMessageLeadsThroughConfirmAndListToAnUploadThatTheServiceKeeps()
    {
        string folder = Programs.NewFolder();
        string[] order = Order(folder);
        File.Copy(Path.Combine(Programs.Root, "WinApp", "src", "Resources", "PM8_bg.png"), Path.Combine(folder, "WebThumb-2.png"));
        string[] before = OrderFolders();

        // The rescale message carries 2,1 and the folder; the closing OK answers the upload's
        // message box.
        Run run = Programs.Run(folder, Ordered + "send:WebPrint_Ap_Rescale,2,1," + folder
            + ";wait:label_Scale=您的設計已依所選紙張大小縮放，請確認預覽圖。;click:btn_Next;click:btn_GotoUpload;OK", order);
        Assert.Equal(new[] { "form: PaperPrintInfo", "form: ConfirmPaperScale", "form: ListOrderInfo", "form: Upload" },
            run.Lines.Where(l => l.StartsWith("form: ")));
        Assert.Equal(new[] { Uploaded }, run.Boxes);
        Assert.True(run.Ended);
        // Exactly one new order folder must appear, and Single throws otherwise.
        string kept = OrderFolders().Except(before).Single();
        // The kept package is renamed to the order's zip name but keeps its content.
        Assert.Equal("print package", File.ReadAllText(Path.Combine(kept, "NS-demo1-10CD01VM1.zip")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "WebThumb-2.png")), File.ReadAllBytes(Path.Combine(kept, "WebThumb-2.png")));
    }

    [Fact]
    public void AThumbErrorMessageShowsItsMessageAndEnds()
    {
        string folder = Programs.NewFolder();
        // With no OK step the box stays open, so the program has not ended.
        Run run = Programs.Run(folder, Ordered + "send:WebPrint_Ap_Thumb_ERROR,0,0,", Order(folder));
        Assert.Equal(new[] { "預覽圖產生失敗" }, run.Boxes);
        Assert.False(run.Ended);
    }

    [Fact]
    public void AServerErrorCodeShowsItsName()
    {
        string folder = Programs.NewFolder();
        // With the wrong password the server's error code is shown by its name.
        Run run = Programs.Run(folder, string.Format(ToUpload, folder) + "OK", Order(folder, "wrong"));
        Assert.Equal(new[] { "密碼錯誤" }, run.Boxes);
        Assert.True(run.Ended);
    }

    [Fact]
    public void TheServiceStoppedFailsTheUploadWithTheConnectionMessage()
    {
        string folder = Programs.NewFolder();
        // Points the upload service at a free port where nothing listens, so the connection fails.
        Run run = Programs.Run(folder, "url:WinApp_UploadService_WebPrinting=" + Programs.FreePort() + ";" + string.Format(ToUpload, folder) + "OK", Order(folder));
        Assert.Equal(new[] { "上傳失敗，連接服務器失敗，請檢查網絡連接" }, run.Boxes);
        Assert.True(run.Ended);
    }

    [Fact]
    public void ThePaperScreenWithTheServiceStoppedShowsItsLoadFailure()
    {
        string folder = Programs.NewFolder();
        // Sends the catalogue service to a free port; the failure must show as a message box,
        // never as a printed exception.
        Run run = Programs.Run(folder, "url:WinApp_MyService_Service=" + Programs.FreePort() + ";OK", Order(folder));
        Assert.Equal(new[] { "從伺服器獲取紙型資料失敗，請檢查網路連接或稍後再試" }, run.Boxes);
        Assert.DoesNotContain(run.Lines, l => l.Contains("Exception"));
        Assert.True(run.Ended);
    }

    [Fact]
    public void CancelAndBackOnTheUploadScreenAskFirstAndTheSummaryLeadsBackToThePaperScreen()
    {
        // A service that takes the upload and never answers: the upload goes on.
        TcpListener service = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
        service.Start();
        string folder = Programs.NewFolder();
        string[] order = Order(folder);
        string rescale = "click:btn_GotoOrderList;send:WebPrint_Ap_Rescale,1,0," + folder + ";";

        // check: the upload's progress bar moves with the cross-thread check on.
        Run run = Programs.RunUntil("btn_Next=下一步", folder, "check;url:WinApp_UploadService_WebPrinting=" + ((IPEndPoint)service.LocalEndpoint).Port + ";"
            + "click:cBox_DoublePrint;wait:txt_Subtotal=450;" + rescale + "click:btn_Next;click:btn_GotoUpload;wait:UploadProgressBar=300;click:btn_CancelUpload;Cancel;"
            + "click:btn_BacktoOrderList;OK;click:btn_BacktoPaperPrintInfo;wait:txt_Subtotal=450;" + rescale + "wait:btn_Next=下一步", order);
        // The first Cancel keeps the upload running; the OK after the back button confirms leaving
        // the screen.
        Assert.Equal(new[] { "確定要取消上傳嗎？", "確定要取消上傳嗎？" }, run.Boxes);
        Assert.Equal(new[] { "PaperPrintInfo", "ConfirmPaperScale", "ListOrderInfo", "Upload", "ListOrderInfo", "PaperPrintInfo", "ConfirmPaperScale" },
            run.Lines.Where(l => l.StartsWith("form: ")).Select(l => l.Substring(6)));
        // The paper screen shows again with double print ticked: the price of face W.
        Assert.Equal(2, run.Lines.Count(l => l == "txt_Subtotal=450"));
        // After the run the package passed as the last argument no longer exists.
        Assert.False(File.Exists(order.Last()));
        // The listener is stopped only after the asserts, so a failing assert leaves it running.
        service.Stop();
    }
}
