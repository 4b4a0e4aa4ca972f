using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RhinoDLR_Python;

namespace ScriptEditor.Model
{
  /// <summary>
  /// The documents open in the editor and the active one. Every change raises the matching
  /// DocumentEvents event.
  /// </summary>
  static class Documents
  {
    private static readonly List<ScriptDocument> m_documents = new List<ScriptDocument>();
    private static ScriptDocument m_active;

    public static List<ScriptDocument> OpenDocuments
    {
      get { return m_documents; }
    }

    public static int DocumentCount
    {
      get { return m_documents.Count; }
    }

    public static ScriptDocument ActiveDocument
    {
      get { return m_active; }
    }

    public static Guid ActiveDocumentId
    {
      get { return m_active == null ? Guid.Empty : m_active.Id; }
    }

    public static ScriptDocument DocumentFromId(Guid id)
    {
      return m_documents.Find(d => d.Id == id);
    }

    /// <summary>
    /// The id of the open document saved at path, or Guid.Empty.
    /// </summary>
    public static Guid FindScript(string path)
    {
      if (string.IsNullOrEmpty(path)) return Guid.Empty;
      var full_path = Path.GetFullPath(path);
      var doc = m_documents.Find(d => !string.IsNullOrEmpty(d.FullPath) && string.Equals(Path.GetFullPath(d.FullPath), full_path, StringComparison.Ordinal));
      return doc == null ? Guid.Empty : doc.Id;
    }

    public static Guid NewDocument(string text, bool makeActive)
    {
      var doc = new ScriptDocument(null, text);
      m_documents.Add(doc);
      DocumentEvents.RaiseNewDocument(doc.Id);
      if (makeActive) SetActiveDoc(doc.Id);
      return doc.Id;
    }

    /// <summary>
    /// A new active document with the text that getText gives; nothing when it gives null.
    /// </summary>
    public static Guid NewDocument(Func<string> getText)
    {
      var text = getText();
      return text == null ? Guid.Empty : NewDocument(text, true);
    }

    /// <summary>
    /// Opens the file at path, or only activates it when it is open already.
    /// </summary>
    public static Guid OpenDocument(string path, bool makeActive)
    {
      var id = FindScript(path);
      if (id == Guid.Empty)
      {
        if (!File.Exists(path)) return Guid.Empty;
        var doc = new ScriptDocument(Path.GetFullPath(path), null);
        doc.Load();
        m_documents.Add(doc);
        id = doc.Id;
        DocumentEvents.RaiseOpenDocument(id);
        IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory = Path.GetDirectoryName(doc.FullPath);
      }
      Utility.MRUFileServer.AddRecord(DocumentFromId(id).FullPath);
      if (makeActive) SetActiveDoc(id);
      return id;
    }

    public static Guid OpenDocument(IWin32Window owner)
    {
      using (var dlg = new OpenFileDialog())
      {
        dlg.Filter = "Python Script (*.py)|*.py|All files (*.*)|*.*";
        dlg.InitialDirectory = IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ?? IronPythonPlugIn.thePlugIn.UserScriptDirectory();
        if (dlg.ShowDialog(owner) != DialogResult.OK) return Guid.Empty;
        return OpenDocument(dlg.FileName, true);
      }
    }

    public static void SetActiveDoc(Guid id)
    {
      var doc = DocumentFromId(id);
      if (doc == null) return;
      m_active = doc;
      DocumentEvents.RaiseSetActiveDocument(id);
    }

    /// <summary>
    /// Ctrl+Tab: the document after the active one, wrapping to the first.
    /// </summary>
    public static void SetActiveFileToNext()
    {
      if (m_documents.Count < 2) return;
      var index = (m_documents.IndexOf(m_active) + 1) % m_documents.Count;
      SetActiveDoc(m_documents[index].Id);
    }

    /// <summary>
    /// Reads the document's file again; with askFirst the user decides, and a refusal keeps the
    /// text without asking again until the file changes once more.
    /// </summary>
    public static void ReloadDocument(Guid id, bool askFirst)
    {
      var doc = DocumentFromId(id);
      if (doc == null || string.IsNullOrEmpty(doc.FullPath) || !File.Exists(doc.FullPath)) return;
      if (askFirst)
      {
        var message = string.Format("{0}\n\nThis file has been changed outside the editor. Reload it?", doc.FullPath);
        var answer = Rhino.UI.Dialogs.ShowMessage(message, "File changed", Rhino.UI.ShowMessageButton.YesNo, Rhino.UI.ShowMessageIcon.Question);
        if (answer != Rhino.UI.ShowMessageResult.Yes)
        {
          doc.RecordFileTime();
          return;
        }
      }
      doc.Load();
      DocumentEvents.RaiseCloseDocument(id);
      DocumentEvents.RaiseOpenDocument(id);
      SetActiveDoc(id);
    }

    /// <summary>
    /// Saves the document; an untitled one, or saveAs, asks for a path first. False when the user
    /// cancels.
    /// </summary>
    public static bool SaveDocument(Guid id, bool saveAs)
    {
      var doc = DocumentFromId(id);
      if (doc == null) return false;
      var path = doc.FullPath;
      if (saveAs || string.IsNullOrEmpty(path))
      {
        using (var dlg = new SaveFileDialog())
        {
          dlg.Filter = "Python Script (*.py)|*.py|All files (*.*)|*.*";
          dlg.InitialDirectory = IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ?? IronPythonPlugIn.thePlugIn.UserScriptDirectory();
          dlg.FileName = doc.DisplayName;
          if (dlg.ShowDialog() != DialogResult.OK) return false;
          path = dlg.FileName;
        }
      }
      doc.Save(path);
      IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory = Path.GetDirectoryName(path);
      Utility.MRUFileServer.AddRecord(path);
      return true;
    }

    /// <summary>
    /// Saves every modified document. Before a run (skipUntitled) untitled documents are left as
    /// they are, as they run from the temp script; from Save All they are asked a path for.
    /// </summary>
    public static void SaveAll(bool skipUntitled)
    {
      foreach (var doc in m_documents.ToArray())
      {
        if (!doc.Modified) continue;
        if (skipUntitled && string.IsNullOrEmpty(doc.FullPath)) continue;
        SaveDocument(doc.Id, false);
      }
    }

    /// <summary>
    /// Closes the document, first asking to save it when it is modified. False when the user
    /// cancels.
    /// </summary>
    public static bool ScriptCloseEventHelper(Guid id)
    {
      var doc = DocumentFromId(id);
      if (doc == null) return false;
      if (doc.Modified)
      {
        var answer = Rhino.UI.Dialogs.ShowMessage(string.Format("Save changes to {0}?", doc.DisplayName), "Close", Rhino.UI.ShowMessageButton.YesNoCancel, Rhino.UI.ShowMessageIcon.Question);
        if (answer == Rhino.UI.ShowMessageResult.Cancel) return false;
        if (answer == Rhino.UI.ShowMessageResult.Yes && !SaveDocument(id, false)) return false;
      }
      var index = m_documents.IndexOf(doc);
      m_documents.Remove(doc);
      DocumentEvents.RaiseCloseDocument(id);
      if (m_active == doc)
      {
        m_active = null;
        if (m_documents.Count > 0)
          SetActiveDoc(m_documents[Math.Min(index, m_documents.Count - 1)].Id);
      }
      return true;
    }
  }
}
