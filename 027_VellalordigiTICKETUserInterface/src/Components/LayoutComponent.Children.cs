/*
 * Builds the child components of a component from its layout's child layouts and links each child
 * back to this component as its parent. Each child is looked up in the shared layout component
 * store. The Children property runs InitializeChildren on first read, which calls
 * GetChildComponents and then sets Parent on each result.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using Stores;
   using Utilities;

   partial class LayoutComponent
   {
      /// <summary>
      /// Overridden to return child tree components.  This will be store for lazy evaluation.
      /// </summary>
      /// <returns>Child components.</returns>
      protected virtual IEnumerable<ILayoutComponent> GetChildComponents()
      {
         List<ILayoutComponent> _Result = new List<ILayoutComponent>();

         // A layout with no child layouts yields an empty array, not null.
         if (Layout.Children != null)
         {
            foreach (ILayout childLayout in Layout.Children)
            {
               IEnumerable<ILayoutComponent> _Providers;

               // Every child layout must have at least one component in the store; one missing
               // entry makes the whole build fail with InvalidOperationException.
               if (!LayoutComponentStore.Default.TryGetItems(childLayout, out _Providers))
                  throw new InvalidOperationException("Unable to locate provider");

               ILayoutComponent childCompoment = _Providers.First();

               // An existing DataContext is kept; only an unset one is pointed at the component.
               if (childLayout.DataContext == null)
                  childLayout.DataContext = childCompoment;

               _Result.Add(childCompoment);
            }
         }

         return _Result.ToArray();
      }

      /// <summary>
      /// Performs evaluation for <see cref="Children"/>.
      /// </summary>
      /// <returns>Child components.</returns>
      private IEnumerable<ILayoutComponent> InitializeChildren()
      {
         IEnumerable<ILayoutComponent> result = GetChildComponents();

         // Overrides may return null; Children does not cache a null, so GetChildComponents runs
         // again on the next read.
         if (null != result)
         {
            foreach (ILayoutComponent child in result)
            {
               child.Parent = this;
            }
         }


         return result;
      }
   }
}
