/*
 * Builds the type descriptor used when validating a component. It merges the component's own
 * descriptor with one extra read-only property named after its layout. That property's value is
 * the layout's value, and its attributes are the layout's validation rules. Validator, called from
 * ValidateSelf, therefore checks those rules against that value.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using Vellalor.digiTICKET.Utilities.Behaviors;
   using Vellalor.digiTICKET.Utilities.Types.PropertyDescriptors;
   using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

   [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Nested type required for non-singleton base class.")]
   internal partial class LayoutComponent 
   {
      [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "The 'Helper' suffix is most appropriate for the purpose.")]
      internal static class CustomTypeDescriptorHelper
      {
         /// <summary>
         /// CreateValidationHandler passes the result, with the component, to
         /// TypeDescriptorHelper.AddTypeDescriptorProvider.
         /// </summary>
         public static ICustomTypeDescriptor CreateTypeDescriptor(ILayoutComponent component)
         {
            MergedTypeDescriptor result = MergedTypeDescriptor.Create(component);
            result.AdditionalProperties.Add(CreateValidationPropertyDescriptor(component));
            return result;
         }

         private static PropertyDescriptor CreateValidationPropertyDescriptor(ILayoutComponent component)
         {
            // The property is typed Object and named after Layout.Name. Its attributes come from
            // Layout.Validations through Cast, so every item there must be an Attribute or
            // enumeration throws.
            return new DynamicPropertyDescriptor(
               component.GetType(),
               component.Layout.Name,
               typeof(Object),
               GetComponentValue,
               null,
               component.Layout.Validations.Cast<Attribute>());
         }
         private static Object GetComponentValue(Object component)
         {
            ILayoutComponent layoutComponent = (ILayoutComponent) component;
            IValuedLayout valuedLayout = layoutComponent.Layout as IValuedLayout;

            // A layout that carries a value supplies it for validation; for any other layout the
            // component itself is the validated value.
            return null != valuedLayout ? valuedLayout.Value : component;
         }
      }
   }
}
