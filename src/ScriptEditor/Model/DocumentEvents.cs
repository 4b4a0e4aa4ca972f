/*
 * Holds one event per document change, each carrying the document's Guid, with an internal Raise
 * method for each so only this assembly fires them.
 */
using System;

namespace ScriptEditor.Model
{
  /// <summary>
  /// Raised by Documents; the editor window adds, selects and removes its tabs from these.
  /// </summary>
  static class DocumentEvents
  {
    public static event Action<Guid> OnNewDocument;
    public static event Action<Guid> OnOpenDocument;
    public static event Action<Guid> OnCloseDocument;
    public static event Action<Guid> OnSetActiveDocument;
    public static event Action<Guid> OnDocumentNameChange;
    public static event Action<Guid> OnDocumentModifiedStateChange;

    /// <summary>
    /// Each Raise runs the handlers at once on the caller's thread; with no subscriber the null
    /// check makes it do nothing.
    /// </summary>
    internal static void RaiseNewDocument(Guid id) { OnNewDocument?.Invoke(id); }
    internal static void RaiseOpenDocument(Guid id) { OnOpenDocument?.Invoke(id); }
    internal static void RaiseCloseDocument(Guid id) { OnCloseDocument?.Invoke(id); }
    internal static void RaiseSetActiveDocument(Guid id) { OnSetActiveDocument?.Invoke(id); }
    internal static void RaiseDocumentNameChange(Guid id) { OnDocumentNameChange?.Invoke(id); }
    internal static void RaiseDocumentModifiedStateChange(Guid id) { OnDocumentModifiedStateChange?.Invoke(id); }
  }
}
