using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	#region VisualController

	/// <summary>
	/// 	Represents a base visual <see cref="IController"/> implementation.
	/// 	<para>
	/// 		This type is subclassable. 
	/// 	</para>
	/// </summary>
	public abstract class VisualController
		: ControllerBase,
			IVisualController
	{
		#region Fields

		/// <summary>
		/// 	Caches the <see cref="SynchronizedVisualPart{T}"/> that manages the view
		/// 	that shall be controlled by the current type.
		/// </summary>
		private SynchronizedVisualPart<Control> _SynchronizedView;
		#endregion


		#region Methods

		/// <summary>
		/// 	Optionally creates the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="context">
		/// 	The optional <see cref="ViewContext"/> to use to create the view, or <c>null</c>.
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
		/// 		<see langword="true"/> if the <paramref name="result"/> contains the <see cref="IView"/>
		/// 		that shall be controlled by the current type or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected abstract bool TryCreateView(ViewContext context, out Control result);


		/// <summary>
		/// 	Determines whether the <see cref="IView"/>
		/// 	that shall be controlled by the current type already has
		/// 	been created.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <see cref="IView"/>
		/// 		that shall be controlled by the current type already has
		/// 		been created or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected bool IsViewCreated
		{
			get { return (_SynchronizedView != null && _SynchronizedView.IsCreated); }
		}
		/// <summary>
		/// 	Determines whether the <see cref="IView"/>
		/// 	that shall be controlled by the current type is being
		/// 	created.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <see cref="IView"/>
		/// 		that shall be controlled by the current type is being
		/// 		created or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected bool IsViewCreating
		{
			get { return (_SynchronizedView != null && _SynchronizedView.IsCreating); }
		}
		/// <summary>
		/// 	Determines whether the <see cref="IView"/>
		/// 	that shall be controlled by the current type is being
		/// 	or already has been disposed.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <see cref="IView"/>
		/// 		that shall be controlled by the current type is being
		/// 		or already has been disposed or <see langword="false"/>
		/// 		otherwise.
		/// 	</para>
		/// </returns>
		protected bool IsViewDisposed
		{
			get { return (_SynchronizedView != null && _SynchronizedView.IsDestroyed); }
		}
		/// <summary>
		/// 	Determines whether the <see cref="IView"/>
		/// 	that shall be controlled by the current type is being
		/// 	disposed.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <see cref="IView"/>
		/// 		that shall be controlled by the current type is being
		/// 		disposed or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected bool IsViewDisposing
		{
			get { return (_SynchronizedView != null && _SynchronizedView.IsDestroying); }
		}
		/// <summary>
		/// 	Gets the <see cref="IView"/>
		/// 	that shall be controlled by the current type.
		/// </summary>
		/// <value>
		/// 	<para>
		/// 		The <see cref="IView"/> 
		/// 		that shall be controlled by the current
		/// 		type.
		/// 	</para>
		/// </value>
		protected SynchronizedVisualPart<Control> SynchronizedView
		{
			get
			{
				EnsureSynchronizedView();

				return _SynchronizedView;
			}
		}
		/// <summary>
		/// 	Determines whether the <see cref="IView"/>
		/// 	that shall be controlled by the current type already has
		/// 	been created.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <see cref="IView"/>
		/// 		that shall be controlled by the current type already has
		/// 		been created or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		protected bool ViewExists
		{
			get { return (_SynchronizedView != null && _SynchronizedView.IsCreated); }
		}


		/// <inheritdoc/>
		bool IVisualController.TryDestroyView()
		{
			return TryDestroyView();
		}
		/// <inheritdoc/>
		bool IVisualController.TryGetExistingView(out Control result)
		{
			return TryGetExistingView(out result);
		}
		/// <inheritdoc/>
		bool IVisualController.TryGetOrCreateView(ViewContext context, out Control result)
		{
			return TryGetOrCreateView(context, out result);
		}


		/// <summary>
		/// 	Optionally disposes the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="IView"/> that shall be disposed.
		/// </param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="value"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected virtual void DestroyView([NotNull] Control value)
		{
			if (value == null)
			{
				#region Contract

				throw new ArgumentNullException("value");

				#endregion
			}

			value.Dispose();
		}
		/// <summary>
		/// 	Called by <see cref="SynchronizedView"/> to actually dispose the <see cref="IView"/>
		/// 	that shall be controlled by the current type.
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="IView"/> that shall be disposed.
		/// </param>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="value"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		private void DestroyViewImpl([NotNull] Control value)
		{
			if (value == null)
			{
				#region Contract

				throw new ArgumentNullException("value");

				#endregion
			}

			CheckDestroyHeader(this, value);
			CheckDestroyToolBarItems(this, value);
			CheckDestroyStatusStripItems(this, value);

			DestroyView(value);
		}
		/// <summary>
		/// 	Ensures that <see cref="SynchronizedView"/> has been initialized.
		/// </summary>
		/// <seealso cref="EnsureNotDisposed"/>
		/// <seealso cref="EnsureNotDisposing"/>
		private void EnsureSynchronizedView()
		{
			EnsureNotDisposed();


			if (_SynchronizedView == null)
			{
				EnsureNotDisposing();


				_SynchronizedView =
					new SynchronizedVisualPart<Control>
					(
						IsControllerState,
						TryCreateViewImpl,
						DestroyViewImpl
					);
			}
		}
		/// <summary>
		/// 	<para>
		/// 		Called when the <see cref="IView"/> that shall be controlled by the current type has been created.
		/// 	</para>
		/// 	<para>
		/// 		This method should not be called directly. Instead, it is called
		/// 		after the header, tool bar items and status strip items have been assigned
		/// 		to the new view.
		/// 	</para>
		/// </summary>
		/// <param name="value">
		/// 	The <see cref="IView"/> that has been created.
		/// </param>
		protected virtual void OnViewCreated(Control value)
		{
		}
		/// <summary>
		/// 	<para>
		/// 		Called when <see cref="ControllerBase.ControllerState"/> has been changed.
		/// 	</para>
		/// 	<para>
		///			This method should not be called directly. Instead, it is called
		///			when <see cref="ControllerBase.ControllerState"/> has been set
		///			and <paramref name="oldValue"/> does not equals the new
		///			<see cref="ControllerState"/>.
		/// 	</para>
		/// </summary>
		/// <param name="oldValue">
		/// 	The old <see cref="ControllerState"/>.
		/// </param>
		/// <param name="newValue">
		/// 	The new <see cref="ControllerState"/> or <see langword="null"/>.
		/// </param>
		/// <seealso cref="ControllerBase.ControllerState"/>
		/// <seealso cref="ControllerBase.IsControllerState"/>
		protected virtual void OnVisualControllerStateChanged(int oldValue, int newValue)
		{
		}
		/// <summary>
		/// 	Called by <see cref="SynchronizedView"/> to actually create the <see cref="IView"/> that shall be controlled by the 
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
		/// <seealso cref="TryDestroyView"/>
		/// <seealso cref="TryGetOrCreateView(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext,Vellalor.digiTICKET.Controls.Mvc.Views.IView@)"/>
		private bool TryCreateViewImpl(ViewContext context, out Control result)
		{
			result = null;

			Control item;
			if (TryCreateView(context, out item))
			{
				CheckSetHeader(context, this, item);
				CheckSetToolBarItems(context, this, item);
				CheckSetStatusStripItems(context, this, item);

				OnViewCreated(item);

				result = item;
			}

			return (result != null);
		}
		/// <summary>
		/// 	Destroys the <see cref="IView"/> that has been created
		/// 	by a previous call to <see cref="TryGetOrCreateView"/>.
		/// </summary>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/>
		/// 		if the <see cref="IView"/> is being destroyed
		/// 		by the current call or
		/// 		<see langword="false"/>
		/// 		otherwise (no <see cref="IView"/> has been created by this instance,
		/// 		or the <see cref="IView"/> is being destroyed already by a another call).
		/// 	</para>
		/// </returns>
		protected bool TryDestroyView()
		{
			return (_SynchronizedView != null && _SynchronizedView.TryDestroyVisualPart());
		}
		/// <summary>
		/// 	Gets the <see cref="IView"/> that shall be controlled by the current type.
		/// </summary>
		/// <param name="result">
		/// 	<para>
		/// 		Receives the <see cref="IView"/> that shall be controlled by the current type
		/// 		or <c>null</c>.
		/// 	</para>
		/// 	<para>
		/// 		If this method returns <see langword="false"/>,
		///			the <paramref name="result"/> parameter is passed unchanged.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <paramref name="result"/> contains the
		/// 		<see cref="IView"/> that shall be controlled by the current type
		/// 		or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		/// <seealso cref="ViewExists"/>
		/// <seealso cref="TryGetOrCreateView(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext,Vellalor.digiTICKET.Controls.Mvc.Views.IView@)"/>
		protected bool TryGetExistingView(out Control result)
		{
			return SynchronizedView.TryGetExistingVisualPart(out result);
		}
		/// <summary>
		/// 	<para>
		/// 		Gets the <see cref="IView"/> that shall be controlled by the current type.
		/// 	</para>
		/// 	<para>
		/// 		The underlying <see cref="IModel"/> can be customized using <paramref name="context"/>
		/// 		and will be used to create the associated view;
		/// 		setting a different <see cref="IModel"/> after view creation
		/// 		will usually have no effect.
		/// 	</para>
		/// </summary>
		/// <param name="context">
		/// 	An optional <see cref="ViewContext"/> used to retrieve or create the associated view.
		/// </param>
		/// <param name="result">
		/// 	<para>
		/// 		Receives the <see cref="IView"/> that shall be controlled by the current type
		/// 		or <c>null</c>.
		/// 	</para>
		/// 	<para>
		/// 		If this method returns <see langword="false"/>,
		///			the <paramref name="result"/> parameter is passed unchanged.
		/// 	</para>
		/// </param>
		/// <returns>
		/// 	<para>
		/// 		<see langword="true"/> if the <paramref name="result"/> contains the
		/// 		<see cref="IView"/> that shall be controlled by the current type
		/// 		or <see langword="false"/> otherwise.
		/// 	</para>
		/// </returns>
		/// <seealso cref="SynchronizedView"/>
		/// <seealso cref="TryGetExistingView(Vellalor.digiTICKET.Controls.Mvc.Views.IView@)"/>
		/// <seealso cref="ViewExists"/>
		protected bool TryGetOrCreateView(ViewContext context, out Control result)
		{
			return SynchronizedView.TryGetOrCreateVisualPart(context, out result);
		}


#region Dispose

		/// <inheritdoc cref="IDisposable.Dispose"/>
		protected override void OnDisposeBegin()
		{
			if (_SynchronizedView != null)
			{
				_SynchronizedView.TryDestroyVisualPart();
			}


			base.OnDisposeBegin();
		}


		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			using (Interlocked.Exchange(ref _SynchronizedView, null))
			{
			}


			base.Dispose(disposing);
		}
