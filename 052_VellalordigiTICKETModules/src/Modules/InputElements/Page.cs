/*
 * A page of an input form, shown as one WinForms tab page, that holds an ordered list of input
 * elements and exposes it as a list, reads and writes it as XML, and tracks whether it has unsaved
 * changes. The owning PageCollection attaches itself through SetParent, and its controller then
 * drives the Back and Next commands and the Next/Previous properties. Elements report edits
 * through NotifyOfChange, which sets IsChanged, adds or removes a trailing asterisk on
 * DisplayedPageDesc, and raises IsChangedChanged unless detection is paused. The bulk operations
 * (defaults, triggers, bound values, binding source) each pass through every element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Modules.Modules.InputElements.Providers;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;
using System.ComponentModel.DataAnnotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    /// <summary>
    /// Describes an instance of an input block.
    /// </summary>
    public sealed class Page : NestedVisualController<TabPage>,
                               ITreeNodeCollection<IInputElement>,
                               IList<IInputElement>,
                               IXmlConvertible,
                               INotifyPropertyChanged,
                               IChildOf<PageCollection>,
                               IChangeTracking
    {
        #region Constants and Fields

        /// <summary>
        /// XML element names read by SetValueFromXml; DISPLAYED_PAGE_DESC is instead the property
        /// name raised in PropertyChanged.
        /// </summary>
        private const string CUSTOMER = "Customer";
        private const string INPUT_ELEMENTS = "InputElements";
        private const string PAGE_DESC = "PageDesc";
        private const string DISPLAYED_PAGE_DESC = "DisplayedPageDesc";
        private const string PAGE_ID = "PageID";
        private const string SEQUENCE = "Sequence";
        private const string SOFT_KEYS = "SoftKeys";
        private const string VERSION = "Version";

        /// <summary>
        /// Created on first access through InputElements, with this page as the parent of every
        /// element; set back to null by Dispose.
        /// </summary>
        private ChildList<Page, IInputElement> _InputElements;
        private string _PageDesc;
        private string _DisplayedPageDesc;

        #endregion Constants and Fields

        #region Properties

        /// <summary>
        /// Every list operation goes through this getter, so the backing list is created lazily and
        /// disposal is checked first on each access.
        /// </summary>
        private ChildList<Page, IInputElement> InputElements
        {
            get
            {
                EnsureInputElements();
                return _InputElements;
            }
        }

        public string PageDesc
        {
            get { return _PageDesc; }
            set { _PageDesc = value; }
        }

        public string DisplayedPageDesc
        {
            // The first read copies PageDesc into the cache; after that, later changes to PageDesc
            // no longer show up here until the cached value is replaced.
            get { return _DisplayedPageDesc ?? (_DisplayedPageDesc = _PageDesc); }
            private set
            {
                if (_DisplayedPageDesc != value)
                {
                    _DisplayedPageDesc = value;
                    OnPropertyChanged(DISPLAYED_PAGE_DESC);
                }
            }
        }

        public bool? IsLocked
        {
            // Combines the lock state of every element and all its descendants: all true gives
            // true, all false gives false, a mix gives null, and an empty page gives false.
            get { return GetSummaryValue(this.SelectMany(x => x.GetDescendantsAndSelf()).Select(x => x.IsLocked)); }
            set
            {
                // Null (a mixed state) cannot be pushed down, so it leaves every element
                // unchanged; a real value is written to each element and its descendants.
                if (value.HasValue)
                {
                    var realValue = value.Value;
                    this.SelectMany(x => x.GetDescendantsAndSelf()).ForEach(x => x.IsLocked = realValue);
                }
            }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnVisibleChanged();
                }
            }
        }

        #endregion Properties

        #region Methods

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Methods

        #region ICollection<IInputElement> Members

        public int Count
        {
            get { return InputElements.Count; }
        }

        bool ICollection<IInputElement>.IsReadOnly
        {
            get { return false; }
        }

        public void Add(IInputElement item)
        {
            InputElements.Add(item);
        }

        public void Clear()
        {
            InputElements.Clear();
        }

        public bool Contains(IInputElement item)
        {
            return InputElements.Contains(item);
        }

        void ICollection<IInputElement>.CopyTo(IInputElement[] array, int arrayIndex)
        {
            InputElements.CopyTo(array, arrayIndex);
        }

        public bool Remove(IInputElement item)
        {
            return InputElements.Remove(item);
        }

        #endregion ICollection<IInputElement> Members

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable Members

        #region IEnumerable<IInputElement> Members

        public IEnumerator<IInputElement> GetEnumerator()
        {
            return InputElements.GetEnumerator();
        }

        #endregion IEnumerable<IInputElement> Members

        #region IList<IInputElement> Members

        public IInputElement this[int index]
        {
            get { return InputElements[index]; }
            // Assignment goes through SetInputElement, which replaces the slot in the child list.
            set { SetInputElement(index, value); }
        }

        int IList<IInputElement>.IndexOf(IInputElement item)
        {
            return InputElements.IndexOf(item);
        }

        void IList<IInputElement>.Insert(int index, IInputElement item)
        {
            InputElements.Insert(index, item);
        }

        void IList<IInputElement>.RemoveAt(int index)
        {
            InputElements.RemoveAt(index);
        }

        #endregion IList<IInputElement> Members

        #region IXmlConvertible Members

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // Each child element is handed to SetValueFromXml, which picks a branch by element
            // name.
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            // Only the description and the elements are written; the ids, customer, version,
            // sequence and soft keys that ReadXml accepts are not written back.
            writer.AddItem(PAGE_DESC, _PageDesc);

            writer.AddItem(INPUT_ELEMENTS, InputElements);
        }

        #endregion IXmlConvertible Members

        #region Methods

        private void EnsureInputElements()
        {
            EnsureNotDisposed();
            if (_InputElements == null)
            {
                // The disposing check runs only when the list must be built, so an existing list
                // stays reachable during disposal while a new one cannot be created.
                EnsureNotDisposing();
                _InputElements = new ChildList<Page, IInputElement>(this);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void SetInputElement(int index, IInputElement value)
        {
            InputElements[index] = value;
        }

        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case PAGE_DESC:
                    // Writes the field directly, so neither the cached DisplayedPageDesc nor
                    // PropertyChanged is updated.
                    _PageDesc = reader.ReadElementContentAsString();
                    break;

                case INPUT_ELEMENTS:
                    // Replaces rather than appends, so reading XML into a page that already has
                    // elements leaves only the elements from the XML.
                    InputElements.Clear();
                    InputElements.AddRange(reader.ReadElementContentAsEnumerable<IInputElement>());
                    break;

                case SOFT_KEYS:
                    // Soft keys are consumed as raw inner XML and discarded, which moves the
                    // reader past the whole subtree.
                    reader.ReadInnerXml();
                    break;

                case PAGE_ID:
                case CUSTOMER:
				case VERSION:
				case SEQUENCE:
					// These values are read to advance the reader and then dropped.
					reader.ReadElementContentAsString();
                    break;

				default:
                    // Any other element name fails the whole read instead of being skipped.
                    throw reader.CreateUnexpectedElementException();
            }
        }

        /// <summary>
        /// Stops at the first value that differs from the first one. Example: true, true, false
        /// sets result to true, keeps it on the second value, then returns null on the third; with
        /// no values the starting false is returned.
        /// </summary>
        private static bool? GetSummaryValue(IEnumerable<bool> values)
        {
            bool? result = false;
            var isFirst = true;
            foreach (var value in values)
            {
                if (isFirst)
                {
                    result = value;
                    isFirst = false;
                }
                if (value != result)
                {
                    result = null;
                    break;
                }
            }
            return result;
        }

        #endregion Methods
        #region Instance Control

        private bool _IsVisible = true;

        public Page()
        {
            // Each entry is a factory lambda, so Controller is not touched in the constructor; it
            // is read when a factory runs, and the enabled flag is computed once at that moment
            // from whether a previous or next page exists.
            _Commands = new SynchronizedCommandDictionary<CommandType>
                        {
                            {
                                CommandType.Back,
                                () => new EnableableCommand(
                                    () => Controller.SelectedPage = Controller.GetPreviousPage(this),
                                    Controller.GetPreviousPage(this) != null)
                                },
                            {
                                CommandType.Next,
                                () => new EnableableCommand(() => Controller.SelectedPage = Controller.GetNextPage(this),
                                    Controller.GetNextPage(this) != null)
                                },
                        };
        }

        #endregion Instance Control
        #region ChangeTracker Members

        public event EventHandler IsChangedChanged;

        public bool IsChanged
        {
            get { return _IsChanged; }
            set
            {
                // CompareExchange with 0 and 0 is an atomic read of the pause counter; while any
                // pause is active, assignments are ignored, including setting the flag back to
                // false.
                if (Interlocked.CompareExchange(ref _SuppressIsChange, 0, 0) == 0)
                {
                    if (_IsChanged != value)
                    {
                        _IsChanged = value;
                        OnIsChangedChanged(value);
                    }
                }
            }
        }

        private void OnIsChangedChanged(bool value)
        {
            // Marks the display text with a trailing asterisk while the page has unsaved changes
            // and strips trailing asterisks when cleared, e.g. "Details" becomes "Details*" and
            // then "Details" again; the private setter raises PropertyChanged only if the text
            // actually changes.
            DisplayedPageDesc = value ? DisplayedPageDesc + "*" : DisplayedPageDesc.TrimEnd('*');

            OnIsChangedChanged();
        }

        /// <summary>
        /// Children accept their changes first, then the page flag is cleared; if detection is
        /// paused at that moment, IsChanged stays true.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (var element in this)
            {
                element.AcceptChanges();
            }

            IsChanged = false;
        }

        /// <summary>
        /// Calls nest: each pause must be matched by one ResumeChangeDetection, and detection only
        /// resumes when the counter returns to zero.
        /// </summary>
        internal void PauseChangeDetection()
        {
            Interlocked.Increment(ref _SuppressIsChange);
        }

        internal void ResumeChangeDetection()
        {
            // A resume without a matching pause takes the counter below zero and throws.
            var value = Interlocked.Decrement(ref _SuppressIsChange);
            if (value < 0)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Called by an element that was edited; any non-null element marks the whole page as
        /// changed.
        /// </summary>
        internal void NotifyOfChange([NotNull] IInputElement value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            IsChanged = true;
        }

        #endregion ChangeTracker Members
        #region Notify of events Members

        public event EventHandler VisibleChanged;

        #endregion Notify of events Members

        #region Commanding Members

        private enum CommandType
        {
            Back,
            Next
        }

        /// <summary>
        /// Swapped to null in Dispose, so BackCommand and NextCommand are only usable before
        /// disposal.
        /// </summary>
        private SynchronizedCommandDictionary<CommandType> _Commands;

        public ICommand BackCommand
        {
            get { return _Commands[CommandType.Back]; }
        }

        public ICommand NextCommand
        {
            get { return _Commands[CommandType.Next]; }
        }

        #endregion Commanding Members
        #region Event Definitions

        private void OnIsChangedChanged()
        {
            var eh = IsChangedChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        private void OnVisibleChanged()
        {
            var eh = VisibleChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        #endregion Event Definitions
        #region ValidationResult Members

        internal IEnumerable<ValidationResult> Validate()
        {
            // Deferred: element validation runs only when the returned sequence is enumerated, and
            // results from the elements are concatenated in list order.
            return InputElements.SelectMany(x => x.Validate());
        }

        #endregion ValidationResult Members
        #region DataBinding Members

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The backing field is used instead of the property so disposal neither creates a
                // list nor runs the disposal checks.
                if (_InputElements != null)
                {
                    foreach (var element in _InputElements)
                    {
                        element.Dispose();
                    }
                    _InputElements = null;
                }
                // The exchange takes the dictionary out atomically, so a repeated Dispose finds
                // null and skips Clear.
                var commands = Interlocked.Exchange(ref _Commands, null);
                if (commands != null)
                {
                    commands.Clear();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks depth first, handling an element's children before the element itself; only
        /// elements flagged with BoundValue and having a Binding get the new source.
        /// </summary>
        private static void SetBindingSource(IModuleDataObject value, IInputElement element)
        {
            foreach (var childElement in element)
            {
                SetBindingSource(value, childElement);
            }

            if ((element.Utilization & InputElementUtilization.BoundValue) != 0)
            {
                if (element.Binding != null)
                {
                    element.Binding.Source = value;
                }
            }
        }

        #endregion DataBinding Members

        #region Collection Index Control Members

        internal IInputElementsController Controller
        {
            // Null while the page is not in a collection; Next, Previous and the Back/Next
            // commands read it without a check, so they need the page to be attached first.
            get { return _Pages != null ? _Pages.Controller : null; }
        }

        public Int32 Index
        {
            // Position within the owning collection, or -1 when the page has no parent.
            get { return _Pages != null ? _Pages.IndexOf(this) : -1; }
        }

        private PageCollection _Pages;

        /// <summary>
        /// Called by the owning collection; passing null detaches the page, which makes Controller
        /// null and Index -1.
        /// </summary>
        void IChildOf<PageCollection>.SetParent(PageCollection parent)
        {
            _Pages = parent;
        }

        #endregion


        #region Navigation Members

        public Page Next
        {
            get { return Controller.GetNextPage(this); }
        }

        public Page Previous
        {
            get { return Controller.GetPreviousPage(this); }
        }


        private Int32 _SuppressIsChange;
        private Boolean _IsChanged;

        /// <summary>
        /// This and the following bulk operations touch only the direct elements, in list order;
        /// any passing to child elements is up to each element.
        /// </summary>
        internal void AllowExternalChanges()
        {
            foreach (var element in this)
            {
                element.AllowExternalChanges();
            }
        }

        internal void ApplyDefaultValue()
        {
            foreach (var element in this)
            {
                element.ApplyDefaultValue();
            }
        }

        internal void EvaluateTriggers()
        {
            foreach (var element in this)
            {
                element.EvaluateTriggers();
            }
        }

        internal void LoadBoundValue()
        {
            foreach (var element in this)
            {
                element.LoadBoundValue();
            }
        }

        internal void PreventExternalChanges()
        {
            foreach (var element in this)
            {
                element.PreventExternalChanges();
            }
        }

        #endregion Navigation Members

        internal void SetBindingSource(IModuleDataObject value)
        {
            foreach (var element in this)
            {
                SetBindingSource(value, element);
            }
        }

        public Boolean SetFocus()
        {
            // Any stops at the first element that accepts focus, so later elements are not tried;
            // an empty page returns false.
            return this.Any(x => x.SetFocus(true));
        }

        #region IVisualController<TabPage> Members

        protected override bool TryCreateView(ViewContext context, out TabPage result)
        {
            // A new provider is created for each view request, and the tab page it builds is
            // returned through result.
            IAssociatedItemProvider<Page, ViewContext, TabPage> provider = new PageViewProvider();
            return provider.TryGetItem(this, context, out result);
        }

        #endregion IVisualController<TabPage> Members

        #region Compareators

        public static bool operator >(Page value1, Page value2)
        {
            return Compare(value1, value2) > 0;
        }

        public static bool operator >=(Page value1, Page value2)
        {
            return Compare(value1, value2) >= 0;
        }

        public static bool operator <(Page value1, Page value2)
        {
            return Compare(value1, value2) < 0;
        }

        public static bool operator <=(Page value1, Page value2)
        {
            return Compare(value1, value2) <= 0;
        }

        public static int Compare(Page value1, Page value2)
        {
            // All four comparison operators route through here, and each call creates a new
            // PageComparer.
            return (new PageComparer()).Compare(value1, value2);
        }

        #endregion Compareators
    }
}
