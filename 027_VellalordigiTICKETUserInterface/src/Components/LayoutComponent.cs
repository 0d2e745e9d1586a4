/*
 * Wraps one layout as a node of the component tree. The constructor stores the layout, creates the
 * extension collection and subscribes to the layout's PropertyChanged for deferred initialization.
 * The explicit ILayoutComponent members expose the protected Children, Layout and LayoutView, so
 * reading LayoutView through the interface resolves the view from the store. ComponentState is a
 * flag set that BeginInit and EndInit fill one bit at a time: after BeginInit it is 0x03, and
 * after EndInit it is 0x0F, equal to Full.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.ComponentModel.DataAnnotations;
   using System.Diagnostics.CodeAnalysis;
   using System.ServiceModel;
   using System.Windows.Forms;
   using Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers;
   using Vellalor.digiTICKET.UserInterface.Components.Stores;
   using Vellalor.digiTICKET.UserInterface.ControlValidation;
   using Vellalor.digiTICKET.UserInterface.ValidationRules;
   using Vellalor.digiTICKET.Utilities;
   using Vellalor.digiTICKET.Utilities.Behaviors;
   using Vellalor.digiTICKET.Utilities.Types.PropertyDescriptors;
   using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

   internal partial class LayoutComponent : Disposable, ILayoutComponent
   {
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "c'mon, I'm smarter than that")]
      internal LayoutComponent(ILayout layout)
      {
         _StateLock = new Object();
         // The layout must not be null, since the following lines dereference it.
         Layout = layout;

         Extensions = new ExtensionCollection<ILayoutComponent>(this);
         // Removed by OnIsSelectedChanged after the first IsSelected change.
         Layout.PropertyChanged += OnIsSelectedChanged;
      }

      #region ILayoutComponent Members

      IEnumerable<ILayoutComponent> ILayoutComponent.Children
      {
         get { return Children; }
      }

      ILayout ILayoutComponent.Layout
      {
         get { return Layout; }
      }

      Object ILayoutComponent.LayoutView
      {
         get { return LayoutView; }
      }

      /// <summary>
      /// Set by the parent's InitializeChildren; it stays null unless assigned.
      /// </summary>
      ILayoutComponent _Parent;
      /// <summary>
      /// Gets and sets this component's parent
      /// </summary>
      public ILayoutComponent Parent
      {
         get { return _Parent; }
         set { _Parent = value; }
      }

      /// <summary>
      /// Gets the name of the underlying layout.
      /// </summary>
      public String Name
      {
         get { return Layout.Name; }
      }

      #endregion

      #region State

      /// <summary>
      /// Serializes BeginInit and EndInit on this component; children use their own locks.
      /// </summary>
      Object _StateLock;

      /// <summary>
      /// Starts at None; BeginInit and EndInit only add flags to it.
      /// </summary>
      ComponentState _State;

      /// <summary>
      /// Possible states.
      /// </summary>
      /// <seealso cref="ComponentState"/>
      [System.Flags()]
      public enum ComponentState
      {
         /// <summary>
         /// In an indeterminant state.
         /// </summary>
         None = 0x0,
         /// <summary>
         /// Initialization was started
         /// </summary>
         BeginStarted = 0x01,
         /// <summary>
         /// BeginInit was finished.
         /// </summary>
         BeginEnded = 0x02,
         /// <summary>
         /// EndInit was started.
         /// </summary>
         EndStarted = 0x04,
         /// <summary>
         /// Finished initialization.
         /// </summary>
         EndEnded = 0x08,
         /// <summary>
         /// All states.
         /// </summary>
         Full = BeginStarted | BeginEnded | EndStarted | EndEnded
      }

      #endregion
   }
}
