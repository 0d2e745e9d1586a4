namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Reflection;

    using Vellalor.digiTICKET.Data.Client;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Exceptions;

    /// <summary>
    ///     Represents an <see cref="ICustomLookupPropertyDescriptor" /> to
    ///     <see cref="GroupedIdToEvaluationProvider{TEvaluationItem}" /> provider.
    /// </summary>
    public abstract class InputElementGroupedIdToCollectionProvider : GroupedIdToEvaluationProvider<IInputElement>,
    																  ICustomLookupPropertyDescriptor
    {
        private bool _IncludeFallbackValue;

        private String _Name;

        private ICustomLookupPropertyDescriptor _PropertyDescriptor;

        /// <summary>
        ///     Gets the descriptor for the custom lookup, if any.
        /// </summary>
        [CanBeNull]
        protected virtual ICustomLookupDescriptor Descriptor
        {
            get
            {
                // Throws a NullReferenceException only if the field is unset, which the
                // constructor prevents by rejecting a null property descriptor.
                return this._PropertyDescriptor.Descriptor;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether to include the fallback value when retrieving the
        ///     <see cref="GroupedIdToEvaluationProvider{TEvaluationItem}.CollectionDescriptor" />.
        /// </summary>
        protected override bool IncludeFallbackValue
        {
            get
            {
                return this._IncludeFallbackValue;
            }
        }

        /// <summary>
        ///     Gets the name of this <see cref="InputElementGroupedIdToCollectionProvider" />.
        /// </summary>
        protected override string Name
        {
            get
            {
                return this._Name;
            }
        }

        /// <summary>
        ///     Gets the name of this <see cref="ICustomLookupPropertyDescriptor" />.
        /// </summary>
        protected virtual string PropertyName
        {
            get
            {
                return this._PropertyDescriptor.Name;
            }
        }

        /// <summary>
        ///     Gets the <see cref="Type" /> of this <see cref="ICustomLookupPropertyDescriptor" />.
        /// </summary>
        protected virtual Type PropertyType
        {
            get
            {
                return this._PropertyDescriptor.PropertyType;
            }
        }

        /// <summary>
        ///     Gets the custom lookup provider.
        /// </summary>
        protected override IEvaluationTargetProvider<IInputElement> TargetProvider
        {
            get
            {
                // A new target provider is created on every read, so callers that need the same
                // instance must keep their own reference.
                return new InputElementEvaluationTargetProvider();
            }
        }
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="InputElementGroupedIdToCollectionProvider" /> class.
        /// </summary>
        /// <param name="customLookupTypeKey">
        ///     The value of the key <see cref="IParameter" /> for the <see cref="CustomLookup" /> type.
        /// </param>
        /// <param name="name">
        ///     The name of the <see cref="InputElementGroupedIdToCollectionProvider" />.
        /// </param>
        /// <param name="property">
        ///     The <see cref="PropertyInfo" /> describing the property to retrieve the value from.
        /// </param>
        /// <param name="contentIsEncrypted">
        ///     <see langword="true" /> if the file's contents are encrypted; otherwise, <see langword="false" />.
        /// </param>
        /// <param name="comparer">
        ///     The <see cref="IComparer" /> instance (if any).
        /// </param>
        /// <param name="target">
        ///     The element of evaluation logic.
        /// </param>
        protected InputElementGroupedIdToCollectionProvider(String customLookupTypeKey,
                                                            String name,
                                                            PropertyInfo property,
                                                            Boolean contentIsEncrypted,
                                                            IComparer comparer,
                                                            IInputElement target)
            : this(ParameterCache.Default.Lookup<CustomLookup>("Type", customLookupTypeKey),
                   name,
                   property,
                   contentIsEncrypted,
                   comparer,
                   target)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InputElementGroupedIdToCollectionProvider" /> class.
        /// </summary>
        /// <param name="customLookupType">
        ///     The <see cref="IParameter" /> for the <see cref="CustomLookup" /> type.
        /// </param>
        /// <param name="name">
        ///     The name of the <see cref="InputElementGroupedIdToCollectionProvider" />.
        /// </param>
        /// <param name="property">
        ///     The <see cref="PropertyInfo" /> describing the property to retrieve the value from.
        /// </param>
        /// <param name="contentIsEncrypted">
        ///     <see langword="true" /> if the file's contents are encrypted; otherwise, <see langword="false" />.
        /// </param>
        /// <param name="comparer">
        ///     The <see cref="IComparer" /> instance (if any).
        /// </param>
        /// <param name="target">
        ///     The element of evaluation logic.
        /// </param>
        protected InputElementGroupedIdToCollectionProvider([NotNull] IParameter customLookupType,
                                                            [NotNull] String name,
                                                            [NotNull] PropertyInfo property,
                                                            Boolean contentIsEncrypted,
                                                            [NotNull] IComparer comparer,
                                                            [NotNull] IInputElement target)
            : this(CreatePropertyDescriptor(customLookupType, property), name, contentIsEncrypted, comparer, target)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InputElementGroupedIdToCollectionProvider" /> class.
        /// </summary>
        /// <param name="propertyDescriptor">
        ///     The <see cref="ICustomLookupPropertyDescriptor" /> describing the property to retrieve the value from.
        /// </param>
        /// <param name="name">
        ///     The name of the <see cref="InputElementGroupedIdToCollectionProvider" />.
        /// </param>
        /// <param name="contentIsEncrypted">
        ///     <see langword="true" /> if the file's contents are encrypted; otherwise, <see langword="false" />.
        /// </param>
        /// <param name="comparer">
        ///     The <see cref="IComparer" /> instance (if any).
        /// </param>
        /// <param name="target">
        ///     The element of evaluation logic.
        /// </param>
        protected InputElementGroupedIdToCollectionProvider([NotNull] ICustomLookupPropertyDescriptor propertyDescriptor,
                                                            [NotNull] String name,
                                                            Boolean contentIsEncrypted,
                                                            [NotNull] IComparer comparer,
                                                            [NotNull] IInputElement target)
            : this(propertyDescriptor, CreateCollectionDescriptor(propertyDescriptor, contentIsEncrypted, comparer), name, target)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InputElementGroupedIdToCollectionProvider" /> class.
        /// </summary>
        /// <param name="propertyDescriptor">
        ///     The <see cref="ICustomLookupPropertyDescriptor" /> describing the property to retrieve the value from.
        /// </param>
        /// <param name="collectionDescriptor">
        ///     The <see cref="IGroupedIdCollectionDescriptor" /> describing the collection to get the value from.
        /// </param>
        /// <param name="name">
        ///     The name of the <see cref="InputElementGroupedIdToCollectionProvider" />.
        /// </param>
        /// <param name="target">
        ///     The element of evaluation logic.
        /// </param>
        protected InputElementGroupedIdToCollectionProvider([NotNull] ICustomLookupPropertyDescriptor propertyDescriptor,
                                                            [NotNull] IGroupedIdCollectionDescriptor collectionDescriptor,
                                                            [NotNull] String name,
                                                            [NotNull] IInputElement target)
            : base(collectionDescriptor, target)
        {
            if (propertyDescriptor == null)
            {
                throw new ArgumentNullException("propertyDescriptor");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // An empty name is rejected separately from null because the name identifies this
            // provider; a whitespace-only name still passes.
            if (name == String.Empty)
            {
                throw new ArgumentEmptyException("name");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The base constructor has already run with the collection descriptor by this point,
            // so a null target or name is only rejected after that descriptor was built from the
            // property descriptor.
            this._PropertyDescriptor = propertyDescriptor;
            this._Name = name;
            // Drop-down lists only accept values from the list, so the fallback value is offered
            // to every other control type and left out for drop-down lists.
            this._IncludeFallbackValue = target.ControlType != ControlType.DropDownList;
        }

        /// <summary>
        ///     Gets the <see cref="ICustomLookupPropertyDescriptor.Descriptor" />.
        /// </summary>
        ICustomLookupDescriptor ICustomLookupPropertyDescriptor.Descriptor
        {
            get
            {
                return this.Descriptor;
            }
        }

        /// <summary>
        ///     Gets the name of the <see cref="ICustomLookupPropertyDescriptor" />.
        /// </summary>
        String ICustomLookupPropertyDescriptor.Name
        {
            get
            {
                return this.PropertyName;
            }
        }

        /// <summary>
        ///     Gets the <see cref="Type" /> of this <see cref="ICustomLookupPropertyDescriptor" />.
        /// </summary>
        Type ICustomLookupPropertyDescriptor.PropertyType
        {
            get
            {
                return this.PropertyType;
            }
        }

        /// <summary>
        ///     Gets a value based on the specified <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     An <see cref="Object" /> from which the value is to be retrieved.
        /// </param>
        /// <returns>
        ///     An <see cref="Object" /> representing the value of the specified <paramref name="value" />.
        /// </returns>
        Object ICustomLookupPropertyDescriptor.GetValue(Object value)
        {
            // The explicit interface members forward to the protected virtual members so that
            // derived classes can override the value, name and type seen through the interface.
            return this.GetValue(value);
        }

        /// <summary>
        ///     Gets a value based on the specified <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     An <see cref="Object" /> from which the value is to be retrieved.
        /// </param>
        /// <returns>
        ///     An <see cref="Object" /> representing the value of the specified <paramref name="value" />.
        /// </returns>
        protected virtual Object GetValue(Object value)
        {
            return this._PropertyDescriptor.GetValue(value);
        }

        /// <summary>
        /// The comparer may be null here even though the calling constructor marks it as not null;
        /// the descriptor simply stores whatever is passed.
        /// </summary>
        private static IGroupedIdCollectionDescriptor CreateCollectionDescriptor(
            [NotNull] ICustomLookupPropertyDescriptor propertyDecriptor,
            Boolean contentIsEncrypted,
            [CanBeNull] IComparer comparer)
        {
            if (propertyDecriptor == null)
            {
                throw new ArgumentNullException("propertyDecriptor");
            }

            return new InputElementGroupedIdToCollectionDescriptor(propertyDecriptor, contentIsEncrypted, comparer);
        }

        /// <summary>
        /// Both arguments are checked here because this runs inside a constructor chain, before any
        /// constructor body can validate them.
        /// </summary>
        private static ICustomLookupPropertyDescriptor CreatePropertyDescriptor(
            [NotNull] IParameter customLookupType,
            [NotNull] PropertyInfo property)
        {
            if (customLookupType == null)
            {
                throw new ArgumentNullException("customLookupType");
            }

            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            return new CustomLookupPropertyDescriptor(customLookupType, property);
        }

        /// <summary>
        /// Describes the local data file that backs one lookup property, together with the value
        /// type, encryption flag and optional sort comparer used to read it.
        /// </summary>
        private class InputElementGroupedIdToCollectionDescriptor : IGroupedIdCollectionDescriptor
        {
            private IComparer _Comparer;

            private Boolean _ContentIsEncrypted;

            private FileInfo _File;

            private Type _ValueType;

            public InputElementGroupedIdToCollectionDescriptor(
                [NotNull] ICustomLookupPropertyDescriptor propertyDecriptor,
                Boolean contentIsEncrypted,
                [CanBeNull] IComparer comparer)
            {
                if (propertyDecriptor == null)
                {
                    throw new ArgumentNullException("propertyDecriptor");
                }

                // Reading Descriptor.CustomLookupType here throws if the property descriptor has
                // no lookup descriptor, so construction requires one even though Descriptor is
                // marked as possibly null.
                this.ValueType = propertyDecriptor.PropertyType;
                // The file name is "{lookup type key}_{property name}.DVF" in the database folder
                // under the data directory, formatted with the invariant culture; a key of "Make"
                // and a property named "Code" give "Make_Code.DVF".
                this.File =
                    AppConfig.DataDirectory.GetDirectory(LocalDataAccess.DatabaseName)
                             .GetFile(
                                 String.Format(
                                     CultureInfo.InvariantCulture,
                                     "{0}_{1}.DVF",
                                     propertyDecriptor.Descriptor.CustomLookupType.Key,
                                     propertyDecriptor.Name));
                this.ContentIsEncrypted = contentIsEncrypted;
                this.Comparer = comparer;
            }

            public IComparer Comparer
            {
                get
                {
                    return this._Comparer;
                }

                private set
                {
                    this._Comparer = value;
                }
            }

            public Boolean ContentIsEncrypted
            {
                get
                {
                    return this._ContentIsEncrypted;
                }

                private set
                {
                    this._ContentIsEncrypted = value;
                }
            }

            public FileInfo File
            {
                get
                {
                    return this._File;
                }

                private set
                {
                    this._File = value;
                }
            }

            public Type ValueType
            {
                get
                {
                    return this._ValueType;
                }

                private set
                {
                    this._ValueType = value;
                }
            }
        }
    }
}
