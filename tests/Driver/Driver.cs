// Test driver: runs CyteTia's or WinApp's own Main in this process, from this folder, as a user
// would start it, and plays the steps in the DRIVE variable (separated by ';'):
//   OK | Cancel          answer the next message box
//   click:Name           click the control Name once it is visible and enabled (a check box toggles)
//   select:Name=N        select item N of the combo box Name
//   wait:Name=Value      wait until the control's text (a progress bar's value) is Value
//   send:Code,d1,d2,path deliver WM_COPYDATA with ClientData.Code to the paper form, as Windows
//                        delivers it to a process of this bitness
//   url:Setting=Port     point one of WinApp's web service settings at another port on this machine
//   check                a control used from a thread other than its own throws, as on Windows
//                        under a debugger (CyteTia's Update form turns this off)
// It prints what it sees, a line each: "box: text", "form: Name", "Name=Value", "end".
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

static class Driver
{
    [STAThread]
    static void Main(string[] args)
    {
        string[] steps = (Environment.GetEnvironmentVariable("DRIVE") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string[] url in steps.Where(s => s.StartsWith("url:")).Select(s => s.Substring(4).Split('=')))
            WinApp.Properties.Settings.Default[url[0]] = ((string)WinApp.Properties.Settings.Default[url[0]]).Replace(":8731/", ":" + url[1] + "/");
        Control.CheckForIllegalCrossThreadCalls = steps.Contains("check");
        new Thread(() => Play(steps.Where(s => !s.StartsWith("url:") && s != "check").ToArray())) { IsBackground = true }.Start();
        Assembly program = args[0] == "CyteTia" ? typeof(CyteTia.DownloadFile).Assembly : typeof(WinApp.ClientData).Assembly;
        program.EntryPoint.Invoke(null, new object[] { args.Skip(1).ToArray() });
        Console.WriteLine("end");
    }

    static void Play(string[] steps)
    {
        var seen = new System.Collections.Generic.HashSet<Form>();
        int next = 0;
        while (true)
        {
            Thread.Sleep(100);
            Form[] forms;
            try
            {
                forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.IsHandleCreated).ToArray();
            }
            catch (InvalidOperationException)
            {
                continue;  // the program opened or closed a form meanwhile: look again
            }
            foreach (Form form in forms.Where(f => seen.Add(f) && f.GetType().Name != "MessageBoxForm"))
                Say("form: " + form.Name);
            Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && seen.Contains(f) && f.Tag == null);
            string step = next < steps.Length ? steps[next] : "OK";
            if (box != null && (step == "OK" || step == "Cancel"))
            {
                box.Tag = step;
                Say("box: " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.BeginInvoke((MethodInvoker)(() => box.DialogResult = step == "OK" ? DialogResult.OK : DialogResult.Cancel));
                next++;
                continue;
            }
            string[] parts = step.Split(new[] { ':', '=' }, 3);
            Control control = parts.Length < 2 ? null : forms.SelectMany(f => f.Controls.Find(parts[1], true)).FirstOrDefault(c => c.Visible && c.Enabled);
            if (control == null && parts[0] != "send")
                continue;
            Form target = forms.FirstOrDefault(f => f is WinApp.PaperPrintInfo);
            if (parts[0] == "click")
                control.BeginInvoke((MethodInvoker)(() => { if (control is CheckBox) ((CheckBox)control).Checked ^= true; else ((Button)control).PerformClick(); }));
            else if (parts[0] == "select")
                control.BeginInvoke((MethodInvoker)(() => ((ComboBox)control).SelectedIndex = int.Parse(parts[2])));
            else if (parts[0] == "wait" && (control is ProgressBar ? ((ProgressBar)control).Value.ToString() : control.Text) == parts[2])
                Say(parts[1] + "=" + parts[2]);
            else if (parts[0] == "send" && target != null)
                target.BeginInvoke((MethodInvoker)(() => Send(target, parts[1].Split(','))));
            else
                continue;
            next++;
        }
    }

    static void Say(string line)
    {
        Console.WriteLine(line);
        Console.Out.Flush();
    }

    static void Send(Form form, string[] data)
    {
        // Windows copies the sender's data into this process and lays COPYDATASTRUCT out for it.
        var web = new WinApp.PaperPrintInfo.WebStruct { data1 = int.Parse(data[1]), data2 = int.Parse(data[2]), data3 = new byte[260] };
        System.Text.Encoding.Default.GetBytes(data[3]).CopyTo(web.data3, 0);
        IntPtr copy = Marshal.AllocHGlobal(Marshal.SizeOf(web));
        Marshal.StructureToPtr(web, copy, false);
        var cds = new WinApp.PaperPrintInfo.COPYDATASTRUCT {
            dwData = (IntPtr)(int)typeof(WinApp.ClientData).GetField(data[0]).GetValue(null),
            cbData = Marshal.SizeOf(web), lpData = copy };
        IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
        Marshal.StructureToPtr(cds, lParam, false);
        object[] message = { Message.Create(form.Handle, WinApp.ClientData.WM_COPYDATA, IntPtr.Zero, lParam) };
        typeof(Form).GetMethod("DefWndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, message);
    }
}
