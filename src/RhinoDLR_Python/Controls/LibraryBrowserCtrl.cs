using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RhinoDLR_Python.Controls
{
  /// <summary>
  /// The left pane: the script library's modules and their functions.
  /// </summary>
  class LibraryBrowserCtrl : UserControl
  {
    /// <summary>
    /// A function of the library: the package and module it is in, its name and its help text.
    /// </summary>
    internal class LibraryFunction
    {
      public string Package;
      public string Module;
      public string Name;
      public string Help;
    }

    private readonly TreeView m_tree = new TreeView();

    public event Action<string> PostHelpString;

    public LibraryBrowserCtrl()
    {
      m_tree.Dock = DockStyle.Fill;
      m_tree.HideSelection = false;
      m_tree.AfterSelect += OnAfterSelect;
      Controls.Add(m_tree);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // package > module > function, in the order ReadLibrary gives them
      m_tree.BeginUpdate();
      m_tree.Nodes.Clear();
      foreach (var function in ReadLibrary())
      {
        var package = m_tree.Nodes[function.Package] ?? m_tree.Nodes.Add(function.Package, function.Package);
        var module = package.Nodes[function.Module] ?? package.Nodes.Add(function.Module, function.Module);
        module.Nodes.Add(function.Name, function.Name).Tag = function;
      }
      m_tree.EndUpdate();
    }

    void OnAfterSelect(object sender, TreeViewEventArgs e)
    {
      var function = e.Node.Tag as LibraryFunction;
      if (function != null && PostHelpString != null)
        PostHelpString(function.Help);
    }

    /// <summary>
    /// The module and the name of the selected function; both null when no function is selected.
    /// </summary>
    public void GetSelectedMethod(out string module, out string method)
    {
      module = null;
      method = null;
      var function = m_tree.SelectedNode == null ? null : m_tree.SelectedNode.Tag as LibraryFunction;
      if (function == null) return;
      module = function.Module;
      method = function.Name;
    }

    /// <summary>
    /// The name of the selected function, or null.
    /// </summary>
    public string SelectedRhinoScriptNode()
    {
      string module, method;
      GetSelectedMethod(out module, out method);
      return method;
    }

    /// <summary>
    /// The library: every package (a folder with an __init__.py) on the plug-in's search paths,
    /// the first of a name winning, as import does. Its public modules' public top-level
    /// functions, by package, module and name, read from the source text.
    /// </summary>
    internal static List<LibraryFunction> ReadLibrary()
    {
      var functions = new List<LibraryFunction>();
      var packages = new List<string>();
      foreach (var path in IronPythonPlugIn.thePlugIn.SearchPaths)
      {
        if (!Directory.Exists(path)) continue;
        var folders = Directory.GetDirectories(path);
        Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
        foreach (var folder in folders)
        {
          var package = Path.GetFileName(folder);
          if (!File.Exists(Path.Combine(folder, "__init__.py")) || packages.Contains(package)) continue;
          packages.Add(package);

          var files = Directory.GetFiles(folder, "*.py");
          Array.Sort(files, StringComparer.OrdinalIgnoreCase);
          foreach (var file in files)
          {
            var module = Path.GetFileNameWithoutExtension(file);
            if (module.StartsWith("_")) continue;
            var module_functions = ReadFunctions(package, module, File.ReadAllLines(file));
            module_functions.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            functions.AddRange(module_functions);
          }
        }
      }
      return functions;
    }

    /// <summary>
    /// The top-level "def name(...)" of a module's lines, each with its help text: the signature
    /// and the cleaned docstring.
    /// </summary>
    static List<LibraryFunction> ReadFunctions(string package, string module, string[] lines)
    {
      var functions = new List<LibraryFunction>();
      for (var i = 0; i < lines.Length; i++)
      {
        if (!lines[i].StartsWith("def ")) continue;

        // The parameters may run over several lines.
        var text = lines[i].Substring(4);
        var open = text.IndexOf('(');
        if (open < 0) continue;
        var close = MatchingParenthesis(text, open);
        while (close < 0 && i + 1 < lines.Length)
        {
          text += " " + lines[++i].Trim();
          close = MatchingParenthesis(text, open);
        }
        if (close < 0) continue;

        var name = text.Substring(0, open).Trim();
        if (name.StartsWith("_")) continue;
        var parameters = Regex.Replace(text.Substring(open + 1, close - open - 1), @"\s+", " ").Trim();
        var help = module + "." + name + "(" + parameters + ")";

        var doc = ReadDocString(lines, i + 1);
        if (!string.IsNullOrEmpty(doc)) help += "\n\n" + doc;
        functions.Add(new LibraryFunction { Package = package, Module = module, Name = name, Help = help });
      }
      return functions;
    }

    static int MatchingParenthesis(string text, int open)
    {
      var depth = 0;
      for (var i = open; i < text.Length; i++)
      {
        if (text[i] == '(') depth++;
        else if (text[i] == ')' && --depth == 0) return i;
      }
      return -1;
    }

    /// <summary>
    /// The triple-quoted string that starts the body at line start, cleaned as inspect.cleandoc
    /// does (first line stripped, the common indent of the others removed, blank ends dropped);
    /// null when the body starts otherwise.
    /// </summary>
    static string ReadDocString(string[] lines, int start)
    {
      while (start < lines.Length && lines[start].Trim().Length == 0) start++;
      if (start >= lines.Length) return null;

      var rest = lines[start].Trim().TrimStart('r', 'R', 'u', 'U');
      if (!rest.StartsWith("\"\"\"") && !rest.StartsWith("'''")) return null;
      var quote = rest.Substring(0, 3);
      rest = rest.Substring(3);

      var body = new List<string>();
      for (var i = start; ; )
      {
        var end = rest.IndexOf(quote, StringComparison.Ordinal);
        body.Add((end < 0 ? rest : rest.Substring(0, end)).TrimEnd());
        if (end >= 0 || ++i >= lines.Length) break;
        rest = lines[i];
      }

      body[0] = body[0].Trim();
      var indent = int.MaxValue;
      for (var i = 1; i < body.Count; i++)
      {
        if (body[i].Length > 0) indent = Math.Min(indent, body[i].Length - body[i].TrimStart().Length);
      }
      for (var i = 1; i < body.Count; i++)
      {
        body[i] = body[i].Length > 0 ? body[i].Substring(indent) : body[i];
      }
      return string.Join("\n", body).Trim('\n');
    }
  }
}
