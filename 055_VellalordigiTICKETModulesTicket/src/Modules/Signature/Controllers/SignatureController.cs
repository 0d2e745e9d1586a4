/*
 * Connects a signature capture view to a ticket module and to an input element that stores the
 * signature as a Base64-encoded GIF string. The image is decoded from the input element on first
 * read and cached. Assigning Signature, or a Changed event from the view, writes a newly encoded
 * string back and either replaces the cache or marks it for reloading. Violation descriptions are
 * built on demand from the module's violations in its output locale and are discarded when the
 * locale or the violation collection changes. Setters push values only to a view that already
 * exists, while TryCreateView copies every current value into a new view.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Views;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Controllers {
	internal sealed class SignatureController : NestedVisualController<SignatureView>, ISignatureController {
		/// <summary>
		/// Used as the only description when the module has no violations; it is localized into the
		/// output locale when the descriptions are built.
		/// </summary>
		private const String NO_VIOLATION_TEXT = "No Violations Selected";
		/// <summary>
		/// Values for _GotImageState: 0 means not loaded, 1 means a load is in progress and 2 means
		/// loaded.
		/// </summary>
		private const Int32 STATE_NONE = 0;
		private const Int32 STATE_SET = 2;
		private const Int32 STATE_SETTING = 1;
		private static readonly Boolean _DefaultIsInverted = false;
		private static ILocalized<String> _DefaultPleaseSignText = Translator.Localize("Please Sign Here");
		/// <summary>
		/// Holds one of the STATE_ values and is changed only through Interlocked; OnChanged sets
		/// it back to none so the next read decodes the input again.
		/// </summary>
		private int _GotImageState;
		private Boolean _IsInverted = _DefaultIsInverted;
		private IInputElement _InputElement;
		private ILocalized<String> _PleaseSignText = _DefaultPleaseSignText;
		private Image _Signature;
		private ILocalized<String> _SignatureTextBold;
		private ILocalized<String> _SignatureTextNormal;
		/// <summary>
		/// Null means the descriptions have not been built yet; both change handlers set it to null
		/// so the next read rebuilds it.
		/// </summary>
		private IEnumerable<String> _ViolationDescriptions;
		/// <summary>
		/// A null input throws ArgumentNullException. A violation collection that does not
		/// implement INotifyCollectionChanged throws InvalidOperationException, after the locale
		/// handler has already been attached. Both subscriptions are removed in Dispose.
		/// </summary>
		public SignatureController([NotNull] ITicketModule module, [NotNull] IInputElement input) : base(module) {
			if (input == null)
				throw new ArgumentNullException("input");
			_InputElement = input;
			module.OutputLocaleChanged += OnOutputLocaleChanged;
			var collection = module.Violations as INotifyCollectionChanged;
			if (collection == null)
				throw new InvalidOperationException();
			collection.CollectionChanged += OnViolationCollectionChanged;
		}
		/// <summary>
		/// Casts Owner on each access; an Owner of another type throws InvalidCastException.
		/// </summary>
		private ITicketModule Module {
			get { return (ITicketModule)Owner; }
		}
		public bool HasValue {
			// Reads through Signature, so checking for a value can trigger the first decode.
			get { return Signature != null; }
		}
		public bool IsInverted {
			get { return _IsInverted; }
			set {
				if (_IsInverted != value) {
					_IsInverted = value;
					OnIsInvertedChanged(value);
				}
			}
		}
		public ILocalized<String> PleaseSignText {
			get { return _PleaseSignText; }
			set {
				if (_PleaseSignText != value) {
					_PleaseSignText = value;
					OnPleaseSignTextChanged(value);
				}
			}
		}
		public Image Signature {
			get {
				EnsureSignature();
				return _Signature;
			}
			set {
				// Uses a reference comparison, so assigning the same instance again neither
				// re-encodes the image nor notifies the view.
				if (!ReferenceEquals(_Signature, value)) {
					Image oldValue = _Signature;
					_Signature = value;
					// Runs after the field holds the new image, so the handler can safely dispose
					// the old one.
					OnSignatureChanged(oldValue, value);
				}
			}
		}
		public ILocalized<String> SignatureTextBold {
			get { return _SignatureTextBold; }
			set {
				if (_SignatureTextBold != value) {
					_SignatureTextBold = value;
					OnSignatureTextBoldChanged(value);
				}
			}
		}
		public ILocalized<String> SignatureTextNormal {
			get { return _SignatureTextNormal; }
			set {
				if (_SignatureTextNormal != value) {
					_SignatureTextNormal = value;
					OnSignatureTextNormalChanged(value);
				}
			}
		}
		public IEnumerable<String> ViolationDescriptions {
			get {
				EnsureViolationDescriptions();
				return _ViolationDescriptions;
			}
		}
		/// <summary>
		/// Clears the view when one exists, and the input element is updated through the view's
		/// Changed event; when no view exists, the stored signature is cleared directly.
		/// </summary>
		public void Clear() {
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.ClearSignature();
			} else {
				// Loads the cache first. If the signature was never read, _Signature is still
				// null, and assigning null would match it and do nothing. Once loaded, the
				// assignment registers as a change: it clears the input element and disposes the
				// decoded image.
				EnsureSignature();
				Signature = null;
			}
		}
		protected override void DestroyView(SignatureView value) {
			if (value != null)
				value.Changed -= OnChanged;
			base.DestroyView(value);
		}
		private void EnsureSignature() {
			EnsureNotDisposed();
			// The compare-exchange lets only the first caller move the state from none to setting
			// and decode the stored value; later callers skip loading, so the field is read from
			// the input element once until the cache is reset. A call that arrives while another
			// is still decoding returns without waiting.
			if (Interlocked.CompareExchange(ref _GotImageState, STATE_SETTING, STATE_NONE) == STATE_NONE) {
				EnsureNotDisposing();
				_Signature = CreateImage(_InputElement);
				// Marks the image as loaded even when decoding produced null, so an empty input is
				// not decoded again on every read.
				Interlocked.Exchange(ref _GotImageState, STATE_SET);
			}
		}
		private void EnsureViolationDescriptions() {
			EnsureNotDisposed();
			if (_ViolationDescriptions == null) {
				EnsureNotDisposing();
				// ToArray takes a snapshot. For example, two violations give two descriptions in
				// collection order, and zero violations give a one-element array holding the
				// localized placeholder.
				_ViolationDescriptions = Module.Violations.Count != 0 ? Module.Violations.Select(x => x.Ordinance.LocalizedDescription[Module.OutputLocale]).ToArray() : new[] { Translator.Localize(NO_VIOLATION_TEXT)[Module.OutputLocale] };
			}
		}
		private void OnChanged(Object sender, EventArgs e) {
			if (_InputElement != null) {
				var view = (SignatureView)sender;
				// Re-encodes the view's current image as a Base64 GIF, or stores null when the
				// view has no image.
				_InputElement.Value = view.SignatureImage != null ? Convert.ToBase64String(view.SignatureImage.Save(ImageFormat.Gif)) : null;
				_Signature = null;
				// Sets the state back to none after the field has been cleared, so the next
				// Signature read decodes the string just written.
				Interlocked.Exchange(ref _GotImageState, STATE_NONE);
			}
		}
		private void OnIsInvertedChanged(Boolean value) {
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.IsInverted = value;
			}
		}
		private void OnOutputLocaleChanged(object sender, ValueChangedFromEventArgs<CultureInfo> e) {
			// The locale is read from Module.OutputLocale rather than from the event arguments,
			// and the descriptions are rebuilt from it.
			_ViolationDescriptions = null;
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.SignatureText = _PleaseSignText[Module.OutputLocale];
				view.LegalTextNormal = _SignatureTextNormal[Module.OutputLocale];
				view.LegalTextBold = _SignatureTextBold[Module.OutputLocale];
				view.ViolationDescriptions = ViolationDescriptions;
			}
		}
		private void OnPleaseSignTextChanged(ILocalized<String> value) {
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.SignatureText = value != null ? value[Module.OutputLocale] : null;
			}
		}
		private void OnSignatureChanged(Image oldValue, Image newValue) {
			if (_InputElement != null) {
				// The input element is updated before the view, so it holds the new value even
				// when no view exists.
				_InputElement.Value = newValue != null ? Convert.ToBase64String(newValue.Save(ImageFormat.Gif)) : null;
			}
			SignatureView view;
			if (TryGetExistingView(out view)) {
				if (newValue != null) {
					view.SignatureImage = newValue;
				} else {
					// A null image clears the view instead of being assigned to it.
					view.ClearSignature();
				}
			}
			// The old image is disposed last, once neither the cache nor the view refers to it.
			if (oldValue != null)
				oldValue.Dispose();
		}
		private void OnSignatureTextBoldChanged(ILocalized<String> value) {
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.LegalTextBold = value != null ? value[Module.OutputLocale] : null;
			}
		}
		private void OnSignatureTextNormalChanged(ILocalized<String> value) {
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.LegalTextNormal = value != null ? value[Module.OutputLocale] : null;
			}
		}
		private void OnViolationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			_ViolationDescriptions = null;
			SignatureView view;
			if (TryGetExistingView(out view)) {
				view.ViolationDescriptions = ViolationDescriptions;
			}
		}
		/// <summary>
		/// Reading Signature and ViolationDescriptions here triggers their first load. The method
		/// always reports success.
		/// </summary>
		protected override Boolean TryCreateView(ViewContext context, out SignatureView result) {
			result = new SignatureView(context) {
				IsInverted = _IsInverted,
				SignatureText = _PleaseSignText[Module.OutputLocale],
				LegalTextNormal = _SignatureTextNormal[Module.OutputLocale],
				LegalTextNormalFont = GetNormalFont(),
				LegalTextBold = _SignatureTextBold[Module.OutputLocale],
				LegalTextBoldFont = GetStrongFont(),
				ViolationDescriptions = ViolationDescriptions,
				ViolationsTextFont = GetStrongFont(),
				SignatureImage = Signature
			};
			// The matching removal happens in DestroyView, so Changed events from a destroyed view
			// no longer reach the input element.
			result.Changed += OnChanged;
			return true;
		}
		protected override void Dispose(Boolean disposing) {
			if (disposing) {
				// With the input element cleared, OnChanged and OnSignatureChanged stop writing
				// values back.
				_InputElement = null;
				var module = Module;
				if (module != null) {
					module.OutputLocaleChanged -= OnOutputLocaleChanged;
					var collection = module.Violations as INotifyCollectionChanged;
					if (collection != null) {
						collection.CollectionChanged -= OnViolationCollectionChanged;
					}
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// A null or empty value yields null. A value that is not valid Base64 makes
		/// Convert.FromBase64String throw FormatException.
		/// </summary>
		private static Image CreateImage(IInputElement element) {
			return !String.IsNullOrEmpty(element.Value) ? Convert.FromBase64String(element.Value).AsImage() : null;
		}
		/// <summary>
		/// Takes the font from a temporary label made by the default LabelProvider, after calling
		/// GetPreferredSize on it; GetStrongFont does the same with CreateStrongLabel.
		/// </summary>
		private static Font GetNormalFont() {
			Font result;
			using (var label = LabelProvider.Default.CreateLabel()) {
				label.GetPreferredSize(Size.Empty);
				result = label.Font;
			}
			return result;
		}
		private static Font GetStrongFont() {
			Font result;
			using (var label = LabelProvider.Default.CreateStrongLabel()) {
				label.GetPreferredSize(Size.Empty);
				result = label.Font;
			}
			return result;
		}
		private static Boolean TryGetImage(String value, out Image result) {
			result = !String.IsNullOrEmpty(value) ? Convert.FromBase64String(value).AsImage() : null;
			return result != null;
		}
	}
}
