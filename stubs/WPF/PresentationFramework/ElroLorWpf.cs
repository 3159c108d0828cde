// Stand-in for WPF's PresentationFramework (Mono has no WPF), part for PELVAVEL-TOOLS (025): the types
// its socket labelling palette and EIB palette (and the EIB control stand-in) derive from, hold or take
// in their event handlers, so that the plug-in's types load. Used at run time only.
namespace System.Windows.Controls
{
    public class TextChangedEventArgs : EventArgs { }
    public class SelectionChangedEventArgs : EventArgs { }
    public class Button { }
    public class RadioButton { }
    public class TextBox { }
    public class ListView { }
    public class ToolBar { }
}
