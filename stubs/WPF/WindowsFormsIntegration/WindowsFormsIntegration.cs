// Stand-in for WPF's WindowsFormsIntegration (Mono has no WPF): the WinForms host of a WPF control, which
// GEABreader.GEABtreeControl holds, so that the palette control classes of SYDEFEN load (the host and the
// plug-in scan them for commands). The WPF tree itself does not run. Used at run time only.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control { }
}
