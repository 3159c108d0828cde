/*
 * Keys for ErrorMessage: each name except ErrNone matches a message property there and is looked
 * up by that name.
 */
namespace ControlBuilder.UI {
    public enum ErrorMessageKey {
        ErrInputEmpty,
        ErrInputEmptyBeschreibung,
        ErrInputEmptyKurzzeichen,
        ErrInputEmptyDichte,
        ErrPositiveNumber,
        ErrValidTyp,
        ErrValidMaterial,
        ErrNotValidElementSelected,
        ErrNone,
        ErrInputEmptyNotNew,
        ErrInputNoDate
    }
}
