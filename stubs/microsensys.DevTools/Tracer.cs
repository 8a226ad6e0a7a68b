// Stand-in for the reader maker's DevTools library: the trace output.
using System.Diagnostics;

namespace microsensys.DevTools
{
    public static class Tracer
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
