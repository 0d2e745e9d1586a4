namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;

   partial class LayoutComponent
   {
      #region ISupportInitializeNotification Members

      public event EventHandler Initialized;

      public Boolean IsInitialized
      {
         get;
         private set;
      }

      /// <summary>
      /// Runs the full BeginInit/EndInit pair; skipped if already initialized.
      /// </summary>
      private void Initialize()
      {
         if (!IsInitialized)
         {
            BeginInit();
            EndInit();
         }
      }

      /// <summary>
      /// Called when the instance is initializing.
      /// </summary>
      protected virtual void OnBeginInit()
      {
      }

      /// <summary>
      /// Called when the instance is initialized.
      /// </summary>
      protected virtual void OnEndInit()
      {
      }

      /// <summary>
      /// Called when the instance is initialized.
      /// </summary>
      protected void OnInitialized()
      {
         IsInitialized = true;
         // Copied to a local so a handler removed on another thread between check and call cannot
         // cause a null call.
         EventHandler handler = Initialized;
         if (null != handler)
            handler(this, EventArgs.Empty);
      }

      #endregion
   }
}
