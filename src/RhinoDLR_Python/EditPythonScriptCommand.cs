/*
 * Runs a Rhino command that either opens the script editor window or, when scripted, reads Python
 * source or a .py path from the command line and runs it in a scope kept across runs. On the
 * scripted path, host begin/end calls wrap the run. Breakpoint tracing is set up only when
 * debugging is requested, the editor window exists and breakpoints are present, and it is turned
 * off afterwards. Errors go to the editor window or a standalone exception form, and view redraw
 * is re-enabled on both paths.
 */
using System;
using System.Windows.Forms;
using Rhino;
using Rhino.Runtime;
using Rhino.Commands;
using Rhino.UI;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Runtime.InteropServices;
using ScriptEditor.Forms;

namespace RhinoDLR_Python
{
  [System.Runtime.InteropServices.Guid("eca7249f-23ab-4e2f-a493-01f45bece851")]
  [CommandStyle(Style.Hidden | Style.ScriptRunner)]
  public class EditPythonScriptCommand : Command
  {
    public override string EnglishName { get { return "TestEditPythonScript"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (!RhinoApp.CanSave)
      {
        RhinoApp.WriteLine(
          string.Format(Localization.LocalizeString("{0} is disabled because your license of Rhino does not allow saving.", 26),
          this.EnglishName));

        return Result.Cancel;
      }
      // Only the scripted path fires the plug-in's command-complete callback; the interactive path
      // returns right after showing the editor.
      if( mode == RunMode.Interactive)
        return RunInteractive(doc);
      Result rc = RunScripted(doc);
      IronPythonPlugIn.thePlugIn.FireCommandCompleteCallback();
      return rc;
    }

    /// <summary>
    /// Created on the first scripted run and reused by later ones, with search paths set only at
    /// creation.
    /// </summary>
    RhinoPython.PythonScriptScope m_scriptscope;
    ScriptForm m_RunScriptForm;

    Result RunScripted(RhinoDoc doc)
    {
      var gs = new GetString();
      gs.SetCommandPrompt(">>>");
      OptionToggle debug_option = new OptionToggle(true, "Off", "On");
      gs.AddOptionToggle("Debugging", ref debug_option);
      while (gs.Get() == GetResult.Option);
      if (gs.CommandResult() != Result.Success)
        return gs.CommandResult();
      var possible_script = gs.StringResult();

      // Setup python environment...
      if (null == m_scriptscope)
      {
        m_scriptscope = new RhinoPython.PythonScriptScope();
        m_scriptscope.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
      }

      // Strips one pair of enclosing parentheses, so (print 1) becomes print 1; text with only an
      // opening or only a closing parenthesis is left alone.
      if (possible_script.StartsWith("(") && possible_script.EndsWith(")"))
        possible_script = possible_script.Substring(1, possible_script.Length - 2);

      possible_script = possible_script.Trim();
      if (!string.IsNullOrEmpty(possible_script))
      {
        // Output goes to the editor window only while it is visible, otherwise to the command
        // line.
        if (null != m_RunScriptForm && m_RunScriptForm.Visible)
          m_scriptscope.Output = this.m_RunScriptForm.WriteOutput;
        else
          m_scriptscope.Output = RhinoApp.Write;

        string filename = null;
        // A file is used only when the text ends in .py, ignoring case, and exists; anything else,
        // even a missing .py path, runs as source with a newline added.
        if (possible_script.EndsWith(".py", StringComparison.InvariantCultureIgnoreCase) && System.IO.File.Exists(possible_script))
          filename = possible_script;
        else
          possible_script += "\n";

        m_scriptscope.SetupScriptContext(doc);

        bool debugging_setup = false;
        try
        {
          RhinoPython.Host.OnBeginScript();

          // SetupDebugging returns true only when some open document has breakpoints, so without
          // them debugging_setup stays false and no teardown call is made.
          if (debug_option.CurrentValue && null != m_RunScriptForm)
            debugging_setup = IronPythonPlugIn.thePlugIn.Debugger.SetupDebugging(m_RunScriptForm, debug_option.CurrentValue);

          if (filename != null)
            m_scriptscope.ExecuteFile(filename);
          else
            m_scriptscope.ExecuteScript(possible_script);

          if (debugging_setup)
            IronPythonPlugIn.thePlugIn.Debugger.SetupDebugging(null, false);
        }
        catch(IronPython.Runtime.Exceptions.SystemExitException)
        {
          if (null != m_RunScriptForm)
            m_RunScriptForm.SetDebuggingOff();
          RhinoApp.Exit();
        }
        catch(Exception ex)
        {
          // While the debugger is in the Break state, the exception goes to the standalone form
          // instead of the editor window.
          if (null != m_RunScriptForm && (m_RunScriptForm.DebuggingState != StepResult.Break))
          {
            if (m_RunScriptForm.Visible)
              m_RunScriptForm.ShowException(ex);
            else
              ExceptionForm.ShowException(ex);
          }
          else
          {
            ExceptionForm.ShowException(ex);
          }
        }
        finally
        {
          RhinoPython.Host.OnEndScript();
        }

        if(null!=m_RunScriptForm)
          m_RunScriptForm.SetDebuggingOff();

      }
      // bake objects
      if (!doc.Views.RedrawEnabled)
      {
        doc.Views.RedrawEnabled = true;
        doc.Views.Redraw();
      }

      return Result.Success;
    }

    void OnAppClosing(object sender, EventArgs e)
    {
      SaveModifiedFilesDialog.RequestSaveAllModified(true);
    }

    Result RunInteractive(RhinoDoc doc)
    {
      // Removed first, so running the command more than once leaves one handler.
      RhinoApp.Closing -= OnAppClosing;
      RhinoApp.Closing += OnAppClosing;
      RhinoPython.Host.SetupScriptContext(doc, this, null, 1);
      ShowEditor();

      // bake objects
      if (!doc.Views.RedrawEnabled)
      {
        doc.Views.RedrawEnabled = true;
        doc.Views.Redraw();
      }

      return Result.Success;
    }

    void ShowEditor()
    {
      if (null == m_RunScriptForm || m_RunScriptForm.IsDisposed)
      {
        m_RunScriptForm = new ScriptForm();
        m_RunScriptForm.Show(Win32Wrapper.MainWindow);
      }
      else if (!m_RunScriptForm.Visible)
      {
        m_RunScriptForm.Show(Win32Wrapper.MainWindow);
      }
      else if (m_RunScriptForm.WindowState == FormWindowState.Minimized)
      {
        m_RunScriptForm.WindowState = FormWindowState.Normal;
      }
      // If fewer than 20 pixels of width or height overlap the screen holding most of the window,
      // it is moved to 100,100; a window dragged fully off-screen gives an empty intersection.
      System.Drawing.Rectangle window_bounds = m_RunScriptForm.Bounds;
      System.Drawing.Rectangle intersection = System.Drawing.Rectangle.Intersect(System.Windows.Forms.Screen.GetBounds(window_bounds), window_bounds);
      if (intersection.IsEmpty || intersection.Width < 20 || intersection.Height < 20)
      {
        m_RunScriptForm.SetDesktopLocation(100, 100);
      }
    }
  }
}
