// The tests reach the plug-in's internal classes (the editor window, its documents) directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RhinoDLR_Python.Tests")]
