using System;

namespace ControlBuilder.UI
{
    /// <summary>
    /// ValidationsUnit ist eine Attribut, der von Eigenschaften angewendet wird, um den Validator zu unterstützen. 
    /// </summary>
    public class ValidationsUnit : Attribute
    {
        /// <summary>
        /// The validator check to run, the error message to report and the event that triggers it;
        /// addValidation only acts on textChanged.
        /// </summary>
        public ValidatorsKey     ValKey;      // Validiert
        public ErrorMessageKey   ErrKey;      // ErrorMeldung.
        public ValidationsEvent  ValEvent;    // Validierungsweg.
       
        public ValidationsUnit(ValidatorsKey vk, ErrorMessageKey ek, ValidationsEvent ve)    //Konstruktor.
        {
            ValKey = vk;
            ErrKey = ek;
            ValEvent = ve;
        }
    }
}
