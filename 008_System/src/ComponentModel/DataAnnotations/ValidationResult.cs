/*
 * Holds the outcome of a failed validation: an error message that can be changed later, plus the
 * member names it applies to, which are fixed at construction.
 */
using System.Collections.Generic;

namespace System.ComponentModel.DataAnnotations
{
    public class ValidationResult
    {
        private string _ErrorMessage;
        public static readonly ValidationResult Success;
        public ValidationResult(string errorMessage) : this(errorMessage, (IEnumerable<string>)null) { }
        public ValidationResult(string errorMessage, IEnumerable<string> memberNames)
        {
            _ErrorMessage = errorMessage;
            // A null list becomes an empty array, so MemberNames is never null after this
            // constructor.
            MemberNames = memberNames ?? new string[0];
        }
        protected ValidationResult(ValidationResult validationResult)
        {
            if (validationResult == null)
            {
                throw new ArgumentNullException("validationResult");
            }
            _ErrorMessage = validationResult._ErrorMessage;
            // The copy shares the same sequence object as the source; the names are not copied
            // item by item.
            MemberNames = validationResult.MemberNames;
        }
        public IEnumerable<string> MemberNames { get; private set; }
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
            }
        }
        public override string ToString()
        {
            // With no message, this falls back to the object's type name.
            return ErrorMessage ?? base.ToString();
        }
    }
}
