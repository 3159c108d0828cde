// Stand-in for WPF's PresentationFramework (Mono has no WPF), part for AcRemoveApplications (010's colour dialog):
// the type its TrueColor picker holds, so that the plug-in's types load. Used at run time only.
namespace System.Windows.Shapes
{
    public class Rectangle { }
}
