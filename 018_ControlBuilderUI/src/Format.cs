/*
 * Two named format options as a plain enum without behavior.
 */
namespace ControlBuilder.UI {
    public enum Format {
        WithoutZero,
        long2string,
    }
}
