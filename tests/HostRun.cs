using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host in a fresh process on a script of commands, as a person would type them, and
/// returns what it printed.
/// </summary>
public static class HostRun
{
    public static string Play(string script, params string[] args)
    {
        string dir = Path.GetDirectoryName(typeof(HostRun).Assembly.Location);
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
        info.ArgumentList.Add(Path.Combine(dir, "Host.dll"));
        foreach (string a in args) info.ArgumentList.Add(a);
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(script);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
