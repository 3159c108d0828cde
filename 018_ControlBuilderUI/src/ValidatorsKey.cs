/*
 * Validation rule keys; Validator's key-based validate acts only on isInSet.
 */
namespace ControlBuilder.UI {
    public enum ValidatorsKey {
        isNotEmtpy,
        isPositiveNumber,
        isInSet,
        isNotEmptyNew
    }
}
