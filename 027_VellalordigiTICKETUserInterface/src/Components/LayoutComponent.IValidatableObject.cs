/*
 * Validates a component tree. Each visible component validates its children and itself, the latter
 * through the data annotations Validator against the descriptor from CustomTypeDescriptorHelper.
 * It keeps its own results and the combined results separately. Changes to its own results go to
 * the view control's error display. Changes to the combined results rebuild the per-member
 * messages behind GetErrors. The descriptor is built lazily and discarded whenever Validations
 * changes, so the next Validate rebuilds it. Validate() with no arguments turns the first failure
 * into a ValidationException after selecting the failing child's layout.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Collections.Specialized;
   using System.ComponentModel;
   using System.ComponentModel.DataAnnotations;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using System.Windows.Forms;
   using Vellalor.digiTICKET.UserInterface.ControlValidation;
   using Vellalor.digiTICKET.UserInterface.ValidationRules;
   using Vellalor.digiTICKET.Utilities;
   using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

   partial class LayoutComponent
   {
      #region Fields

      /// <summary>
      /// Results of validating this component alone; these are shown on the view control.
      /// </summary>
      private IEnumerable<ValidationResult> _SelfValidationErrors;
      /// <summary>
      /// Children's results followed by this component's own; the source of the member error
      /// messages.
      /// </summary>
      private IEnumerable<ValidationResult> _ValidationErrors;

      private ICustomTypeDescriptor _ValidationHandler;

      #endregion

      #region Properties

      protected IEnumerable<ValidationResult> SelfValidationErrors
      {
         get { return _SelfValidationErrors; }
         set
         {
            // Compared with NonSequentialEquals and ValidationResultComparer; an equal set raises
            // no change callback.
            if (!ValidationResultsEquals(_SelfValidationErrors, value))
            {
               _SelfValidationErrors = value;
               OnSelfValidationErrorsChanged(value);
            }
         }
      }

      protected IEnumerable<ValidationResult> ValidationErrors
      {
         get { return _ValidationErrors; }
         set
         {
            if (!ValidationResultsEquals(_ValidationErrors, value))
            {
               _ValidationErrors = value;
               OnValidationErrorsChangedInternal(value);
            }
         }
      }

      #endregion

      #region IValidatableObject Members

      #region Validations

      private ICollection<IValidationRule> _Validations;

      /// <summary>
      /// Gets the set of <see cref="IValidationRule"/> to execute on <see cref="Validate(ValidationContext)"/>.
      /// </summary>
      /// <value>The validations.</value>
      /// <returns>Validations.</returns>
      public ICollection<IValidationRule> Validations
      {
         // Created on first read as an observable collection, so any add or remove discards the
         // validation descriptor.
         get { return _Validations ?? (_Validations = InitializeValidations()); }
      }

      #endregion

      /// <summary>
      /// Unvalidates this instance.
      /// </summary>
      public void Unvalidate()
      {
         // Clearing through the setters also clears the displayed errors and member messages,
         // unless they were already null or equal.
         SelfValidationErrors = null;
         ValidationErrors = null;

         if (null != Children)
         {
            foreach (ILayoutComponent child in Children)
            {
               child.Unvalidate();
            }
         }
      }

      /// <summary>
      /// Validates this instance.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Just dumping any runtime error.")]
      public void Validate()
      {
         IEnumerable<ValidationResult> results = Validate(new ValidationContext(this, null, null));

         if (null != results)
         {
            ValidationResult firstFailureResult = results.FirstOrDefault();

            if (null != firstFailureResult)
            {
               // The first member name of the first failure chooses which child's layout gets
               // selected.
               String memberName = firstFailureResult.MemberNames.FirstOrDefault();

               ILayoutComponent failedLayoutComponent;

               // Children are matched by layout name, ignoring case. When no child matches,
               // nothing is selected but the exception is still thrown.
               if (!String.IsNullOrEmpty(memberName) && TryGetChild(memberName, out failedLayoutComponent))
               {
                  failedLayoutComponent.Layout.IsSelected = true;
               }

               throw new ValidationException(firstFailureResult.ErrorMessage);
            }
         }
      }

      public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
      {
         // Reused across calls until OnValidationsCollectionChanged clears it.
         if (null == _ValidationHandler)
            _ValidationHandler = CreateValidationHandler();

         // A hidden layout reports no errors and its children are not validated. Assigning empty
         // results clears errors shown earlier.
         if (Layout.Visible)
         {
            IEnumerable<ValidationResult> childValidationErrors = ValidateChildren(validationContext);

            SelfValidationErrors = ValidateSelf(validationContext);
            // ValidateChildren is a lazy iterator, so the children are validated only here, when
            // ToArray enumerates it, after ValidateSelf has run.
            ValidationErrors = Enumerable.Concat(childValidationErrors, SelfValidationErrors).ToArray();
         }
         else
         {
            SelfValidationErrors = Enumerable.Empty<ValidationResult>();
            ValidationErrors = Enumerable.Empty<ValidationResult>();
         }

         return ValidationErrors;
      }

      private ICustomTypeDescriptor CreateValidationHandler()
      {
         ICustomTypeDescriptor result = CustomTypeDescriptorHelper.CreateTypeDescriptor(this);
         // TypeDescriptorHelper.AddTypeDescriptorProvider ties the descriptor to this instance;
         // DestroyValidationHandler calls the matching remove.
         TypeDescriptorHelper.AddTypeDescriptorProvider(result, this);
         return result;
      }

      private void DestroyValidationHandler(ICustomTypeDescriptor value)
      {
         if (null != value)
            TypeDescriptorHelper.RemoveTypeDescriptorProvider(value, this);
      }

      /// <summary>
      /// Initializes "Lazy" <see cref="Validations"/>.
      /// </summary>
      private ICollection<IValidationRule> InitializeValidations()
      {
         ObservableCollection<IValidationRule> result = new ObservableCollection<IValidationRule>();
         result.CollectionChanged += OnValidationsCollectionChanged;
         return result;
      }

      #region Layout/Drawing event hookups

      /// <summary>
      /// Occurs when <see cref="SelfValidationErrors"/> has changed.
      /// </summary>
      /// <param name="value">The value<seealso cref="SelfValidationErrors"/>.</param>
      protected virtual void OnSelfValidationErrorsChanged(IEnumerable<ValidationResult> value)
      {
         // we don't want to visibly display validation results for 'IsContainer' layouts.

         if (Layout is IContainerLayout)
         {
         }
         else
         {
            // Only views that are Windows Forms controls can show errors; other views are left
            // alone.
            Control control = LayoutView as Control;

            if (null != control)
            {
               ControlValidationProvider.Default.SetValidationErrors(control, value);
            }
         }
      }

      protected virtual void OnValidationErrorsChanged(IEnumerable<ValidationResult> value)
      {
      }

      private void OnValidationErrorsChangedInternal(IEnumerable<ValidationResult> value)
      {
         // Member messages are rebuilt before the virtual hook, so overrides already see current
         // GetErrors results.
         SetMemberErrorMessages(value);

         OnValidationErrorsChanged(value);
      }

      /// <summary>
      /// Occurs when <see cref="Validations"/> has changed.
      /// </summary>
      /// <param name="sender">The value<seealso cref="Validations"/>.</param>
      /// <param name="e">The e<seealso cref="NotifyCollectionChangedEventArgs"/>.</param>
      protected virtual void OnValidationsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
      {
         if (null != _ValidationHandler)
         {
            DestroyValidationHandler(_ValidationHandler);
            _ValidationHandler = null;
         }
      }

      #endregion

      #region Helpers

      protected Boolean TryGetChild(String name, out ILayoutComponent result)
      {
         result = null;

         // Returns false for an empty name, no children or no match; in the first two cases result
         // stays null.
         return !String.IsNullOrEmpty(name) &&
            null != Children &&
            Children.TryGetFirst(x => x.Layout.Name.Equals(name, StringComparison.OrdinalIgnoreCase), out result);
      }

      protected IEnumerable<ValidationResult> ValidateChildren(ValidationContext validationContext)
      {
         if (null != Children)
         {
            foreach (ILayoutComponent child in Children)
            {
               // Each child gets its own context with itself as the instance, sharing the parent's
               // Items dictionary.
               foreach (ValidationResult result in ((IValidatableObject)child).Validate(new ValidationContext(child, null, validationContext.Items)))
               {
                  yield return result;
               }
            }
         }
      }

      /// <summary>
      /// Validates this instance.
      /// </summary>
      /// <param name="validationContext">The value<seealso cref="ValidationContext"/>.</param>
      /// <returns>Results.</returns>
      protected IEnumerable<ValidationResult> ValidateSelf(ValidationContext validationContext)
      {
         ICollection<ValidationResult> results = new List<ValidationResult>();

         // Passing true checks all property attributes, not only Required ones. On success the
         // list is replaced by an empty array, so the result is never null.
         if (Validator.TryValidateObject(this, validationContext, results, true))
         {
            results = new ValidationResult[0];
         }

         return results;
      }

      private static Boolean ValidationResultsEquals(IEnumerable<ValidationResult> value1, IEnumerable<ValidationResult> value2)
      {
         return value1.NonSequentialEquals(value2, ValidationResultComparer.Default);
      }

      #endregion

      #endregion
   }
}