#endregion
#region Header Cache

		private static void CheckDestroyHeader(VisualController value, Control view)
		{
			IHeaderController controller =
				value as IHeaderController;

			IHeaderView headerView =
				view as IHeaderView;


			if ((controller != null) && (headerView != null))
			{
				headerView.Header = null;
				controller.TryDestroyHeader();
			}
		}

		private static void CheckSetHeader(ViewContext context, VisualController value, Control view)
		{
			IHeaderController controller;
			IHeaderView headerView;
			Control header;

			if (((controller = value as IHeaderController) != null) &&
			    ((headerView = view as IHeaderView) != null) &&
				controller.TryGetOrCreateHeader(context, out header))
			{
				headerView.Header = header;
			}
		}
#endregion

#region Status Bar Item Cache

		private static void CheckDestroyStatusStripItems(VisualController value, Control view)
		{
			IStatusStripController controller =
				value as IStatusStripController;

			IStatusStripView statusStripView =
				view as IStatusStripView;


			if ((controller != null) && (statusStripView != null))
			{
				statusStripView.StatusStripItemsSource = null;
				controller.TryDestroyStatusStripItems();
			}
		}

		private static void CheckSetStatusStripItems(ViewContext context, VisualController value, Control view)
		{
			IStatusStripController controller;
			IStatusStripView StatusStripView;
			IEnumerable<IVisualToolItem> StatusStripItems;

			if (((controller = value as IStatusStripController) != null) &&
			    ((StatusStripView = view as IStatusStripView) != null) &&
				controller.TryGetOrCreateStatusStripItems(context, out StatusStripItems))
			{
				StatusStripView.StatusStripItemsSource = StatusStripItems;
			}
		}
