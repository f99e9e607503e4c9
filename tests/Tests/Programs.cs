using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the stand-ins for the tests (the update server and the print service, on the ports of
/// the shipped settings, unless something answers there already) and stops them afterwards.
/// </summary>
public sealed class StandIns : IDisposable
{
    readonly List<Process> servers = new List<Process>();

    [System.Runtime.InteropServices.DllImport("libX11.so.6")]
    static extern IntPtr XOpenDisplay(IntPtr name);

    public StandIns()
    {
        // The test host's first connection to the display failed now and then, and Mono's
        // WinForms keeps that failure for every in-process test: connect first, retrying.
        for (int i = 0; i < 50 && XOpenDisplay(IntPtr.Zero) == IntPtr.Zero; i++)
            Thread.Sleep(100);
        new System.Windows.Forms.Label().Dispose();
        Serve(8730, "python3", "-m http.server --bind 127.0.0.1 8730 --directory \"" + Path.Combine(Programs.Root, "stubs", "UpdateServer") + "\"");
        Serve(8731, "mono", "\"" + Path.Combine(Programs.Bin, "PrintService.exe") + "\"");
    }

    void Serve(int port, string file, string arguments)
    {
        if (!Programs.Answers(port))
            servers.Add(Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }));
        for (int i = 0; i < 200 && !Programs.Answers(port); i++)
            Thread.Sleep(100);
    }

    public void Dispose()
    {
        servers.ForEach(p => p.Kill());
        if (Directory.Exists(Programs.Folders))
            Directory.Delete(Programs.Folders, true);
    }
}

[CollectionDefinition("Programs")]
public class ProgramsCollection : ICollectionFixture<StandIns>
{
}

/// <summary>
/// Runs CyteTia or WinApp through the driver (tests/Driver) from a program folder of its own.
/// </summary>
static class Programs
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    public static readonly string Root = Path.GetFullPath(Path.Combine(Bin, "..", "..", "..", "..", ".."));
    public static readonly string Folders = Path.Combine(Path.GetTempPath(), "printmagic-tests");

    public static bool Answers(int port)
    {
        try
        {
            using (new TcpClient("127.0.0.1", port))
                return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>A port on this machine where nothing listens.</summary>
    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>A new program folder holding the build's files, as an installation does.</summary>
    public static string NewFolder()
    {
        string folder = Path.Combine(Folders, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(Bin))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        return folder;
    }

    public static void Replace(string file, string text, string by)
    {
        File.WriteAllText(file, File.ReadAllText(file).Replace(text, by));
    }

    public static Run Run(string folder, string drive, params string[] args)
    {
        return RunUntil(null, folder, drive, args);
    }

    /// <summary>
    /// Runs the program with the driver's steps until it ends, or until it prints the line
    /// <paramref name="until"/>, and gives what it printed. The exit code is not read: Mono's
    /// finalizers of the message boxes may fail after Environment.Exit.
    /// </summary>
    public static Run RunUntil(string until, string folder, string drive, params string[] args)
    {
        // Now and then Mono crashed in native code (SIGSEGV) while CyteTia drew on its main
        // thread and showed its boxes and windows from another: such a run is started again.
        for (int tries = 1; ; tries++)
        {
            Run run = RunOnce(until, folder, drive, args);
            if (tries == 3 || !run.Lines.Any(l => l.Contains("Native Crash Reporting")))
                return run;
        }
    }

    static Run RunOnce(string until, string folder, string drive, string[] args)
    {
        ProcessStartInfo info = new ProcessStartInfo("mono", string.Join(" ", new[] { "Driver.exe" }.Concat(args).Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = folder
        };
        info.EnvironmentVariables["DRIVE"] = drive;
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        List<string> lines = new List<string>();
        ManualResetEvent seen = new ManualResetEvent(false);
        CountdownEvent closed = new CountdownEvent(2);  // both streams read to their end
        using (Process process = Process.Start(info))
        {
            DataReceivedEventHandler read = (s, e) =>
            {
                lock (lines)
                    lines.Add(e.Data);
                if (e.Data == until)
                    seen.Set();
                if (e.Data == null)
                    closed.Signal();
            };
            process.OutputDataReceived += read;
            process.ErrorDataReceived += read;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            bool done = until != null ? seen.WaitOne(60000) : process.WaitForExit(60000);
            if (!process.HasExited)
                process.Kill();
            lock (lines)
                Assert.True(done, "The program did not get on:\n" + string.Join("\n", lines));
            process.WaitForExit();
            closed.Wait(10000);  // Mono may still deliver the last lines after WaitForExit
            lock (lines)
                return new Run(lines.Where(l => l != null).ToList());
        }
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
    }

    public static object Call(object owner, string name, params object[] args)
    {
        Type type = owner as Type ?? owner.GetType();
        return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(owner is Type ? null : owner, args);
    }
}

class Run
{
    public readonly List<string> Lines;

    public Run(List<string> lines)
    {
        Lines = lines;
    }

    /// <summary>The texts of the message boxes that the program showed, in order.</summary>
    public string[] Boxes
    {
        get { return Lines.Where(l => l.StartsWith("box: ")).Select(l => l.Substring(5)).ToArray(); }
    }

    public bool Ended
    {
        get { return Lines.Contains("end"); }
    }
}
