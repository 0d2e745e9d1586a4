/*
 * Builds a grouped-id collection provider for one part of an at-or-near location, such as a street
 * name, direction, city or zip code, tied to an input element. The public constructors turn the
 * item type into a property, an evaluation name and a distinct-value comparer through
 * AtOrNearItemTypeParser lookups. They take the custom lookup key from the parameter's Key and
 * hand all of it to the base provider. CopyAs builds a new provider that reuses this one's
 * descriptors under another item type's name and another element. Unknown item types or value
 * types throw instead of falling back to a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Comparers;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders
{
    public class AtOrNearItemProvider : InputElementGroupedIdToCollectionProvider
    {
        #region Properties

        /// <summary>
        /// The getter creates a new non-filtering provider on every read; nothing is cached.
        /// </summary>
        public static IEvaluationProvider<FilteredItemCollection, Type> NonFilteringProvider => new NonFilteringFilteredItemEvaluationProvider();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Arguments are evaluated left to right, so a null atOrNearType throws
        /// ArgumentNullException before any item-type lookup. The property lookup runs twice: once
        /// for the name and once for the property itself.
        /// </summary>
        public AtOrNearItemProvider(AtOrNearItemType itemType, IParameter atOrNearType, IInputElement element)
            : this(GetCustomLookupTypeKey(atOrNearType), GetName(itemType), GetProperty(itemType), GetComparer(itemType), element)
        {
        }

        /// <summary>
        /// A null info throws ArgumentNullException in GetElement before the chained constructor
        /// runs.
        /// </summary>
        public AtOrNearItemProvider(AtOrNearItemType itemType, IParameter atOrNearType, IInputInfo element)
            : this(itemType, atOrNearType, GetElement(element))
        {
        }

        private AtOrNearItemProvider(string customLookupTypeKey, string evaluationName, PropertyInfo property, IComparer distinctValueComparer, IInputElement element)
            : base(customLookupTypeKey, evaluationName, property, false, distinctValueComparer, element)
        {
        }

        /// <summary>
        /// Reached only from CopyAs, which passes the source provider as both descriptors.
        /// </summary>
        private AtOrNearItemProvider(ICustomLookupPropertyDescriptor propertyDescriptor, IGroupedIdCollectionDescriptor collectionDescriptor, string evaluationName, IInputElement element)
            : base(propertyDescriptor, collectionDescriptor, evaluationName, element)
        {
        }

        #endregion Constructors

        #region Methods

        public AtOrNearItemProvider CopyAs(AtOrNearItemType itemType, [NotNull]IInputElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            // Only the evaluation name comes from itemType here; the lookup property and
            // collection descriptor are taken from this instance.
            return new AtOrNearItemProvider(this, this, GetName(itemType), element);
        }

        public AtOrNearItemProvider CopyAs(AtOrNearItemType itemType, [NotNull]IInputInfo element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            // Only element itself is checked here; element.Input is handed on to the other
            // overload, which throws if it is null.
            return this.CopyAs(itemType, element.Input);
        }

        /// <summary>
        /// The value type is checked first, and itemType matters only for strings: a string
        /// PreDirection uses direction ordering, Name uses natural ordering and City uses plain
        /// string ordering. A string item type outside these cases throws
        /// InvalidOperationException, and any other value type throws NotSupportedException.
        /// </summary>
        private static IComparer GetComparer(AtOrNearItemType itemType, Type type)
        {
            if (type == typeof(string))
            {
                switch (itemType)
                {
                    case AtOrNearItemType.PreDirection:
                    case AtOrNearItemType.PostDirection:
                    case AtOrNearItemType.XPreDirection:
                    case AtOrNearItemType.XPostDirection:
                        return Comparer<string>.Create(DirectionComparer.Default.Compare);

                    case AtOrNearItemType.Name:
                    case AtOrNearItemType.XName:
                        return new NaturalComparer();

                    case AtOrNearItemType.Suffix:
                    case AtOrNearItemType.OccupancyCode:
                    case AtOrNearItemType.OccupancyNumber:
                    case AtOrNearItemType.XSuffix:
                    case AtOrNearItemType.Area:
                    case AtOrNearItemType.Other:
                    case AtOrNearItemType.City:
                    case AtOrNearItemType.ZipCode:
                        return Comparer<string>.Default;

                    default:
                        throw new InvalidOperationException();
                }
            }

            // IsAssignableFrom also accepts any type that implements IParameter, not just the
            // interface itself.
            if (typeof(IParameter).IsAssignableFrom(type))
            {
                return ComparableComparer<IParameter>.DefaultNonGeneric;
            }

            if (type == typeof(NumberRangeCollection))
            {
                return new NumberRangeCollectionComparer();
            }

            throw new NotSupportedException($"Cannot create comparer for type '{type.Name}'");
        }

        private static IComparer GetComparer(AtOrNearItemType itemType)
            => GetComparer(itemType, GetDistinctValueType(itemType));

        private static string GetCustomLookupTypeKey([NotNull]IParameter value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            return value.Key;
        }

        private static Type GetDistinctValueType(AtOrNearItemType itemType)
        {
            Type atOrNearValueType;

            if (!AtOrNearItemTypeParser.TryParseType(itemType, out atOrNearValueType))
            {
                throw new InvalidOperationException($"Unable to locate value type for '{itemType}'");
            }

            return atOrNearValueType;
        }

        private static IInputElement GetElement([NotNull]IInputInfo value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            return value.Input;
        }

        private static string GetName(AtOrNearItemType itemType)
            => GetProperty(itemType).Name;

        private static PropertyInfo GetProperty(AtOrNearItemType itemType)
        {
            PropertyInfo atOrNearProperty;

            // A successful parse that yields null is treated as failure, so callers always get a
            // non-null property.
            if (!AtOrNearItemTypeParser.TryParseProperty(itemType, out atOrNearProperty) || atOrNearProperty == null)
            {
                throw new InvalidOperationException($"Unable to locate property for '{itemType}'");
            }

            return atOrNearProperty;
        }

        #endregion Methods
    }
}
