using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    /// <summary>
    /// Describes the context in which a <see cref="ViewControl"/> or it's components are being created.
    /// Has no meaning during any other lifecycle.
    /// </summary>
    public class ViewContext : DictionaryBase<string, object>
    {
        /// <summary>
        /// Every caller of Empty shares this instance, and it is a dictionary. Entries added to it
        /// are seen by every other user of Empty.
        /// </summary>
        static ViewContext _Empty = new ViewContext();

        /// <summary>
        /// Returns a singleton empty context
        /// </summary>
        public static ViewContext Empty
        {
            get { return _Empty; }
        }

        /// <summary>
        /// Gets the current <see cref="Control"/> owning the <see cref="ViewContext"/> rendering.
        /// </summary>
        public Control Owner { get; private set; }

        /// <summary>
        /// The <see cref="ViewContext"/> in which the <see cref="Owner"/> was created.
        /// Not set for top level <see cref="Control"/>s
        /// </summary>
        public ViewContext ParentContext { get; private set; }

        /// <summary>
        /// Gets the <see cref="Screen"/> on which the <see cref="Owner"/> is being shown, or will be shown
        /// </summary>
        public Screen Screen
        {
            get
            {
                EnsureScreen();
                return _Screen;
            }
        }

        /// <summary>
        /// Gets the size, in pixels, of the target rendering surface.  If a <see cref="Owner"/> is available and it is an
        /// <see cref="ISelectableView"/> then it's <see cref="ISelectableView.SelectedViewSize"/>, otherwise the
        /// <see cref="Owner"/>'s <see cref="Control.ClientSize"/>.  Otherwise the <see cref="Screen.WorkingArea"/> of the <see cref="Screen"/>.
        /// </summary>
        public Size TargetSize
        {
            get
            {
                EnsureTargetSize();
                return _TargetSize;
            }
        }

        /// <summary>
        /// Gets a value indicating if the <see cref="TargetSize"/> can be determined from the current state.
        /// </summary>
        public bool TargetSizeKnown
        {
            get
            {
                // This is false for the shared Empty context. It is also false whenever the
                // resolved size is 0x0, for example an owner whose client area has not been laid
                // out yet.
                return TargetSize != Size.Empty;
            }
        }

        // cached/explicitly set screen and target size
        Screen _Screen;
        Size _TargetSize;

        /// <summary>
        /// Creates a new, empty <see cref="ViewContext"/> instance.
        /// </summary>
        public ViewContext()
        {
        }

        /// <summary>
        /// Creates a new <see cref="ViewContext"/> with the given <paramref name="parentContext"/>.
        /// </summary>
        public ViewContext(ViewContext parentContext)
        {
            ParentContext = parentContext;
        }

        // ensures the screen is known
        void EnsureScreen()
        {
            // A screen set through FromScreen is kept and never replaced by the owner's screen.
            // With neither set, Screen returns null.
            if (_Screen == null && Owner != null)
                _Screen = Screen.FromControl(Owner);
        }

        // ensures the target size area is known
        void EnsureTargetSize()
        {
            // Size.Empty doubles as "not yet computed", so a size that resolves to 0x0 is never
            // cached and is recomputed on every read. An explicit FromSize(Size.Empty) behaves
            // like an unset size.
            if (_TargetSize == Size.Empty)
            {
                // allow an explictly set selectable view to have a size to service the context
                Size result = Size.Empty;
                // Precedence is owner, then parent context, then screen. The owner's size wins
                // even over a parent with a larger area, and the screen is consulted only when
                // there is no owner and no parent.
                if (Owner != null)
                {
                    var selectableView = Owner as ISelectableView;
                    result = selectableView != null ? selectableView.SelectedViewSize : Owner.ClientSize;
                }
                else if (ParentContext != null)
                {
                    // This recurses up the parent chain, and each ancestor caches its own resolved
                    // size on the way.
                    result = ParentContext.TargetSize;
                }
                else if (Screen != null)
                {
                    // This reads the Screen property rather than the _Screen field, so an
                    // owner-derived screen would also be used here. With no owner, only an
                    // explicitly set screen can supply a size.
                    result = Screen.WorkingArea.Size;
                }
                _TargetSize = result;
            }
        }

        /// <summary>
        /// Creates a new <see cref="ViewContext"/> instance using the current <paramref name="owner"/> for the context.
        /// </summary>
        public static ViewContext FromOwner(Control owner)
        {
            return new ViewContext { Owner = owner };
        }

        /// <summary>
        /// Creates a new <see cref="ViewContext"/> instance using the explicitly set <paramref name="screen"/> for the context.
        /// </summary>
        public static ViewContext FromScreen(Screen screen)
        {
            // Object initializers can assign private fields here because the factory is inside the
            // class. This is how the private cache fields get preset.
            return new ViewContext { _Screen = screen };
        }

        /// <summary>
        /// Creates a new <see cref="ViewContext"/> instance using the explicitly set <paramref name="size"/> for the context.
        /// </summary>
        public static ViewContext FromSize(Size size)
        {
            return new ViewContext { _TargetSize = size };
        }
    }
}
