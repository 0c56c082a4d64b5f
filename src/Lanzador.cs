/*
 * Copies every embedded resource of the running assembly into a new, uniquely named temp folder.
 * It then runs the extracted desinstalar.ps1 in Windows PowerShell, passing the launcher's folder
 * as -Origen plus the caller's arguments, and returns the script's exit code. The temp folder is
 * deleted afterwards in every case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

internal static class Lanzador
{
    private const string PRINCIPAL = "desinstalar.ps1";

    private static int Main(string[] args)
    {
        // The trailing backslash is trimmed so the quoted -Origen value cannot end in \" and
        // escape its own closing quote.
        string origen = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string tmp = Path.Combine(Path.GetTempPath(), "QwenClaude-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(tmp);
        try
        {
            var asm = Assembly.GetExecutingAssembly();
            foreach (string recurso in asm.GetManifestResourceNames())
            {
                using (Stream s = asm.GetManifestResourceStream(recurso))
                using (FileStream f = File.Create(Path.Combine(tmp, recurso)))
                    s.CopyTo(f);
            }
            string extra = "";
            // Each argument is quoted, with quotes escaped and backslashes before a quote or at
            // the end doubled, so the script receives it unchanged.
            foreach (string a in args) extra += " \"" + Regex.Replace(Regex.Replace(a, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"";
            string ps = Path.Combine(Environment.SystemDirectory, @"WindowsPowerShell\v1.0\powershell.exe");
            var psi = new ProcessStartInfo(ps, "-NoLogo -NoProfile -ExecutionPolicy Bypass -File \"" + Path.Combine(tmp, PRINCIPAL) + "\" -Origen \"" + origen + "\"" + extra);
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("No se pudo iniciar: " + ex.Message);
            // Waits for Enter so the error stays visible before the console closes.
            Console.WriteLine("Pulsa Enter para cerrar");
            Console.ReadLine();
            return 1;
        }
        finally
        {
            try { Directory.Delete(tmp, true); } catch { }
        }
    }
}
