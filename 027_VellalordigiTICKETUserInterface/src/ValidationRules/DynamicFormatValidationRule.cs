namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    using System;

    /// <summary>
    /// Defines a base ValidationAttribute used to handle inserting the property's readable name ({0}) without op-code for retrieval of resources resulting in a much shorter 
    /// code definition for a new ValidationRuleAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class DynamicFormatValidationRule : ValidationRuleBase
    {
        private readonly DynamicFormatValidationRule.ErrorMessageRouter _ErrorMessageRouter;

        protected DynamicFormatValidationRule()
            : this(new DynamicFormatValidationRule.ErrorMessageRouter())
        {
        }

        /// <summary>
        /// The router is handed to the base constructor before this instance can be referenced, and
        /// is wired to GetErrorMessage afterwards.
        /// </summary>
        private DynamicFormatValidationRule(DynamicFormatValidationRule.ErrorMessageRouter errorMessageRouter)
        : base(errorMessageRouter.GetErrorMessage)
        {
            this._ErrorMessageRouter = errorMessageRouter;
            this._ErrorMessageRouter.GetErrorMessageDelegate = this.GetErrorMessage;
        }
        #region Error Message Router
        #region Error Message Router Class

        private class ErrorMessageRouter
        {
            public Func<string> GetErrorMessageDelegate { get; set; }
            public string GetErrorMessage()
            {
                // Returns null if the message is requested before the delegate is set.
                return this.GetErrorMessageDelegate != null
                       ? this.GetErrorMessageDelegate()
                       : null;
            }
        }
        #endregion

        /// <summary>
        /// Uses the value from the most recent IsValid call.
        /// </summary>
        private string GetErrorMessage()
        {
            return this.GetErrorMessage(this.CurrentValue);
        }
        protected abstract string GetErrorMessage(object value);
        #endregion
    }
}
