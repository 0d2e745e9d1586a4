using System;
using System.Native;

namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the information that is needed in 
    /// order to create a control.
    /// </summary>
    public class CreateParams
    {
        #region Fields        

        string _Caption;
        string _ClassName;
        CS _ClassStyle;
        WS_EX _ExStyle;
        int _Height;
        /// <summary>
        /// The extra value handed to the native window at creation time. It defaults to
        /// IntPtr.Zero.
        /// </summary>
        IntPtr _Param;
        /// <summary>
        /// IntPtr.Zero means the control is created without a parent window.
        /// </summary>
        IntPtr _Parent;
        WS _Style;
        int _Width;
        int _X;
        int _Y;

        #endregion Fields


        #region Properties

        /// <summary>
        /// The initial text of the control
        /// </summary>
        public string Caption
        {
            get
            {
                return this._Caption;
            }
            set
            {
                this._Caption = value;
            }
        }

        /// <summary>
        /// The name of the Window Class to derive 
        /// the control from (for native controls).
        /// </summary>
        public string ClassName
        {
            get
            {
                return this._ClassName;
            }
            set
            {
                this._ClassName = value;
            }
        }

        /// <summary>
        /// The Window Class Style to apply to the 
        /// derived control (if <see cref="ClassName"/> 
        /// is specified.
        /// </summary>
        public CS ClassStyle
        {
            get
            {
                return this._ClassStyle;
            }
            set
            {
                this._ClassStyle = value;
            }
        }

        /// <summary>
        /// The extended Window Style to apply to the control when
        /// it is created
        /// </summary>
        public WS_EX ExStyle
        {
            get
            {
                return this._ExStyle;
            }
            set
            {
                this._ExStyle = value;
            }
        }

        /// <summary>
        /// The initial height of the control.
        /// </summary>
        public int Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this._Height = value;
            }
        }

        /// <summary>
        /// Additional information required to create the control.
        /// </summary>
        public IntPtr Param
        {
            get
            {
                return this._Param;
            }
            set
            {
                this._Param = value;
            }
        }

        /// <summary>
        /// A handle to the parent of the newly created control.
        /// </summary>
        public IntPtr Parent
        {
            get
            {
                return this._Parent;
            }
            set
            {
                this._Parent = value;
            }
        }
                
        /// <summary>
        /// The Window Style to apply to the newly 
        /// created control
        /// </summary>
        public WS Style
        {
            get
            {
                return this._Style;
            }
            set
            {
                this._Style = value;
            }
        }

        /// <summary>
        /// The initial width of the control.
        /// </summary>
        public int Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this._Width = value;
            }
        }

        /// <summary>
        /// The initial X position of the edge of the control.
        /// </summary>
        public int X
        {
            get
            {
                return this._X;
            }
            set
            {
                this._X = value;
            }
        }

        /// <summary>
        /// The initial Y position of the edge of the control.
        /// </summary>
        public int Y
        {
            get
            {
                return this._Y;
            }
            set
            {
                this._Y = value;
            }
        }

        #endregion Properties
              

        #region Constructors

        public CreateParams()
        {
            // These match the defaults IntPtr fields already have. They are set explicitly to show
            // that zero means "none".
            this.Parent = IntPtr.Zero;
            this.Param = IntPtr.Zero;
            // Empty strings instead of null, so readers can use ClassName and Caption without a
            // null check.
            this.ClassName = string.Empty;
            this.Caption = string.Empty;            
        }

        #endregion Constructors

    }
}
