// Stand-in for WPF's PresentationFramework (Mono has no WPF): the types GEABreader.GAEBwpfControl
// derives from and holds, so that its static settings, which the GAEB item model reads, can be
// used. The controls themselves do nothing; the WPF tree does not run. Used at run time only.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Controls
{
    public class UserControl { }
    public class TreeView { }
    public class MenuItem { }
    public class ContextMenu { }
}
