namespace System.ComponentModel {

    [AttributeUsage(AttributeTargets.All)]
    public sealed class BrowsableAttribute : AttributeCF {

        /// <summary>
        /// Default equals Yes: members are browsable unless marked otherwise. Any instance with
        /// Browsable true therefore counts as the default attribute.
        /// </summary>
        public static readonly BrowsableAttribute Default = new BrowsableAttribute(true);

        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.No"]/*' />
        /// <devdoc>
        ///    Marks a property as something a designer shouldn't show to the user. This property is read-only.
        /// </devdoc>
        public static readonly BrowsableAttribute No = new BrowsableAttribute(false);

        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.Yes"]/*' />
        /// <devdoc>
        ///    Marks a property as something a designer should show to the user. This property is read-only.
        /// </devdoc>
        public static readonly BrowsableAttribute Yes = new BrowsableAttribute(true);



        public bool Browsable { get; private set; }
           
        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.BrowsableAttribute"]/*' />
        public BrowsableAttribute(bool browsable) {
            this.Browsable  = browsable;
        }

        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.Equals"]/*' />
        public override bool Equals(object obj) {

            // Only the flag is compared, so two separate instances with the same value are equal.
            // GetHashCode uses the same flag to stay consistent with this.
            if (obj is BrowsableAttribute == false) {
                return false;
            }
            if (obj == this) {
                return true;
            }

            return ((BrowsableAttribute)obj).Browsable == Browsable;
        }

        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.GetHashCode"]/*' />
        public override int GetHashCode() {
            return Browsable.GetHashCode();
        }

        /// <include file='doc\BrowsableAttribute.uex' path='docs/doc[@for="BrowsableAttribute.IsDefaultAttribute"]/*' />
        public override bool IsDefaultAttribute() {
            return Browsable == Default.Browsable;
        }
    }
}