#endregion
#region Tool Bar Item Cache

		private static void CheckDestroyToolBarItems(VisualController value, Control view)
		{
			IToolBarController controller =
				value as IToolBarController;

			IToolBarView toolBarView =
				view as IToolBarView;


			if ((controller != null) && (toolBarView != null))
			{
				toolBarView.ToolBarItemsSource = null;
				controller.TryDestroyToolBarItems();
			}
		}

		private static void CheckSetToolBarItems(ViewContext context, VisualController value, Control view)
		{
			IToolBarController controller;
			IToolBarView toolBarView;
			IEnumerable<IVisualToolItem> toolBarItems;

			if (((controller = value as IToolBarController) != null) &&
			    ((toolBarView = view as IToolBarView) != null) &&
				controller.TryGetOrCreateToolBarItems(context, out toolBarItems))
			{
				toolBarView.ToolBarItemsSource = toolBarItems;
			}
		}
#endregion


		/// <summary>
		/// 	Routes invocation of a specified <see cref="Delegate"/> instance to
		/// 	the thread that initially created the <paramref name="host"/> of the specified
		/// 	<see cref="Delegate"/> instance. 
		/// </summary>
		/// <param name="host">
		/// 	An object that is responsible to ensure the synchronized execution of the specified <paramref name="method"/>.
		/// </param>
		/// <param name="method">
		/// 	A <see cref="Delegate"/> that shall be invoked synchronously.
		/// </param>
		/// <param name="args">
		/// 	An array of objects to pass as arguments to the given method. This can be <see langword="null"/> if no arguments are needed.
		/// </param>
		/// <returns>
		/// 	An <see cref="Object"/> containing the return value of the specified <paramref name="method"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///		<para>
		///			<paramref name="method"/> is <see langword="null"/>.
		///		</para>
		/// </exception>
		protected static object Synchronize
		(
			object host,
			[NotNull] Delegate method,
			params object[] args
		)
		{
			if (method == null)
			{
				#region Contract

				throw new ArgumentNullException("method");

				#endregion
			}


			object result;
			ISynchronizable instance;
			Control visualComponent;

			//	Try to use the specified context to synchronize the specified
			//	delegate.
			if ((instance = host as ISynchronizable) != null)
			{
				result = instance.InvokeSync(method, args);
			}
			else if
			(
				//	Try to use the host as Control.
				((visualComponent = host as Control) != null)
				&&
				//	Determines whether the call must be marshalled to the thread
				//	that created the control.
				visualComponent.InvokeRequired
			)
			{
				result = visualComponent.Invoke(method, args);
			}
			else
			{

				result = method.DynamicInvoke(args);
			}


			return result;
		}
		#endregion
	}
	#endregion
}
