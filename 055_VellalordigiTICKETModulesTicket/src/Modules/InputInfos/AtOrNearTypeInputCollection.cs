/*
 * Groups the 21 address-style inputs for one at-or-near location kind into a single
 * InputInfo<AtOrNear>. The short constructor builds each child by filling an element-name template
 * with the location type's key, then passes them by position to the full constructor, which checks
 * and stores them. AllInputs exposes the children after the base inputs. Changing IsSelected hides
 * each enumerated child that implements IAtOrNearInput, resetting it and detaching its data
 * element, or shows it again, restoring the element and reloading any bound value from the
 * module's data object.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion // Using Directives

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// Each instance covers exactly one at-or-near type, fixed at construction, so several
    /// instances can coexist, one per type.
    /// </summary>
    internal class AtOrNearTypeInputCollection : InputInfo<AtOrNear>
    {
        #region Fields

        /// <summary>
        /// Starts true, so children begin shown and no hide pass runs until IsSelected is first set
        /// to false.
        /// </summary>
        private bool _IsSelected = true;
        /// <summary>
        /// Read back through AtOrNearType, whose setter refuses changes, so the type stays the one
        /// passed in.
        /// </summary>
        private IParameter _AtOrNearType;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// The templates map by position onto the full constructor's parameters, so Dir1 becomes
        /// preDirection, Dir2 postDirection, XDir1 xPreDirection and XDir2 xPostDirection; Cat1 to
        /// Cat5 and State are IParameter inputs, the rest are string inputs.
        /// </summary>
        public AtOrNearTypeInputCollection(IInputElementsController controller, IParameter atOrNearType)
            : this(
                controller,
                atOrNearType,
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}Cat1"),
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}Cat2"),
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}Cat3"),
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}Cat4"),
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}Cat5"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "txtAtNear{0}Number"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Dir1"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Name"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Suffix"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Dir2"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}OccCode"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "txtAtNear{0}OccNum"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}XDir1"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}XName"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}XSuffix"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}XDir2"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Area"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Other"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}City"),
                CreateAtOrNearInput<IParameter>(controller, atOrNearType, "ddlAtNear{0}State"),
                CreateAtOrNearInput<string>(controller, atOrNearType, "ddlAtNear{0}Zip")
            )
        { }
        /// <summary>
        /// Passes null as the base name; every child must be non-null, and the checks run in
        /// parameter order, so the first null argument found is the one reported.
        /// </summary>
        public AtOrNearTypeInputCollection(
            IInputElementsController controller,
            [NotNull] IParameter atOrNearType,
            [NotNull] IInputInfo<IParameter> category1,
            [NotNull] IInputInfo<IParameter> category2,
            [NotNull] IInputInfo<IParameter> category3,
            [NotNull] IInputInfo<IParameter> category4,
            [NotNull] IInputInfo<IParameter> category5,
            [NotNull] IInputInfo<string> numberRange,
            [NotNull] IInputInfo<string> preDirection,
            [NotNull] IInputInfo<string> name,
            [NotNull] IInputInfo<string> suffix,
            [NotNull] IInputInfo<string> postDirection,
            [NotNull] IInputInfo<string> occupancyCode,
            [NotNull] IInputInfo<string> occupancyNumber,
            [NotNull] IInputInfo<string> xPreDirection,
            [NotNull] IInputInfo<string> xName,
            [NotNull] IInputInfo<string> xSuffix,
            [NotNull] IInputInfo<string> xPostDirection,
            [NotNull] IInputInfo<string> area,
            [NotNull] IInputInfo<string> other,
            [NotNull] IInputInfo<string> city,
            [NotNull] IInputInfo<IParameter> state,
            [NotNull] IInputInfo<string> zipCode)
            : base(controller, null)
        {
            if (atOrNearType == null) { throw new ArgumentNullException("atOrNearType"); }
            if (category1 == null) { throw new ArgumentNullException("category1"); }
            if (category2 == null) { throw new ArgumentNullException("category2"); }
            if (category3 == null) { throw new ArgumentNullException("category3"); }
            if (category4 == null) { throw new ArgumentNullException("category4"); }
            if (category5 == null) { throw new ArgumentNullException("category5"); }
            if (numberRange == null) { throw new ArgumentNullException("numberRange"); }
            if (preDirection == null) { throw new ArgumentNullException("preDirection"); }
            if (name == null) { throw new ArgumentNullException("name"); }
            if (suffix == null) { throw new ArgumentNullException("suffix"); }
            if (postDirection == null) { throw new ArgumentNullException("postDirection"); }
            if (occupancyCode == null) { throw new ArgumentNullException("occupancyCode"); }
            if (occupancyNumber == null) { throw new ArgumentNullException("occupancyNumber"); }
            if (xPreDirection == null) { throw new ArgumentNullException("xPreDirection"); }
            if (xName == null) { throw new ArgumentNullException("xName"); }
            if (xSuffix == null) { throw new ArgumentNullException("xSuffix"); }
            if (xPostDirection == null) { throw new ArgumentNullException("xPostDirection"); }
            if (area == null) { throw new ArgumentNullException("area"); }
            if (other == null) { throw new ArgumentNullException("other"); }
            if (city == null) { throw new ArgumentNullException("city"); }
            if (state == null) { throw new ArgumentNullException("state"); }
            if (zipCode == null) { throw new ArgumentNullException("zipCode"); }

            Category1 = category1;
            Category2 = category2;
            Category3 = category3;
            Category4 = category4;
            Category5 = category5;
            NumberRange = numberRange;
            PreDirection = preDirection;
            Name = name;
            Suffix = suffix;
            PostDirection = postDirection;
            OccupancyCode = occupancyCode;
            OccupancyNumber = occupancyNumber;
            XPreDirection = xPreDirection;
            XName = xName;
            XSuffix = xSuffix;
            XPostDirection = xPostDirection;
            Area = area;
            Other = other;
            City = city;
            State = state;
            ZipCode = zipCode;

            // Stored last, only after every argument has passed its null check.
            this._AtOrNearType = atOrNearType;
        }

        #endregion // Constructors

        #region Properties

        public IInputInfo<string> Area { get; private set; }

        /// <summary>
        /// The 21 children are appended after whatever the base class yields, listed alphabetically
        /// rather than in constructor order; a new child property must be added here as well.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat
                (
                    new IInputInfo[] 
                    {
                        Area,
                        Category1,
                        Category2,
                        Category3,
                        Category4,
                        Category5,
                        City,
                        Name,
                        NumberRange,
                        OccupancyCode,
                        OccupancyNumber,
                        Other,
                        PostDirection,
                        PreDirection,
                        State,
                        Suffix,
                        XName,
                        XPostDirection,
                        XPreDirection,
                        XSuffix,
                        ZipCode
                    }
                );
            }
        }

        /// <summary>
        /// The value always comes from the constructor.
        /// </summary>
        public IParameter AtOrNearType
        {
            get
            {
                return _AtOrNearType;
            }
            set
            {
                // Any assignment throws, keeping the at-or-near type tied to the element names
                // already built from it.
                throw new NotSupportedException();
            }
        }
        public IInputInfo<IParameter> Category1 { get; private set; }
        public IInputInfo<IParameter> Category2 { get; private set; }
        public IInputInfo<IParameter> Category3 { get; private set; }
        public IInputInfo<IParameter> Category4 { get; private set; }
        public IInputInfo<IParameter> Category5 { get; private set; }
        public IInputInfo<string> City { get; private set; }

        /// <summary>
        /// Internal selection flag that drives showing and hiding the children.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                // Repeated writes of the current value are ignored, so a double hide or double
                // show never runs twice from here.
                if (this._IsSelected != value)
                {
                    this._IsSelected = value;
                    OnIsSelectedChanged(value);
                }
            }
        }

        public IInputInfo<string> Name { get; private set; }
        public IInputInfo<string> NumberRange { get; private set; }
        public IInputInfo<string> OccupancyCode { get; private set; }
        public IInputInfo<string> OccupancyNumber { get; private set; }
        public IInputInfo<string> Other { get; private set; }
        public IInputInfo<string> PostDirection { get; private set; }
        public IInputInfo<string> PreDirection { get; private set; }
        public IInputInfo<IParameter> State { get; private set; }
        public IInputInfo<string> Suffix { get; private set; }
        public IInputInfo<string> XName { get; private set; }
        public IInputInfo<string> XPostDirection { get; private set; }
        public IInputInfo<string> XPreDirection { get; private set; }
        public IInputInfo<string> XSuffix { get; private set; }
        public IInputInfo<string> ZipCode { get; private set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Only children that implement IAtOrNearInput are affected; other enumerated inputs keep
        /// their state.
        /// </summary>
        private void OnIsSelectedChanged(Boolean value)
        {
            // True shows and reattaches the children, false hides and detaches them.
            if (value)
                this.OfType<IAtOrNearInput>().ForEach(x => x.Show());
            else
                this.OfType<IAtOrNearInput>().ForEach(x => x.Hide());
        }

        #endregion // Methods

        /// <summary>
        /// Builds one child input whose element name is the template with the type key inserted.
        /// </summary>
        private static IInputInfo<T> CreateAtOrNearInput<T>(
            IInputElementsController controller,
            IParameter atOrNearType,
            String format)
        {
            // Formatting uses the invariant culture so the element name never depends on the UI
            // locale; if ToProper on the key returned "X", "ddlAtNear{0}Cat1" would become
            // "ddlAtNearXCat1".
            String element = string.Format(CultureInfo.InvariantCulture, format, atOrNearType.Key.ToProper());
            return new AtOrNearInputInfo<T>(controller, element);
        }

        #region Nested Types

        /// <summary>
        /// Child input that can be switched off by detaching its data element and switched on by
        /// restoring it.
        /// </summary>
        private class AtOrNearInputInfo<T> : InputInfo<T>, IAtOrNearInput
        {
            #region Fields

            /// <summary>
            /// Holds the detached data element while hidden; null or empty when shown or never
            /// detached.
            /// </summary>
            private string _DataElement;

            #endregion // Fields

            #region Constructors
            public AtOrNearInputInfo(IInputElementsController controller, String name)
                : base(controller, name)
            {
            }

            #endregion // Constructors

            #region Methods

            /// <summary>
            /// Clears the value first, then detaches the element so the hidden input no longer
            /// writes to it.
            /// </summary>
            public void Hide()
            {
                this.ResetValue();
                // Only a live, non-empty element is stashed, so a second Hide finds it already
                // null and keeps the first stashed name.
                if (this.Input != null && !string.IsNullOrEmpty(this.Input.DataElement))
                {
                    this._DataElement = this.Input.DataElement;
                    // Clearing the element is what detaches the input; Show relies on the stashed
                    // copy to restore it.
                    this.Input.DataElement = null;
                }
            }

            /// <summary>
            /// Restores the element stashed by Hide, reloads a bound value if there is one, and
            /// always ends with ResetValue.
            /// </summary>
            public void Show()
            {
                // With nothing stashed, as on first display or a repeated Show, only the final
                // ResetValue runs.
                if (!string.IsNullOrEmpty(this._DataElement))
                {
                    this.Input.DataElement = this._DataElement;
                    // Reloading runs only when the element's utilization includes the BoundValue
                    // flag and a binding exists.
                    if ((this.Input.Utilization & InputElementUtilization.BoundValue) != 0 && this.Input.Binding != null)
                    {
                        // The controller is cast to IModule to reach its current data object, so
                        // the binding reads fresh data rather than whatever it held before hiding;
                        // a controller that is not an IModule throws InvalidCastException here.
                        this.Input.Binding.Source = ((Vellalor.digiTICKET.Modules.Modules.Controllers.IModule)this.Controller).DataObject;
                        this.Input.LoadBoundValue();
                    }
                    // Clearing the stash marks the input as shown, so a later Hide stores the
                    // element again.
                    this._DataElement = null;
                }
                // Runs whether or not an element was restored.
                this.ResetValue();
            }

            #endregion // Methods

        }
        /// <summary>
        /// Protected marker that lets OnIsSelectedChanged pick out the children able to hide and
        /// show.
        /// </summary>
        protected interface IAtOrNearInput
        {
            void Hide();

            void Show();
        }

        #endregion // Nested Types
    }

}
