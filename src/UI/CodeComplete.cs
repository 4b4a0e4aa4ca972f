using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IronPython.Hosting;
using Ripe.SharpDev.CodeComplete;

namespace UI
{
    class CompletionItem
    {
        public CompletionItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Completion and help for MainForm's editor, served from Intellisense on the plug-in's engine.
    /// Lines are counted from one; the lines above the given one are the code the names come from.
    /// </summary>
    static class CodeComplete
    {
        // A dotted name at the end of a line, e.g. "math.sqrt" in "x = math.sqrt".
        const string DottedName = @"[A-Za-z_]\w*(?:\.[A-Za-z_]\w*)*";

        /// <summary>
        /// After "import " or "from " alone on the line: the modules; after a name and a dot: the
        /// members of that name. Null when the line offers nothing or the name does not evaluate.
        /// </summary>
        public static List<CompletionItem> GetCompletionData(string[] searchPaths, string[] lines, int line, string fileName)
        {
            if (line < 1 || line > lines.Length)
                return null;
            string text = lines[line - 1];
            SetSearchPaths(searchPaths, fileName);
            var intellisense = new Intellisense();
            List<string> names;
            if (Regex.IsMatch(text, @"^\s*(import|from) +$"))
            {
                names = intellisense.GetModuleList();
            }
            else
            {
                var match = Regex.Match(text, "(" + DottedName + @")\.$");
                if (!match.Success || !intellisense.Evaluate(CodeAbove(lines, line), match.Groups[1].Value, out names, out _))
                    return null;
            }
            names.Sort();
            return names.Select(n => new CompletionItem(n)).ToList();
        }

        /// <summary>
        /// The docstring of the name that ends the line, as help shows it: a heading, then each
        /// line of the docstring after " |  ". Null when the name does not evaluate or has none.
        /// </summary>
        public static string GetDocString(string[] searchPaths, string[] lines, int line)
        {
            if (line < 1 || line > lines.Length)
                return null;
            var match = Regex.Match(lines[line - 1], "(" + DottedName + @")\s*$");
            if (!match.Success)
                return null;
            SetSearchPaths(searchPaths, null);
            var engine = RhinoPython.Host.Engine;
            var sys = engine.GetSysModule();
            var stdout = sys.GetVariable("stdout");
            sys.SetVariable("stdout", engine.Execute("__import__('_io').StringIO()"));
            string doc;
            try
            {
                var scope = engine.CreateScope();
                try
                {
                    engine.Execute(CodeAbove(lines, line), scope);
                }
                catch (Exception)
                {
                    // What ran before the failing line stays defined.
                }
                doc = engine.Execute(match.Groups[1].Value + ".__doc__", scope) as string;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                sys.SetVariable("stdout", stdout);
            }
            if (doc == null)
                return null;
            var body = doc.Replace("\r", "").Split('\n').Select(l => " |  " + l);
            return "Help on " + match.Groups[1].Value + ":\n\n" + string.Join("\n", body);
        }

        static string CodeAbove(string[] lines, int line)
        {
            return string.Join("\n", lines.Take(line - 1).Select(l => l.TrimEnd())) + "\n";
        }

        /// <summary>
        /// The engine imports from the search paths and from the script's own folder.
        /// </summary>
        static void SetSearchPaths(string[] searchPaths, string fileName)
        {
            var paths = searchPaths.ToList();
            if (!string.IsNullOrEmpty(fileName))
                paths.Add(Path.GetDirectoryName(fileName));
            RhinoPython.Host.Engine.SetSearchPaths(paths);
        }
    }
}
