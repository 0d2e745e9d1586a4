namespace Vellalor.digiTICKET.UserInterface
{
	using Vellalor.digiTICKET.UserInterface.ValidationRules;
	using Vellalor.digiTICKET.Utilities.Behaviors;
	using Vellalor.digiTICKET.Utilities.Xml;

	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Collections;
	using System.Drawing;
	using System.ServiceModel;

	using Vellalor.digiTICKET.Utilities;

	/// <summary>
	/// A layout node read from XML, forming a tree through Parent and Children. It exposes
	/// appearance, data context and validation rules.
	/// </summary>
	public interface ILayout : IXmlConvertible, INotifyPropertyChanged, IChildOf<ILayout>, IExtensibleObject<ILayout>
	{
		#region Properties

		Color BackColor
		{
			get;
			set;
		}

		IReadOnlyList<ILayout> Children
		{
			get;
		}

		object DataContext
		{
			get;
			set;
		}

		Font Font
		{
			get;
		}

		/// <summary>
		/// Redeclared as read-only here; the setter is exposed only through ILayoutInternal.
		/// </summary>
		new ILayout Parent
		{
			get;
		}

		Color ForeColor
		{
			get;
			set;
		}

		bool IsSelected
		{
			get;
			set;
		}

		string LayoutType
		{
			get;
		}

		Padding Margin
		{
			get;
			set;
		}

		string Name { get; }

		/// <summary>
		/// Gets or sets an abstract value that's user-controlled.
		/// </summary>
		/// <value>
		/// Defaults to <see langword="null"/>.
		/// </value>
		/// <remarks>
		/// The tag is a user-defined value that is entirely up to the user's discretion. It may be used as an additional
		/// reference data when obtaining entities from the field.
		/// </remarks>
		/// <seealso cref="DataContext"/>
		object Tag
		{
			get;
			set;
		}

		ICollection<IValidationRule> Validations { get; }

		bool Visible
		{
			get;
			set;
		}

		#endregion
	}

	/// <summary>
	/// Lets code inside the assembly set the parent of a layout.
	/// </summary>
	internal interface ILayoutInternal
	{
		#region Properties

		ILayout Parent
		{
			get;
			set;
		}

		#endregion
	}
}
