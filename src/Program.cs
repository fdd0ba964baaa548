/*
 * Unpacks scripts and assets stored as manifest resources into a folder under local application
 * data, then runs the main script with Windows PowerShell. Main works in a fixed order: extract
 * files, copy any private.xml found beside the executable, launch, and wait. The script's exit
 * code becomes the program's exit code, and any exception is shown in a message box and returns 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

internal static class Program {
  const string AppFolder = "PridaVia";

  [STAThread]
  static int Main() {
    try {
      string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      string appDir = Path.Combine(local, AppFolder);
      string modules = Path.Combine(appDir, "Modules");
      // Creating Modules also creates appDir, so required files can go into either folder. The
      // assets folder is created later, only if a logo resource exists.
      Directory.CreateDirectory(modules);
      Extract("payload.PridaVia.ps1", Path.Combine(appDir, "PridaVia.ps1"));
      Extract("payload.Tweaks.ps1", Path.Combine(modules, "Tweaks.ps1"));
      Extract("payload.Helper.ps1", Path.Combine(modules, "Helper.ps1"));
      Extract("payload.License.ps1", Path.Combine(modules, "License.ps1"));
      Extract("payload.Supabase.ps1", Path.Combine(modules, "Supabase.ps1"));
      Extract("payload.license-public.xml", Path.Combine(modules, "license-public.xml"));
      ExtractOptional("payload.logo.png", Path.Combine(appDir, "assets", "logo.png"));
      ExtractOptional("payload.logo.jpg", Path.Combine(appDir, "assets", "logo.jpg"));
      ExtractOptional("payload.logo.ico", Path.Combine(appDir, "assets", "logo.ico"));
      CopyIssuerSidecar(appDir);
      string ps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"WindowsPowerShell\v1.0\powershell.exe");
      if (!File.Exists(ps)) throw new Exception("PowerShell nao encontrado. Instale o Windows Management Framework.");
      string script = Path.Combine(appDir, "PridaVia.ps1");
      var psi = new ProcessStartInfo();
      psi.FileName = ps;
      // The script path is quoted so that spaces in the profile path stay part of one argument.
      psi.Arguments = "-NoProfile -STA -ExecutionPolicy Bypass -WindowStyle Hidden -File \"" + script + "\"";
      psi.WorkingDirectory = appDir;
      psi.UseShellExecute = false;
      psi.CreateNoWindow = true;
      Process p = Process.Start(psi);
      if (p == null) throw new Exception("Nao foi possivel iniciar o PridaVia.");
      // Blocks until the script ends so that its exit code can be returned.
      p.WaitForExit();
      return p.ExitCode;
    } catch (Exception ex) {
      Native.MessageBox(IntPtr.Zero, ex.Message, "PridaVia", 0x10u);
      return 1;
    }
  }

  /// <summary>
  /// Overwrites dest on every run. A missing resource throws, and the catch in Main reports it by
  /// name.
  /// </summary>
  static void Extract(string resource, string dest) {
    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)) {
      if (s == null) throw new Exception("Arquivo interno ausente: " + resource);
      using (FileStream f = File.Create(dest)) s.CopyTo(f);
    }
  }

  /// <summary>
  /// Skips missing resources silently, so any of the three logo formats may be absent.
  /// </summary>
  static void ExtractOptional(string resource, string dest) {
    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)) {
      if (s == null) return;
      string dir = Path.GetDirectoryName(dest);
      if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
      using (FileStream f = File.Create(dest)) s.CopyTo(f);
    }
  }

  /// <summary>
  /// Checks exeDir, then exeDir\Tools, and copies only the first private.xml found to appDir\Tools,
  /// overwriting any earlier copy. If neither file exists, nothing happens.
  /// </summary>
  static void CopyIssuerSidecar(string appDir) {
    string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    if (string.IsNullOrEmpty(exeDir)) return;
    string[] candidates = { Path.Combine(exeDir, "private.xml"), Path.Combine(exeDir, "Tools", "private.xml") };
    foreach (string c in candidates) {
      if (File.Exists(c)) {
        string toolsDir = Path.Combine(appDir, "Tools");
        Directory.CreateDirectory(toolsDir);
        File.Copy(c, Path.Combine(toolsDir, "private.xml"), true);
        break;
      }
    }
  }
}
