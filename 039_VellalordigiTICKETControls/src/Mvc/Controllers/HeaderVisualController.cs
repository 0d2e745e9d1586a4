using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	#region HeaderVisualController

	/// <summary>
	/// 	Represents a base visual header <see cref="IController"/> implementation.
	/// 	<para>
	/// 		This type is subclassable. 
	/// 	</para>
	/// </summary>
	public abstract class HeaderVisualController
		: NestedVisualController,
		IHeaderController,
		IToolBarController
	{
		#region Fields

		/// <summary>
		/// 	Caches the <see cref="SynchronizedVisualPart{T}"/> that manages the tool bar items.
		/// </summary>
		private SynchronizedVisualPart<IEnumerable<IVisualToolItem>> _SynchronizedToolBarItems;
		/// <summary>
		/// 	Caches the <see cref="SynchronizedVisualPart{T}"/> that manages the header.
		/// </summary>
		private SynchronizedVisualPart<Control> _SynchronizedHeader;
		#endregion


		#region Constructors

		/// <summary>
		/// 	Creates a new <see cref="HeaderVisualController"/> instance.
		/// 	<para>
		/// 		This constructor call can be used to create a controller outside the current controlling context.
		/// 	</para>
		/// </summary>
		protected HeaderVisualController()
		{
		}
		/// <summary>
		/// 	Creates a new <see cref="HeaderVisualController"/> instance with a specified
		/// 	<see cref="IController"/> that shall control the <see cref="IView"/> of the
		/// 	new <see cref="HeaderVisualController"/> instance.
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
		protected HeaderVisualController([NotNull] IController parent)
			: base(parent)
		{
		}
		#endregion

		#region ToolBar
		#region Properties
		/// <summary>
		///		<para>
		///			Gets the <see cref="SynchronizedVisualPart{T}"/> that manages the synchronized state of the
		///			tool bar item state retreived using <see cref="TryCreateToolBarItems"/>.
		///		</para>
		/// </summary>
		/// <seealso cref="TryCreateToolBarItems"/>
		/// <seealso cref="DestroyToolBarItems"/>
		protected SynchronizedVisualPart<IEnumerable<IVisualToolItem>> SynchronizedToolBarItems
		{
			get
			{
				EnsureSynchronizedToolBarItems();


				return _SynchronizedToolBarItems;
			}
		}
		#endregion


		#region Events
		/// <summary>
		///		<para>
		/// 		Occurs when the tool bar items of the current instance change.
		///		</para>
		///		<para>
		///			This event is raised by <see cref="OnToolBarItemsChanged(ValueChangedEventArgs{IEnumerable{IVisualToolItem}})"/>.
		///		</para>
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> ToolBarItemsChanged;
		#endregion

		#region Methods
		/// <inheritdoc/>
		public void SetToolBarItems(IEnumerable<IVisualToolItem> values)
		{
			// Going through the property creates the part on first use and runs the disposal
			// checks first.
			SynchronizedToolBarItems.SetPart(values);
		}


		/// <inheritdoc/>
		bool IToolBarController.TryDestroyToolBarItems()
		{
			return TryDestroyToolBarItems();
		}
		/// <inheritdoc/>
		public bool TryGetExistingToolBarItems(out IEnumerable<IVisualToolItem> result)
		{
			return SynchronizedToolBarItems.TryGetExistingVisualPart(out result);
		}
		/// <inheritdoc/>
		public bool TryGetOrCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			return SynchronizedToolBarItems.TryGetOrCreateVisualPart(context, out result);
		}


		/// <summary>
		/// 	Destroys the value returned by <see cref="TryCreateToolBarItems"/>.
		/// </summary>
		/// <param name="values">
		/// 	The value to destroy.
		/// </param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="values"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		/// <remarks>
		///		<para>
		///			This method may do nothing if the underlying state cannot be disposed.
		///		</para>
		/// </remarks>
		protected virtual void DestroyToolBarItems([NotNull] IEnumerable<IVisualToolItem> values)
		{
			// The base version only checks the argument and releases nothing. Subclasses whose
			// items hold resources must override this to free them.
			if (values == null)
			{
				#region Contract

				throw new ArgumentNullException("values");

				#endregion
			}
		}


		/// <summary>
		/// 	Ensures that <see cref="SynchronizedToolBarItems"/> has been initialized.
		/// </summary>
		/// <seealso cref="EnsureNotDisposed"/>
		/// <seealso cref="EnsureNotDisposing"/>
		private void EnsureSynchronizedToolBarItems()
		{
			EnsureNotDisposed();


			// Creation is lazy. EnsureNotDisposed runs on every access, but EnsureNotDisposing
			// runs only before a new part is created, so an existing part stays reachable during
			// disposal while no new one can be made then.
			if (_SynchronizedToolBarItems == null)
			{
				EnsureNotDisposing();


				_SynchronizedToolBarItems =
					new SynchronizedVisualPart<IEnumerable<IVisualToolItem>>
					(
						IsControllerState,
                        TryCreateToolBarItems,
                        DestroyToolBarItems
					);


				// This subscription is removed in Dispose(bool); without that, the part would keep
				// calling back into a disposed controller.
				_SynchronizedToolBarItems.PartChanged += OnToolBarItemsChanged;
			}
		}
		private void OnToolBarItemsChanged(object sender, ValueChangedEventArgs<IEnumerable<IVisualToolItem>> e)
		{
			Control control;
			IToolBarView view;

			// The new items go only to a view that already exists and implements IToolBarView. No
			// view is created here, and either way the public event is still raised.
			if
			(
				TryGetExistingView(out control)
				&&
				((view = control as IToolBarView) != null)
			)
			{
				view.ToolBarItemsSource = e.Value;
			}


			OnToolBarItemsChanged(e);
		}
		/// <summary>
		///		<para>
		///			Raises <see cref="ToolBarItemsChanged"/>.
		///		</para>
		///		<para>
		///			This method should not be called directly. Instead, it is called
		///			when the part that has been managed by <see cref="SynchronizedToolBarItems"/> has been changed.
		///		</para>
		/// </summary>
		/// <param name="e">
		/// 	An <see cref="EventArgs"/> that contains the event data about
		///		the tool bar items change.
		/// </param>
		/// <seealso cref="ToolBarItemsChanged"/>
		protected virtual void OnToolBarItemsChanged(ValueChangedEventArgs<IEnumerable<IVisualToolItem>> e)
		{
			// The delegate is copied to a local first, so a handler removed between the null test
			// and the call cannot leave a null to invoke.
			EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> handler =
				ToolBarItemsChanged;
			
			
			if (handler != null)
			{
				handler(this, e);
			}
		}


		/// <summary>
		/// 	Destroys the tool bar items that were
		/// 	created by a previous call to <see cref="TryCreateToolBarItems"/>.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/>
		/// 		if the tool bar items are being destroyed
		/// 		by the current call or
		/// 		<see langword="false"/>
		/// 		otherwise (no tool bar items have been created by this instance,
		/// 		or the tool bar items are being destroyed already by a another call).
		/// 	</para>
		/// </returns>
		protected bool TryDestroyToolBarItems()
		{
			// The field is read directly rather than through SynchronizedToolBarItems, so this
			// call neither creates a part nor runs the disposal checks. With no part it returns
			// false.
			return (_SynchronizedToolBarItems != null && _SynchronizedToolBarItems.TryDestroyVisualPart());
		}
		#endregion
		#endregion

		#region Header

		#region Properties

		/// <summary>
		/// 	Determines whether the header
		/// 	that shall be provided to the
		/// 	current view
		/// 	already has been created.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the header
		/// 		that shall be provided to the 
		/// 		current view
		/// 		already has been created or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected bool IsHeaderCreated
		{
			// The field is read directly, so asking this never creates the part or runs the
			// disposal checks.
			get { return (_SynchronizedHeader != null && _SynchronizedHeader.IsCreated); }
		}
		/// <summary>
		///		<para>
		///			Gets the <see cref="SynchronizedVisualPart{T}"/> that manages the synchronized state of the
		///			header retreived using <see cref="TryCreateHeader"/>.
		///		</para>
		/// </summary>
		/// <seealso cref="TryCreateHeader"/>
		/// <seealso cref="DestroyHeader"/>
		protected SynchronizedVisualPart<Control> SynchronizedHeader
		{
			get
			{
				EnsureSynchronizedHeader();


				return _SynchronizedHeader;
			}
		}
		#endregion


		#region Events
		/// <summary>
		///		<para>
		/// 		Occurs when the header of the current instance changes.
		///		</para>
		///		<para>
		///			This event is raised by <see cref="OnHeaderChanged(ValueChangedEventArgs{Control})"/>.
		///		</para>
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<Control>> HeaderChanged;
		#endregion

		#region Methods
		/// <inheritdoc/>
		public void SetHeader(Control value)
		{
			// Going through the property creates the part on first use and runs the disposal
			// checks first.
			SynchronizedHeader.SetPart(value);
		}


		/// <inheritdoc/>
		bool IHeaderController.TryDestroyHeader()
		{
			return TryDestroyHeader();
		}
		/// <inheritdoc/>
		public bool TryGetExistingHeader(out Control result)
		{
			return SynchronizedHeader.TryGetExistingVisualPart(out result);
		}
		/// <inheritdoc/>
		public bool TryGetOrCreateHeader(ViewContext context, out Control result)
		{
			return SynchronizedHeader.TryGetOrCreateVisualPart(context, out result);
		}


		/// <summary>
		/// 	Optionally disposes the header that shall be controlled by the current type.
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="Object"/> that shall be disposed.
		/// </param>
		/// <remarks>
		/// 	<para>
		/// 		This method is empty if <paramref name="value"/> does not implements
		/// 		<see cref="IDisposable"/>.
		/// 	</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="value"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected virtual void DestroyHeader([NotNull] object value)
		{
			if (value == null)
			{
				#region Contract

				throw new ArgumentNullException("value");

				#endregion
			}
			
			
			IDisposable disposable;
			
			
			// A header passed in as a Control always implements IDisposable and is disposed here.
			// Values that do not implement it are left as they are.
			if ((disposable = value as IDisposable) != null)
			{
				disposable.Dispose();
			}
		}


		/// <summary>
		/// 	Ensures that <see cref="SynchronizedHeader"/> has been initialized.
		/// </summary>
		/// <seealso cref="EnsureNotDisposed"/>
		/// <seealso cref="EnsureNotDisposing"/>
		private void EnsureSynchronizedHeader()
		{
			EnsureNotDisposed();


			// Creation is lazy. EnsureNotDisposed runs on every access, but EnsureNotDisposing
			// runs only before a new part is created, so an existing part stays reachable during
			// disposal while no new one can be made then.
			if (_SynchronizedHeader == null)
			{
				EnsureNotDisposing();


				_SynchronizedHeader =
					new SynchronizedVisualPart<Control>
					(
						IsControllerState,
						TryCreateHeader,
						DestroyHeader
					);


				_SynchronizedHeader.PartChanged += OnHeaderChanged;
			}
		}
		private void OnHeaderChanged(object sender, ValueChangedEventArgs<Control> e)
		{
			Control control;
			IHeaderView view;

			// The new header goes only to a view that already exists and implements IHeaderView.
			// No view is created here, and either way the public event is still raised.
			if
			(
				TryGetExistingView(out control)
				&&
				((view = control as IHeaderView) != null)
			)
			{
				view.Header = e.Value;
			}


			OnHeaderChanged(e);
		}
		/// <summary>
		///		<para>
		///			Raises <see cref="HeaderChanged"/>.
		///		</para>
		///		<para>
		///			This method should not be called directly. Instead, it is called
		///			when the part that has been managed by <see cref="SynchronizedHeader"/> has been changed.
		///		</para>
		/// </summary>
		/// <param name="e">
		/// 	An <see cref="EventArgs"/> that contains the event data about
		///		the header change.
		/// </param>
		/// <seealso cref="HeaderChanged"/>
		protected virtual void OnHeaderChanged(ValueChangedEventArgs<Control> e)
		{
			// The delegate is copied to a local first, so a handler removed between the null test
			// and the call cannot leave a null to invoke.
			EventHandler<ValueChangedEventArgs<Control>> handler =
				HeaderChanged;
			
			
			if (handler != null)
			{
				handler(this, e);
			}
		}


		/// <summary>
		/// 	Destroys the header that was
		/// 	created by a previous call to <see cref="TryCreateHeader"/>.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/>
		/// 		if the header is being destroyed
		/// 		by the current call or
		/// 		<see langword="false"/>
		/// 		otherwise (no header has been created by this instance,
		/// 		or the header is being destroyed already by a another call).
		/// 	</para>
		/// </returns>
		protected bool TryDestroyHeader()
		{
			// The field is read directly rather than through SynchronizedHeader, so this call
			// neither creates a part nor runs the disposal checks. With no part it returns false.
			return (_SynchronizedHeader != null && _SynchronizedHeader.TryDestroyVisualPart());
		}
		#endregion
		#endregion

		#region Dispose

		/// <summary>
		/// 	Optionally creates the tool bar items that shall be provided to the
		/// 	associated view.
		/// </summary>
		/// <param name="context">
		/// 	The optional <see cref="ViewContext"/> to use to create the <paramref name="result"/>
		/// 	or <c>null</c>.
		/// </param>
		/// <param name="result">
		/// 	<para>
		/// 		Receives the tool bar items that have been created by the current call
		/// 		or <c>null</c>.
		/// 	</para>
		/// 	<para>
		/// 		When this method returns, this parameter contains the result of this
		/// 		operation and is passed uninitialized.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/>
		/// 		if the <paramref name="result"/> is not <c>null</c>
		/// 		or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected abstract bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result);
		/// <summary>
		/// 	Optionally creates the header
		/// 	that shall be provided to the
		/// 	current view.
		/// </summary>
		/// <param name="context">
		/// 	The optional <see cref="ViewContext"/> to use to create the <paramref name="result"/> or <c>null</c>.
		/// </param>
		/// <param name="result">
		///		<para>
		/// 		Receives the header
		/// 		that shall be provided to the 
		/// 		current view.
		/// 	</para>
		///		<para>
		/// 		This parameter is passed uninitialized.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <paramref name="result"/> contains the header
		/// 		that shall be provided to the 
		/// 		current view
		/// 		or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected abstract bool TryCreateHeader(ViewContext context, out Control result);
		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The field is swapped to null atomically, so a repeated or concurrent Dispose
				// gets null and skips the detach, and the using block ignores a null part. Header
				// parts are released before tool bar parts.
				using (SynchronizedVisualPart<Control> header = Interlocked.Exchange(ref _SynchronizedHeader, null))
				{
					if (header != null)
					{
						// The handler is detached inside the using block, before the part is
						// disposed, so any PartChanged raised while the part disposes no longer
						// reaches this controller or its view.
						header.PartChanged -= OnHeaderChanged;
					}
				}

				using (SynchronizedVisualPart<IEnumerable<IVisualToolItem>> toolBarItems = Interlocked.Exchange(ref _SynchronizedToolBarItems, null))
				{
					if (toolBarItems != null)
					{
						toolBarItems.PartChanged -= OnToolBarItemsChanged;
					}
				}
			}


			// The base class is disposed last, so the view and base state still exist while both
			// parts are torn down.
			base.Dispose(disposing);
		}
		#endregion
	}
	#endregion

	#region HeaderVisualController<TView>

	/// <summary>
	/// 	Represents a base visual <see cref="IController"/> implementation.
	/// 	<para>
	/// 		This type is subclassable. 
	/// 	</para>
	/// </summary>
	/// <typeparam name="TView">
	/// 	The type of the view that is provided by the current type.
	/// </typeparam>
	public abstract class HeaderVisualController<TView>
		: HeaderVisualController,
			IVisualController<TView>
		where TView
			: Control
	{
		#region Constructors

		/// <summary>
		/// 	Creates a new <see cref="HeaderVisualController{TView}"/> instance.
		/// </summary>
		protected HeaderVisualController()
		{
		}
		/// <summary>
		/// 	Creates a new <see cref="HeaderVisualController{TView}"/> instance with a specified
		/// 	parent <see cref="IController"/>.
		/// </summary>
		/// <param name="parent">
		/// 	The <see cref="IController"/> that shall be assigned as parent.
		/// </param>
		protected HeaderVisualController(IController parent)
			: base(parent)
		{
		}
		#endregion


		#region Methods

		/// <summary>
		/// 	Optionally creates the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="context">
		/// 	The <see cref="ViewContext"/> to use to create the view or <c>null</c> to create a view without an underlying model.
		/// </param>
		/// <param name="value">
		///		<para>
		/// 		Receives the <see cref="IView"/> that shall be controlled by the current type.
		/// 	</para>
		///		<para>
		/// 		This parameter is passed uninitialized.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <paramref name="value"/> contains the <see cref="IView"/> that shall be controlled
		/// 		by the current type or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected abstract bool TryCreateView(ViewContext context, out TView value);


		/// <inheritdoc/>
		public bool TryGetExistingView(out TView result)
		{
			Control value;

			// Because value is typed Control, this call binds to the inherited Control overload
			// rather than recursing. The result is false both when no view exists and when the
			// existing view is not a TView.
			result =
				(
					TryGetExistingView(out value) ?
						value as TView :
						default(TView)
				);


			return (result != null);
		}
		/// <inheritdoc/>
		public bool TryGetOrCreateView(ViewContext context, out TView result)
		{
			Control value;

			// Because value is typed Control, this call binds to the inherited Control overload
			// rather than recursing. A view that exists but is not a TView is reported as false.
			result =
				(
					TryGetOrCreateView(context, out value) ?
						value as TView :
						default(TView)
				);


			return (result != null);
		}


		/// <summary>
		/// 	Optionally disposes the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="IView"/> that shall be disposed.
		/// </param>
		/// <remarks>
		/// 	<para>
		/// 		This method forwards to <see cref="DestroyView(TView)"/>.
		/// 	</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="value"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected sealed override void DestroyView(Control value)
		{
			#region Windows Forms

			// This sealed override routes every destruction through the TView overload. A view
			// that is not a TView makes the cast throw, while null passes through unchanged.
			DestroyView((TView) value);

			#endregion
		}
		/// <summary>
		/// 	Disposes the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="IView"/> that shall be disposed.
		/// </param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="value"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected virtual void DestroyView(TView value)
		{
			// The base. prefix targets the inherited Control version, so this does not loop back
			// through the sealed override above.
			base.DestroyView(value);
		}

		/// <inheritdoc/>
		protected virtual void OnViewCreated(TView value)
		{
			// The base. prefix targets the inherited Control version. A plain call would bind back
			// to the sealed override and recurse.
			base.OnViewCreated(value);
		}

		/// <inheritdoc/>
		protected sealed override void OnViewCreated(Control value)
		{
			#region Windows Forms

			// Subclasses override the TView overload. The sealed cast here makes sure they always
			// receive the typed view.
			OnViewCreated((TView) value);

			#endregion
		}
		/// <summary>
		/// 	Called by <see cref="VisualController.SynchronizedView"/> to actually create the <see cref="IView"/> that shall be controlled by the 
		/// 	current type.
		/// </summary>
		/// <param name="context">
		/// 	The <see cref="ViewContext"/> to use to create the view or <c>null</c> to create a view without an underlying model.
		/// </param>
		/// <param name="result">
		///		<para>
		/// 		Receives the <see cref="IView"/> that shall be controlled by the current type.
		/// 	</para>
		///		<para>
		/// 		This parameter is passed uninitialized.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <paramref name="result"/> contains the <see cref="IView"/> that shall be controlled
		/// 		by the current type or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		/// <seealso cref="OnViewCreated"/>
		/// <seealso cref="VisualController.TryDestroyView"/>
		/// <seealso cref="VisualController.TryGetOrCreateView(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext,Vellalor.digiTICKET.Controls.Mvc.Views.IView@)"/>
		protected sealed override bool TryCreateView(ViewContext context, out Control result)
		{
			TView value;

			#region Windows Forms

			result =
				(
					TryCreateView(context, out value) ?
						value :
						null
				);

			#endregion


			// Success depends on a non-null view, not on the abstract call's return value. A
			// subclass that returns true with a null view is therefore reported as false.
			return (result != null);
		}
		#endregion
	}
	#endregion
}
