using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace System.ComponentModel
{
    /// <summary>
    /// Specifies the default event for a component.
    /// </summary>
    /// <remarks>
    /// <para>You can choose the default event for your component. The default event is the event that is most often handled
    /// when using the component. For example, the default event for a <see cref="Button"/> control is the Click event.</para>
    /// <para>The design environment typically uses the <see cref="DefaultEventAttribute"/> as the default member to bind
    /// when a user clicks the component in the design environment.</para>
    /// </remarks>
    /// <seealso cref="T:System.ComponentModel.DefaultPropertyAttribute"/>
    /// <seealso cref="T:System.ComponentModel.DefaultValueAttribute"/>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultEventAttribute : Attribute
    {
        /// <summary>
        /// Specifies that a component has no default event. This field is read-only.
        /// </summary>
        /// <remarks>
        /// This <see langword="static"/> field represents a new <see cref="DefaultEventAttribute"/> instance with its
        /// name initialized to a <see lang="null"/> reference (<see langword="Nothing"/> in Visual Basic).
        /// </remarks>
        public static readonly DefaultEventAttribute Default = new DefaultEventAttribute((string)null);

        /// <summary>
        /// Gets the name of the default event for the component this attribute is bound to.
        /// </summary>
        /// <value>
        /// The name of the default event for the component this attribute is bound to.
        /// </value>
        /// <remarks>
        /// When using the Visual Studio .NET designer, where a user clicks a component,
        /// the designer opens the code file and positions the cursor to add a handler for the default event. In addition
        /// to opening the code file, the designer sets focus to the property grid and highlights the default event in the property grid.
        /// </remarks>
        public string Name
        {
            get;
            // The private setter fixes Name after construction, so Equals and GetHashCode stay
            // stable while the attribute sits in a hash table.
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultEventAttribute"/> class using the specified event name.
        /// </summary>
        /// <param name="name">The name of the default event for the component this attribute is bound to.</param>
        public DefaultEventAttribute(string name)
        {
            // Null is accepted. Default is an instance with a null name, meaning "no default
            // event".
            Name = name;
        }

        /// <summary>
        /// Returns whether the value of the given object is equal to the current <see cref="DefaultEventAttribute"/>.
        /// </summary>
        /// <param name="value">The object to test the value equality of. </param>
        /// <returns>
        /// <c>true</c> if the value of the given object is equal to that of the current; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object value)
        {
            // Equality depends only on Name, compared ordinally and case-sensitively. Any instance
            // with a null Name equals Default.
            if (value is DefaultEventAttribute)
                return (((DefaultEventAttribute) value).Name == Name);
            return false;
        }

        /// <summary>
        /// Returns the hashcode for this object.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // A null Name hashes to 0. Two null-named instances are equal, so they must share a
            // hash code.
            if (Name == null)
                return 0;
            return Name.GetHashCode();
        }
    }
}
