namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

using System;
using System.ComponentModel;
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Annotations;

/// <summary>
/// Represents a standard base <see cref="IViewController"/>.
/// </summary>
/// <typeparam name="TView">The type of View to control.</typeparam>
abstract class ViewControllerBase<TView>:IViewController, ISynchronizeInvoke 
    where TView:class
{
    #region Fields

    /// <summary>
    /// The view is held weakly so the controller does not keep it alive; every access must check
    /// that it still exists.
    /// </summary>
    private WeakReference _WeakView;

    #endregion

    #region ISynchronizeInvoke Methods

    /// <summary>
    /// <see cref="ISynchronizeInvoke.BeginInvoke(Delegate, Object[])" />
    /// </summary>
    protected abstract IAsyncResult BeginInvoke(TView view, Delegate method, object[] args);

    /// <summary>
    /// <see cref="ISynchronizeInvoke.EndInvoke(IAsyncResult)" />
    /// </summary>
    protected abstract object EndInvoke(TView view, IAsyncResult result);

    /// <summary>
    /// <see cref="ISynchronizeInvoke.Invoke(Delegate, Object[])" />
    /// </summary>
    protected abstract object Invoke(TView view, Delegate method, params object[] args);

    /// <summary>
    /// <see cref="ISynchronizeInvoke.InvokeRequired" />
    /// </summary>
    protected abstract bool InvokeRequired(TView view);

    #endregion

    #region Accessor Methods

    /// <summary>
    /// Gets the text-and-image alignment of the View.
    /// </summary>
    /// <param name="view">The View from which the alignment is being retrieved.</param>
    protected abstract ContentAlignment SynchronizedGetAlignment(TView view);

    /// <summary>
    /// Sets the text-and-image alignment of the View.
    /// </summary>
    /// <param name="view">The View for which the alignment is being set.</param>
    /// <param name="value"> A member of the <see cref="ContentAlignment"/> enumeration.</param>
    /// <exception cref="InvalidEnumArgumentException">The value is not a member of the <see cref="ContentAlignment"/> enumeration.</exception>
    protected abstract void SynchronizedSetAlignment(TView view, ContentAlignment value);

    /// <summary>
    /// Gets a value indicating whether the View is enabled.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract bool SynchronizedGetEnabled(TView view);

    /// <summary>
    /// Sets a value indicating whether the View is enabled.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">true if the View is enabled; otherwise, false.</param>
    protected abstract void SynchronizedSetEnabled(TView view, bool value);

    /// <summary>
    /// Gets the image that is displayed on the View.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract object SynchronizedGetImage(TView view);

    /// <summary>
    /// Sets the image that is displayed on the View.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">The <see cref="Image"/> to display on the <paramref name="view"/>.</param>
    protected abstract void SynchronizedSetImage(TView view, object value);

    /// <summary>
    /// Gets the statuses of the View.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract InteractionStatuses SynchronizedGetStatuses(TView view);

    /// <summary>
    /// Sets the statuses of the View.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">A bitwise enumeration of <see cref="InteractionStatuses"/> values for <paramref name="view"/>.</param>
    protected abstract void SynchronizedSetStatuses(TView view, InteractionStatuses value);

    /// <summary>
    /// Gets the text associated with the View.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract string SynchronizedGetText(TView view);

    /// <summary>
    /// Sets the text associated with the View.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">The text to be associated with the <paramref name="view"/>.</param>
    /// <exception cref="ArgumentNullException">The text is null (Nothing in Visual Basic).</exception>
    protected abstract void SynchronizedSetText(TView view, string value);

    /// <summary>
    /// Gets the tooltip text associated with the View.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract string SynchronizedGetToolTipText(TView view);

    /// <summary>
    /// Sets the tooltip text associated with the View.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">The <see cref="String"/> value representing the tooltip text displayed for the <paramref name="view"/>, or null if no tooltip text associated with the object.</param>
    protected abstract void SynchronizedSetToolTipText(TView view, string value);

    /// <summary>
    /// Gets a value indicating whether the View is visible.
    /// </summary>
    /// <param name="view">The View from which the value is being retrieved.</param>
    protected abstract bool SynchronizedGetVisible(TView view);

    /// <summary>
    /// Sets a value indicating whether the View is visible.
    /// </summary>
    /// <param name="view">The View for which the value is being set.</param>
    /// <param name="value">true if the View is visible; otherwise, false.</param>    
    protected abstract void SynchronizedSetVisible(TView view, bool value);
     

    /// <summary>
    /// Gets the width of the View.
    /// </summary>
    /// <param name="view">The View from which the width is being retrieved.</param>
    protected abstract int SynchronizedGetWidth(TView view);

    /// <summary>
    /// Sets the width of the View.
    /// </summary>
    /// <param name="view">The View for which the width is being set.</param>
    /// <param name="value">The width, in pixels, of the View.</param>
    protected abstract void SynchronizedSetWidth(TView view, int value);

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of a <see cref="ViewControllerBase{TView}"/> with the specified parameters.
    /// </summary>
    /// <param name="view">The View to control.</param>
    protected ViewControllerBase([NotNull] TView view)
    {
        // A null view would make the weak reference dead from the start, so it is refused here.
        if (view == null) throw new ArgumentNullException("view");
        _WeakView = new WeakReference(view);
    }

    #endregion

    #region ISynchronizeInvoke Members

    bool ISynchronizeInvoke.InvokeRequired
    {
        get
        {
            TView value;
            // A collected view reports false rather than throwing, so callers asking this may then
            // call directly and hit the disposed check.
            return (TryGetView(out value) && InvokeRequired(value));
        }
    }

    IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, Object[] args)
    {
        TView view;
        // A collected view is reported as disposed under the view type's name.
        if (!TryGetView(out view)) throw new ObjectDisposedException(typeof(TView).Name);
        return BeginInvoke(view, method, args);
    }

    object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
    {
        TView view;
        if (!TryGetView(out view)) throw new ObjectDisposedException(typeof(TView).Name);
        return EndInvoke(view, result);
    }

    object ISynchronizeInvoke.Invoke(Delegate method, Object[] args)
    {
        TView view;
        if (!TryGetView(out view)) throw new ObjectDisposedException(typeof(TView).Name);
        return Invoke(view, method, args);
    }

    #endregion

    #region IViewController Members

    /// <see cref="IViewController.Alignment" />.
    public ContentAlignment Alignment
    {
        get { return SynchronizedGet(SynchronizedGetAlignment); }
        set { SynchronizedSet(SynchronizedSetAlignment, value); }
    }

    /// <see cref="IViewController.Enabled" />
    public bool Enabled
    {
        get { return SynchronizedGet(SynchronizedGetEnabled); }
        set { SynchronizedSet(SynchronizedSetEnabled, value); }
    }

    /// <see cref="IViewController.Image" />
    public object Image
    {
        get { return SynchronizedGet(SynchronizedGetImage); }
        set { SynchronizedSet(SynchronizedSetImage, value); }
    }

    /// <summary>
    /// Gets a value indicating whether the underlying View is still alive.
    /// </summary>
    public bool IsAlive
    {
        // Only a liveness snapshot; the view can be collected right after this returns true, so
        // accessors still check themselves.
        get { return (_WeakView != null) && _WeakView.IsAlive; }
    }

    /// <see cref="IViewController.Statuses" />
    public InteractionStatuses Statuses
    {
        get { return SynchronizedGet(SynchronizedGetStatuses); }
        set { SynchronizedSet(SynchronizedSetStatuses, value); }
    }

    /// <see cref="IViewController.Text" />
    public string Text
    {
        get { return SynchronizedGet(SynchronizedGetText); }
        set { SynchronizedSet(SynchronizedSetText, value); }
    }

    /// <see cref="IViewController.ToolTipText" />
    public string ToolTipText
    {
        get { return SynchronizedGet(SynchronizedGetToolTipText); }
        set { SynchronizedSet(SynchronizedSetToolTipText, value); }
    }

    /// <see cref="IViewController.Visible" />
    public bool Visible
    {
        get { return SynchronizedGet(SynchronizedGetVisible); }
        set { SynchronizedSet(SynchronizedSetVisible, value); }
    }

    /// <see cref="IViewController.Width" />
    public int Width
    {
        get { return SynchronizedGet(SynchronizedGetWidth); }
        set { SynchronizedSet(SynchronizedSetWidth, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the specified property, ensuring thread safety.
    /// </summary>
    /// <typeparam name="T">The type of property value being retrieved.</typeparam>
    /// <param name="method">The property accessor.</param>
    protected T SynchronizedGet<T>(Func<TView, T> method)
    {
        TView view;
        // The view is held in a local strong reference for the whole call, so it cannot be
        // collected while the accessor runs.
        if (!TryGetView(out view)) throw new ObjectDisposedException(typeof(TView).Name);

        bool invokeRequired = InvokeRequired(view);
        // Off the owning thread the getter is marshalled with the view as its only argument, and
        // the boxed result is cast back to T.
        return invokeRequired ? (T)Invoke(view, method, view) : method(view);
    }

    /// <summary>
    /// Sets the specified property, ensuring thread safety.
    /// </summary>
    /// <typeparam name="T">The type of property value being set.</typeparam>
    /// <param name="method">The property accessor.</param>
    /// <param name="value">The property value being set.</param>
    protected void SynchronizedSet<T>(Action<TView, T> method, T value)
    {
        TView view;
        if (!TryGetView(out view)) throw new ObjectDisposedException(typeof(TView).Name);

        bool invokeRequired = InvokeRequired(view);
        if (invokeRequired)
        {
            // The view and value are passed as the delegate's two arguments, matching the order of
            // Action<TView, T>.
            Invoke(view, method, view, value);
        }
        else
        {
            method(view, value);
        }
    }

    /// <summary>
    /// Attempts to retrieve the View from the <see cref="WeakReference"/>.
    /// </summary>
    /// <param name="result">When this method returns, contains the instance of TView that is associated with this object; Otherwise, null.</param>
    /// <returns>True if the View is successfully retrieved from the <see cref="WeakReference"/>; Otherwise, false.</returns>
    protected bool TryGetView(out object result)
    {
        // Target is read once into result before IsAlive is tested, so a non-null result stays
        // reachable whatever IsAlive reports.
        result = _WeakView.Target;
        return ((_WeakView.IsAlive) && (result != null));
    }

    /// <summary>
    /// Attempts to retrieve the View from the <see cref="WeakReference"/>.
    /// </summary>
    /// <param name="result">When this method returns, contains the instance of TView that is associated with this object; Otherwise, null.</param>
    /// <returns>True if the View is successfully retrieved from the <see cref="WeakReference"/>; Otherwise, false.</returns>
    protected bool TryGetView(out TView result)
    {
        // The as cast yields null when the target is not a TView, which is then reported the same
        // as a collected view.
        result = _WeakView.Target as TView;
        return ((_WeakView.IsAlive) && (result != null));
    }

    #endregion

    #region Classes

    /// <summary>
    /// The base class for all <see cref="ViewControllerBase{TView}"/> properties.
    /// </summary>
    protected class ViewProperty
    {
        #region Properties {Public}

        /// <summary>
        /// The name of the property.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The type of property value.
        /// </summary>
        public Type Type { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="ViewProperty"/> with the specified parameters.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="type">The type of property value.</param>
        public ViewProperty(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        #endregion
    }

    /// <summary>
    /// A strongly-typed <see cref="ViewProperty"/>.
    /// </summary>
    /// <typeparam name="TValue">The type of property value.</typeparam>
    protected class ViewProperty<TValue> : ViewProperty
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="ViewProperty{TValue}"/>with the specified parameters.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        public ViewProperty(string name) : base(name, typeof(TValue)) { }

        #endregion
    }

    #endregion
}
