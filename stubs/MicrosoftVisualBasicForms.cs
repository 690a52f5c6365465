// Stand-in for two base classes of Microsoft.VisualBasic.Forms, which .NET ships only in the
// Windows desktop runtime and no served package gives. The program calls no member of either,
// so they are declared empty, only so that My.MyApplication and My.MyComputer compile.
namespace Microsoft.VisualBasic.ApplicationServices
{
    /// <summary>
    /// The real class derives from ApplicationBase and offers CommandLineArgs; this one has
    /// neither.
    /// </summary>
    public class ConsoleApplicationBase
    {
    }
}

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
    }
}
