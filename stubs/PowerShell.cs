// Stand-in for System.Management.Automation, missing on Mono: Invoke runs the script in pwsh.
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace Microsoft.PowerShell
{
    public enum ExecutionPolicy
    {
        Bypass
    }
}

namespace System.Management.Automation.Runspaces
{
    public enum PSThreadOptions
    {
        UseCurrentThread
    }

    public class InitialSessionState
    {
        public Microsoft.PowerShell.ExecutionPolicy ExecutionPolicy;

        public static InitialSessionState CreateDefault()
        {
            return new InitialSessionState();
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(InitialSessionState initialSessionState)
        {
            return new Runspace();
        }
    }

    public class Runspace : IDisposable
    {
        internal string Variables;
        public ApartmentState ApartmentState;
        public PSThreadOptions ThreadOptions;
        public Runspace SessionStateProxy => this;

        public void Open() { }

        public void SetVariable(string name, object value)
        {
            // Each value becomes single-quoted script text run ahead of the script, so it arrives
            // as a string, unlike PowerShell, which keeps the object.
            Variables += "$" + name + " = '" + value + "'\n";
        }

        public void Dispose() { }
    }
}

namespace System.Management.Automation
{
    public class PowerShell : IDisposable
    {
        private string script;
        public Runspaces.Runspace Runspace;
        public List<string> Error = new List<string>();
        public bool HadErrors => Error.Count > 0;
        public PowerShell Streams => this;

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public void AddScript(string script)
        {
            this.script = script;
        }

        public void Invoke()
        {
            string errors = Process.Start(new ProcessStartInfo("pwsh", "-NoProfile -OutputFormat Text -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes("$ErrorView = 'NormalView'; $PSStyle.OutputRendering = 'PlainText'\n" + Runspace.Variables + script))) { UseShellExecute = false, RedirectStandardError = true }).StandardError.ReadToEnd();
            if (errors.Length > 0)
            {
                // Only the first stderr line is kept, as text, unlike PowerShell's ErrorRecord
                // objects.
                Error.Add(errors.Split('\n')[0]);
            }
        }

        public void Dispose() { }
    }
}
