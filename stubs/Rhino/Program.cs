// Stand-in for the CAD host's start program.
namespace Rhino
{
  static class Program
  {
    static int Main(string[] args)
    {
      return 0;
    }
  }
}
