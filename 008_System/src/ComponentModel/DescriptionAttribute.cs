/*
 * Attribute holding a description string, where equality and hashing depend only on Description.
 * The shared Default instance is built by the parameterless constructor, and IsDefaultAttribute
 * compares against it.
 */
namespace System.ComponentModel
{
    [AttributeUsage( AttributeTargets.All )]
    public class DescriptionAttribute : AttributeCF
    {
        public static readonly DescriptionAttribute Default = new DescriptionAttribute();

        private string pz;

        public DescriptionAttribute()
            : this( string.Empty )
        {
        }

        public DescriptionAttribute( string description )
        {
            this.DescriptionValue = description;
        }

        /// <summary>
        /// Virtual, so a subclass can supply different text; Equals and GetHashCode read this
        /// property rather than the field.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return this.DescriptionValue;
            }
        }

        protected string DescriptionValue
        {
            get
            {
                return this.pz;
            }

            set
            {
                this.pz = value;
            }
        }

        /// <summary>
        /// Matches any DescriptionAttribute, including subclasses, whose Description is
        /// string-equal; for example, two instances built with "x" are equal even though they are
        /// different objects.
        /// </summary>
        public override bool Equals( object obj )
        {
            if( obj == this )
            {
                return true;
            }

            var other = obj as DescriptionAttribute;

            return ( other != null ) && ( other.Description == this.Description );
        }

        public override int GetHashCode()
        {
            return this.Description.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return this.Equals( DescriptionAttribute.Default );
        }
    }
}
