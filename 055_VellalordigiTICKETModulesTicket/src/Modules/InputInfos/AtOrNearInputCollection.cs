/*
 * Tracks an at-or-near location entry made of a type selector, a travel-direction input and one
 * AtOrNearTypeInputCollection for each at-or-near type found in ParameterCache.Default when the
 * object is built, keyed by ParameterId. The selected type decides which of those collections is
 * current, and the address-part properties such as Name, City and XName all forward to that
 * current collection. When the Type input exists, its value drives the selection: each read of
 * AtOrNearType or Current first pulls that value and, on a change, flips IsSelected flags and
 * swaps the current collection. TrySetValue fills the entry from a decoded location by first
 * choosing a type from its LocationType and then offering each decoded field to the matching
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.Location;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    public partial class AtOrNearInputCollection : InputInfo<AtOrNear>
    {
        #region Constants
        #region Keys
        private const string AT_NEAR_TYPE_INPUT_NAME = "ddlAtNear";
        #endregion

        #region Categories
        /// <summary>
        /// Category under which ParameterCache holds the at-or-near types; the constructor builds
        /// the dictionary from it, and TrySetValue looks up types in it.
        /// </summary>
        internal const string AT_OR_NEAR_TYPES_PARAMETER_CATEGORY = "AtOrNearTypes";
        #endregion

        #region Fields
        /// <summary>
        /// Keys within that category that TrySetValue looks up for the Address, Intersection,
        /// LatLong and FreeForm location types.
        /// </summary>
        internal const string AT_OR_NEAR_ADDRESS_KEY = "ADD";
        internal const string AT_OR_NEAR_INTERSECTION_KEY = "INT";
        internal const string AT_OR_NEAR_LATITUDE_LONGITUDE_KEY = "LATLONG";
        internal const string AT_OR_NEAR_FREEFORM_KEY = "FREEFORM";
        #endregion
        #endregion

        #region Fields
        private const string TRAVEL_DIRECTION_INPUT_NAME = "ddlTravelDirection";

        /// <summary>
        /// Last known selected type, null until one is chosen; SynchronizeAtOrNearTypeWithInput
        /// keeps it in step with the Type input.
        /// </summary>
        private IParameter _AtOrNearType;
        /// <summary>
        /// Collection for the selected type, or null when none is selected; only
        /// OnAtOrNearTypeChanged assigns it.
        /// </summary>
        private AtOrNearTypeInputCollection _Current;
        /// <summary>
        /// One collection per at-or-near type, keyed by ParameterId, filled once in the constructor
        /// and set to null by Dispose.
        /// </summary>
        private Dictionary<int, AtOrNearTypeInputCollection> _InternalDictionary;
        /// <summary>
        /// Default comparer, under which two nulls are equal, so clearing an already empty
        /// selection raises no change.
        /// </summary>
        private IEqualityComparer<IParameter> _ParameterComparer;
        #endregion

        #region Properties
        /// <summary>
        /// Gets all of the inputs managed directly by this instance
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get 
            { 
                // Reads _Current directly rather than through Current, so listing inputs never
                // throws when no type is selected. Only the selected type collection is listed,
                // not the other entries in the dictionary.
                return base.AllInputs.Concat(TravelDirection, Type).Concat(_Current != null ? new[] { _Current } : Enumerable.Empty<IInputInfo>());
            }
        }

        /// <summary>
        /// Gets the Area input info
        /// </summary>
        public IInputInfo<string> Area
        {
            get
            {
                // Like the other address-part properties, this forwards to the selected type
                // collection, so reading it with no type selected throws InvalidOperationException
                // from EnsureCurrent.
                return Current.Area;
            }
        }

        /// <summary>
        /// Gets or sets the current at or near type
        /// </summary>
        public IParameter AtOrNearType
        {
            get
            {
                SynchronizeAtOrNearTypeWithInput();
                return _AtOrNearType;
            }
            set
            {
                // Syncing first makes the comparison below use the input's current value, so a
                // change made on the input is raised as its own change before this one.
                SynchronizeAtOrNearTypeWithInput();
                if (!_ParameterComparer.Equals(_AtOrNearType, value))
                {
                    IParameter oldValue = _AtOrNearType;

                    IInputInfo<IParameter> input = Type;
                    if (input.Exists)
                    {
                        // Writing the input along with the field keeps the next sync from seeing a
                        // difference and raising the same change twice.
                        input.Value = value;
                    }

                    _AtOrNearType = value;
                    OnAtOrNearTypeChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the Category1 input info
        /// </summary>
        public IInputInfo<IParameter> Category1
        {
            get
            {
                return Current.Category1;
            }
        }

        /// <summary>
        /// Gets the Category2 input info
        /// </summary>
        public IInputInfo<IParameter> Category2
        {
            get
            {
                return Current.Category2;
            }
        }

        /// <summary>
        /// Gets the Category3 input info
        /// </summary>
        public IInputInfo<IParameter> Category3
        {
            get
            {
                return Current.Category3;
            }
        }

        /// <summary>
        /// Gets the Category4 input info
        /// </summary>
        public IInputInfo<IParameter> Category4
        {
            get
            {
                return Current.Category4;
            }
        }

        /// <summary>
        /// Gets the Category5 input info
        /// </summary>
        public IInputInfo<IParameter> Category5
        {
            get
            {
                return Current.Category5;
            }
        }

        /// <summary>
        /// Gets the city input info
        /// </summary>
        public IInputInfo<string> City
        {
            get
            {
                return Current.City;
            }
        }

        /// <summary>
        /// Gets the current <see cref="AtOrNearTypeInputCollection"/>
        /// </summary>
        private AtOrNearTypeInputCollection Current
        {
            get
            {
                EnsureCurrent();
                return _Current;
            }
        }

        /// <summary>
        /// Gets the Name input info
        /// </summary>
        public IInputInfo<string> Name
        {
            get
            {
                return Current.Name;
            }
        }

        /// <summary>
        /// Gets the NumberRange input info
        /// </summary>
        public IInputInfo<string> NumberRange
        {
            get
            {
                return Current.NumberRange;
            }
        }

        /// <summary>
        /// Gets the OccupancyCode input info
        /// </summary>
        public IInputInfo<string> OccupancyCode
        {
            get
            {
                return Current.OccupancyCode;
            }
        }

        /// <summary>
        /// Gets the OccupancyNumber input info
        /// </summary>
        public IInputInfo<string> OccupancyNumber
        {
            get
            {
                return Current.OccupancyNumber;
            }
        }

        /// <summary>
        /// Gets the Other input info
        /// </summary>
        public IInputInfo<string> Other
        {
            get
            {
                return Current.Other;
            }
        }

        /// <summary>
        /// Gets the PostDirection input info
        /// </summary>
        public IInputInfo<string> PostDirection
        {
            get
            {
                return Current.PostDirection;
            }
        }

        /// <summary>
        /// Gets the PreDirection input info
        /// </summary>
        public IInputInfo<string> PreDirection
        {
            get
            {
                return Current.PreDirection;
            }
        }

        /// <summary>
        /// Gets the State input info
        /// </summary>
        public IInputInfo<IParameter> State
        {
            get
            {
                return Current.State;
            }
        }

        /// <summary>
        /// Gets the Suffix input info
        /// </summary>
        public IInputInfo<string> Suffix
        {
            get
            {
                return Current.Suffix;
            }
        }

        /// <summary>
        /// Gets the TravelDirection input info
        /// </summary>
        public IInputInfo<string> TravelDirection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Type input info
        /// </summary>
        public IInputInfo<IParameter> Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the XName input info
        /// </summary>
        public IInputInfo<string> XName
        {
            get
            {
                return Current.XName;
            }
        }

        /// <summary>
        /// Gets the XPostDirection input info
        /// </summary>
        public IInputInfo<string> XPostDirection
        {
            get
            {
                return Current.XPostDirection;
            }
        }

        /// <summary>
        /// Gets the XPreDirection input info
        /// </summary>
        public IInputInfo<string> XPreDirection
        {
            get
            {
                return Current.XPreDirection;
            }
        }

        /// <summary>
        /// Gets the XSuffix input info
        /// </summary>
        public IInputInfo<string> XSuffix
        {
            get
            {
                return Current.XSuffix;
            }
        }

        /// <summary>
        /// Gets the ZipCode input info
        /// </summary>
        public IInputInfo<string> ZipCode
        {
            get
            {
                return Current.ZipCode;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the default type and travel-direction inputs under the names held in the two
        /// input-name constants.
        /// </summary>
        public AtOrNearInputCollection([NotNull] IInputElementsController controller)
            : this(controller, new InputInfo<IParameter>(controller, AT_NEAR_TYPE_INPUT_NAME), new InputInfo<string>(controller, TRAVEL_DIRECTION_INPUT_NAME))
        {
        }

        /// <summary>
        /// Builds one type collection for each at-or-near type of the parameter cache.
        /// </summary>
        protected AtOrNearInputCollection([NotNull] IInputElementsController controller, [NotNull] IInputInfo<IParameter> type, [NotNull] IInputInfo<string> travelDirection)
            : base(controller, null)
        {
            if (type == null) { throw new ArgumentNullException("type"); }
            if (travelDirection == null) { throw new ArgumentNullException("travelDirection"); }

            Type = type;
            TravelDirection = travelDirection;
            _ParameterComparer = EqualityComparer<IParameter>.Default;
            // The dictionary is built once, so a duplicate ParameterId makes ToDictionary throw
            // ArgumentException. A type added to the cache later gets no collection, and selecting
            // it fails at the indexer in OnAtOrNearTypeChanged.
            _InternalDictionary = ParameterCache.Default.Lookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY).ToDictionary(x => x.ParameterId, x => new AtOrNearTypeInputCollection(controller, x));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Throws when no type is selected after syncing with the input. The AtOrNearType getter
        /// called here syncs again, which finds nothing new because an unchanged value raises
        /// nothing.
        /// </summary>
        private void EnsureCurrent()
        {
            SynchronizeAtOrNearTypeWithInput();

            // Verify
            if (AtOrNearType == null)
            {
                throw new InvalidOperationException("At or near type not set");
            }
        }

        /// <summary>
        /// Moves the IsSelected flag from the old type collection to the new one. When there was no
        /// old type, _Current is null, so every collection whose type differs from the new one is
        /// cleared instead. For example, going from null to type X clears every entry but X's and
        /// then marks X's entry selected.
        /// </summary>
        private void OnAtOrNearTypeChanged(IParameter oldValue, IParameter newValue)
        {
            if (oldValue != null)
            {
                _Current.IsSelected = false;
            }
            else
            {
                _InternalDictionary.Values.Where(x => !_ParameterComparer.Equals(x.AtOrNearType, newValue)).ForEach(x => x.IsSelected = false);
            }

            if (newValue != null)
            {
                // The dictionary indexer throws KeyNotFoundException for a ParameterId that was
                // not in the cache at construction.
                _Current = _InternalDictionary[newValue.ParameterId];
                _Current.IsSelected = true;
            }
            else
            {
                _Current = null;
            }
        }

        /// <summary>
        /// Copies the Type input's value into _AtOrNearType when the input exists. Without the
        /// input, the field set by the property setter is the only record of the selection.
        /// </summary>
        private void SynchronizeAtOrNearTypeWithInput()
        {
            IInputInfo<IParameter> input = Type;
            if (input.Exists)
            {
                IParameter newValue = input.Value;
                if (!_ParameterComparer.Equals(_AtOrNearType, newValue))
                {
                    IParameter oldValue = _AtOrNearType;
                    _AtOrNearType = newValue;
                    OnAtOrNearTypeChanged(oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Disposes every type collection except the selected one, which AllInputs still lists when
        /// base.Dispose runs. Setting the dictionary to null makes a second call skip this step.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_InternalDictionary != null)
            {
                _InternalDictionary.Values.Where(x => x != _Current).ForEach(x => x.Dispose());
                _InternalDictionary = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true when at least one field input accepted its decoded value; a change of type
        /// alone doesn't count.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedLocation value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            bool succeeded = false;
            IParameter atOrNearType = null;
            IParameter matchingType = null;

            // Each named LocationType maps to one key in the at-or-near category. When the cache
            // lacks that key, atOrNearType stays null and the earlier selection is kept. For
            // example, an Intersection location looks up INT and, if it is found, makes that type
            // current, so XName and the other cross-street inputs below come from its collection.
            switch (value.LocationType)
            {
                case LocationType.Address:
                    {
                        if (ParameterCache.Default.TryLookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, AT_OR_NEAR_ADDRESS_KEY, out matchingType))
                        {
                            atOrNearType = matchingType;
                        }

                        break;
                    }
                case LocationType.Intersection:
                    {
                        if (ParameterCache.Default.TryLookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, AT_OR_NEAR_INTERSECTION_KEY, out matchingType))
                        {
                            atOrNearType = matchingType;
                        }

                        break;
                    }

                case LocationType.LatLong:
                    {
                        if (ParameterCache.Default.TryLookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, AT_OR_NEAR_LATITUDE_LONGITUDE_KEY, out matchingType))
                        {
                            atOrNearType = matchingType;
                        }

                        break;
                    }
                case LocationType.FreeForm:
                    {
                        if (ParameterCache.Default.TryLookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, AT_OR_NEAR_FREEFORM_KEY, out matchingType))
                        {
                            atOrNearType = matchingType;
                        }

                        break;
                    }

                default:
                    // Any other location type falls back to the first type in the category, if the
                    // category has any entries; this check matches the category name with case
                    // ignored.
                    if (ParameterCache.Default.Any(x => x.Category.Equals(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        atOrNearType = ParameterCache.Default.Lookup(AT_OR_NEAR_TYPES_PARAMETER_CATEGORY).FirstOrDefault();
                    }

                    break;
            }

            // If no type was found and none was selected before, the first Current read below
            // throws InvalidOperationException.
            if (atOrNearType != null)
            {
                AtOrNearType = atOrNearType;
            }

            // |= does not short-circuit, so every field is offered even after one has succeeded;
            // the decoded County goes to the Other input.
            succeeded |= NumberRange.TrySetValue(context, value.StreetNumber);
            succeeded |= PreDirection.TrySetValue(context, value.Direction);
            succeeded |= Name.TrySetValue(context, value.StreetName);
            succeeded |= Suffix.TrySetValue(context, value.Suffix);
            succeeded |= PostDirection.TrySetValue(context, value.PostDirection);
            succeeded |= XPreDirection.TrySetValue(context, value.CrossDirection);
            succeeded |= XName.TrySetValue(context, value.CrossStreetName);
            succeeded |= XSuffix.TrySetValue(context, value.CrossSuffix);
            succeeded |= XPostDirection.TrySetValue(context, value.CrossPostDirection);
            succeeded |= OccupancyCode.TrySetValue(context, value.Code);
            succeeded |= OccupancyNumber.TrySetValue(context, value.CodeNumber);
            succeeded |= City.TrySetValue(context, value.City);
            // State and the Category inputs are called through the non-generic IInputInfo with an
            // object argument, so the IInputInfo<IParameter> overload is not used for these
            // values.
            succeeded |= ((IInputInfo)State).TrySetValue(context, (object)value.State);
            succeeded |= ZipCode.TrySetValue(context, value.ZipCode);
            succeeded |= ((IInputInfo)Category1).TrySetValue(context, (object)value.AdditionalInfo1);
            succeeded |= ((IInputInfo)Category2).TrySetValue(context, (object)value.AdditionalInfo2);
            succeeded |= ((IInputInfo)Category3).TrySetValue(context, (object)value.AdditionalInfo3);
            succeeded |= ((IInputInfo)Category4).TrySetValue(context, (object)value.AdditionalInfo4);
            succeeded |= ((IInputInfo)Category5).TrySetValue(context, (object)value.AdditionalInfo5);
            succeeded |= Other.TrySetValue(context, value.County);

            return succeeded;
        }
        #endregion
    }
}
