/*
 * Runs two-phase initialization of a component tree under a per-component lock, recording progress
 * in the _State flags. BeginInit requires state None and works parent first: behaviors, the
 * OnBeginInit hook, the layout's ISupportInitialize extensions, each child, then the view
 * synchronizer binding. EndInit requires exactly both Begin flags and works children first: layout
 * extensions, then OnEndInit. It finally marks the component initialized and raises Initialized.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.ComponentModel;
   using System.Globalization;
   using Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers;
   using Vellalor.digiTICKET.UserInterface.Components.Stores;
   using Vellalor.digiTICKET.Utilities.Behaviors;

   partial class LayoutComponent
   {
      #region ISupportInitialize Members

      /// <summary>
      /// Signals the object that initialization is starting.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Not really anything I can do.")]
      public virtual void BeginInit()
      {
         lock (_StateLock)
         {
            // Nothing here resets _State, so a second BeginInit throws. So does a retry after a
            // failure: an exception while binding the synchronizer leaves BeginStarted (0x01) set.
            if (_State != ComponentState.None)
               throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Invalid initialization state '{0}' invoking BeginInit()", _State));

            _State = ComponentState.BeginStarted;

            AttachBehaviors();
            OnBeginInit();

            foreach (ISupportInitialize behavior in SupportInitializeBehaviors)
            {
               behavior.BeginInit();
            }

            // Reading Children builds and parents the child components on first use.
            if (null != Children)
            {
               foreach (ILayoutComponent child in Children)
               {
                  child.BeginInit();
               }
            }

            // Reading LayoutView resolves the view from the store; a layout without a registered
            // view throws here.
            OnAddLayoutViewSynchronizer(Layout, LayoutView);

            _State |= ComponentState.BeginEnded;
         }
      }

      /// <summary>
      /// Signals the object that initialization is complete.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Not really anything I can do.")]
      public virtual void EndInit()
      {
         lock (_StateLock)
         {
            // Only 0x03 passes; a repeated EndInit finds 0x0F and throws.
            if (_State != (ComponentState.BeginStarted | ComponentState.BeginEnded))
               throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Invalid initialization state '{0}' invoking EndInit()", _State));

            _State |= ComponentState.EndStarted;

            if (null != Children)
            {
               foreach (ILayoutComponent child in Children)
               {
                  child.EndInit();
               }
            }

            foreach (ISupportInitialize behavior in SupportInitializeBehaviors)
            {
               behavior.EndInit();
            }

            OnEndInit();

            _State |= ComponentState.EndEnded;

            // OnInitialized runs while _StateLock is held, so Initialized handlers also run inside
            // the lock.
            OnInitialized();
         }
      }

      #endregion
   }
}
