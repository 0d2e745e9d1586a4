using System;
using System.ComponentModel;
using System.Globalization;

namespace System.ComponentModel
{
    /// <summary>
    /// Specifies an editor for a value.
    /// </summary>
    /// <remarks>
    /// <para>Add this attribute to a Windows Forms control to specify the class that implements a user interface
    /// that is displayed at design time. Add this attribute to a control property to specify a different
    /// editor that is used to change the property at design time. For example, text properties usually display
    /// a small text box that allows the user to type a text string; a color property can display a
    /// <see cref="T:System.Windows.Forms.ColorDialog">ColorDialog Control</see>.</para>
    /// <para>An editor type must derive from the <see cref="UITypeEditor"/> class.</para>
    /// </remarks>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class EditorAttribute : AttributeCF
    {
        /// <summary>
        /// Built on the first read of TypeId and reused afterwards.
        /// </summary>
        private string _TypeId;

        /// <summary>
        /// Gets the name of the editor's base type.
        /// </summary>
        /// <value>
        /// The name of the editor's base type.
        /// </value>
        public string EditorBaseTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the editor class in the <see cref="P:System.ComponentModel.EditorAttribute.EditorTypeName"/> class.
        /// </summary>
        /// <value>
        /// The name of the editor class in the <see cref="P:System.ComponentModel.EditorAttribute.EditorTypeName"/> class.
        /// </value>
        public string EditorTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// When implemented in a derived class, gets a unique ID for this <see cref="T:System.Attribute"/>.
        /// </summary>
        /// <value>
        /// An <see cref="T:System.Object"/> that is a unique ID for this attribute type.
        /// </value>
        public override object TypeId
		{
			get {
                if (_TypeId == null)
                {
                    // A null base type name makes IndexOf throw here.
                    string value = this.EditorBaseTypeName;
                    // Everything from the first comma onward is dropped, which removes the
                    // assembly part of an assembly-qualified name. For example, "Ns.BaseEditor,
                    // Asm" gives "System.ComponentModel.EditorAttributeNs.BaseEditor". Two
                    // instances whose base names differ only after the first comma share a TypeId.
                    int index = value.IndexOf(',');
                    if (index != -1)
                    {
                        value = value.Substring(0, index);
                    }
                    this._TypeId = this.GetType().FullName + value;
                }
                return this._TypeId;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.ComponentModel.EditorAttribute"/> class.
        /// </summary>
        public EditorAttribute()
        {
            // Both names are set to empty, not null, so TypeId and Equals work without null
            // checks. With an empty base name, TypeId is just this attribute's full type name.
            this.EditorTypeName = string.Empty;
            this.EditorBaseTypeName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.ComponentModel.EditorAttribute"/> class.
        /// </summary>
        /// <param name="typeName">The name of the class in <paramref name="baseTypeName"/> to use as a value editor.</param>
        /// <param name="baseTypeName">The name of the class to override as a value editor.</param>
        public EditorAttribute(string typeName, string baseTypeName)
        {
            typeName.ToUpper(CultureInfo.InvariantCulture);
            this.EditorTypeName = typeName;
            this.EditorBaseTypeName = baseTypeName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.ComponentModel.EditorAttribute"/> class.
        /// </summary>
        /// <param name="typeName">The name of the class in <paramref name="baseType"/> to use as a value editor.</param>
        /// <param name="baseType">The <see cref="T:System.Type"/> to use as a value editor.</param>
        public EditorAttribute(string typeName, Type baseType)
        {
            typeName.ToUpper(CultureInfo.InvariantCulture);
            this.EditorTypeName = typeName;
            // A null baseType throws here.
            this.EditorBaseTypeName = baseType.AssemblyQualifiedName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.ComponentModel.EditorAttribute"/> class.
        /// </summary>
        /// <param name="type">A <see cref="T:System.Type"/> that represents the class to use as a value editor.</param>
        /// <param name="baseType">A <see cref="T:System.Type"/> that represents the class to override as a value editor.</param>
        public EditorAttribute(System.Type type, System.Type baseType)
        {
            // Both names are stored assembly-qualified. Because Equals compares strings exactly,
            // an attribute built from Type objects never equals one built from short names of the
            // same types.
            this.EditorTypeName = type.AssemblyQualifiedName;
            this.EditorBaseTypeName = baseType.AssemblyQualifiedName;
        }

        /// <summary>
        /// Returns a value indicating whether this converter instance is equal to the specified object.
        /// </summary>
        /// <param name="obj">An <see cref="T:System.Object"/> to compare to this instance of <see cref="T:System.ComponentModel.EditorAttribute"/>. </param>
        /// <returns>
        /// <c>true</c> if this converter is equivalent to the object passed in; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Same reference, so no name comparison is needed.
            if (obj == this)
            {
                return true;
            }
            EditorAttribute editorAttribute = obj as EditorAttribute;
            return editorAttribute != null && editorAttribute.EditorTypeName == this.EditorTypeName && editorAttribute.EditorBaseTypeName == this.EditorBaseTypeName;
        }

        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
