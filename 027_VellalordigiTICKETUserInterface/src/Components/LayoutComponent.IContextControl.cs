/*
 * Holds the component's layout and lazily resolves its children and view from the stores. It binds
 * a view synchronizer between layout and view, and defers initialization until the layout is
 * selected. The constructor subscribes OnIsSelectedChanged to the layout's PropertyChanged. The
 * first IsSelected change initializes the component if the layout is then selected, and
 * unsubscribes either way. Dispose detaches behaviors, removes validation rules and disposes the
 * synchronizer only after initialization has completed.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.ComponentModel;
   using Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers;
   using Vellalor.digiTICKET.UserInterface.Components.Stores;
   using Vellalor.digiTICKET.UserInterface.ValidationRules;
   using System.Collections.Generic;
   using System.Linq;

   partial class LayoutComponent
   {
      private const String IS_SELECTED = "IsSelected";

      private IEnumerable<ILayoutComponent> _Children;

      private ILayoutView _LayoutView;

      protected IEnumerable<ILayoutComponent> Children
      {
         // A non-null result is cached after the first read.
         get { return _Children ?? (_Children = InitializeChildren()); }
      }

      protected ILayout Layout
      {
         get;
         private set;
      }

      protected ILayoutView LayoutView
      {
         get
         {
            // The first read assigns through the setter, so OnLayoutViewChanged fires with a null
            // old value.
            if (null == _LayoutView)
               LayoutView = GetLayoutView(Layout);

            return _LayoutView;
         }
         set
         {
            // Assigning an equal value changes nothing and raises no callback.
            if (!Object.Equals(_LayoutView, value))
            {
               Object oldValue = _LayoutView;
               _LayoutView = value;
               OnLayoutViewChanged(oldValue, value);
            }
         }
      }

      protected ILayoutViewSynchronizer<ILayoutView> LayoutViewSynchronizer
      {
         get;
         private set;
      }

      protected virtual void OnAddLayoutViewSynchronizer(ILayout layout, ILayoutView layoutView)
      {
         // A null view leaves LayoutViewSynchronizer unset.
         if (null != layoutView)
         {
            IEnumerable<ILayoutViewSynchronizer<ILayoutView>> _Results;

            // The synchronizer is chosen by the view's runtime type; a type with no registered
            // synchronizer makes BeginInit throw.
            if (!LayoutViewSynchronizerStore.Default.TryGetItems(layoutView.GetType(), out _Results))
               throw new InvalidOperationException("Unable to locate layout view synchronizer");

            LayoutViewSynchronizer = _Results.First();
            LayoutViewSynchronizer.Bind(layout, layoutView);
         }
      }

      private void OnIsSelectedChanged(Object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == IS_SELECTED)
         {
            OnIsSelectedChanged(sender, EventArgs.Empty);
            // The handler is removed after the first IsSelected change. Later selections reach
            // only the EventArgs and Boolean overloads when called directly.
            Layout.PropertyChanged -= OnIsSelectedChanged;
         }
      }

      protected virtual void OnIsSelectedChanged(Object sender, EventArgs e)
      {
         if (Layout.IsSelected && !IsInitialized)
            Initialize();
      }

      protected virtual void OnIsSelectedChanged(Boolean value)
      {
         if (value && !IsInitialized)
            Initialize();
      }

      protected virtual void OnLayoutViewChanged(Object oldValue, Object newValue)
      {
      }

      /// <summary>
      /// Disposes the specified managed resources.
      /// </summary>
      /// <param name="disposing"><see langword="true"/> if managed resources should be disposed; otherwise, <see langword="false"/>.</param>
      protected override void Dispose(Boolean disposing)
      {
         if (IsInitialized)
         {
            DetachBehaviors();

            if (null != Validations)
            {
               // Rules are removed from a snapshot, because removing while enumerating the
               // observable collection would throw. Each removal raises
               // OnValidationsCollectionChanged.
               foreach (IValidationRule item in Validations.ToArray())
                  Validations.Remove(item);
            }

            if (null != LayoutViewSynchronizer)
            {
               LayoutViewSynchronizer.Dispose();
               LayoutViewSynchronizer = null;
            }
         }

         base.Dispose(disposing);
      }

      private static ILayoutView GetLayoutView(ILayout layout)
      {
         IEnumerable<ILayoutView> _Results;

         // A layout with no registered view throws here, and only the first match is used.
         if (!LayoutViewStore.Default.TryGetItems(layout, out _Results))
            throw new InvalidOperationException("Unable to get layout view");

         return _Results.First();
      }
   }
}
