using System;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Recognises a script that defines a command: a RunCommand function and the command's name.
  /// </summary>
  static class DynamicCommand
  {
    public static bool IsCodeDefinition(string source, out string commandName) { throw new NotImplementedException(); }
  }
}
