// Stand-in for the host's Eto icon assets (Rhino.Resources): icons looked up by id among the calling assembly's embedded resources.
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Rhino.Resources
{
    public static class ResourceIds
    {
        public const string StartDebuggingIco = "Debug.ico";
        public const string StartWithoutDebugingIco = "StartWithoutDebug.ico";
    }

    public static class Assets
    {
        public static class Rhino
        {
            public static class Eto
            {
                public static class Icons
                {
                    /// <summary>
                    /// The calling assembly's embedded icon whose name ends in "." + id; null
                    /// (no image) when it has none.
                    /// </summary>
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    public static global::Eto.Drawing.Image Get(string id)
                    {
                        var assembly = Assembly.GetCallingAssembly();
                        var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + id));
                        return name == null ? null : new global::Eto.Drawing.Icon(assembly.GetManifestResourceStream(name));
                    }
                }
            }
        }
    }
}
