// Stand-in for the CAD host's script platform (Rhino.Runtime.Code*, RhinoCodePlatform.Rhino3D*): Python 3 sources run with the machine's python3.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Languages;

namespace Rhino.Runtime.Code
{
  /// <summary>
  /// Source text and, for a file, its location. The first line may name the language:
  /// `#! python3`.
  /// </summary>
  public abstract class Template
  {
    protected Template(string text, Uri uri)
    {
      Text = text;
      Uri = uri;
      var first = text.Split('\n')[0].Trim();
      if (first.StartsWith("#!"))
        LanguageSpec = new LanguageSpec(first.Substring(2));
    }

    public LanguageSpec LanguageSpec { get; }
    internal string Text { get; }
    internal Uri Uri { get; }
  }

  public class SourceCode : Template
  {
    // A file that isn't there holds no text, so it is no Python 3 source.
    public SourceCode(Uri uri) : base(File.Exists(uri.LocalPath) ? File.ReadAllText(uri.LocalPath) : "", uri)
    {
    }

    public SourceCode(string text) : base(text, null)
    {
    }
  }

  public static class RhinoCode
  {
    // Filled by Registrar.StartScripting.
    public static LanguageRegistry Languages { get; internal set; }

    /// <summary>
    /// Runs the source with its started language and waits for it; the output goes through
    /// RhinoApp.Write.
    /// </summary>
    public static void RunScriptAsyncMaybe(Template source, RunContext context)
    {
      var language = Languages.QueryLatest(source.LanguageSpec) ?? throw new LanguageException("Language is not started");
      var info = new ProcessStartInfo(language.Executable, source.Uri == null ? "-u -" : "-u \"" + source.Uri.LocalPath + "\"")
      {
        UseShellExecute = false,
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        StandardOutputEncoding = Encoding.UTF8,
        StandardErrorEncoding = Encoding.UTF8
      };
      info.EnvironmentVariables["PYTHONIOENCODING"] = "utf-8";
      using (var process = Process.Start(info))
      {
        if (source.Uri == null)
          process.StandardInput.Write(source.Text);
        process.StandardInput.Close();
        var errors = process.StandardError.ReadToEndAsync();
        var buffer = new char[4096];
        int count;
        while ((count = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
        {
          if (context.CaptureStdout)
            RhinoApp.Write(new string(buffer, 0, count));
        }
        process.WaitForExit();
        if (context.CaptureStderr)
          RhinoApp.Write(errors.Result);
      }
    }
  }

  public static class PathExtensions
  {
    // Expands ~, %VAR%, $VAR and ${VAR}, then makes the path full.
    public static string ExpandPath(this string path)
    {
      if (path == "~" || path.StartsWith("~/") || path.StartsWith("~\\"))
        path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + path.Substring(1);
      path = Environment.ExpandEnvironmentVariables(path);
      path = Regex.Replace(path, @"\$\{(\w+)\}|\$(\w+)", m => Environment.GetEnvironmentVariable(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) ?? m.Value);
      return Path.GetFullPath(path);
    }

    public static Uri ToUri(this string path)
    {
      return new Uri(Path.GetFullPath(path));
    }
  }
}

namespace Rhino.Runtime.Code.Execution
{
  public enum ResetStreamPolicy
  {
    // Each run starts on fresh output streams (here: a new python3 process).
    BeforeRun
  }

  // Reports the progress of restoring a script's packages.
  public interface IProgressReporter
  {
  }

  public class RunContext
  {
    public RunContext(bool captureStdout, bool captureStderr)
    {
      CaptureStdout = captureStdout;
      CaptureStderr = captureStderr;
    }

    public bool CaptureStdout { get; }
    public bool CaptureStderr { get; }
    // No package is declared for restore here, so the reporter gets nothing to report.
    public bool RestorePackages { get; set; }
    public IProgressReporter ProgressReporter { get; set; }
    public ResetStreamPolicy ResetStreamsPolicy { get; set; }
    // "python.reloadEngine": every run starts a new python3, so the engine is always fresh.
    public Dictionary<string, object> Options { get; } = new Dictionary<string, object>();
  }
}

namespace Rhino.Runtime.Code.Languages
{
  /// <summary>
  /// A language as a specifier names it, e.g. "python3" (spaces dropped, any case).
  /// </summary>
  public class LanguageSpec
  {
    public static LanguageSpec Python3 { get; } = new LanguageSpec("python3");

    readonly string m_id;

    public LanguageSpec(string specifier)
    {
      m_id = Regex.Replace(specifier, @"\s+", "").ToLowerInvariant();
    }

    public bool Matches(LanguageSpec other)
    {
      return other != null && other.m_id == m_id;
    }
  }

  public class LanguageException : Exception
  {
    public LanguageException(string message) : base(message)
    {
    }
  }

  public class LanguageStatus
  {
    internal LanguageStatus(bool isErrored)
    {
      IsErrored = isErrored;
    }

    public bool IsErrored { get; }
  }

  public class Language
  {
    internal Language(LanguageSpec spec, string executable)
    {
      Spec = spec;
      Executable = executable;
      Status = new LanguageStatus(executable == null);
    }

    internal LanguageSpec Spec { get; }
    internal string Executable { get; }
    public LanguageStatus Status { get; }
  }

  public class LanguageRegistry
  {
    readonly List<Language> m_started = new List<Language>();

    // Python 3 is the one language here; its runtime is python3 found on PATH.
    internal void Start(LanguageSpec spec)
    {
      if (!LanguageSpec.Python3.Matches(spec) || QueryLatest(spec) != null)
        return;
      string executable = null;
      var name = HostUtils.RunningOnWindows ? "python3.exe" : "python3";
      foreach (var dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
      {
        if (dir.Length > 0 && File.Exists(Path.Combine(dir, name)))
        {
          executable = Path.Combine(dir, name);
          break;
        }
      }
      m_started.Add(new Language(spec, executable));
    }

    public Language QueryLatest(LanguageSpec spec)
    {
      return m_started.Find(l => l.Spec.Matches(spec));
    }
  }
}

namespace Rhino.Runtime.Code.Storage
{
  // File extensions of a kind of script.
  public class StorageExtensionFilter
  {
    StorageExtensionFilter(params string[] extensions)
    {
      Extensions = extensions;
    }

    public string[] Extensions { get; }

    public static StorageExtensionFilter[] Python3FileFilters { get; } = { new StorageExtensionFilter(".py") };
    public static StorageExtensionFilter[] Python2FileFilters { get; } = { new StorageExtensionFilter(".py") };
  }
}

namespace RhinoCodePlatform.Rhino3D
{
  using Rhino.Runtime.Code;

  // Starting is synchronous here, so the wait flags change nothing.
  public static class Registrar
  {
    public static void StartScripting(bool wait)
    {
      if (RhinoCode.Languages == null)
        RhinoCode.Languages = new LanguageRegistry();
    }

    public static void StartScriptingLanguages(LanguageSpec spec, bool wait)
    {
      RhinoCode.Languages.Start(spec);
    }
  }
}

namespace RhinoCodePlatform.Rhino3D.Languages
{
  // Would show package-restore progress on the host's progress bar.
  public class RhinoProgressBarRestoreReporter : Rhino.Runtime.Code.Execution.IProgressReporter
  {
  }
}
