/*
 * Runs a PowerShell script embedded in the executable's resources in an in-process runspace on the
 * current thread, passing the executable's folder and path in as the variables AppDir and AppExe.
 * Script errors or hosting failures are shown in a message box and give exit code 1; otherwise the
 * exit code is 0.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows.Forms;
using Microsoft.PowerShell;

internal static class Program
{
    [STAThread]
    static int Main()
    {
        string script;
        // This read sits outside the try, so a missing resource or reader failure ends the process
        // without the message box.
        using (Stream ms = Assembly.GetExecutingAssembly().GetManifestResourceStream("DiskManager.ps1"))
        using (StreamReader reader = new StreamReader(ms, Encoding.UTF8))
        {
            script = reader.ReadToEnd();
        }

        string exePath = Assembly.GetExecutingAssembly().Location;

        try
        {
            InitialSessionState iss = InitialSessionState.CreateDefault();
            iss.ExecutionPolicy = ExecutionPolicy.Bypass;

            using (Runspace rs = RunspaceFactory.CreateRunspace(iss))
            {
                rs.ApartmentState = ApartmentState.STA;
                // The script runs on this STA thread, which Windows Forms needs.
                rs.ThreadOptions = PSThreadOptions.UseCurrentThread;
                rs.Open();
                // The session-state proxy needs an open runspace, so these variables come after
                // Open.
                rs.SessionStateProxy.SetVariable("AppDir", Path.GetDirectoryName(exePath));
                rs.SessionStateProxy.SetVariable("AppExe", exePath);

                using (PowerShell ps = PowerShell.Create())
                {
                    ps.Runspace = rs;
                    ps.AddScript(script);
                    ps.Invoke();

                    // Only the first error record is shown.
                    if (ps.HadErrors && ps.Streams.Error.Count > 0)
                    {
                        MessageBox.Show(
                            "程序出错：\n\n" + ps.Streams.Error[0],
                            "轻盘 DiskLite",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return 1;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                "程序出错：\n\n" + ex.Message,
                "轻盘 DiskLite",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return 1;
        }

        return 0;
    }
}
