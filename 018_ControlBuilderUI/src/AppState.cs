/*
 * Lists nine application states as a plain enum with no behavior of its own.
 */
namespace ControlBuilder.UI
{
    public enum AppState
    {
        Edit,
        ReadyUpdate,
        ValidInstanz,
        Saved,
        Create,
        Delete,
        NodeSelected,
        Login,
        None,
    }
}
