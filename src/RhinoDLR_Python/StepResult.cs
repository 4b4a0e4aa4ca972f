namespace RhinoDLR_Python
{
  /// <summary>
  /// What the debugger does next: the user's last choice at a breakpoint, or NotDebugging.
  /// </summary>
  public enum StepResult
  {
    NotDebugging,
    Continue,
    StepIn,
    StepOver,
    StepOut,
    RunToEnd,
    Break
  }
}
