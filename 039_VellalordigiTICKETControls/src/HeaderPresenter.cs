/*
 * Shows one content object as a control at the top of an auto-sizing panel. A provider turns the
 * content into a control. UpdateContent clears the panel and asks the provider for a control. If
 * it gets one, it adds a separator label sized by BottomBorderStyle, then the content, both docked
 * to the top. When the provider is the default one, it mirrors the panel's back color, fore color
 * and font, and each change to those rebuilds the content while some is shown. The constructor
 * fixes AutoSize and GrowAndShrink, and the public setters ignore later assignments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls
{
    public class HeaderPresenter : PanelBase
    {
        #region Constants and Fields

        /// <summary>
        /// Pixel heights of the separator label for the Fixed3D and FixedSingle borders.
        /// </summary>
        private const int FIXED_3D_THICKNESS = 2;
        private const int FIXED_SINGLE_THICKNESS = 1;
        private BorderStyle _BottomBorderStyle;
        private object _Content;
        /// <summary>
        /// True only when the last UpdateContent produced a control. Color and font changes rebuild
        /// the content only while it is set.
        /// </summary>
        private bool _ContentDisplayed;

        #endregion

        #region Properties

        /// <summary>
        /// The setter drops every value, so the true set in the constructor stays. The attribute
        /// hides the property from the code editor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoSize
        {
            get => base.AutoSize;
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AutoSizeMode AutoSizeMode
        {
            get => base.AutoSizeMode;
            set { }
        }

        public BorderStyle BottomBorderStyle
        {
            get => _BottomBorderStyle;
            set
            {
                if (_BottomBorderStyle != value)
                {
                    _BottomBorderStyle = value;
                    OnBottomBorderStyleChanged();
                }
            }
        }

        public object Content
        {
            get => _Content;
            set
            {
                // This is a reference comparison on object, so assigning a new boxed 5 over an
                // existing boxed 5 counts as a change.
                if (_Content != value)
                {
                    _Content = value;
                    OnContentChanged();
                }
            }
        }

        /// <summary>
        /// Starts as a default provider, so InitLayout has to create one only if this property was
        /// set to null.
        /// </summary>
        private IAssociatedItemProvider<Control> _ContentControlProvider = new Providers.DefaultControlProvider();
        public IAssociatedItemProvider<Control> ContentControlProvider
        {
            get => _ContentControlProvider;
            set
            {
                if (_ContentControlProvider != value)
                {
                    IAssociatedItemProvider<Control> oldValue = _ContentControlProvider;
                    _ContentControlProvider = value;
                    OnContentControlProviderChanged(oldValue, value);
                }
            }
        }

        protected override bool ScaleChildren => base.ScaleChildren;

        #endregion

        #region Construction

        public HeaderPresenter()
        {
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        #endregion

        #region Methods

        private void CheckUpdateContent()
        {
            if (_ContentDisplayed)
            {
                UpdateContent();
            }
        }

        protected override void InitLayout()
        {
            // Recreates a default provider carrying the panel's current colors and font. Going
            // through the property setter also rebuilds any content that is already set.
            if (_ContentControlProvider == null)
            {
                ContentControlProvider = new Providers.DefaultControlProvider
                {
                    BackColor = BackColor,
                    ForeColor = ForeColor,
                    Font = Font
                };
            }

            base.InitLayout();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // A custom provider is left untouched. Only the default one follows the panel's back
            // color.
            if (_ContentControlProvider is Providers.DefaultControlProvider defaultControlProvider)
            {
                defaultControlProvider.BackColor = BackColor;
                CheckUpdateContent();
            }

            base.OnBackColorChanged(e);
        }

        private void OnBottomBorderStyleChanged()
        {
            Invalidate();
        }

        private void OnContentChanged()
        {
            // Rebuilds even when the content became null, which clears the previous control from
            // the panel.
            if (_ContentControlProvider != null)
            {
                UpdateContent();
            }
        }

        protected virtual void OnContentControlProviderChanged(IAssociatedItemProvider<Control> oldValue, IAssociatedItemProvider<Control> newValue)
        {
            // With no content there is nothing to rebuild. With content and a null new provider,
            // UpdateContent clears the panel.
            if (_Content != null)
            {
                UpdateContent();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (_ContentControlProvider is Providers.DefaultControlProvider defaultControlProvider)
            {
                defaultControlProvider.Font = Font;
                CheckUpdateContent();
            }

            base.OnFontChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            if (_ContentControlProvider is Providers.DefaultControlProvider defaultControlProvider)
            {
                defaultControlProvider.ForeColor = ForeColor;
                CheckUpdateContent();
            }

            base.OnForeColorChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");

            base.OnPaintBackground(e);

            // The bottom border is drawn only while the panel holds child controls, so an empty
            // header shows none.
            if (Controls.Count > 0)
            {
                e.Graphics.DrawBorder(ClientRectangle,
                    BottomBorderStyle,
                    Border3DSide.Bottom);
            }
        }

        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            return base.GetScaledBounds(bounds, factor, specified);
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        private void UpdateContent()
        {
            try
            {
                SuspendLayout();

                Controls.Clear();

                Control content = (_ContentControlProvider != null) &&
                                  (_Content != null) ? _ContentControlProvider.GetItem(_Content) : null;

                if (content != null)
                {
                    // Controls docked to the top are laid out from the end of the collection. So
                    // the content, added after this label, takes the top edge and the label lies
                    // just below it.
                    switch (BottomBorderStyle)
                    {
                        case BorderStyle.None:
                            break;
                        case BorderStyle.FixedSingle:
                        {
                            Controls.Add(new Label
                            {
                                Dock = DockStyle.Top,
                                Height = FIXED_SINGLE_THICKNESS
                            });
                            break;
                        }
                        case BorderStyle.Fixed3D:
                        {
                            Controls.Add(new Label
                            {
                                Dock = DockStyle.Top,
                                Height = FIXED_3D_THICKNESS
                            });
                            break;
                        }
                        default:
                        {
                            // Reached only for a value outside the three BorderStyle members. The
                            // exception goes to the catch below with the panel already cleared.
                            throw new InvalidOperationException();
                        }
                    }

                    content.Dock = DockStyle.Top;
                    content.Scale(Display.ScaleDimensions);
                    Controls.Add(content);
                }

                ResumeLayout(true);

                // False when there was no provider, no content, or the provider returned null.
                _ContentDisplayed = content != null;
            }
            catch (Exception ex)
            {
                // Exceptions are handled here and not rethrown. If one occurs before the flag is
                // set, _ContentDisplayed keeps its previous value.
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion
    }
}
