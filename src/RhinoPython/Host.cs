using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using Rhino;
using Rhino.Commands;

namespace RhinoPython
{
  /// <summary>
  /// The shared IronPython engine: created on first use, dropped by ShutDown.
  /// </summary>
  static class Host
  {
    static ScriptEngine m_engine;
    static Action<string> m_output;

    /// <summary>
    /// The engine's standard output and error (sys.stdout, sys.stderr) write their bytes here; they
    /// go on as text to the Action given to SetOutput.
    /// </summary>
    class OutputStream : Stream
    {
      readonly Decoder m_decoder = new UTF8Encoding(false).GetDecoder();

      public override bool CanRead { get { return false; } }
      public override bool CanSeek { get { return false; } }
      public override bool CanWrite { get { return true; } }
      public override long Length { get { throw new NotSupportedException(); } }
      public override long Position
      {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
      }

      public override void Flush()
      {
      }

      public override int Read(byte[] buffer, int offset, int count)
      {
        throw new NotSupportedException();
      }

      public override long Seek(long offset, SeekOrigin origin)
      {
        throw new NotSupportedException();
      }

      public override void SetLength(long value)
      {
        throw new NotSupportedException();
      }

      public override void Write(byte[] buffer, int offset, int count)
      {
        // The decoder keeps a character split across two writes until its last byte arrives.
        var chars = new char[m_decoder.GetCharCount(buffer, offset, count)];
        m_decoder.GetChars(buffer, offset, count, chars, 0);
        if (chars.Length > 0 && m_output != null)
          m_output(new string(chars));
      }
    }

    public static ScriptEngine Engine
    {
      get
      {
        if (null == m_engine)
        {
          m_engine = Python.CreateEngine();
          var stream = new OutputStream();
          m_engine.Runtime.IO.SetOutput(stream, new UTF8Encoding(false));
          m_engine.Runtime.IO.SetErrorOutput(stream, new UTF8Encoding(false));
        }
        return m_engine;
      }
    }

    /// <summary>
    /// Prepares the engine for scripts run for command in doc: searchPaths (when given) become
    /// sys.path. The document and command are the host's; the plug-in ships no Python module that
    /// reads them.
    /// </summary>
    public static void SetupScriptContext(RhinoDoc doc, Command command, IEnumerable<string> searchPaths, int depth)
    {
      if (searchPaths != null)
        Engine.SetSearchPaths(new List<string>(searchPaths));
    }

    /// <summary>
    /// Where the engine's print output (standard output and error) goes from now on.
    /// </summary>
    public static void SetOutput(Action<string> output)
    {
      m_output = output;
    }

    /// <summary>
    /// Called before a command runs a script: the engine is created now if it does not exist.
    /// </summary>
    public static void OnBeginScript()
    {
      var engine = Engine;
    }

    /// <summary>
    /// Called after a command ran a script: text the script printed without a line end is still
    /// in sys.stdout's buffer, so it is written out now.
    /// </summary>
    public static void OnEndScript()
    {
      FlushOutput();
    }

    /// <summary>
    /// Drops the engine (its modules and state); the next use of Engine creates a fresh one.
    /// </summary>
    public static void ShutDown()
    {
      if (null == m_engine)
        return;
      FlushOutput();
      m_engine.Runtime.Shutdown();
      m_engine = null;
    }

    static void FlushOutput()
    {
      if (null == m_engine)
        return;
      var sys = m_engine.GetSysModule();
      foreach (var name in new[] { "__stdout__", "__stderr__" })
      {
        var stream = sys.GetVariable<object>(name);
        m_engine.Operations.Invoke(m_engine.Operations.GetMember<object>(stream, "flush"));
      }
    }
  }
}
