using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Eto.Forms;
using IronPython.Hosting;
using IronPython.Runtime.Exceptions;
using Rhino;
using RhinoDLR_Python;

namespace UI.ViewModels
{
    /// <summary>
    /// The one document of MainForm (its text, file and saved state) and the state of its runs:
    /// what the menus and the title bind to.
    /// </summary>
    class MainFormViewModel : INotifyPropertyChanged
    {
        string m_editorText = "";
        string m_savedText = "";
        string m_fullPathFileName;
        bool m_scriptIsRunning;
        bool m_stoppedOnBreakpoint;
        RhinoPython.PythonScriptScope m_scope;

        // The run being debugged: its breakpoints, the form's break callback, the last step
        // chosen, the call depth while stepping over or out, and the script's file name.
        List<int> m_breakpoints;
        Func<int, TreeGridItemCollection, StepResult> m_break;
        StepResult m_result;
        int m_calldepth;
        string m_scriptFile;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The editor's breakpoint line numbers (one-based); set by the form.
        /// </summary>
        public Func<List<int>> GetBreakpoints { get; set; }

        public string EditorText
        {
            get { return m_editorText; }
            set
            {
                if (m_editorText == value)
                    return;
                m_editorText = value;
                Changed();
                Changed(nameof(BufferIsNotEmpty));
                Changed(nameof(Modified));
                Changed(nameof(FormTitle));
                Changed(nameof(CanStartWithoutDebug));
                RaiseCanStartOrContinueDebugPropertyChanged();
            }
        }

        public string FullPathFileName
        {
            get { return m_fullPathFileName; }
            private set
            {
                m_fullPathFileName = value;
                Changed();
                Changed(nameof(HasNeverBeenSaved));
                Changed(nameof(FormTitle));
            }
        }

        public string FormTitle => (HasNeverBeenSaved ? "Untitled" : Path.GetFileName(FullPathFileName)) + (Modified ? "*" : "") + " - Python Editor";

        public bool BufferIsNotEmpty => !string.IsNullOrEmpty(EditorText);
        public bool Modified => EditorText != m_savedText;
        public bool HasNeverBeenSaved => string.IsNullOrEmpty(FullPathFileName);

        public bool ScriptIsRunning
        {
            get { return m_scriptIsRunning; }
            set
            {
                m_scriptIsRunning = value;
                Changed();
                Changed(nameof(CanStartWithoutDebug));
                RaiseCanStartOrContinueDebugPropertyChanged();
            }
        }

        public bool StoppedOnBreakpoint
        {
            get { return m_stoppedOnBreakpoint; }
            set
            {
                m_stoppedOnBreakpoint = value;
                Changed();
                RaiseCanStartOrContinueDebugPropertyChanged();
            }
        }

        bool HasBreakpoints => GetBreakpoints != null && GetBreakpoints().Count > 0;

        /// <summary>
        /// A debug run needs text, a breakpoint and no run going on.
        /// </summary>
        public bool CanStartDebug => !ScriptIsRunning && BufferIsNotEmpty && HasBreakpoints;
        public bool CanStartOrContinueDebug => CanStartDebug || StoppedOnBreakpoint;
        public string StartOrContinueDebugText => StoppedOnBreakpoint ? "Continue" : "Start Debugging";
        public bool CanStartWithoutDebug => !ScriptIsRunning && BufferIsNotEmpty;
        public bool CanClearBreakpoints => HasBreakpoints;

        public void RaiseCanStartOrContinueDebugPropertyChanged()
        {
            Changed(nameof(CanStartDebug));
            Changed(nameof(CanStartOrContinueDebug));
            Changed(nameof(StartOrContinueDebugText));
            Changed(nameof(CanClearBreakpoints));
        }

        public void New()
        {
            CloseActiveDocument();
        }

        public void Open(string path)
        {
            Load(path, File.ReadAllText(path));
        }

        public void Save()
        {
            File.WriteAllText(FullPathFileName, EditorText);
            Load(FullPathFileName, EditorText);
        }

        public void SaveNew(string path)
        {
            FullPathFileName = path;
            Save();
        }

        /// <summary>
        /// Drops the document: no file, no text.
        /// </summary>
        public void CloseActiveDocument()
        {
            Load(null, "");
        }

