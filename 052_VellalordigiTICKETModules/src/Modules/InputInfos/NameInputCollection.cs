/*
 * Treats four string inputs (last, first, middle and suffix) as one name input whose value is the
 * full name. Reading the value joins the parts in first-last order through NameFormatter. Writing
 * a string parses it into an IDecodedName and spreads its parts over the four inputs, and writing
 * null clears all four. CopyTo moves each part to another collection, and Equals compares the
 * parts without regard to case.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    public class NameInputCollection : InputInfo<string>, ICopyTo<NameInputCollection>, IEquatable<NameInputCollection>
    {
        /// <summary>
        /// Adds the four part inputs after the base inputs, so anything that walks AllInputs also
        /// reaches the parts.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs =>
            base.AllInputs.Concat(First, Middle, Last, Suffix);

        public IInputInfo<string> First { get; private set; }

        public string FullName
        {
            get { return Value; }
            set { Value = value; }
        }

        public IInputInfo<string> Last { get; private set; }

        public IInputInfo<string> Middle { get; private set; }

        public IInputInfo<string> Suffix { get; private set; }

        /// <summary>
        /// Wraps each string argument in a new InputInfo&lt;string&gt; on the same controller. The
        /// arguments come in the order last, first, middle, suffix.
        /// </summary>
        public NameInputCollection(IInputElementsController controller, string container, string lastName, string firstName, string middleName, string suffixName)
            : this(controller, container, new InputInfo<string>(controller, lastName), new InputInfo<string>(controller, firstName), new InputInfo<string>(controller, middleName), new InputInfo<string>(controller, suffixName))
        {
        }

        protected NameInputCollection(IInputElementsController controller, string container, [NotNull] IInputInfo<string> last, [NotNull] IInputInfo<string> first, [NotNull] IInputInfo<string> middle, [NotNull] IInputInfo<string> suffix) : base(controller, container)
        {
            if (last == null) throw new ArgumentNullException(nameof(last));
            if (first == null) throw new ArgumentNullException(nameof(first));
            if (middle == null) throw new ArgumentNullException(nameof(middle));
            if (suffix == null) throw new ArgumentNullException(nameof(suffix));
            Last = last;
            First = first;
            Middle = middle;
            Suffix = suffix;
        }

        /// <summary>
        /// Each part is copied on its own. If a part has no value or the target refuses it, the
        /// target part is cleared rather than left with its old value.
        /// </summary>
        public void CopyTo(NameInputCollection target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            string last;
            if (!Last.TryGetValue(null, out last) || !target.Last.TrySetValue((ITypeDescriptorContext)null, last))
                target.Last.ClearValue();
            string first;
            if (!First.TryGetValue(null, out first) || !target.First.TrySetValue((ITypeDescriptorContext)null, first))
                target.First.ClearValue();
            string middle;
            if (!Middle.TryGetValue(null, out middle) || !target.Middle.TrySetValue((ITypeDescriptorContext)null, middle))
                target.Middle.ClearValue();
            string suffix;
            if (!Suffix.TryGetValue(null, out suffix) || !target.Suffix.TrySetValue((ITypeDescriptorContext)null, suffix))
                target.Suffix.ClearValue();
        }

        /// <summary>
        /// Null and empty parts count as equal, and letter case is ignored, so "Smith" equals
        /// "SMITH".
        /// </summary>
        public bool Equals(NameInputCollection other)
        {
            return other != null &&
                   string.Equals(Last.Value ?? string.Empty, other.Last.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(First.Value ?? string.Empty, other.First.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(Middle.Value ?? string.Empty, other.Middle.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(Suffix.Value ?? string.Empty, other.Suffix.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The formatted text goes to result even when the method returns false. False means the
        /// formatted name is empty or only whitespace.
        /// </summary>
        public override bool TryGetValue(ITypeDescriptorContext context, out object result)
        {
            var value = NameFormatter.FormatName(FullNameFormat.FirstLast, First.Value, Middle.Value, Last.Value, Suffix.Value);
            result = value;
            return !string.IsNullOrEmpty(value.Trim());
        }

        /// <summary>
        /// Null clears every part. A non-string value, an empty string or a string DecodedName
        /// cannot parse returns false and changes nothing.
        /// </summary>
        public override bool TrySetValue(ITypeDescriptorContext context, object value)
        {
            var ret = false;
            if (value == null)
            {
                // Each clear call sits on the left of the ||, so all four clears run. The result
                // is true if any of them succeeded.
                ret = (Last.TryClearValue());
                ret = (First.TryClearValue()) || ret;
                ret = (Middle.TryClearValue()) || ret;
                ret = (Suffix.TryClearValue()) || ret;
                return ret;
            }
            var str = value as string;
            if (string.IsNullOrEmpty(str)) return ret;
            IDecodedName decoded;
            if (!DecodedName.TryParse(str, out decoded)) return ret;
            ret = TrySetValue(context, decoded);
            return ret;
        }

        /// <summary>
        /// The result is true if at least one part accepted its new value.
        /// </summary>
        public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedName name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            var ret = First.TrySetValue(context, name.FirstName);
            ret = (Middle.TrySetValue(context, name.MiddleNames)) || ret;
            // With no suffix the last name is set and the suffix input is cleared. The result of
            // that clear is not counted in the return value.
            if (string.IsNullOrEmpty(name.Suffix))
            {
                ret = (Last.TrySetValue(context, name.LastName)) || ret;
                Suffix.TryClearValue();
            }
            else
            {
                var input = (Suffix as IInputInfo);

                // A visible suffix input gets the suffix on its own. Otherwise the suffix is
                // joined to the last name with its trailing periods removed, so "King" and "Jr."
                // become "King Jr".
                if (input.IsVisible)
                {
                    ret = (Last.TrySetValue(context, name.LastName)) || ret;
                    ret = (Suffix.TrySetValue(context, name.Suffix)) || ret;
                }
                else
                {
                    ret = (Last.TrySetValue(context, name.LastName + " " + name.Suffix.TrimEnd('.'))) || ret;
                }
            }

            return ret;
        }
    }
}
