/*
 * Runs a Python script as a Rhino command, taken from a file dialog when interactive or, when
 * scripted, from a typed path, a dotted name or inline code. The input is normalized and resolved
 * against the plug-in search paths, then offered first to the RhinoCode Python 3 runtime. Only
 * source that does not match the Python 3 language spec falls through to an IronPython scope
 * reused across runs. Host begin/end calls bracket the whole helper, then the command-complete
 * callback fires and view redraw is re-enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime;
using RhinoCodePlatform.Rhino3D;
using RhinoCodePlatform.Rhino3D.Languages;
using Rhino.Runtime.Code;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Storage;
using Rhino.UI;
using Microsoft.Scripting.Hosting;
#pragma warning disable CS0618 // Type or member is obsolete

namespace RhinoDLR_Python
{
  [System.Runtime.InteropServices.Guid("BFE3F21F-66B1-4c7d-8B1F-EB8BC93507E7")]
  [CommandStyle(Style.ScriptRunner | Style.Transparent)]
  public class RunPythonScriptCommand : Command
  {
    string m_codeToExecute;
    bool m_samples_created = false;

    public override string EnglishName => LOC.COMMANDNAME("RunPythonScript");
    RhinoPython.PythonScriptScope m_script;

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (!RhinoApp.CanSave)
      {
        RhinoApp.WriteLine($"{EnglishName} is disabled because your license of Rhino does not allow saving.");
        return Result.Cancel;
      }

      RhinoPython.Host.OnBeginScript();
      Result rc = RunCommandHelper(doc, mode);
      RhinoPython.Host.OnEndScript();
      IronPythonPlugIn.thePlugIn.FireCommandCompleteCallback();

      // bake objects
      if (!doc.Views.RedrawEnabled)
      {
        doc.Views.RedrawEnabled = true;
        doc.Views.Redraw();
      }

      return rc;
    }

    Result RunCommandHelper(RhinoDoc doc, RunMode mode)
    {
      HostUtils.DebugString("RunPythonScript [start]");
      // Sample scripts are written once per command instance, on the first interactive run;
      // scripted runs never write them.
      if (!m_samples_created && mode == RunMode.Interactive)
      {
        var samples_folder = System.IO.Path.Combine(IronPythonPlugIn.thePlugIn.UserScriptDirectory(), "samples");
        IronPythonPlugIn.thePlugIn.WriteSamplesTo(samples_folder);
        m_samples_created = true;
      }

      if (null == m_script)
      {
        m_script = new RhinoPython.PythonScriptScope();
      }

      bool reset_engine = false;
      var rc = Result.Cancel;
      if (mode == RunMode.Interactive)
      {
        var openDialog = new OpenFileDialog
        {
          InitialDirectory = IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ??
                             IronPythonPlugIn.thePlugIn.UserScriptDirectory(),
          Title = "Run python script",
          Filter = "Python Script (*.py)|*.py",
        };
        if (!openDialog.ShowOpenDialog())
          return rc;
        // The remembered folder changes only when the chosen file lies outside the folder the
        // dialog started in.
        if (System.IO.Path.GetDirectoryName(openDialog.FileName)
            != (IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ??
                IronPythonPlugIn.thePlugIn.UserScriptDirectory()))
        {
          IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory =
            System.IO.Path.GetDirectoryName(openDialog.FileName);
        }

        m_codeToExecute = openDialog.FileName;
      }
      else
      {
        var gs = new Rhino.Input.Custom.GetString();
        gs.SetCommandPrompt("Python Script");
        gs.AddOption("ResetEngine");
        gs.AcceptNothing(true);
        if (!String.IsNullOrEmpty(m_codeToExecute))
          gs.SetCommandPromptDefault(m_codeToExecute);

        GetResult res;
        // Each ResetEngine click shuts the host down, builds a fresh scope and sets reset_engine,
        // which later asks the Python 3 runtime to reload its engine too; the loop then prompts
        // again.
        while(true)
        {
          res = gs.Get();
          if (gs.CommandResult() != Result.Success)
            return gs.CommandResult();
          if (res != GetResult.Option)
            break;
          reset_engine = true;
          RhinoPython.Host.ShutDown();
          m_script = new RhinoPython.PythonScriptScope();
          m_script.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
        }

        // Any result other than a string, such as an accepted empty input, keeps m_codeToExecute
        // from the last run, so the previous script runs again.
        if (res == GetResult.String)
          m_codeToExecute = gs.StringResult().Trim();

        if (string.IsNullOrEmpty(m_codeToExecute))
          return Result.Cancel;

        if (m_codeToExecute.StartsWith("(") && m_codeToExecute.EndsWith(")"))
        {
          m_codeToExecute = m_codeToExecute.Substring(1, m_codeToExecute.Length - 2);
          m_codeToExecute = m_codeToExecute.Trim();
        }

        // The length test skips a lone double quote, whose stripping would ask Substring for a
        // negative length; a path typed inside double quotes loses them here.
        if (m_codeToExecute.Length > 1 && m_codeToExecute.StartsWith("\"") && m_codeToExecute.EndsWith("\""))
        {
          m_codeToExecute = m_codeToExecute.Substring(1, m_codeToExecute.Length - 2);
          m_codeToExecute = m_codeToExecute.Trim();
        }

        if (m_codeToExecute.IndexOf('\n') == -1) //we don't assume code passed in is just a simple filename if there is a newline
        {
          var filename = m_codeToExecute;
          // The .py suffix is added only for this lookup; if no search path holds the file,
          // m_codeToExecute keeps the bare text and is later run as inline code.
          if (!filename.EndsWith(".py"))
            filename = m_codeToExecute + ".py";

          // try to resolve path
          var paths = new List<string>(IronPythonPlugIn.thePlugIn.SearchPaths);
          foreach (var p in paths)
          {
            // push path forward as much as we can in case filename is relative:
            var fn1 = filename;
            var p1 = p;
            while (true)
            {
              // Each leading dotted segment that names an existing folder moves from the name into
              // the path: with search path P and pkg.sub.mod.py, where P/pkg and P/pkg/sub are
              // folders, this gives P/pkg/sub/mod.py. A dot at index 0, or no dot, stops the walk.
              var dp = fn1.IndexOf('.');
              if (dp < 1) break; // break out when there's nothing left to do.
              var dn = fn1.Substring(0, dp);
              var pc = System.IO.Path.Combine(p1, dn);
              if (!System.IO.Directory.Exists(pc))
                break; // break out of this loop as nothing is to be done here
              // if not the last dot, then go through this again
              p1 = pc;
              fn1 = fn1.Substring(dp+1);
            }
            fn1 = System.IO.Path.Combine(p1, fn1);
            if (System.IO.File.Exists(fn1))
            {
              m_codeToExecute = fn1;
              break;
            }
          }
        }
      }

      if (string.IsNullOrEmpty(m_codeToExecute))
        return Result.Cancel;

      m_script.Output = RhinoApp.Write;
      var isPythonFile = IsPythonFile(m_codeToExecute);

      if (isPythonFile)
      {
        m_codeToExecute = m_codeToExecute.ExpandPath();
      }
      else
        m_codeToExecute += "\n";

      Registrar.StartScripting(true);
      {
        Uri uri = null;
        if (isPythonFile)
          uri = m_codeToExecute.ToUri();

        // RunPython3 returns false only when the source's language spec is not Python 3, so every
        // Python 3 run, failed or not, returns here and never reaches the IronPython fallback
        // below.
        if (uri != null)
        {
          if (RunPython3(new SourceCode(uri), out var result, reset_engine))
            return result;
        }
        else if (RunPython3(new SourceCode(m_codeToExecute), out var result, reset_engine))
          return result;

        try
        {
          m_script.SetupScriptContext(doc);

          if (isPythonFile)
          {
            HostUtils.DebugString("Executing File");

            // The script's own folder goes ahead of the plug-in search paths, so modules beside it
            // are imported first.
            var directory = System.IO.Path.GetDirectoryName(m_codeToExecute);
            var paths = new List<string>(IronPythonPlugIn.thePlugIn.SearchPaths);
            paths.Insert(0, directory);
            m_script.SetSearchPaths(paths);
            m_script.ExecuteFile(m_codeToExecute);
          }
          else
          {
            HostUtils.DebugString("Executing Script (no file)");
            m_script.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
            m_script.ExecuteScript(m_codeToExecute);
          }
        }
        catch (Exception ex)
        {
          // A script error is shown in a dialog with its stack trace, and the command still
          // reports success.
          var stackTrace = RhinoPython.PythonScriptScope.GetStackTrace(ex);
          Dialogs.ShowMessage(
            $"Message: {ex.Message}\n\n{stackTrace}",
            Localization.LocalizeString("Exception Occurred", 29),
            ShowMessageButton.OK,
            ShowMessageIcon.Warning
          );
        }

        return Result.Success;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool RunPython3(Template source, out Result result, bool reloadEngine = false)
    {
      result = Result.Nothing;
      if (LanguageSpec.Python3.Matches(source.LanguageSpec))
      {
        try
        {
          Registrar.StartScriptingLanguages(source.LanguageSpec, true);
          var langHost = Rhino.Runtime.Code.RhinoCode.Languages.QueryLatest(source.LanguageSpec);
          if (langHost != null)
          {
            // An errored runtime is turned into an exception so it takes the same catch path: the
            // message is printed and Failure is returned.
            if (langHost.Status.IsErrored)
            {
              throw new LanguageException("Language runtime initialization has errors");
            }
          }
          var runParams = new RunContext(true, true)
          {
            RestorePackages = true,
            ProgressReporter = new RhinoProgressBarRestoreReporter(),
            ResetStreamsPolicy = ResetStreamPolicy.BeforeRun
          };
          // The reload option is set only when a reset was requested, so normal runs leave it
          // absent.
          if (reloadEngine)
            runParams.Options["python.reloadEngine"] = reloadEngine;

          RhinoCode.RunScriptAsyncMaybe(source, runParams);
          result = Result.Success;
        }
        catch (Exception ex)
        {
          RhinoApp.WriteLine(ex.Message);
          result = Result.Failure;
        }
      }
      else
      {
        return false;
      }
      return true;
    }

    bool IsPythonFile(string possiblePath)
    {
      // The extension set is built from both the Python 3 and Python 2 file filters on every call;
      // trailing whitespace is trimmed and matching ignores case.
      var extensions = StorageExtensionFilter.Python3FileFilters.Concat(StorageExtensionFilter.Python2FileFilters)
        .SelectMany(f => f.Extensions)
        .ToHashSet();
      possiblePath = possiblePath.TrimEnd();
      return extensions.Any(e => possiblePath.EndsWith(e, StringComparison.InvariantCultureIgnoreCase));
    }
  }
}
