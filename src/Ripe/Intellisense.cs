using System;
using System.Collections.Generic;

namespace Ripe.SharpDev.CodeComplete
{
  /// <summary>
  /// Completion for the editors: the modules import can offer and the members of a name.
  /// </summary>
  class Intellisense
  {
    public static bool Enabled { get; set; }

    public List<string> GetModuleList() { throw new NotImplementedException(); }

    public bool Evaluate(string code, string name, out List<string> completions, out List<int> parameterIndexes) { throw new NotImplementedException(); }

    public static bool IsRhinoScriptSyntaxFunction(string word) { throw new NotImplementedException(); }
  }
}
