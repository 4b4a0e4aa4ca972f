/*
 * The host's plug-in object keeps persistent options in its Settings store under fixed keys, falls
 * back to a per-user script folder under the application-data folder, and copies the embedded
 * samples out to disk. The constructor publishes the instance in a static property, through which
 * other code, such as the library browser, reads the search paths.
 */
using System;
using System.IO;
using Rhino.PlugIns;

namespace RhinoDLR_Python
{
  /// <summary>
  /// The plug-in class the host loads: its settings, script folders, samples and the one debugger.
  /// </summary>
  public class IronPythonPlugIn : PlugIn
  {
    private const string SEARCHPATHS = "SearchPaths";
    private const string LASTDIRECTORY = "ScriptLastSavedOrOpenedDirectory";
    private EventHandler m_command_complete_callback;

    public static IronPythonPlugIn thePlugIn { get; private set; }

    public IronPythonPlugIn()
    {
      // Until the host constructs the plug-in, thePlugIn is null.
      thePlugIn = this;
    }

    internal Debugger Debugger { get; } = new Debugger();

    public bool LocalizeWinForms
    {
      get { return true; }
    }

    public bool UseOnlineHelpForRhinoScriptSyntax
    {
      get
      {
        bool online;
        // An unset key reads as false.
        return Settings.TryGetBool("UseOnlineHelpForRhinoScriptSyntax", out online) && online;
      }
    }

    /// <summary>
    /// The folders scripts import from; the user's script folder when none are set.
    /// </summary>
    public string[] SearchPaths
    {
      get
      {
        string[] paths;
        if (Settings.TryGetStringList(SEARCHPATHS, out paths))
          return paths;
        // With no stored list, the search paths are the user script folder alone, which this
        // getter creates.
        return new[] { UserScriptDirectory() };
      }
      set { Settings.SetStringList(SEARCHPATHS, value); }
    }

    public string ScriptLastSavedOrOpenedDirectory
    {
      get
      {
        string folder;
        // Null until a folder has been stored.
        return Settings.TryGetString(LASTDIRECTORY, out folder) ? folder : null;
      }
      set { Settings.SetString(LASTDIRECTORY, value); }
    }

    public string UserScriptDirectory()
    {
      var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PythonPlugIn", "scripts");
      Directory.CreateDirectory(folder);
      return folder;
    }

    public string SamplesDirectory()
    {
      // Not created here; WriteSamplesTo creates the folders it writes to.
      return Path.Combine(UserScriptDirectory(), "samples");
    }

    /// <summary>
    /// Writes the samples embedded in the plug-in (Samples/ and Samples/advanced/) to folder,
    /// overwriting what is there.
    /// </summary>
    public void WriteSamplesTo(string folder)
    {
      const string prefix = "RhinoDLR_Python.Samples.";
      var assembly = typeof(IronPythonPlugIn).Assembly;
      foreach (var name in assembly.GetManifestResourceNames())
      {
        if (!name.StartsWith(prefix, StringComparison.Ordinal)) continue;
        var relative = name.Substring(prefix.Length);
        var target = folder;
        // Resource names use dots for folders, so "RhinoDLR_Python.Samples.advanced.a.py" goes to
        // folder\advanced\a.py and "RhinoDLR_Python.Samples.b.py" to folder\b.py; only this one
        // subfolder is mapped.
        if (relative.StartsWith("advanced.", StringComparison.Ordinal))
        {
          target = Path.Combine(folder, "advanced");
          relative = relative.Substring("advanced.".Length);
        }
        Directory.CreateDirectory(target);
        // File.Create truncates an existing file, which is how samples overwrite what is there.
        using (var stream = assembly.GetManifestResourceStream(name))
        using (var file = File.Create(Path.Combine(target, relative)))
          stream.CopyTo(file);
      }
    }

    public void SetCommandCompleteCallback(EventHandler callback)
    {
      // Holds one callback; a new one replaces the last.
      m_command_complete_callback = callback;
    }

    public void FireCommandCompleteCallback()
    {
      // Does nothing when none is set.
      m_command_complete_callback?.Invoke(this, EventArgs.Empty);
    }
  }
}
