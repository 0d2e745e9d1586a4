using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters {
    /// <summary>
    /// Implements a type converter which takes into account the visibility of the associated object.<p/>
    /// Especially useful in multi-binding scenarios.
    /// </summary>
    /// <typeparam name="TValue">The type of value.</typeparam>
    public abstract class VisibleTypeConverterBase<TValue> : InputElementTypeConverterBase<TValue> {
	    /// <summary>
	    /// False by default, so conversion happens regardless of visibility unless a caller opts
	    /// in.
	    /// </summary>
	    private bool _OnlyConvertWhenVisible;

	    protected VisibleTypeConverterBase([NotNull]IInputElement context)
		    : base(context) {
	    }

	    /// <summary>
	    /// Gets the text value of <paramref name="context"/>.
	    /// </summary>
	    /// <param name="context">The context.</param>
	    /// <returns>The text value of <paramref name="context"/>.</returns>
	    protected virtual string GetTextValueFromContext([NotNull] IInputElement context) {
		    // -- precondition(s)
		    if (context == null) {
			    throw new ArgumentNullException("context");
		    }

		    return context.Value;
	    }

	    /// <summary>
	    /// Gets a value indicating whether <paramref name="context"/> is visible.
	    /// </summary>
	    /// <param name="context">The context.</param>
	    /// <returns>True if <paramref name="context"/> is visible; false otherwise.</returns>
	    protected virtual bool GetIsVisibleFromContext([NotNull] IInputElement context) {
		    // -- precondition(s)
		    if (context == null) {
			    throw new ArgumentNullException("context");
		    }

		    return context.IsVisible;
	    }

	    #region implementation of IValueConverter

	    protected string CurrentTextValue {
		    get {
			    return GetTextValueFromContext(Context);
		    }
	    }

	    /// <summary>
	    /// The value the element's binding reads from the data object, before it becomes text.
	    /// </summary>
	    protected TValue CurrentValue {
		    get {
			    object value;
			    var binding = Context.Binding;
			    return binding != null && binding.Source != null && binding.Path.TryGetValue(binding.Source, out value) && value is TValue ? (TValue)value : default(TValue);
		    }
	    }

	    public bool IsVisible {
		    get {
			    return GetIsVisibleFromContext(Context);
		    }
	    }

	    public bool OnlyConvertWhenVisible {
		    get {
			    return _OnlyConvertWhenVisible;
		    }
		    set {
			    _OnlyConvertWhenVisible = value;
		    }
	    }

	    /// <summary>
	    /// When hidden and OnlyConvertWhenVisible is set, conversion is skipped and the element's
	    /// current text is returned as a successful result, so a hidden field keeps what it shows
	    /// instead of being overwritten by a multi-binding.
	    /// </summary>
	    public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TValue value, out string result) {
		    bool ok;
		    if(OnlyConvertWhenVisible && IsVisible == false) {
			    result = CurrentTextValue;
			    ok = true;
		    }
		    else {
                ok = TryConvertVisibleFrom(context, culture, value, out result);
		    }
	    	return ok;
	    }

	    /// <summary>
	    /// Same rule in the other direction: a hidden field yields CurrentValue unchanged and
	    /// reports success.
	    /// </summary>
	    public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TValue result) {
		    bool ok;
		    if(OnlyConvertWhenVisible && IsVisible == false) {
			    result = CurrentValue;
			    ok = true;
		    } else {
                ok = TryConvertVisibleTo(context, culture, value, out result);
		    }
	    	return ok;
	    }
	    #endregion

        protected abstract bool TryConvertVisibleFrom(ITypeDescriptorContext context, CultureInfo culture, TValue value, out string result);

        protected abstract bool TryConvertVisibleTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TValue result);
    }
}
