/*
 * Panel that sizes its client area to fit its child controls. It checks whether auto sizing
 * applies when auto size changes, when layout initializes, and when a child is added or removed.
 * If it applies, the client size grows to the farthest right and bottom child edge, or with
 * GrowAndShrink also shrinks to it. Only the axes the Dock style leaves free are changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    public class PanelBase : PanelCF
    {
        private AutoSizeMode _AutoSizeMode;

        public new Cursors Cursor { get; set; }

        /// <summary>
        /// Stored in a private field and replaces the base property; the constructor sets the
        /// default, GrowOnly.
        /// </summary>
        [DefaultValue(AutoSizeMode.GrowOnly)]
        [Category("Layout")]
        [Localizable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public virtual new AutoSizeMode AutoSizeMode
        {
            get
            {
                return _AutoSizeMode;
            }
            set
            {
                _AutoSizeMode = value;
            }
        }

        /// <summary>
        /// Gets the size of the auto size target.
        /// </summary>
        /// <value>The size of the auto size target.</value>
        private Size AutoSizeTarget
        {
            get
            {
                // With no child controls the target is 0 by 0.
                int maxX = 0, maxY = 0;

                foreach (Control control in Controls)
                {
                    if (control.Right > maxX)
                    {
                        maxX = control.Right;
                    }

                    if (control.Bottom > maxY)
                    {
                        maxY = control.Bottom;
                    }
                }

                return new Size(maxX, maxY);
            }
        }

        private bool UseAutoSize
        {
            get
            {
                // All conditions must hold: a live handle, a parent, AutoSize on, no AutoScroll,
                // and not docked to fill, since a filled panel's size comes from its parent.
                return IsHandleCreated
                    && !IsDisposed
                    && Parent != null
                    && AutoSize
                    && !AutoScroll
                    && Dock != DockStyle.Fill;
            }
        }

        public PanelBase()
        {
            _AutoSizeMode = AutoSizeMode.GrowOnly;
        }

        protected override void OnAutoSizeChanged(EventArgs e)
        {
            if (UseAutoSize)
            {
                ApplyAutoSize();
            }
        }

        protected override void InitLayout()
        {
            if (UseAutoSize)
            {
                ApplyAutoSize();
            }

            base.InitLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Sizing runs before the base handler, so ControlAdded subscribers see the panel
            // already resized.
            if (UseAutoSize)
            {
                ApplyAutoSize();
            }

            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (UseAutoSize)
            {
                ApplyAutoSize();
            }

            base.OnControlRemoved(e);
        }

        private void ApplyAutoSize()
        {
            if (UseAutoSize)
            {
                bool autoSizeWidth, autoSizeHeight;

                // Top and bottom docking leave the width alone, left and right docking leave the
                // height alone, and an undocked panel sizes on both axes.
                switch (Dock)
                {
                    case DockStyle.Bottom:
                    case DockStyle.Top:
                        {
                            autoSizeWidth = false;
                            autoSizeHeight = true;

                            break;
                        }
                    case DockStyle.Left:
                    case DockStyle.Right:
                        {
                            autoSizeWidth = true;
                            autoSizeHeight = false;

                            break;
                        }
                    case DockStyle.None:
                        {
                            autoSizeWidth = true;
                            autoSizeHeight = true;

                            break;
                        }
                    case DockStyle.Fill:
                        {
                            // Not reached through the hooks, since UseAutoSize is false for Fill.
                            throw new InvalidOperationException();
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // values to target for resize
                int width = ClientSize.Width;
                int height = ClientSize.Height;

                bool change = false;
                Size target = AutoSizeTarget;
                if (autoSizeWidth)
                {
                    // Example with GrowOnly: children reaching x 150 in a 120 wide client widen it
                    // to 150, but children reaching 100 leave it at 120. With GrowAndShrink, the
                    // same 100 shrinks it to 100.
                    if (target.Width > width || (AutoSizeMode == AutoSizeMode.GrowAndShrink && target.Width < width))
                    {
                        width = target.Width;
                        change = true;
                    }
                }

                if (autoSizeHeight)
                {
                    if (target.Height > height || (AutoSizeMode == AutoSizeMode.GrowAndShrink && target.Height < height))
                    {
                        height = target.Height;
                        change = true;
                    }
                }

                // ClientSize is assigned only when an axis changed, so a matching size triggers no
                // resize.
                if (change)
                {
                    ClientSize = new Size(width, height);
                }
            }
        }
    }
}
