using System;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Boolean=System.Boolean;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	/// <summary>
	/// 	Represents a base <see cref="INestedController"/> implementation.
	/// 	<para>
	/// 		This type is subclassable. 
	/// 	</para>
	/// </summary>
	public abstract class NestedVisualController
		: VisualController,
			INestedController
	{
		#region Fields

		/// <summary>
		/// 	Caches the <see cref="IController"/> that has created the current <see cref="IController"/>
		/// 	or <c>null</c> if the current controller has been created outside the controlling context.
		/// </summary>
		private IController _Owner;
		#endregion


		#region Constructors

		/// <summary>
		/// 	Creates a new <see cref="NestedVisualController"/> instance.
		/// 	<para>
		/// 		This constructor call can be used to create a controller outside the current controlling context.
		/// 	</para>
		/// </summary>
		protected NestedVisualController()
		{
		}
		/// <summary>
		/// 	Creates a new <see cref="NestedVisualController"/> instance with a specified
		/// 	<see cref="IController"/> that shall control the <see cref="IView"/> of the
		/// 	new <see cref="NestedVisualController"/> instance.
		/// </summary>
		/// <param name="parent">
		/// 	<para>
		/// 		The <see cref="IController"/> that shall be assigned to 
		/// 		<see cref="IController.Parent"/>.
		/// 	</para>
		/// </param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="parent"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected NestedVisualController([NotNull] IController parent)
		{
			#region Contract

			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			#endregion


			SetParent(parent);
		}
		#endregion


		#region Methods

		/// <inheritdoc/>
		void IChildOf<IController>.SetParent(IController parent)
		{
			SetParent(parent);
		}
		#endregion


		#region Properties

		/// <summary>
		/// 	Gets the <see cref="IController"/> that has created the
		/// 	current <see cref="IController"/> or <c>null</c> if the
		/// 	current controller has been created outside the controlling
		/// 	context.
		/// </summary>
		/// <value>
		/// 	<para>
		/// 		The <see cref="IController"/> that has created the
		/// 		current <see cref="IController"/> or <c>null</c> if the
		/// 		current controller has been created outside the controlling
		/// 		context.
		/// 	</para>
		/// </value>
		/// <seealso cref="OnOwnerChanged"/>
		/// <seealso cref="SetParent"/>
		public IController Owner
		{
			get { return _Owner; }
			private set
			{
				if (_Owner != value)
				{
					object oldValue =
						_Owner;


					_Owner = value;


					OnOwnerChanged(oldValue, value);
				}
			}
		}
		#endregion

		/// <summary>
		/// 	<para>
		/// 		Called when <see cref="Owner"/> has been changed.
		/// 	</para>
		/// 	<para>
		/// 		This method may be used to respond to specified changes using
		/// 		custom behavior.
		/// 	</para>
		///		<para>
		///			This method should not be called directly. Instead, it is called
		///			when the value of <see cref="Owner"/> is changed and
		///			the new value does not equal the old value using
		///			<c>(==)</c>.
		///		</para>
		/// </summary>
		/// <param name="oldValue">
		/// 	The old <see cref="Owner"/> or <see langword="null"/>.
		/// </param>
		/// <param name="newValue">
		/// 	The new <see cref="Owner"/> or <see langword="null"/>.
		/// </param>
		/// <seealso cref="Owner"/>
		protected virtual void OnOwnerChanged(object oldValue, object newValue)
		{

		}


		#region Modularity
		/// <summary>
		/// 	Resets the parent of the current <see cref="ControllerBase"/> instance
		/// 	but can be used to assign a new parent to the current <see cref="IController"/>
		/// 	instance.
		/// </summary>
		/// <param name="parent">
		/// 	The <see cref="IController"/> that shall be associated with the current instance.
		/// </param>
		protected virtual void SetParent(IController parent)
		{
			Owner = parent;
		}
		#endregion

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			#region Synchronization

			if (disposing)
			{
				if (!ExtensionManager.IsExtension(this))
				{
					SetParent(null);
				}
			}

			#endregion


			base.Dispose(disposing);
		}

	}
}
