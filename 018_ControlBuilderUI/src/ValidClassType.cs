/*
 * Seven class-kind labels as a plain enum, the last being NULL.
 */
namespace ControlBuilder.UI {
    public enum ValidClassType {
        BsisClass,
        SubClass,
        NormalClass,
        Interface,
        Abstract,
        ListOfClasses,
        NULL
    }
}