        void Load(string path, string text)
        {
            m_savedText = text;
            FullPathFileName = path;
            EditorText = text;
            Changed(nameof(Modified));
            Changed(nameof(FormTitle));
        }

        /// <summary>
        /// Runs EditorText on the plug-in's engine, its output and errors going to output. With
        /// onBreak and breakpoints set, the run stops on each breakpoint's line and on the lines
        /// that the StepResult onBreak returns asks for (as the editor's debugger does), handing
        /// onBreak the line and the frame's variables; Break stops the script.
        /// </summary>
        public void ExecuteScriptText(Action<string> output, Func<int, TreeGridItemCollection, StepResult> onBreak = null)
        {
            if (m_scope == null)
                m_scope = new RhinoPython.PythonScriptScope();
            m_scope.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
            m_scope.Output = output;
            m_scope.SetupScriptContext(RhinoDoc.ActiveDoc);

            m_breakpoints = onBreak == null ? new List<int>() : GetBreakpoints();
            m_break = onBreak;
            m_result = StepResult.Continue;
            m_scriptFile = null;
            bool tracing = m_breakpoints.Count > 0;
            try
            {
                RhinoPython.Host.OnBeginScript();
                if (tracing)
                    Python.SetTrace(RhinoPython.Host.Engine, Trace);
                m_scope.ExecuteScript(EditorText + "\n");
            }
            catch (Exception) when (m_result == StepResult.Break)
            {
                // Stopped at a break: the script ends there with nothing to report.
            }
            catch (Exception ex)
            {
                output(RhinoPython.PythonScriptScope.GetStackTrace(ex));
            }
            finally
            {
                if (tracing)
                    Python.SetTrace(RhinoPython.Host.Engine, null);
                RhinoPython.Host.OnEndScript();
            }
        }

        TracebackDelegate Trace(TraceBackFrame frame, string result, object payload)
        {
            if (StepResult.RunToEnd == m_result)
                return null;

            if (StepResult.StepOut != m_result && StepResult.StepOver != m_result)
                m_calldepth = 0;

            // The first frame traced is the script's own; only its lines hold breakpoints.
            string filename = frame.f_code.co_filename;
            if (m_scriptFile == null)
                m_scriptFile = filename;
            int lineno = (int)frame.f_lineno;
            bool do_break = false;
            if (StepResult.Continue == m_result)
            {
                do_break = result == "line" && filename == m_scriptFile && m_breakpoints.Contains(lineno);
            }
            else if (StepResult.StepIn == m_result)
            {
                do_break = result == "line";
            }
            else if (StepResult.StepOver == m_result || StepResult.StepOut == m_result)
            {
                // Lines of the calls made from the stepped line are skipped; leaving the frame
                // the step began in breaks on the caller's next line. Step out starts one level
                // in, so it runs on until that frame's own return.
                do_break = result == "line" && 0 == m_calldepth;
                if (result == "call")
                    m_calldepth++;
                if (result == "return" && --m_calldepth < 1)
                    m_result = StepResult.StepIn;
            }

            if (do_break)
            {
                m_result = m_break(lineno, Variables(frame));
                // The stopped frame's own return then counts as leaving it.
                if (StepResult.StepOut == m_result)
                    m_calldepth = 1;
                if (StepResult.Break == m_result)
                    throw new ApplicationException("!!!Break Python Script!!!");
            }
            return Trace;
        }

        /// <summary>
        /// The frame's variables as rows of name, value (its repr) and type name; the
        /// double-underscore names of the module are left out.
        /// </summary>
        static TreeGridItemCollection Variables(TraceBackFrame frame)
        {
            var items = new TreeGridItemCollection();
            foreach (DictionaryEntry v in (IDictionary)frame.f_locals)
            {
                var name = v.Key.ToString();
                if (name.StartsWith("__"))
                    continue;
                var operations = RhinoPython.Host.Engine.Operations;
                var type = operations.GetMember<string>(operations.GetMember(v.Value, "__class__"), "__name__");
                items.Add(new TreeGridItem(name, operations.Format(v.Value), type));
            }
            return items;
        }

        void Changed([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
