/*
 * Stands in as a layout component that has nothing to lay out. It reports itself as initialized
 * and free of errors, exposes no layout, view or children, and does nothing on validation calls.
 * Only Parent and IsSelected keep state, as plain fields that callers set with no change
 * notification. Its Extensions property throws NotSupportedException instead of returning a
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel;

namespace Vellalor.digiTICKET.UserInterface.Components
{
    internal class EmptyLayoutComponent : ILayoutComponent
    {
        #region ISupportInitializeNotification Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Always true, so BeginInit and EndInit need no pairing and callers waiting for
        /// initialization can go on at once.
        /// </summary>
        public bool IsInitialized
        {
            get { return true; }
        }

        public event EventHandler Initialized;

        #endregion

        #region IValidatableObject Methods

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new ValidationResult[0];
        }
        #endregion

        #region INotifyDataErrorInfo Membres

        public event EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion

        #region INotifyDataErrorInfo Methods

        public bool HasErrors
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty sequence, unlike Validate, so callers must check for
        /// null before enumerating.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        #endregion

        #region IDisposable Methods

        public void Dispose()
        {
        }

        #endregion

        #region ILayoutComponent Members

        public ILayout Layout
        {
            // Both Layout and LayoutView are null, so consumers have no layout or view to build
            // from.
            get { return null; }
        }

        private ILayoutComponent _Parent = default(ILayoutComponent);
        public ILayoutComponent Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public IEnumerable<ILayoutComponent> Children
        {
            // Enumerable.Empty returns a cached empty sequence, so no allocation happens on each
            // read.
            get { return Enumerable.Empty<ILayoutComponent>(); }
        }

        private bool _IsSelected = default(bool);
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public object LayoutView
        {
            get { return null; }
        }

        public void Validate()
        {
        }

        public void Unvalidate()
        {
        }

        #endregion

        #region IExtensibleObject<ILayoutComponent> Members

        public IExtensionCollection<ILayoutComponent> Extensions
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region INotifyDataErrorInfo Methods
        
        protected virtual void OnErrorsChanged(System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            // Copies the delegate first, so a handler removed on another thread between the null
            // check and the call cannot cause a null invocation.
            var localHandler = ErrorsChanged;
            if (localHandler != null)
                localHandler(this, e);
        }
        
        #endregion
        #region ISupportInitialize Methods
            
            protected virtual void OnInitialized()
            {
                var localHandler = Initialized;
                if (localHandler != null)
                    localHandler(this, EventArgs.Empty);
            }
            
            #endregion
    }
}
