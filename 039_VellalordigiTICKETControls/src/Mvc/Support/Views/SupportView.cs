/*
 * A form view that shows support content as pages of a TabControl filling the form.
 * OnCreateControls builds the tab control and attaches an item-provider adapter and an
 * items-source adapter to it. The public ItemProvider and ItemsSource properties forward to those
 * adapters, so they can only be used after the controls exist and before they are destroyed.
 * OnDestroyControls detaches the adapters, disposes the tab control and clears each field.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.Support.Views {
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Controls.Extensible.Adapters;
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Adapters;
    using Vellalor.digiTICKET.Utilities.Providers;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public class SupportView : FormViewBase {
        private IItemProviderAdapter _ItemProviderAdapter;
        private IItemsSourceAdapter _ItemsSourceAdapter;
        private TabControl _SupportTabControl;

        public IAssociatedItemProvider<TabPage> ItemProvider {
            get {
                this.EnsureNotDisposed();
                // The getter casts to IAssociatedItemProvider<TabPage> and throws if the adapter
                // holds another provider type. Before OnCreateControls, the adapter field is null.
                return (IAssociatedItemProvider<TabPage>)this._ItemProviderAdapter.ItemProvider;
            }
            set {
                this.EnsureNotDisposed();
                this._ItemProviderAdapter.ItemProvider = (IAssociatedItemProvider)value;
            }
        }
        public System.Collections.IEnumerable ItemsSource {
            get {
                this.EnsureNotDisposed();
                return this._ItemsSourceAdapter.ItemsSource;
            }
            set {
                this.EnsureNotDisposed();
                this._ItemsSourceAdapter.ItemsSource = value;
            }
        }
        protected override Boolean LayoutControlOnResize {
            get { return true; }
        }

        public SupportView([NotNull] ViewContext context) : base(context) { }

        /// <summary>Создает контролы для отображения внутри <see cref="T:Vellalor.digiTICKET.Controls.Mvc.Views.FormViewBase" />.</summary>
        /// <param name="context">Контекст просмотра.</param>
        protected override void OnCreateControls(ViewContext context) {
            // ShowInTaskbar is set before CreateHandle because WinForms recreates an existing
            // handle when this property changes.
            base.ShowInTaskbar = false;
            this.CreateHandle();
            _SupportTabControl = ComponentProvider.Default.CreateComponent<TabControl>();
            _SupportTabControl.SelectedIndex = 0;
            _SupportTabControl.Dock = DockStyle.Fill;
            // These adapters are the objects that the ItemProvider and ItemsSource properties read
            // and write.
            _ItemProviderAdapter = _SupportTabControl.AddItemProviderAdapter();
            _ItemsSourceAdapter = _SupportTabControl.AddItemsSourceAdapter();

            base.Controls.Add(_SupportTabControl);
            this.Size = new Size(419, 537);
        }
        /// <summary>Освобождает ресурсы, занимаемые контролами</summary>
        protected override void OnDestroyControls() {
            // Interlocked.Exchange takes the field and clears it in one step, so a repeated call
            // sees null. The using block disposes the tab control only after both adapters are
            // removed, and it accepts null.
            using (var tabControl = Interlocked.Exchange(ref this._SupportTabControl, null)) {
                if (tabControl != null) {
                    tabControl.RemoveItemProviderAdapter();
                    tabControl.RemoveItemsSourceAdapter();
                }
            }

            // DisposeIfNotNull allows for a field that is already null, for example when controls
            // were never created.
            Interlocked.Exchange(ref this._ItemsSourceAdapter, null).DisposeIfNotNull();

            Interlocked.Exchange(ref this._ItemProviderAdapter, null).DisposeIfNotNull();

            // The base cleanup runs last, after this view's own controls are released.
            base.OnDestroyControls();
        }
        /// <summary>Изменяет макет контролов и их границ</summary>
        /// <param name="targetBounds">Указывает на границы активного контрола</param>
        protected override void OnLayoutControls(Rectangle targetBounds) { }
    }
}
