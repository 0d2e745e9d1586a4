/*
 * Base node of the Metro theme object tree. Raw text settings such as key, based-on and copy
 * paths, support, value, default, environment and platform can be changed only until the object is
 * sealed; after that their setters throw. Resolved data, namely the absolute path, based-ons,
 * copies, implicit copies and default value, is computed on first request through
 * MetroObjectWithPath or MetroObjectLocator and cached in fields until Invalidate clears it for
 * this object and all its children. Applied support is merged from the object's own support text
 * and the support of its applied copies and based-ons, and computing it seals the object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contracts need to be guaranteed")]
    internal abstract class MetroObject
    {
        /// <summary>
        /// _AbsolutePath and the ParsedValueContext fields below are lazy caches: null means not
        /// yet computed, and Invalidate sets them back to null.
        /// </summary>
        private string _AbsolutePath;
        private string _AdjustmentRaw;
        private ParsedValueContext<IEnumerable<MetroObjectWithPath>> _AppliedBasedOns;
        private ParsedValueContext<IEnumerable<MetroObjectWithPath>> _AppliedCopies;
        private ParsedValueContext<object> _AppliedSupport;
        /// <summary>
        /// Based-on and copy paths are stored split into arrays and joined again when read as
        /// strings.
        /// </summary>
        private string[] _BasedOnRaw;
        private ParsedValueContext<IEnumerable<MetroObjectWithPath>> _BasedOns;
        private ParsedValueContext<IEnumerable<MetroObjectWithPath>> _Copies;
        private string[] _CopyRaw;
        private ParsedValueContext<MetroObjectWithPath> _DefaultValue;
        private string _DefaultValueRaw;
        private string _Environment;
        private ParsedValueContext<IEnumerable<MetroObjectWithPath>> _ImplicitCopies;
        private object _Key;
        private string _KeyRaw;
        /// <summary>
        /// Only Seal sets this to true, and nothing in this class sets it back.
        /// </summary>
        private bool _Sealed;
        private string _Platform;
        private string _SupportRaw;
        private string _ValueRaw;
        /// <summary>
        /// Parent reads through this wrapper and returns null when no parent has been set.
        /// </summary>
        private WeakValue<MetroObject> _WeakParent;

        #region Constructors (1)

        [DebuggerStepThrough]
        protected MetroObject()
        {
        }

        #endregion Constructors

        #region Properties (14)
        internal string AbsolutePath
        {
            [DebuggerStepThrough]
            get
            {
                // Computed once through MetroObjectLocator.GetAbsolutePath and cached until
                // Invalidate clears it.
                EnsureAbsolutePath();
                return _AbsolutePath;
            }
        }

        internal string AdjustmentRaw
        {
            [DebuggerStepThrough]
            get { return _AdjustmentRaw; }
            set
            {
                // Every raw setter begins with EnsureNotSealed, so configuration must be finished
                // before anything seals the object.
                EnsureNotSealed();
                _AdjustmentRaw = value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        internal
                        string BasedOnRaw
        {
            [DebuggerStepThrough]
            get
            {
                // The getter returns the text rebuilt by JoinPaths from the stored parts, not the
                // original string that was assigned.
                return _BasedOnRaw != null
                            ? MetroObjectLocator.JoinPaths(_BasedOnRaw, false)
                            : null;
            }
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
            set
            {
                EnsureNotSealed();

                // Null or empty text clears the list to null, which TryGetBasedOnRaw then reports
                // as absent.
                _BasedOnRaw = !string.IsNullOrEmpty(value)
                            ? MetroObjectLocator.SplitPaths(value)
                            : null;
            }
        }

        internal string CopyRaw
        {
            [DebuggerStepThrough]
            get
            {
                return _CopyRaw != null
                            ? MetroObjectLocator.JoinPaths(_CopyRaw, false)
                            : null;
            }
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
            set
            {
                EnsureNotSealed();

                // Handled like BasedOnRaw: empty text means no copies, and TryGetCopiesRaw then
                // returns false.
                _CopyRaw = !string.IsNullOrEmpty(value)
                            ? MetroObjectLocator.SplitPaths(value)
                            : null;
            }
        }

        internal string DefaultValueRaw
        {
            [DebuggerStepThrough]
            get { return _DefaultValueRaw; }
            set
            {
                EnsureNotSealed();
                _DefaultValueRaw = value;
            }
        }

        internal string Environment
        {
            [DebuggerStepThrough]
            get { return _Environment; }
            set
            {
                EnsureNotSealed();
                _Environment = value;
            }
        }

        protected bool IsSealed
        {
            [DebuggerStepThrough]
            get { return _Sealed; }
            [DebuggerStepThrough]
            private set { _Sealed = value; }
        }

        internal object Key
        {
            [DebuggerStepThrough]
            get { return _Key; }
            set
            {
                EnsureNotSealed();
                // Null is refused only after the sealed check; a valid key also refreshes KeyRaw
                // through KeyToString so the two stay in step.
                if (value == null)
                    throw new ArgumentNullException("value");

                _Key = value;
                _KeyRaw = KeyToString(value);
            }
        }

        internal string KeyRaw
        {
            [DebuggerStepThrough]
            get { return _KeyRaw; }
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
            set
            {
                EnsureNotSealed();
                if (value == null)
                    throw new ArgumentNullException("value");

                _KeyRaw = value;

                // Because the raw string is assigned first, TryParseKey runs while _Key already
                // holds the text, and a failed parse leaves both _Key and _KeyRaw holding the raw
                // string when the exception propagates.
                _Key = value;
                object newValue;
                if (!TryParseKey(value, out newValue))
                    throw new InvalidOperationException(string.Format("Unable to get key from '{0}'", value));

                _Key = newValue;
            }
        }

        internal MetroObject Parent
        {
            // Null when SetParent was never called or was called with null.
            [DebuggerStepThrough]
            get { return _WeakParent != null ? _WeakParent.Value : null; }
        }

        internal string Platform
        {
            [DebuggerStepThrough]
            get { return _Platform; }
            set
            {
                EnsureNotSealed();
                _Platform = value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        internal string SupportRaw
        {
            [DebuggerStepThrough]
            get { return _SupportRaw; }
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
            set
            {
                EnsureNotSealed();

                // Empty text is stored as null, so TryGetSupportRaw treats it as no support.
                _SupportRaw = !string.IsNullOrEmpty(value)
                            ? value
                            : null;
            }
        }

        internal string ValueRaw
        {
            [DebuggerStepThrough]
            get { return _ValueRaw; }
            set
            {
                EnsureNotSealed();
                _ValueRaw = value;
            }
        }

        #endregion Properties

        #region Methods (28)

        // Internal Methods (21) 

        internal abstract IEnumerable<MetroObject> GetChildren();

        /// <summary>
        /// Builds the applied support in three stages and stops at the first error: it parses this
        /// object's own SupportRaw, then collects the applied support of each applied copy, then of
        /// each applied based-on. The distinct non-null values are folded left to right with
        /// TryCombineSupport. Example: own A, copies giving B and A, a based-on giving C; Distinct
        /// yields A, B, C, and the result is combine(combine(A, B), C). With no values, Result is
        /// never assigned and no error is recorded.
        /// </summary>
        internal ParsedValueContext<object> ParseAppliedSupport()
        {
            ParsedValueContext<object> valueContext = new ParsedValueContext<object>();

            List<object> supportValues = new List<object>();

            string supportRaw;
            // A missing support string is not an error; only text that TryParseSupport rejects is.
            if (TryGetSupportRaw(out supportRaw))
            {
                object supportValue;
                if (TryParseSupport(supportRaw, out supportValue))
                    supportValues.Add(supportValue);
                else
                    valueContext.Error = new InvalidOperationException(
                        string.Format("Unable to parse support value '{0}'", supportRaw));
            }

            if (valueContext.Error == null)
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesValueContext;
                // TryGetAppliedCopies returns false both on error and when there are no copies;
                // only the error case is recorded.
                if (TryGetAppliedCopies(out copiesValueContext))
                    foreach (MetroObjectWithPath appliedCopy in copiesValueContext.Result)
                    {
                        ParsedValueContext<object> appliedCopyValueContext;
                        // This calls the protected overload on the copy, which computes and caches
                        // that copy's support and seals it; a copy that has neither support nor an
                        // error is skipped.
                        if (appliedCopy.Value.TryGetAppliedSupport(out appliedCopyValueContext))
                            supportValues.Add(appliedCopyValueContext.Result);
                        else if (appliedCopyValueContext.Error != null)
                        {
                            valueContext.Error = appliedCopyValueContext.Error;
                            break;
                        }
                    }
                else if (copiesValueContext.Error != null)
                    valueContext.Error = copiesValueContext.Error;
            }

            if (valueContext.Error == null)
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOnsValueContext;
                // Based-ons are handled after copies, so their values come later in the combining
                // order.
                if (TryGetAppliedBasedOns(out basedOnsValueContext))
                    foreach (MetroObjectWithPath appliedBasedOn in basedOnsValueContext.Result)
                    {
                        ParsedValueContext<object> appliedBasedOnValueContext;
                        if (appliedBasedOn.Value.TryGetAppliedSupport(out appliedBasedOnValueContext))
                            supportValues.Add(appliedBasedOnValueContext.Result);
                        else if (appliedBasedOnValueContext.Error != null)
                        {
                            valueContext.Error = appliedBasedOnValueContext.Error;
                            break;
                        }
                    }
                else if (basedOnsValueContext.Error != null)
                    valueContext.Error = basedOnsValueContext.Error;
            }

            if (valueContext.Error == null && supportValues.Count > 0)
            {
                object supportValueResult = null;
                // Distinct removes repeats by equality; a null can still arrive from a successful
                // TryParseSupport and is skipped below.
                foreach (object supportValue in supportValues.Distinct())
                {
                    if (supportValue == null)
                        continue;

                    if (supportValueResult == null)
                        supportValueResult = supportValue;
                    else
                    {
                        object supportValueCombined;
                        // The first failed combination ends the loop and records an error that
                        // names both values.
                        if (!TryCombineSupport(supportValueResult, supportValue, out supportValueCombined))
                        {
                            valueContext.Error = new InvalidOperationException(
                                string.Format("Unable to combine support values '{0}' and '{1}'",
                                    supportValueResult, supportValue));
                            break;
                        }

                        supportValueResult = supportValueCombined;
                    }
                }

                if (valueContext.Error == null && supportValueResult != null)
                    valueContext.Result = supportValueResult;
            }

            return valueContext;
        }

        internal void Seal()
        {
            // A one-way switch: nothing in this class unseals an object.
            IsSealed = true;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal void SetParent(MetroObject parent)
        {
            // Passing null clears the parent; unlike the raw setters, this also works on a sealed
            // object.
            _WeakParent = parent != null
                        ? new WeakValue<MetroObject>(parent)
                        : null;
        }

        internal bool TryGetAppliedBasedOns(
            out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            // Resolved by MetroObjectWithPath on the first call and cached even when the result
            // carries an error, so the resolution is not repeated until Invalidate; the method
            // returns true only when there is no error and Result is non-null.
            if (_AppliedBasedOns == null)
                MetroObjectWithPath.TryGetAppliedBasedOns(this, out _AppliedBasedOns);

            result = _AppliedBasedOns;

            return result.Error == null && result.Result != null;
        }

        internal bool TryGetAppliedCopies(
            out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            // Same caching and return rule as TryGetAppliedBasedOns.
            if (_AppliedCopies == null)
                MetroObjectWithPath.TryGetAppliedCopies(this, out _AppliedCopies);

            result = _AppliedCopies;
            return result.Error == null && result.Result != null;
        }

        internal bool TryGetAppliedSupport(out object result)
        {
            ParsedValueContext<object> valueContext;

            // Convenience form that discards the error: it returns the combined support or null,
            // and like the protected overload it seals this object on first use.
            result = TryGetAppliedSupport(out valueContext) ? valueContext.Result : null;
            return result != null;
        }

        internal bool TryGetBasedOnRaw(out IEnumerable<string> result)
        {
            // The stored array itself is handed out as the sequence, with no copy made.
            result = _BasedOnRaw;
            return result != null;
        }

        internal bool TryGetBasedOnRaw(out string result)
        {
            // Same joined string as the BasedOnRaw getter, with null meaning no based-on paths.
            result = _BasedOnRaw != null
                            ? MetroObjectLocator.JoinPaths(_BasedOnRaw, false)
                            : null;

            return result != null;
        }

        internal bool TryGetBasedOns(
            out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            // Passes true as the second argument to MetroObjectWithPath.TryGetBasedOns; otherwise
            // cached like the other resolved lists.
            if (_BasedOns == null)
                MetroObjectWithPath.TryGetBasedOns(this, true, out _BasedOns);

            result = _BasedOns;
            return result.Error == null && result.Result != null;
        }

        internal bool TryGetCopies(
            out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            if (_Copies == null)
                MetroObjectWithPath.TryGetCopies(this, out _Copies);

            result = _Copies;
            return result.Error == null && result.Result != null;
        }

        internal bool TryGetCopiesRaw(out IEnumerable<string> result)
        {
            // Returns the stored array directly, as the based-on variant does.
            result = _CopyRaw;
            return result != null;
        }

        internal bool TryGetDefaultValue(
            out ParsedValueContext<MetroObjectWithPath> result)
        {
            // Resolved once by MetroObjectWithPath and cached until Invalidate.
            if (_DefaultValue == null)
                MetroObjectWithPath.TryGetDefaultValue(this, out _DefaultValue);

            result = _DefaultValue;
            return result.Error == null && result.Result != null;
        }

        internal bool TryGetDefaultValueRaw(out string result)
        {
            // Empty default text counts as absent, the same as null.
            result = !string.IsNullOrEmpty(_DefaultValueRaw)
                        ? _DefaultValueRaw
                        : null;

            return result != null;
        }

        internal bool TryGetImplicitCopies(
            out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            if (_ImplicitCopies == null)
                MetroObjectWithPath.TryGetImplicitCopies(this, out _ImplicitCopies);

            result = _ImplicitCopies;
            return result.Error == null && result.Result != null;
        }

        internal abstract bool IsConstant
        {
            get;
        }

        protected abstract object DefaultSupportValue
        {
            get;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal abstract bool Supports([NotNull] object key);

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        public override string ToString()
        {
            // Calling ToString computes and caches AbsolutePath if it has not been computed yet.
            return AbsolutePath;
        }

        // Protected Methods (7) 

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        protected void EnsureNotSealed()
        {
            // Setters throw once Seal has run, for example after TryGetAppliedSupport has been
            // called on this object or on an object that uses it as a copy or based-on.
            if (IsSealed)
                throw new InvalidOperationException("Unable to modify sealed object");
        }

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Initialized internally")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "6", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "7", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "8", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "9", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "10", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "11", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "12", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "13", Justification = "Guaranteed by framework")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "14", Justification = "Guaranteed by framework")]
        protected virtual void Invalidate()
        {
            // Children are invalidated first, then this object's caches; IsSealed and the raw
            // settings are left as they are, so a sealed object stays sealed.
            foreach (MetroObject metroObject in GetChildren())
                metroObject.Invalidate();

            _AbsolutePath = null;
            _AppliedBasedOns = null;
            _AppliedCopies = null;
            _AppliedSupport = null;
            _BasedOns = null;
            _Copies = null;
            _DefaultValue = null;
            _ImplicitCopies = null;
        }
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected abstract bool TryCombineSupport(
            object value1, object value2, out object result);

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected abstract bool TryParseKey(
            string value, out object result);

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected virtual string KeyToString([NotNull] object value)
        {
            // The Key setter uses this default text form to fill KeyRaw.
            if (value == null)
                throw new ArgumentNullException("value");

            return value.ToString();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected abstract bool TryParseSupport(
            string value, out object result);

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected virtual string SupportToString([NotNull] object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return value.ToString();
        }

        protected bool TryGetAppliedSupport(
            out ParsedValueContext<object> result)
        {
            // The first call computes and caches the support and then seals this object, even if
            // the result holds an error, so later raw setter calls throw.
            if (_AppliedSupport == null)
            {
                _AppliedSupport = ParseAppliedSupport();
                Seal();
            }

            result = _AppliedSupport;
            return result.Error == null && result.Result != null;
        }

        // Private Methods (1) 

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        private void EnsureAbsolutePath()
        {
            // Computed only once and kept until Invalidate resets it.
            if (_AbsolutePath == null)
                _AbsolutePath = MetroObjectLocator.GetAbsolutePath(this);
        }

        private
                            bool TryGetSupportRaw(out string result)
        {
            // Null here also covers empty text, because the SupportRaw setter stores empty as
            // null.
            result = _SupportRaw;
            return result != null;
        }

        #endregion Methods
    }
}
