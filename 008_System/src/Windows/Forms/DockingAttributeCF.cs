using System;


namespace System.Windows.Forms
{
    /// <summary>
    /// Specifies the default docking behavior for a control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DockingAttributeCF : Attribute
    {
        /// <summary>
        /// Only the constructors assign this, so an instance never changes, and its equality and
        /// hash stay fixed for its lifetime.
        /// </summary>
        public DockingBehavior DockingBehavior { get; private set; }

        /// <summary>
        /// Creates a new instance of an DockingAttributeCF, with default 'Never'.
        /// </summary>
        public DockingAttributeCF()
        {
            DockingBehavior = DockingBehavior.Never;
        }

        /// <summary>
        /// Creates a new instance of an DockingAttributeCF with given parameters
        /// </summary>
        public DockingAttributeCF(DockingBehavior dockingBehavior)
        {
            DockingBehavior = dockingBehavior;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            var attribute = obj as DockingAttributeCF;
            // Equality goes by behavior, not identity. Any two instances built with the same
            // behavior are equal, and null or other types give false.
            return attribute != null && attribute.DockingBehavior == DockingBehavior;
        }

        public override int GetHashCode()
        {
            return DockingBehavior.GetHashCode();
        }

        /// <summary>
        /// indicates whether the value of this instance is the default value
        /// </summary>
        public bool IsDefaultAttribute()
        {
            // Default uses Never, so an instance built explicitly with Never also counts as the
            // default.
            return Equals(DockingAttributeCF.Default);
        }

        /// <summary>Represents the default value for the DockingAttribute.</summary>
        public static readonly DockingAttributeCF Default = new DockingAttributeCF();

    }   // class DockingAttributeCF

}   // namespace System.Windows.Forms
