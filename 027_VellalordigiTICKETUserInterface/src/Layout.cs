/*
 * Base class for layout nodes that form a tree. Each layout has a name, a parent, an observable
 * list of children, validation rules, extensions and a data context that comes from the parent
 * until it is set. Children are held in a ChildCollection owned by this layout and exposed through
 * ILayout only as a read-only wrapper over that same collection. SetValueFromXml handles elements
 * by name and hands unknown names down to LayoutUi. WriteXml emits Name, the inherited settings,
 * validations, XML-capable extensions and then the children.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Collections.ReadOnly;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.UserInterface.ValidationRules;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class Layout : LayoutUi, ILayout
    {
        private const string BEHAVIORS = "Behaviors";
        private const string CHILDREN = "Children";
        private const string EXTENSIONS = "Extensions";
        private const string IS_SELECTED = "IsSelected";
        private const string NAME = "Name";
        private const string PARENT = "Parent";
        private const string VALIDATIONS = "Validations";

        /// <summary>
        /// Sentinel marking a data context that was never assigned. Assigning null is a different
        /// state: it stops inheritance and yields null.
        /// </summary>
        private static readonly object _DataContextNotSet = new object();
        private ReadOnlyObservableList<ILayout> _Children;
        private IExtensionCollection<ILayout> _Extensions;
        private bool _IsSelected;
        private ILayout _Parent;
        private ICollection<IValidationRule> _Validations;

        protected Layout()
        {
            // A fresh GUID in "N" format, 32 hex digits without hyphens, is the default name until
            // XML supplies another one.
            Name = System.Guid.NewGuid().ToString("N");
            Children = new ChildCollection<ILayout, ILayout>(this);
            // The read-only wrapper is built over the same collection, so ILayout.Children
            // reflects every later change to Children.
            _Children = new ReadOnlyObservableList<ILayout>(Children);
        }

        /// <summary>
        /// Identifier of the layout kind, exposed through ILayout.LayoutType.
        /// ValuedLayout&lt;T&gt;, for example, supplies the type argument's name.
        /// </summary>
        protected abstract string LayoutType { get; }

        protected ChildCollection<ILayout, ILayout> Children { get; private set; }

        protected ILayout Parent
        {
            get
            {
                return _Parent;
            }
            private set
            {
                if (!object.Equals(_Parent, value))
                {
                    var oldValue = _Parent;
                    _Parent = value;
                    OnParentChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Public way to reach the private Parent setter. Setting an equal parent again raises
        /// nothing.
        /// </summary>
        public void SetParent(ILayout parent)
        {
            Parent = parent;
        }

        public IExtensionCollection<ILayout> Extensions
        {
            get
            {
                if (_Extensions == null)
                {
                    _Extensions = new ExtensionCollection<ILayout>(this);
                }
                return _Extensions;
            }
        }

        IReadOnlyList<ILayout> ILayout.Children
        {
            get
            {
                return _Children;
            }
        }

        private object _DataContext = _DataContextNotSet;

        public object DataContext
        {
            get
            {
                // The sentinel is resolved on every read. An unset context therefore follows the
                // parent's current DataContext, and is null when there is no parent.
                return GetActualDataContextFromValue(_DataContext);
            }
            set
            {
                // This is a reference comparison, so an equal but distinct object still counts as
                // a change. OnDataContextChanged receives resolved values. Example: if the context
                // is unset while the parent's context is P, setting it to P reports old P and new
                // P.
                if (_DataContext != value)
                {
                    var oldValue = _DataContext;
                    _DataContext = value;
                    OnDataContextChanged(GetActualDataContextFromValue(oldValue), GetActualDataContextFromValue(value));
                }
            }
        }

        public virtual bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    OnPropertyChanged(IS_SELECTED);
                }
            }
        }

        string ILayout.LayoutType
        {
            get
            {
                return LayoutType;
            }
        }

        public string Name { get; private set; }

        ILayout ILayout.Parent
        {
            get
            {
                return Parent;
            }
        }

        public ICollection<IValidationRule> Validations
        {
            get
            {
                if (_Validations == null)
                {
                    _Validations = new List<IValidationRule>();
                }
                return _Validations;
            }
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        private object GetActualDataContextFromValue(object value)
        {
            return ReferenceEquals(value, _DataContextNotSet) ?
                (Parent != null ? Parent.DataContext : null) :
                value;
        }

        /// <summary>
        /// Empty override, so a DataContext change raises no PropertyChanged. This includes an
        /// inherited context that changes through a new parent.
        /// </summary>
        protected override void OnDataContextChanged(object oldValue, object newValue)
        {
        }

        protected virtual void OnParentChanged(
            ILayout oldValue, ILayout newValue)
        {
            // Only a "Parent" notification is raised. A layout with an unset data context gets no
            // separate data context notification, even though its resolved value may now differ.
            OnPropertyChanged(PARENT);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case VALIDATIONS:
                    // Clear followed by AddRange makes each element replace earlier contents, so
                    // when an element is repeated only the last one is kept.
                    Validations.Clear();
                    Validations.AddRange(reader.ReadElementContentAsEnumerable<IValidationRule>());
                    break;
                // "Behaviors" is read exactly like "Extensions", but only "Extensions" is ever
                // written.
                case BEHAVIORS:
                case EXTENSIONS:
                    Extensions.Clear();
                    Extensions.AddRange(reader.ReadElementContentAsEnumerable<IXmlExtension<ILayout>>());
                    break;
                case CHILDREN:
                    Children.Clear();
                    Children.AddRange(reader.ReadElementContentAsEnumerable<ILayout>());
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Only extensions that implement IXmlExtension&lt;ILayout&gt; are written, so other
        /// extensions are not persisted. Children come last, after everything else.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(NAME, Name);
            base.WriteXml(writer);
            writer.AddItem(VALIDATIONS, Validations);
            writer.AddItem(EXTENSIONS, Extensions.FindAll<IXmlExtension<ILayout>>());
            writer.AddItem(CHILDREN, Children);
        }
    }
}
