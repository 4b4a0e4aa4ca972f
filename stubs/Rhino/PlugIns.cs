// Stand-in for the CAD host's plug-in base class and its persistent settings (Rhino.PlugIns, Rhino.PersistentSettings).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Rhino.PlugIns
{
  /// <summary>
  /// Only Success exists here; RhinoCommon also has ErrorShowDialog and ErrorNoDialog for a failed
  /// load.
  /// </summary>
  public enum LoadReturnCode
  {
    Success
  }

  public abstract class PlugIn
  {
    PersistentSettings m_settings;

    protected PlugIn()
    {
      RhinoApp.Closing += (sender, e) => m_settings?.Save();
    }

    /// <summary>
    /// Kept in the user's application-data folder, one file per plug-in type.
    /// </summary>
    public PersistentSettings Settings
    {
      get
      {
        if (m_settings == null)
        {
          var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HostStandIn");
          m_settings = new PersistentSettings(Path.Combine(folder, GetType().Name + ".xml"));
        }
        return m_settings;
      }
    }

    protected virtual LoadReturnCode OnLoad(ref string errorMessage)
    {
      return LoadReturnCode.Success;
    }

    internal LoadReturnCode Load(ref string errorMessage)
    {
      return OnLoad(ref errorMessage);
    }
  }
}

namespace Rhino
{
  /// <summary>
  /// Named values saved to a file each time one is set.
  /// </summary>
  public class PersistentSettings
  {
    readonly string m_path;
    readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
    readonly Dictionary<string, string[]> m_lists = new Dictionary<string, string[]>();

    internal PersistentSettings(string path)
    {
      m_path = path;
      if (!File.Exists(path))
        return;
      foreach (var e in XDocument.Load(path).Root.Elements())
      {
        var key = (string)e.Attribute("key");
        if (e.Name == "list")
          m_lists[key] = e.Elements("item").Select(i => i.Value).ToArray();
        else
          m_values[key] = (string)e.Attribute("value");
      }
    }

    internal void Save()
    {
      Directory.CreateDirectory(Path.GetDirectoryName(m_path));
      new XElement("settings",
        m_values.Select(v => new XElement("entry", new XAttribute("key", v.Key), new XAttribute("value", v.Value))),
        m_lists.Select(l => new XElement("list", new XAttribute("key", l.Key), l.Value.Select(i => new XElement("item", i))))
      ).Save(m_path);
    }

    void Set(string key, string value)
    {
      m_values[key] = value;
      // This stub writes the whole file on every set. RhinoCommon keeps changes in memory and
      // writes the settings when the host saves them, such as on closing.
      Save();
    }

    public bool TryGetString(string key, out string value)
    {
      return m_values.TryGetValue(key, out value);
    }

    public void SetString(string key, string value)
    {
      Set(key, value);
    }

    public bool TryGetInteger(string key, out int value)
    {
      value = 0;
      return m_values.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public int GetInteger(string key, int defaultValue)
    {
      return TryGetInteger(key, out var value) ? value : defaultValue;
    }

    public void SetInteger(string key, int value)
    {
      Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public bool TryGetBool(string key, out bool value)
    {
      value = false;
      return m_values.TryGetValue(key, out var text) && bool.TryParse(text, out value);
    }

    public void SetBool(string key, bool value)
    {
      Set(key, value.ToString());
    }

    public Rectangle GetRectangle(string key, Rectangle defaultValue)
    {
      if (!m_values.TryGetValue(key, out var text))
        return defaultValue;
      var n = text.Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
      return new Rectangle(n[0], n[1], n[2], n[3]);
    }

    public void SetRectangle(string key, Rectangle value)
    {
      Set(key, string.Join(",", value.X, value.Y, value.Width, value.Height));
    }

    public bool TryGetStringList(string key, out string[] value)
    {
      return m_lists.TryGetValue(key, out value);
    }

    public void SetStringList(string key, string[] value)
    {
      m_lists[key] = value;
      Save();
    }
  }
}
