/*
 * Names the sample control kinds: tables, text fields with validation rules, password, text area,
 * combo boxes, check box, button, complex object, list view and calendar text.
 */
namespace ControlBuilder.UI {
    public enum CSamplesKey {
        /// <summary>
        /// First member, so it is the default value of the enum.
        /// </summary>
        None,
        SimpleTable,
        SimpleTableOnlyColumns,
        SimpleTableBlank,
        PositiveNumberSimpleText,
        EmptyOrPositiveNumberSimpleText,
        NotEmptySimpleText,
        NotEmptyNewSimpleText,
        SimpleTextArea,
        SimpleText,
        SimpleComboBox,
        InSetSimpleComboBox,
        SimpleCheckBox,
        SimpleButtonClick,
        ComplexObjectControl,
        NotEmptySimplePassword,
        SimpleListView,
        SimpleCalenderText
    }
}
