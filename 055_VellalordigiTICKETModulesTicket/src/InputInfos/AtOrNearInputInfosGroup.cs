/*
 * Builds one concrete at-or-near input group for a given Parameter type. The constructor creates
 * 21 inputs whose control names embed the type key, keeps them in a fixed array and adds them to
 * the collection. The IsSelected flag shows and hides the group, and its setter reacts only to
 * real changes by calling Show or Hide on every input in the array. Hiding resets each input and
 * parks its data element inside the input wrapper. Showing puts the parked element back before
 * resetting, so a group can be switched off and on without losing its data elements.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Attributes;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Interaction;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    internal class AtOrNearInputInfosGroup : AtOrNearInputInfosBase
    {
        /// <summary>
        /// The Parameter this group was built for; its Key supplies the text embedded in every
        /// control name.
        /// </summary>
        public readonly Parameter AtOrNearType;

        private AtOrNearInputInfo<Parameter> _Category1;
        private AtOrNearInputInfo<Parameter> _Category2;
        private AtOrNearInputInfo<Parameter> _Category3;
        private AtOrNearInputInfo<Parameter> _Category4;
        private AtOrNearInputInfo<Parameter> _Category5;
        private AtOrNearInputInfo<string> _NumberRange;
        private AtOrNearInputInfo<string> _PreDirection;
        private AtOrNearInputInfo<string> _Name;
        private AtOrNearInputInfo<string> _Suffix;
        private AtOrNearInputInfo<string> _PostDirection;
        private AtOrNearInputInfo<string> _OccupancyCode;
        private AtOrNearInputInfo<string> _OccupancyNumber;
        private AtOrNearInputInfo<string> _XPreDirection;
        private AtOrNearInputInfo<string> _XName;
        private AtOrNearInputInfo<string> _XSuffix;
        private AtOrNearInputInfo<string> _XPostDirection;
        private AtOrNearInputInfo<string> _Area;
        private AtOrNearInputInfo<string> _Other;
        private AtOrNearInputInfo<string> _City;
        private AtOrNearInputInfo<Parameter> _State;
        private AtOrNearInputInfo<string> _ZipCode;

        /// <summary>
        /// Holds the same 21 inputs as the fields above, in property order. The constructor hands
        /// it to AddRange and OnIsSelectedChanged walks it, so a new input must be added here to be
        /// both registered and shown or hidden.
        /// </summary>
        private readonly IAtOrNearInput[] _GroupInputInfos;

        /// <summary>
        /// Starts true, so a new group counts as selected and nothing is hidden until the setter
        /// first receives false.
        /// </summary>
        private bool _IsSelected = true;

        internal bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Only a real change calls OnIsSelectedChanged, so assigning the current value
                // again does not repeat Show or Hide on the inputs.
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    OnIsSelectedChanged(value);
                }
            }
        }

        public override IInputInfo<Parameter> Category1
        {
            get { return _Category1; }
        }

        public override IInputInfo<Parameter> Category2
        {
            get { return _Category2; }
        }

        public override IInputInfo<Parameter> Category3
        {
            get { return _Category3; }
        }

        public override IInputInfo<Parameter> Category4
        {
            get { return _Category4; }
        }

        public override IInputInfo<Parameter> Category5
        {
            get { return _Category5; }
        }

        public override IInputInfo<string> NumberRange
        {
            get { return _NumberRange; }
        }

        public override IInputInfo<string> PreDirection
        {
            get { return _PreDirection; }
        }

        public override IInputInfo<string> Name
        {
            get { return _Name; }
        }

        public override IInputInfo<string> Suffix
        {
            get { return _Suffix; }
        }

        public override IInputInfo<string> PostDirection
        {
            get { return _PostDirection; }
        }

        public override IInputInfo<string> OccupancyCode
        {
            get { return _OccupancyCode; }
        }

        public override IInputInfo<string> OccupancyNumber
        {
            get { return _OccupancyNumber; }
        }

        public override IInputInfo<string> XPreDirection
        {
            get { return _XPreDirection; }
        }

        public override IInputInfo<string> XName
        {
            get { return _XName; }
        }

        public override IInputInfo<string> XSuffix
        {
            get { return _XSuffix; }
        }

        public override IInputInfo<string> XPostDirection
        {
            get { return _XPostDirection; }
        }

        public override IInputInfo<string> Area
        {
            get { return _Area; }
        }

        public override IInputInfo<string> Other
        {
            get { return _Other; }
        }

        public override IInputInfo<string> City
        {
            get { return _City; }
        }

        public override IInputInfo<Parameter> State
        {
            get { return _State; }
        }

        public override IInputInfo<string> ZipCode
        {
            get { return _ZipCode; }
        }

        public AtOrNearInputInfosGroup(IModuleInternal module, Parameter atOrNearType) : base(module)
        {
            AtOrNearType = atOrNearType;

            // If typeKey is "Foo", the first category control becomes ddlAtNearFooCat1 and the zip
            // control becomes ddlAtNearFooZip. The trailing parts after the key are the endings
            // that AtOrNearItemTypeParser looks for.
            var typeKey = atOrNearType.Key.ToProper();

            _Category1 = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}Cat1", typeKey), module);
            _Category2 = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}Cat2", typeKey), module);
            _Category3 = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}Cat3", typeKey), module);
            _Category4 = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}Cat4", typeKey), module);
            _Category5 = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}Cat5", typeKey), module);
            // Only the number and occupancy number use the txt prefix; every other control here
            // uses ddl.
            _NumberRange = new AtOrNearInputInfo<string>(String.Format("txtAtNear{0}Number", typeKey), module);
            _PreDirection = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Dir1", typeKey), module);
            _Name = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Name", typeKey), module);
            _Suffix = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Suffix", typeKey), module);
            _PostDirection = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Dir2", typeKey), module);
            _OccupancyCode = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}OccCode", typeKey), module);
            _OccupancyNumber = new AtOrNearInputInfo<string>(String.Format("txtAtNear{0}OccNum", typeKey), module);
            _XPreDirection = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}XDir1", typeKey), module);
            _XName = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}XName", typeKey), module);
            _XSuffix = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}XSuffix", typeKey), module);
            _XPostDirection = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}XDir2", typeKey), module);
            _Area = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Area", typeKey), module);
            _Other = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Other", typeKey), module);
            _City = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}City", typeKey), module);
            _State = new AtOrNearInputInfo<Parameter>(String.Format("ddlAtNear{0}State", typeKey), module);
            _ZipCode = new AtOrNearInputInfo<string>(String.Format("ddlAtNear{0}Zip", typeKey), module);

            _GroupInputInfos = new IAtOrNearInput[]
            {
                _Category1, _Category2, _Category3, _Category4, _Category5, _NumberRange, _PreDirection, _Name, _Suffix, _PostDirection,
                _OccupancyCode, _OccupancyNumber, _XPreDirection, _XName, _XSuffix, _XPostDirection, _Area, _Other, _City, _State, _ZipCode
            };

            // The inputs are cast to the non-generic IInputInfo so that inputs of both value types
            // can be added in one call.
            this.AddRange(_GroupInputInfos.Cast<IInputInfo>());
        }

        /// <summary>
        /// Runs only after _IsSelected has changed. True shows each input in array order, and false
        /// hides each one.
        /// </summary>
        private void OnIsSelectedChanged(bool value)
        {
            if (value) { _GroupInputInfos.ForEach(x => x.Show()); }
            else { _GroupInputInfos.ForEach(x => x.Hide()); }
        }

        /// <summary>
        /// Wraps InputInfo&lt;T&gt; with the ability to detach and later reattach the underlying
        /// input's data element. _DataElement holds the detached name while the input is hidden and
        /// is null otherwise.
        /// </summary>
        private class AtOrNearInputInfo<T> : InputInfo<T>, IAtOrNearInput
        {
            private String _DataElement;

            public AtOrNearInputInfo(String name, IModuleInternal module) : base(name, module) { }
            public AtOrNearInputInfo(String name, IModuleInternal module, DataBinding binding) : base(name, module, binding) { }

            public void Show()
            {
                // With no Input attached, Show does nothing at all, not even a reset.
                if (Input != null)
                {
                    // The element is restored only when Hide parked something. The field is
                    // cleared after use, so a later Show without a Hide keeps whatever DataElement
                    // the input already has.
                    if (!String.IsNullOrEmpty(_DataElement))
                    {
                        Input.DataElement = _DataElement;
                        _DataElement = null;
                    }
                    Input.Reset();
                }
            }

            public void Hide()
            {
                if (Input != null)
                {
                    // The reset happens before the element is detached. This is the reverse of
                    // Show, which reattaches first and resets afterwards.
                    Input.Reset();
                    // A second Hide finds DataElement null or empty and skips this block, so the
                    // element parked by the first Hide is not overwritten. An empty element is
                    // never parked.
                    if (!String.IsNullOrEmpty(Input.DataElement))
                    {
                        _DataElement = Input.DataElement;
                        Input.DataElement = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the array a common element type for the Parameter and string inputs, which share
        /// no closed generic type.
        /// </summary>
        private interface IAtOrNearInput
        {
            void Show();
            void Hide();
        }
    }
}
