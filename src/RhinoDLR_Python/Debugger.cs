using System;
using IronPython.Hosting;
using IronPython.Runtime.Exceptions;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Installs a Python trace hook on the shared engine and decides, per traced event, whether to
  /// stop in the script editor. State lives in m_result (the last user choice) and m_calldepth
  /// (nesting relative to where a step began).
  /// </summary>
  class Debugger
  {
    StepResult m_result;
    ScriptForm m_debugger_form;
    int m_calldepth;
    /// <summary>
    /// Tracing is only installed when enable is true and at least one open document has a
    /// breakpoint; otherwise the trace hook is cleared. Returns true only if a tracer was
    /// installed, so callers know to tear it down.
    /// </summary>
    public bool SetupDebugging(ScriptForm debugger_form, bool enable)
    {
      m_scriptIdAtStart = Guid.Empty;
      m_result = StepResult.NotDebugging;
      TracebackDelegate debugger_tracer = null;
      m_debugger_form = debugger_form;
      if (enable)
      {
        enable = false;
        var docs = ScriptEditor.Model.Documents.OpenDocuments;
        for (int i = 0; i < docs.Count; i++)
        {
          var bp = docs[i].GetBreakPointLines();
          if (bp != null && bp.Length > 0)
          {
            enable = true;
            break;
          }
        }
      }

      if (enable)
      {
        debugger_tracer = new TracebackDelegate(TracebackFunction);
        // Remembered so lines from the temp.py wrapper can be mapped back to the document that was
        // active when the run began.
        m_scriptIdAtStart = ScriptEditor.Model.Documents.ActiveDocumentId;
      }
      if (m_debugger_form != null)
        m_debugger_form.SetupDebugging(enable);
      // Passing a null tracer removes any earlier hook, so calling with enable false turns
      // debugging off.
      Python.SetTrace(RhinoPython.Host.Engine, debugger_tracer);
      return (debugger_tracer != null);
    }

    /// <summary>
    /// Called by the engine for each "call", "line" and "return" event. Returning a delegate keeps
    /// tracing in the new frame; returning null stops tracing there.
    /// </summary>
    TracebackDelegate TracebackFunction(TraceBackFrame frame, string result, object payload)
    {
      if (StepResult.RunToEnd == m_result || null == m_debugger_form)
        return null;

      // Call depth only matters while stepping over or out; any other mode starts counting from
      // zero again.
      if (StepResult.StepOut != m_result && StepResult.StepOver != m_result)
        m_calldepth = 0;

      string filename = frame.f_code.co_filename;
      int lineno = (int)frame.f_lineno;
      bool do_break = false;
      // Free running: break only on a "line" event whose line number is in the breakpoint list of
      // the matching document.
      if (m_result == StepResult.Continue || m_result == StepResult.NotDebugging)
      {
        if (result == "line")
        {
          var script_id = ScriptEditor.Model.Documents.FindScript(filename);

          // NOTE TO SELF (bug 460901) If the first ScriptId is Guid.Empty, it just
          // might mean this is a temp.py file used to wrap code that is being
          // edited visually. This affects breakpointing a block of code,
          // expanding a method call by stepping into, or other flows that use
          // temp.py. There are no breakpoints in the code yet, and we would not
          // show breakpoints there in the debugger since there is not contiguous
          // line by line mapping.  But we will set a script id now Once the user
          // choses to break into code that will be inspectible. One such location
          // would be the location where iteration begins inside a block of code.

          if(Guid.Empty == script_id && filename==ScriptEditor.Model.ScriptDocument.TempScriptPath)
          {
            var doc = ScriptEditor.Model.Documents.DocumentFromId(m_scriptIdAtStart);
            if(null != doc && doc.Id == m_scriptIdAtStart)
              script_id = m_scriptIdAtStart;
          }

          var doc_with_break = ScriptEditor.Model.Documents.DocumentFromId(script_id);
          if (null != doc_with_break)
          {
            var break_points = doc_with_break.GetBreakPointLines();
            if (null != break_points)
            {
              for (int i = 0; i < break_points.Length; i++)
              {
                if (break_points[i] == lineno)
                {
                  do_break = true;
                  break;
                }
              }
            }
          }
        }
      }
      else if (StepResult.StepIn == m_result)
      {
        if (result == "line")
          do_break = true;
      }
      else if (StepResult.StepOver == m_result)
      {
        // Step over breaks on the next line at the starting depth. Calls made from that line raise
        // the depth, so their lines are skipped until the matching returns bring it back.
        if (result == "line" && 0 == m_calldepth)
          do_break = true;
        if (result == "call")
          m_calldepth++;
        if (result == "return")
        {
          m_calldepth--;
          // Leaving the frame the step began in switches to step-in, so the caller's next line
          // breaks.
          if (m_calldepth < 1)
            m_result = StepResult.StepIn;
        }
      }
      else if (StepResult.StepOut == m_result)
      {
        if (result == "line" && 0 == m_calldepth)
          do_break = true;
        if (result == "call")
          m_calldepth++;
        if (result == "return")
        {
          m_calldepth--;
          // Leaving the frame the step began in switches to step-in. Depth starts at 1, so returns
          // of the calls it still makes leave it above zero, and the next line is in the caller.
          if (m_calldepth < 1)
            m_result = StepResult.StepIn;
        }
      }

      if (do_break)
      {
        m_result=m_debugger_form.DebugBreakpoint(frame, filename, lineno, m_scriptIdAtStart);
        if (StepResult.StepOut == m_result)
        {
          // Starting at 1 makes the current frame's own return count as the exit from that frame.
          m_calldepth = 1;
        }
        if (m_result == StepResult.Break)
          throw new System.ApplicationException("!!!Break Python Script!!!");
      }
      return new TracebackDelegate(TracebackFunction);
    }

    Guid m_scriptIdAtStart = Guid.Empty;
  }
}
