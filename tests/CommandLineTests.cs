// Tests of the start and its command line with the plug-in's DebugPythonScript command.
using System.Diagnostics;
using RhinoDLR_Python;
using Xunit;

public class CommandLineTests
{
  [Fact]
  public void ScriptedDebugPythonScriptEndsInSuccess()
  {
    // Host.Run feeds the scripted, dash form of the command; only the echoed command line is
    // printed, the run succeeds and the command's instance is set.
    var output = Host.Run("-_DebugPythonScript");

    Assert.True(Host.LastResult);
    Assert.Equal("Command: -_DebugPythonScript\n", output.Replace("\r", ""));
    Assert.NotNull(DebugPythonScriptCommand.Instance);
  }

  [Fact]
  public void StartReportsInteractiveDebugPythonScriptBeforeTheNextLine()
  {
    // Runs the test executable again as a separate process, with "Rhino.exe" as its argument, in
    // the host folder, and feeds two commands on standard input. The test expects the interactive
    // form to fail with NotSupportedException, and the failure to be printed before the scripted
    // form's command line is echoed.
    var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "Rhino.exe")
    {
      WorkingDirectory = Host.Folder,
      UseShellExecute = false,
      RedirectStandardInput = true,
      RedirectStandardOutput = true
    };
    using (var process = Process.Start(start))
    {
      process.StandardInput.Write("DebugPythonScript\n-_DebugPythonScript\n");
      process.StandardInput.Close();
      var output = process.StandardOutput.ReadToEnd().Replace("\r", "");
      process.WaitForExit();

      Assert.Matches(@"(?m)^Commands: .*\bDebugPythonScript\b", output);
      Assert.EndsWith("Command: DebugPythonScript\n" +
        "Command DebugPythonScript failed: System.NotSupportedException: DebugPythonScript command can only be run scripted\n" +
        "Command: -_DebugPythonScript\n", output);
    }
  }
}
