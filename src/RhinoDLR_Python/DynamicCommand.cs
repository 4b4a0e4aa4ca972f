using System;
using System.Text.RegularExpressions;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Recognises a script that defines a command: a RunCommand function and the command's name.
  /// </summary>
  static class DynamicCommand
  {
    // Both must stand at the top level of the script (no indentation).
    static readonly Regex g_run_command = new Regex(@"^def\s+RunCommand\s*\(", RegexOptions.Multiline);
    static readonly Regex g_command_name = new Regex(@"^__commandname__\s*=\s*(['""])(.*?)\1", RegexOptions.Multiline);

    /// <summary>
    /// True when the source has a top-level `def RunCommand(` and a top-level
    /// `__commandname__ = "Name"`; commandName is that Name, or null when the source is no command.
    /// </summary>
    public static bool IsCodeDefinition(string source, out string commandName)
    {
      commandName = null;
      if (!g_run_command.IsMatch(source))
        return false;
      var match = g_command_name.Match(source);
      if (!match.Success)
        return false;
      commandName = match.Groups[2].Value;
      return true;
    }
  }
}
