using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Providers;

using Vellalor.digiTICKET.Utilities.Synchronization;
namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
    /// <summary>
    /// Ofrece una clase base para cuadros de diálogo.
    /// </summary>
    /// <remarks>La clase <see cref="DialogBase"/> no es una clase que haya que utilizar directamente pues está destinada a ser
    /// tomada como clase base de otros cuadros de diálogo. Las clases derivadas de ésta cuentan con una estructura de tres secciones: 
    /// cabecera, cuerpo y pie de página.
    /// El contenido que se aloje en la cabecera está definido por la propiedad <see cref="Header"/> la cual se inializa a través del
    /// método <see cref="InitializeHeader"/>. El cuerpo lo conforma la misma <see cref="DialogBase"/> (o mejor dicho sus clases derivadas) la cual por diseño de
    /// Windows Forms, se alojan en el cuerpo. Finalmente en el pie de página se aloja un menú de estilo <see cref="ExtensibleMainMenu"/>.</remarks>
    public abstract class DialogBase : ExtensibleFormBase, IDisposableFriendly
    {
        #region Args #################################################################################################

        private object[] _Args;

        /// <summary>
        /// Devuelve o establece los argumentos de esta <see cref="DialogBase"/>. 
        /// </summary>
        /// <remarks>Esta propiedad almacena valores utilizados durante la interacción.</remarks>
        public object[] Args
        {
            get { return _Args; }
            set
            {
                _Args = value;
                // The hook also runs for null, including when Dispose clears Args, so overrides
                // must handle a null array.
                OnArgsChanged(value);
            }
        }

        /// <summary>
        /// Se produce en los argumentos son modificados.
        /// </summary>
        /// <param name="value">Argumentos.</param>
        protected virtual void OnArgsChanged(object[] value)
        {
        }
        #endregion
        #region Header ###############################################################################################

        /// <summary>
        /// This stays null until InitializeHeader runs. Until then Header reads as null and
        /// assignments are ignored.
        /// </summary>
        IContentAdapter _ContentAdapter;
        bool _SettingHeader;

        /// <summary>
        /// Devuelve o establece el contenido en la cabecera.
        /// </summary>
        public object Header
        {
            get
            {
                return _ContentAdapter == null ? null : _ContentAdapter.Content;
            }
            set
            {
                if (_ContentAdapter != null)
                {
                    // The guard rejects a reentrant assignment, for example one made from an
                    // adapter change handler, instead of recursing.
                    if (_SettingHeader)
                        throw new InvalidOperationException();
                    _SettingHeader = true;
                    try
                    {
                        _ContentAdapter.Content = value;
                    }
                    finally
                    {
                        // The flag is reset in finally so that an exception from the adapter does
                        // not block every later assignment.
                        _SettingHeader = false;
                    }
                }
            }
        }

        IEnabledAdapter _HeaderEnabledAdapter;
        /// <summary>
        /// Devuelve o establece un valor que indica si el contenido de la cabecera está habilitado.
        /// </summary>
        public bool HeaderEnabled
        {
            // There is no null check here, so this property must not be used before
            // InitializeHeader has created the adapter.
            get { return _HeaderEnabledAdapter.Enabled; }
            set { _HeaderEnabledAdapter.Enabled = value; }
        }
        #endregion
        #region Menu #################################################################################################

        IEnabledAdapter _MenuEnabledAdapter;
        /// <summary>
        /// Devuelve o establece un valor que indica si el menú está habilitado.
        /// </summary>
        protected bool MenuEnabled
        {
            // Before InitializeHeader the menu reads as disabled, and assignments are silently
            // ignored.
            get { return _MenuEnabledAdapter != null && _MenuEnabledAdapter.Enabled; }
            set
            {
                if (_MenuEnabledAdapter != null)
                    _MenuEnabledAdapter.Enabled = value;
            }
        }

        IItemsSourceAdapter _MenuItemsSourceAdapter;
        bool _SettingMenuItemsSource;

        /// <summary>
        /// Devuelve o establece la fuente de elementos de menú.
        /// </summary>
        public IEnumerable MenuItemsSource
        {
            get { return _MenuItemsSourceAdapter != null ? _MenuItemsSourceAdapter.ItemsSource : null; }
            set
            {
                if (_MenuItemsSourceAdapter != null)
                {
                    // This works like the Header guard: a nested assignment made while the adapter
                    // is applying a source throws InvalidOperationException.
                    if (_SettingMenuItemsSource)
                        throw new InvalidOperationException();
                    _SettingMenuItemsSource = true;
                    try
                    {
                        _MenuItemsSourceAdapter.ItemsSource = value;
                    }
                    finally
                    {
                        _SettingMenuItemsSource = false;
                    }
                }
            }
        }
        #endregion
        #region Result ###############################################################################################

        private object _Result;

        /// <summary>
        /// Devuelve o establece el resultado de esta <see cref="DialogBase"/>.
        /// </summary>
        public object Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                // Null maps to Cancel and any other value maps to OK, so a dialog cannot report OK
                // with a null result.
                var result = value == null ? DialogResult.Cancel : DialogResult.OK;
                // Setting DialogResult closes a modal form and must happen on its UI thread, so
                // the assignment goes through InvokeSync even when Result is set from another
                // thread.
                this.InvokeSync(new Action<DialogResult>(x => this.DialogResult = x), result);
            }
        }
        #endregion
        #region OnDispose ############################################################################################

        private OnDisposeCollection _OnDispose;

        /// <summary>
        /// Devuelve la colección de elementos a ser liberados cuando esta <see cref="DialogBase"/> sea descartada.
        /// </summary>
        public OnDisposeCollection OnDispose
        {
            get
            {
                // Accessing this after disposal goes through EnsureNotDisposed, so cleanup actions
                // cannot be registered on a disposed dialog.
                EnsureOnDispose();
                return _OnDispose;
            }
        }
        private void EnsureOnDispose()
        {
            this.EnsureNotDisposed();
            if (_OnDispose == null)
                _OnDispose = new OnDisposeCollection();
        }
        #endregion
        /// <summary>
        /// Inicializa el contenido para la cabecera.
        /// </summary>
        /// <param name="clientSize">Tamaño de cliente de esta <see cref="FormBase"/>.</param>
        /// <returns>Rectángulo que alberga los controles de cabecera.</returns>
        protected Rectangle InitializeHeader(Size clientSize)
        {
            // Área independiente para la propiedad Dock siguiendo el esquema de Windows Forms.                                             
            var rectDock = new Rectangle(0, 0, clientSize.Width, 0);

            // Área independiente para el DockPadding tal como lo haría un formulario en tiempo de diseño.
            var rectDockPadding = new Rectangle(0, rectDock.Bottom, clientSize.Width, 0);

            // Área independiente para el control que aloja el contenido de la cabecera.
            var rectFinalDockPadding = new Rectangle(0, 0, rectDockPadding.Width, rectDockPadding.Height);

            // Rectángulo total de la cabecera.
            var rectHeader = new Rectangle(0, rectDockPadding.Bottom, clientSize.Width, 30);

            // Contendrá el contenido de la cabecera que puede hospedarse usando un presentador.
            var presenter = new ExtensibleHeaderPresenter
            {
                BackColor = Color.Transparent,
                BottomBorderStyle = BorderStyle.Fixed3D,
                Font = LayoutConstants.Fonts.Header,
                ForeColor = LayoutConstants.Colors.HeaderForeColor,
                Padding = new Padding(5, 0, 5, 0),
                Dock = DockStyle.Top,
                Name = "HeaderControl",
                Bounds = rectHeader,
                TabIndex = 10
            };
            // The content adapter has to exist before Header can be assigned, so derived dialogs
            // call this method before setting Header.
            _ContentAdapter = presenter.AddContentAdapter();
            _HeaderEnabledAdapter = presenter.AddEnabledAdapter();
            // The adapter fields are cleared through these cleanup actions, so MenuEnabled becomes
            // false again after disposal. HeaderEnabled, which has no null check, cannot be used
            // after disposal.
            OnDispose.Add(() => OnDisposeCollection.DisposeAndSetToNull<IEnabledAdapter>(ref _HeaderEnabledAdapter));
            Controls.Add(presenter);

            // Inicializar el menú.
            var menu = new ExtensibleMainMenu();
            // The cast selects the ExtensibleMenuItem overload of AddItemProviderAdapter rather
            // than the plain MenuItem one.
            menu.AddItemProviderAdapter((IAssociatedItemProvider<ExtensibleMenuItem>)new MenuItemProvider());
            _MenuItemsSourceAdapter = menu.AddItemsSourceAdapter();
            OnDispose.Add(() => OnDisposeCollection.DisposeAndSetToNull<IItemsSourceAdapter>(ref _MenuItemsSourceAdapter));
            _MenuEnabledAdapter = menu.AddEnabledAdapter();
            OnDispose.Add(() => OnDisposeCollection.DisposeAndSetToNull<IEnabledAdapter>(ref _MenuEnabledAdapter));
            // The menu is assigned only after its adapters are attached, so it is already set up
            // when the form takes it.
            Menu = menu;

            // Devolver la sección que representa a la cabecera.
            return Rectangle.Union(Rectangle.Union(rectDock, rectDockPadding), rectHeader);
        }

        #region Dispose ##############################################################################################

        /// <summary>
        /// Libera los recursos de esta <see cref="DialogBase"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Clearing Args raises OnArgsChanged(null) while the dialog is still undisposed,
            // before any cleanup runs.
            Args = null;

            if (_OnDispose != null)
            {
                // The cleanup actions run before base.Dispose, while the adapters and their menu
                // and presenter are still alive.
                _OnDispose.Dispose();
                // The field is set to null so that a second Dispose call does not run the actions
                // again.
                _OnDispose = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
