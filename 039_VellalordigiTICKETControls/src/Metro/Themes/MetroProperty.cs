/*
 * A theme item that turns its raw text into a typed value for a component property. The value
 * comes from a literal ValueRaw or, failing that, from one or more BasedOn sources, and an
 * optional adjustment is applied at the end. Results are cached per property type in two slots,
 * each with its own status word set through Interlocked. The first parse for a type is therefore
 * done once and its result, error included, is reused. Merge resolves an item for a key under a
 * parent, from applied copies first and then from based-on entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    [XmlType("Item")]
    internal class MetroProperty : MetroObject
    {
        // ---------------------------------------------------------- [Static] ---

        private const int STATUS_DONE = 0x02;
        /// <summary>
        /// Each slot moves NONE to WORKING, then to DONE or ERROR, and never goes back to NONE.
        /// </summary>
        private const int STATUS_ERROR = 0x03;
        private const int STATUS_NONE = 0x00;
        private const int STATUS_WORKING = 0x01;

        // --------------------------------------------------------- [Private] ---

        private Type _ParsedType1;
        /// <summary>
        /// A property can cache values for at most two distinct property types; the first type seen
        /// claims slot 1, the next claims slot 2, and any further type fails.
        /// </summary>
        private Type _ParsedType2;
        private ParsedValueContext<object> _ParsedValue1;
        private ParsedValueContext<object> _ParsedValue2;
        /// <summary>
        /// Status words for slot 1 and slot 2, changed only through Interlocked in GetValue.
        /// </summary>
        private int _Status1;
        private int _Status2;

        // ------------------------------------------------------ [Protected] ---

        protected override object DefaultSupportValue
        {
            get { throw new NotSupportedException(); }
        }

        // ----------------------------------------------------- [Constructor] ---

        public MetroProperty()
        {
            // Default Constructor
        }

        // ------------------------------------------ [Internal and Protected] ---

        internal override bool IsConstant
        {
            get
            {
                // && binds tighter than ||: a literal value alone makes it constant, otherwise
                // every comma-separated BasedOn entry must start with '/'. For example "/a,/b" is
                // constant and "/a,b" is not.
                return !string.IsNullOrEmpty(ValueRaw)
                    || !string.IsNullOrEmpty(BasedOnRaw) && BasedOnRaw.Split(',').All(x => x[0] == '/');
            }
        }

        internal bool IsSynchronized
        {
            // Keys starting with an underscore, such as "_tmp", count as not synchronized, and so
            // do empty keys.
            get { return !string.IsNullOrEmpty(KeyRaw) && KeyRaw[0] != '_'; }
        }

        internal override IEnumerable<MetroObject> GetChildren()
        {
            // A property is a leaf in the theme tree and has no children.
            return Enumerable.Empty<MetroObject>();
        }

        private ParsedValueContext<object> GetValue([NotNull] object owner, [NotNull] PropertyDescriptor descriptor, ref int status, ref ParsedValueContext<object> cachedValue)
        {
            // Only the caller that moves the status from NONE to WORKING parses. Finding WORKING
            // means re-entry, e.g. a BasedOn chain that comes back to this property for the same
            // type, or a concurrent caller; it throws instead of waiting.
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_NONE))
            {
                case STATUS_NONE:
                    ParsedValueContext<object> value;
                    if (TryGetValueImpl(owner, descriptor, out value))
                    {
                        // The value is stored before the status is published, so a caller that
                        // sees DONE reads a filled cache.
                        cachedValue = value;
                        Interlocked.Exchange(ref status, STATUS_DONE);
                    }
                    else
                    {
                        // Failures are cached too, so a failed parse is never retried for this
                        // slot.
                        cachedValue = value;
                        Interlocked.Exchange(ref status, STATUS_ERROR);
                    }
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                case STATUS_ERROR:
                    break;
                default:
                    // Only the four status constants are ever written, so any other value means
                    // corrupted state.
                    throw new InvalidOperationException();
            }

            return cachedValue;
        }

        internal override bool Supports(object key)
        {
            throw new NotSupportedException();
        }

        protected override bool TryCombineSupport(object value1, object value2, out object result)
        {
            // Keeps the first value, and fails only when it is null.
            result = value1;
            return result != null;
        }

        /// <summary>
        /// Finds the descriptor for the owner's runtime type and this key, then goes through the
        /// cached descriptor overload; every failure path still returns a result whose Error
        /// explains it.
        /// </summary>
        internal bool TryGetValue([CanBeNull] IMetroComponent owner, out ParsedValueContext<object> result)
        {
            bool wasSuccessful = false;
            result = new ParsedValueContext<object>();
            if (owner == null)
            {
                result = new ParsedValueContext<object> { Error = new ArgumentNullException("owner") };
                return wasSuccessful;
            }

            Type ownerType = owner.GetType();
            PropertyDescriptor descriptor = null;
            if (MetroPropertyDescriptorProvider.Default.TryGetItem(ownerType, this.KeyRaw, out descriptor))
            {
                ParsedValueContext<object> value2;
                if (TryGetValue((object)owner, descriptor, out value2))
                {
                    result = value2;
                    wasSuccessful = true;
                }
                else
                {
                    // Falls back to a generic message only when the inner lookup gave no error of
                    // its own.
                    result = new ParsedValueContext<object>
                    {
                        Error = value2.Error ?? new NotSupportedException(string.Format("Cannot get value for property '{0}'", KeyRaw))
                    };
                }
            }
            else
            {
                // The component's style name appears in the message so the failing theme entry can
                // be located.
                result = new ParsedValueContext<object>
                {
                    Error = new NotSupportedException(string.Format("{0} does not support property '{1}'", owner.Style.Name, KeyRaw))
                };
            }

            return wasSuccessful;
        }

        internal bool TryGetValue([CanBeNull] object owner, [CanBeNull] PropertyDescriptor descriptor, out ParsedValueContext<object> result)
        {
            if (owner == null || descriptor == null)
            {
                // Without a context only slot 1 can be answered; it is returned even if it holds
                // an error, and if nothing is cached yet the result is a ContextRequiredException.
                result = _ParsedValue1 ?? new ParsedValueContext<object> { Error = new ContextRequiredException() };
            }
            else
            {
                Type parserType = descriptor.PropertyType;
                // Atomically claims slot 1 for this type if it is free. For example, Color first
                // takes slot 1, then Brush takes slot 2, and a later Font gets "Multiple types
                // expected".
                Type cachedType1 = Interlocked.CompareExchange(ref _ParsedType1, parserType, null);
                if (cachedType1 == null || cachedType1 == parserType)
                {
                    result = GetValue(owner, descriptor, ref _Status1, ref _ParsedValue1);
                }
                else
                {
                    Type cachedType2 = Interlocked.CompareExchange(ref _ParsedType2, parserType, null);
                    if (cachedType2 == null || cachedType2 == parserType)
                    {
                        result = GetValue(owner, descriptor, ref _Status2, ref _ParsedValue2);
                    }
                    else
                    {
                        result = new ParsedValueContext<object>
                        {
                            Error = new InvalidOperationException("Multiple types expected")
                        };
                    }
                }
            }

            // Success is judged from the result's Error alone, so a cached failure also returns
            // false.
            return result.Error == null;
        }

        /// <summary>
        /// Builds the uncached value for one owner and descriptor; a literal ValueRaw wins over
        /// BasedOn sources, and the adjustment step runs after either.
        /// </summary>
        private bool TryGetValueImpl(object owner, PropertyDescriptor descriptor, out ParsedValueContext<object> result)
        {
            result = new ParsedValueContext<object>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
                // Error is always set here, so this returns false.
                return result.Error == null;
            }

            if (descriptor == null)
            {
                result.Error = new ArgumentNullException("descriptor");
                return result.Error == null;
            }

            // Based-on lookups resolve relative to Parent; Merge sets it through SetParent.
            Debug.Assert(Parent != null);

            object value = null;
            if (!string.IsNullOrEmpty(ValueRaw))
            {
                // The literal is parsed as an invariant-culture string, with a context carrying
                // the owner and descriptor so the converter can see the target property.
                value = MetroTypeConverterProvider.ConvertFromInvariantString(new TypeDescriptorContext(owner, descriptor), ValueRaw);
            }
            else
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> sources;
                if (MetroObjectWithPath.TryGetBasedOns(this, false, out sources))
                {
                    // Every source must be a MetroProperty; any other object makes Cast throw.
                    MetroProperty[] sourceProperties = sources.Result.Select(x => x.Value).Cast<MetroProperty>().ToArray();
                    int count = sourceProperties.Length;
                    if (count == 1)
                    {
                        ParsedValueContext<object> sourceValue;
                        // The source is resolved with the same owner and descriptor, so it uses
                        // its own cache slot for this property type.
                        if (!sourceProperties[0].TryGetValue(owner, descriptor, out sourceValue))
                        {
                            result.Error = sourceValue.Error;
                        }
                        else if (!MetroTypeHelper.TryCastValue(sourceValue.Result, descriptor.PropertyType, out value))
                        {
                            result.Error = new InvalidCastException(
                                string.Format("Cannot cast property '{0}' base value '{1}' to type '{2}'", KeyRaw, BasedOnRaw, descriptor.Name));
                        }
                    }
                    else
                    {
                        // Zero sources also reach this branch and produce an empty array. The
                        // array is assigned to value at once, so an adjustment receives the
                        // individual values rather than a combined one.
                        object[] sourceValues = new object[count];
                        value = sourceValues;

                        for (int i = 0; i < count; i++)
                        {
                            ParsedValueContext<object> sourceValue;
                            if (!sourceProperties[i].TryGetValue(owner, descriptor, out sourceValue))
                            {
                                result.Error = sourceValue.Error;
                                // Stops at the first failing source, and that source's error
                                // becomes the result.
                                break;
                            }

                            if (!MetroTypeHelper.TryCastValue(sourceValue.Result, descriptor.PropertyType, out sourceValues[i]))
                            {
                                result.Error = new InvalidCastException(
                                    string.Format("Cannot cast property '{0}' base value '{1}' to type '{2}'", KeyRaw, BasedOnRaw, descriptor.Name));
                                break;
                            }
                        }

                        if (result.Error == null && string.IsNullOrEmpty(AdjustmentRaw))
                        {
                            // With no adjustment, the whole array of cast values must itself cast
                            // to the property type.
                            if (!MetroTypeHelper.TryCastValue(sourceValues, descriptor.PropertyType, out value))
                            {
                                result.Error = new InvalidCastException(
                                    string.Format("Cannot cast property '{0}' base value '{1}' to type '{2}'", KeyRaw, BasedOnRaw, descriptor.Name));
                            }
                        }
                    }
                }
                else if (sources.Error != null)
                {
                    // The based-on lookup's own error is passed on when it reports one.
                    result.Error = sources.Error;
                }
                else
                {
                    // Neither a literal nor any resolvable based-on source was found.
                    result.Error = new InvalidOperationException(string.Format("Property '{0}' does not have value or based on value", KeyRaw));
                }
            }

            if (result.Error == null && !string.IsNullOrEmpty(AdjustmentRaw))
            {
                object adjustment = null;
                if (!MetroAdjustedValueProvider.Default.TryGetItem(value, AdjustmentRaw, out adjustment))
                {
                    result.Error = new InvalidOperationException(
                        string.Format("Unable to adjust property '{0}' value '{1}' by '{2}'", KeyRaw, value, AdjustmentRaw));
                }
                else
                {
                    result.Result = adjustment;
                }
            }
            else
            {
                // Reached both on success without an adjustment and after an earlier error, so an
                // error result may still carry a partial value.
                result.Result = value;
            }

            return result.Error == null;
        }

        protected override bool TryParseKey(string value, out object result)
        {
            // Keys are taken as is; only null is rejected.
            result = value;
            return result != null;
        }

        protected override bool TryParseSupport(string value, out object result)
        {
            result = value;
            return result != null;
        }

        /// <summary>
        /// Resolves the item for a key under a parent: applied copies are checked first, then
        /// based-on entries, and the first match found wins.
        /// </summary>
        internal static MetroProperty Merge([NotNull] string key, [NotNull] MetroObject parent)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            MetroProperty result;

            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
            if (MetroObjectWithPath.TryGetAppliedCopiesWithKey(parent, key, out copies))
            {
                // A copy becomes a new property with the copy's raw fields, and CopyRaw records
                // where it came from.
                MetroObjectWithPath value = copies.Result.First().ToChildReference();
                result = new MetroProperty
                {
                    Key          = key,
                    AdjustmentRaw = value.Value.AdjustmentRaw,
                    BasedOnRaw   = value.Value.BasedOnRaw,
                    ValueRaw     = value.Value.ValueRaw,
                    CopyRaw      = value.Value.AbsolutePath
                };
                // The new instance is parented under the requesting parent, so its own relative
                // references resolve from there.
                result.SetParent(parent);
            }
            else if (copies.Error != null)
            {
                // A copy lookup that failed with an error stops the merge rather than falling back
                // to based-on entries.
                throw copies.Error;
            }
            else
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> sources;
                if (!MetroObjectWithPath.TryGetAppliedBasedOnsWithKey(parent, key, out sources))
                {
                    // No based-on match is also fatal, with a generic error when the lookup gave
                    // none.
                    throw sources.Error ?? new InvalidOperationException();
                }

                MetroObjectWithPath value = sources.Result.First().ToChildReference();
                // A relative match is cloned under the parent so its paths resolve from the new
                // location. An absolute match is returned as the same instance, so its cached
                // values are shared.
                if (value.IsRelative)
                {
                    result = new MetroProperty
                    {
                        Key           = key,
                        AdjustmentRaw = value.Value.AdjustmentRaw,
                        BasedOnRaw    = value.Value.BasedOnRaw,
                        ValueRaw      = value.Value.ValueRaw,
                        CopyRaw       = value.Value.AbsolutePath
                    };
                    result.SetParent(parent);
                } else
                {
                    result = (MetroProperty)value.Value;
                }
            }

            return result;
        }

        internal static bool TryParseKey(string key, out string result)
        {
            // Always succeeds, even for null, which is why MetroCommon accepts every item key.
            result = key;
            return true;
        }
    }
}
