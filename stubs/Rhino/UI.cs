// Stand-in for the CAD host's user-interface helpers (Rhino.UI, RhinoWindows.Forms) over WinForms.
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Rhino.UI
{
  // Values match MessageBoxButtons, MessageBoxIcon and DialogResult.
  public enum ShowMessageButton
  {
    OK = 0,
    YesNoCancel = 3,
    YesNo = 4
  }

  public enum ShowMessageIcon
  {
    None = 0,
    Question = 32,
    Warning = 48
  }

  public enum ShowMessageResult
  {
    None = 0,
    OK = 1,
    Cancel = 2,
    Yes = 6,
    No = 7
  }

  public static class Dialogs
  {
    public static ShowMessageResult ShowMessage(string message, string title)
    {
      return ShowMessage(message, title, ShowMessageButton.OK, ShowMessageIcon.None);
    }

    public static ShowMessageResult ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon)
    {
      return (ShowMessageResult)MessageBox.Show(message, title, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
    }
  }

  public class OpenFileDialog
  {
    public string InitialDirectory { get; set; }
    public string Title { get; set; }
    public string Filter { get; set; }
    public string FileName { get; set; }

    public bool ShowOpenDialog()
    {
      using (var dialog = new System.Windows.Forms.OpenFileDialog { InitialDirectory = InitialDirectory, Title = Title, Filter = Filter, FileName = FileName })
      {
        if (dialog.ShowDialog() != DialogResult.OK)
          return false;
        FileName = dialog.FileName;
        return true;
      }
    }
  }

  public static class Localization
  {
    public static string LocalizeString(string english, int contextId)
    {
      return english;
    }
  }

  public static class LOC
  {
    public static string STR(string english)
    {
      return english;
    }

    public static string COMMANDNAME(string english)
    {
      return english;
    }
  }

  /// <summary>
  /// Icons embedded in the calling assembly, by manifest resource name.
  /// </summary>
  public static class DrawingUtilities
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Bitmap LoadBitmapWithScaleDown(string iconName, int sizeDesired)
    {
      using (var icon = LoadIcon(Assembly.GetCallingAssembly(), iconName, sizeDesired))
      using (var bitmap = icon?.ToBitmap())
        return bitmap == null ? null : new Bitmap(bitmap, sizeDesired, sizeDesired);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Icon LoadIconWithScaleDown(string iconName, int sizeDesired)
    {
      return LoadIcon(Assembly.GetCallingAssembly(), iconName, sizeDesired);
    }

    // The icon's image nearest to the size; null when the assembly has no such resource.
    static Icon LoadIcon(Assembly assembly, string iconName, int size)
    {
      using (var stream = assembly.GetManifestResourceStream(iconName))
        return stream == null ? null : new Icon(stream, size, size);
    }
  }
}

namespace RhinoWindows.Forms
{
  // The stand-in's screen is 96 dpi, scale 1.
  public static class Dpi
  {
    /// <summary>
    /// Fixed at 96 in this stub; the host reports the actual screen DPI, and DpiScale and ScaleInt
    /// are likewise fixed at 1 and at the input.
    /// </summary>
    public static int ScreenDpi()
    {
      return 96;
    }

    public static int DpiScale()
    {
      return 1;
    }

    public static bool DpiScaleIsOne()
    {
      return true;
    }

    public static int ScaleInt(int x)
    {
      return x;
    }
  }

  // Forms need no host styling or localization here.
  public static class FormUtilities
  {
    public static void InitializeForm(Form form, bool localize)
    {
    }

    public static void InitializeUserControl(UserControl control)
    {
    }
  }
}
