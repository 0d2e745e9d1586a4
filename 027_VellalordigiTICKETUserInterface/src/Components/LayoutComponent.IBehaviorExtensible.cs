/*
 * Exposes two sets of behaviors: those in the component's own extension collection and those in
 * its layout's extensions, each filtered by type from its collection. DetachBehaviors detaches
 * component behaviors from the component and layout behaviors from the layout. The layout's
 * ISupportInitialize extensions are driven by BeginInit and EndInit.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System.Collections.Generic;
   using System.ComponentModel;
   using Vellalor.digiTICKET.Utilities.Behaviors;
   using System.ServiceModel;

   partial class LayoutComponent
   {
      #region IBehaviorExtensible Members

      public IExtensionCollection<ILayoutComponent> Extensions
      { get; private set; }

      public IEnumerable<IBehavior<ILayoutComponent>> Behaviors
      {
         // FindAll runs on every read, so the result reflects the extensions present at that
         // moment.
         get { return Extensions.FindAll<IBehavior<ILayoutComponent>>(); }
      }

      public IEnumerable<IBehavior<ILayout>> LayoutBehaviors
      {
         get { return LayoutExtensions.FindAll<IBehavior<ILayout>>(); }
      }

      #endregion

      protected IExtensionCollection<ILayout> LayoutExtensions
      {
         get { return Layout.Extensions; }
      }

      protected IEnumerable<ISupportInitialize> SupportInitializeBehaviors
      {
         get { return Layout.Extensions.FindAll<ISupportInitialize>(); }
      }

      protected virtual void AttachBehaviors()
      {
         if (null != Extensions)
         {
         }
      }

      protected virtual void DetachBehaviors()
      {
         // Dispose calls this only for an initialized component. Layout behaviors are detached
         // only when Extensions is set, which the constructor always does.
         if (null != Extensions)
         {
            foreach (IBehavior<ILayoutComponent> behavior in Behaviors)
            {
               behavior.Detach(this);
            }

            foreach (IBehavior<ILayout> behavior in LayoutBehaviors)
            {
               behavior.Detach(Layout);
            }
         }
      }
   }
}
