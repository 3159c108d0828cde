/*
 * Two validation trigger points: on text change or on text selection.
 */
namespace ControlBuilder.UI {
    public enum ValidationsEvent {
        OnTextChanged,
        OnTextSelected
    }
}
