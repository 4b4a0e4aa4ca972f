// Stand-in for the CAD host's start program: loads the plug-in, registers its commands, runs command lines from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Rhino
{
  public static class Program
  {
    static readonly Dictionary<Assembly, PlugIn> g_loaded = new Dictionary<Assembly, PlugIn>();

    /// <summary>
    /// Rhino.exe [plug-in dll]: the default is RhinoDLR_Python.dll beside Rhino.exe.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
      LoadPlugIn(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RhinoDLR_Python.dll"));
      var input = new BlockingCollection<string>();
      new Thread(() =>
      {
        string line;
        while ((line = Console.In.ReadLine()) != null)
          input.Add(line);
        input.CompleteAdding();
      }) { IsBackground = true }.Start();
      CommandLine.Input = input;
      while (!CommandLine.ExitRequested)
      {
        var line = CommandLine.ReadCommandLine();
        if (line == null)
          break;
        RhinoApp.RunScript(line, true);
      }
      RhinoApp.OnClosing();
      return 0;
    }

    /// <summary>
    /// Loads the assembly once: creates its plug-in (if it has one) and calls its load hook, then
    /// registers one instance of each command by English name and prints the names.
    /// </summary>
    public static PlugIn LoadPlugIn(string dllPath)
    {
      var name = AssemblyName.GetAssemblyName(dllPath).FullName;
      var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == name) ?? Assembly.LoadFrom(dllPath);
      if (g_loaded.TryGetValue(assembly, out var plugin))
        return plugin;
      var types = assembly.GetTypes().Where(t => !t.IsAbstract).ToArray();
      var plugin_type = types.FirstOrDefault(t => t.IsSubclassOf(typeof(PlugIn)));
      if (plugin_type != null)
        plugin = (PlugIn)Activator.CreateInstance(plugin_type, true);
      g_loaded[assembly] = plugin;
      string message = "";
      plugin?.Load(ref message);
      foreach (var type in types.Where(t => t.IsSubclassOf(typeof(Command))))
      {
        var command = (Command)Activator.CreateInstance(type, true);
        CommandLine.Commands[command.EnglishName] = command;
      }
      RhinoApp.WriteLine("Commands: " + string.Join(", ", CommandLine.Commands.Keys));
      return plugin;
    }
  }
}
