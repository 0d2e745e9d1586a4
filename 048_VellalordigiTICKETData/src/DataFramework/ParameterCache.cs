/*
 * Caches parameter records by integer id and groups them by a case-insensitive category string,
 * answering lookups by id, by category, and by key, description or text within a category. A
 * category comes from a ParameterCategoryAttribute on a property or type, so callers can ask for
 * the parameters behind a data property, a binding path or an attributed type, and these routes
 * end in Lookup(string). The Get and Lookup families throw on bad input or missing attributes; the
 * Try families report failure by return value. The class also maps parameters to shared category
 * objects and resolves change sets asynchronously with a server template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// The constructor is private, so other code reaches the cache through the single shared
    /// instance exposed by Default.
    /// </summary>
    public class ParameterCache : DatabaseObjectCacheBase<int, string, IParameter>, IAssociatedItemProvider<IParameter, INamed>, IAssociatedItemProvider<INamed>, IAssociatedItemProvider, DataObjects.IChangeSetResolver
    {
        /// <summary>
        /// INamed wrapper for a category name; equality and hashing use only Name with ordinal,
        /// case-sensitive comparison, so two instances with the same text are interchangeable as
        /// set members.
        /// </summary>
        private class NamedCategory : INamed, IEquatable<NamedCategory>
        {
            public NamedCategory(string name)
            {
                this.Name = name;
            }

            public string Name { get; private set; }



            public override int GetHashCode() { return this.Name.GetHashCode(); }
            public override bool Equals(object obj) { return this.Equals(obj as NamedCategory); }

            public bool Equals(NamedCategory other) { return other != null && this.Name == other.Name; }
        }

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above the
        /// Default property's initializer; moved below it, Default would capture null.
        /// </summary>
        private static ParameterCache _Default = new ParameterCache();

        /// <summary>
        /// Template sent when loading: a lookup group named after ObjectType, which here gives the
        /// name of the Parameter type.
        /// </summary>
        protected override IDatabaseObject LoadTemplate => new LookupGroup { Name = this.ObjectType.Name };

        public override System.Type ObjectType => typeof(Parameter);

        /// <summary>
        /// Holds the one NamedCategory per category name handed out by TryGetItem, and also serves
        /// as that method's lock object.
        /// </summary>
        private ISet<INamed> _Categories = new HashSet<INamed>();
        /// <summary>
        /// The alternate keys of the base cache, i.e. the category names currently grouped there,
        /// compared without regard to case.
        /// </summary>
        public IEnumerable<string> ParameterCategories
        {
            get { return this.AltKeys; }
        }

        /// <summary>
        /// Parameters are ordered by their own IComparable implementation, primary keys are
        /// compared as plain ints, and each parameter's Category is the alternate key, matched with
        /// OrdinalIgnoreCase, so "Status" and "STATUS" address the same group.
        /// </summary>
        private ParameterCache()
          : base(ComparableComparer<IParameter>.Default, EqualityComparer<int>.Default, x => x.Category, StringComparer.OrdinalIgnoreCase)
        {}

        
        /// <summary>
        /// Shared last step of the throwing resolvers: a null attribute or an empty Category both
        /// raise an exception here, whereas TryGetParameterCategory(attribute) turns the same cases
        /// into false.
        /// </summary>
        private string GetParameterCategory(ParameterCategoryAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            if (string.IsNullOrEmpty(attribute.Category))
                throw new System.InvalidOperationException("ParameterCategory is empty");

            return attribute.Category;
        }

        /// <summary>
        /// A property without the attribute throws InvalidOperationException rather than returning
        /// null.
        /// </summary>
        public string GetParameterCategory(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
                throw new ArgumentNullException("propertyInfo");

            ParameterCategoryAttribute attribute;
            if (!propertyInfo.TryGetCustomAttribute(out attribute))
                throw new System.InvalidOperationException(string.Format("Property '{0}' does not have an attribute for ParameterCategory", propertyInfo.Name));

            return this.GetParameterCategory(attribute);
        }

        /// <summary>
        /// Type.GetProperty finds public properties by case-sensitive name; the PropertyInfo
        /// overload then reads the attribute, so an unknown property name and an unattributed
        /// property both end in InvalidOperationException.
        /// </summary>
        public string GetParameterCategory(Type parentObjectType, string propertyName)
        {
            if (parentObjectType == null)
                throw new ArgumentNullException("parentObjectType");

            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            if (propertyName == string.Empty)
                throw new ArgumentEmptyException("propertyName");

            var propertyInfo = parentObjectType.GetProperty(propertyName);
            if (propertyInfo == null)
                throw new System.InvalidOperationException(string.Format("Type '{0}' does not contain the property '{1}'", parentObjectType.FriendlyName(), propertyName));

            return this.GetParameterCategory(propertyInfo);
        }

        public string GetParameterCategory<T>(string name) where T : IDataFramework
        {
            return this.GetParameterCategory(typeof(T), name);
        }

        /// <summary>
        /// Unlike the property-based overloads, this reads the attribute placed on the type itself.
        /// </summary>
        public string GetParameterCategory(Type parameterType)
        {
            if (parameterType == null)
                throw new ArgumentNullException("parameterType");
            ParameterCategoryAttribute attribute;
            if (!parameterType.TryGetCustomAttribute(out attribute))
                throw new System.InvalidOperationException(string.Format("Type '{0}' does not have an attribute for ParameterCategory", parameterType.Name));

            return this.GetParameterCategory(attribute);
        }


        /// <exception cref="System.InvalidOperationException">The provided property does not have a <see cref="ParameterCategoryAttribute"/></exception>
        /// <exception cref="System.ArgumentException">The provided property is <c>null</c></exception>
        public IReadOnlyList<IParameter> GetParameters(PropertyInfo property)
        {
            return this.Lookup(this.GetParameterCategory(property));
        }

        public IReadOnlyList<IParameter> GetParameters(Type parentObjectType, string propertyName)
        {
            return this.Lookup(GetParameterCategory(parentObjectType, propertyName));
        }

        public IReadOnlyList<IParameter> GetParameters<T>(string propertyName)
          where T : IDataFramework
        {
            return this.Lookup(this.GetParameterCategory<T>(propertyName));
        }

        /// <summary>
        /// Uses the non-throwing resolver and then throws its own message, so a missing attribute
        /// and an empty category both surface as the same InvalidOperationException naming the
        /// type.
        /// </summary>
        public IReadOnlyList<IParameter> GetParameters(Type parameterType)
        {
            if (parameterType == null)
                throw new ArgumentNullException("parameterType");
            string category;
            if (!TryGetParameterCategory(parameterType, out category))
                throw new System.InvalidOperationException(string.Format("Type '{0}' does not have an attribute for ParameterCategory", parameterType.FriendlyName()));
            return this.Lookup(category);
        }

        /// <summary>
        /// Works only for bindings whose target is a parameter type; the category comes from the
        /// attribute on the property named by the last path element, looked up on that element's
        /// source type. For a path Order.Status, the Status property supplies the category.
        /// </summary>
        public IReadOnlyList<IParameter> GetParameters(Vellalor.digiTICKET.Utilities.Binding.IDataBinding binding)
        {
            if (binding == null)
                throw new ArgumentNullException("binding");
            if (!typeof(IParameter).IsAssignableFrom(binding.TargetType))
                throw new ArgumentException("Binding does not point to a parameter");
            // The final path element is the one that produces the bound value, so it names the
            // property carrying the attribute.
            Vellalor.digiTICKET.Utilities.Binding.IDataBindingElement element = binding.Path[binding.Path.Count - 1];
            PropertyInfo property = element.SourceType.GetProperty(element.Name);
            if (property == null)
                throw new System.ArgumentException("Unable to get parameters from binding element");

            return this.GetParameters(property);
        }

        public IParameter Lookup(int parameterId)
        {
            // Negative ids are rejected, but zero is accepted and yields null without touching the
            // cache, so an unset id stored as 0 reads as no parameter; positive ids go to the base
            // indexer.
            if (parameterId < 0) //ZERO allowed!
                throw new ArgumentOutOfRangeException("parameterId");
            return parameterId <= 0 ? null : this[parameterId];
        }

        /// <summary>
        /// Core category lookup that the other category-based lookups end in; the base matches the
        /// category without regard to case.
        /// </summary>
        public IReadOnlyList<IParameter> Lookup(
          [NotNullAttribute]
      string category)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (category == string.Empty)
                throw new ArgumentEmptyException("category");

            return this.AltGetValue(category);
        }

        public IReadOnlyList<IParameter> Lookup([NotNullAttribute] PropertyInfo category)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            return Lookup(this.GetParameterCategory(category));
        }

        public IParameter Lookup(
          [NotNullAttribute]
        PropertyInfo category, string key)
        {
            if (category == null)
                throw new ArgumentNullException("category");


            return this.Lookup(this.GetParameterCategory(category), key);
        }


        public IReadOnlyList<IParameter> Lookup([NotNullAttribute] Type type, string propertyName)
        {
            if (type == null)
                throw new ArgumentNullException("type");


            return this.Lookup(this.GetParameterCategory(type, propertyName));
        }

        public IReadOnlyList<IParameter> Lookup<T>(string propertyName) where T : IDataFramework
        {
            return this.Lookup(this.GetParameterCategory(typeof(T), propertyName));
        }

        public IParameter Lookup<T>(string propertyName, string key) where T : IDataFramework
        {
            return this.Lookup(this.GetParameterCategory(typeof(T), propertyName), key);
        }

        /// <summary>
        /// Key match is ordinal and case-insensitive; when several parameters share a key, the
        /// first in the category list wins, and no match gives null.
        /// </summary>
        public IParameter Lookup(string category, string key)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (category == string.Empty)
                throw new ArgumentEmptyException("category");

            if (key == null)
                throw new ArgumentNullException("key");

            if (key == string.Empty)
                throw new ArgumentEmptyException("key");

            return this.Lookup(category).FirstOrDefault(x => key.Equals(x.Key, StringComparison.OrdinalIgnoreCase));
        }

        public IParameter LookupByDescription(string category, string description)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (category == string.Empty)
                throw new ArgumentEmptyException("category");

            if (description == null)
                throw new ArgumentNullException("description");

            if (description == string.Empty)
                throw new ArgumentEmptyException("description");

            // Same pattern as Lookup(category, key) but matched against Description; duplicates
            // resolve to the first match.
            return this.Lookup(category).FirstOrDefault(x => description.Equals(x.Description, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The error flag on Obsolete makes any call site fail to compile; the body only forwards
        /// to Lookup(category, key).
        /// </summary>
        [Obsolete("Use Lookup(category, key)", true)]
        public IParameter LookupByKey(string category, string key)
        {
            return this.Lookup(category, key);
        }

        public IParameter LookupByText(string category, string text)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (category == string.Empty)
                throw new ArgumentEmptyException("category");

            if (text == null)
                throw new ArgumentNullException("text");

            if (text == string.Empty)
                throw new ArgumentEmptyException("text");

            // SingleOrDefault, unlike the key and description lookups, throws
            // InvalidOperationException if two parameters in the category have the same text
            // ignoring case; zero matches give null.
            return this.Lookup(category).SingleOrDefault(x => text.Equals(x.Text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null attribute or a null or empty Category gives false with result null, so callers
        /// can test either the return value or result.
        /// </summary>
        public bool TryGetParameterCategory(ParameterCategoryAttribute attribute, out string result)
        {
            result = ((attribute != null) && (!string.IsNullOrEmpty(attribute.Category))) ? attribute.Category : null;
            return result != null;

        }

        /// <summary>
        /// Each step short-circuits: a null property or a missing attribute returns false with
        /// result still null from the first assignment.
        /// </summary>
        public bool TryGetParameterCategory(PropertyInfo propertyInfo, out string result)
        {
            result = null;
            ParameterCategoryAttribute attribute;
            return propertyInfo != null
              && propertyInfo.TryGetCustomAttribute(out attribute)
              && TryGetParameterCategory(attribute, out result);
        }

        /// <summary>
        /// TryGetProperty is used instead of GetProperty so a missing property yields false rather
        /// than an exception; a null or empty property name also yields false.
        /// </summary>
        public bool TryGetParameterCategory(Type parentObjectType, string propertyName, out string result)
        {
            result = null;
            PropertyInfo propertyInfo;
            return parentObjectType != null
              && !string.IsNullOrEmpty(propertyName)
              && parentObjectType.TryGetProperty(propertyName, out propertyInfo)
              && TryGetParameterCategory(propertyInfo, out result);
        }

        public bool TryGetParameterCategory<T>(string propertyName, out string result)
        {
            return TryGetParameterCategory(typeof(T), propertyName, out result);
        }

        public bool TryGetParameterCategory(Type parameterType, out string result)
        {
            result = null;
            ParameterCategoryAttribute attribute;
            return parameterType != null
                && parameterType.TryGetCustomAttribute(out attribute)
                && TryGetParameterCategory(attribute, out result);
        }

        /// <summary>
        /// result is non-null only when a category was found and Lookup(category) returned a list;
        /// the return value mirrors that.
        /// </summary>
        public bool TryGetParameters(PropertyInfo property, out IReadOnlyList<IParameter> result)
        {
            string category;
            result = TryGetParameterCategory(property, out category) ? Lookup(category) : null;
            return result != null;
        }

        public bool TryGetParameters(Type parentObjectType, string propertyName, out IReadOnlyList<IParameter> result)
        {
            string category;
            result = TryGetParameterCategory(parentObjectType, propertyName, out category)
              ? Lookup(category)
              : null;
            return result != null;
        }

        public bool TryGetParameters<T>(string propertyName, out IReadOnlyList<IParameter> result)
            where T : IDataFramework
        {
            return TryGetParameters(typeof(T), propertyName, out result);
        }

        public bool TryGetParameters([CanBeNull] Type parameterType, out IReadOnlyList<IParameter> result)
        {
            string category;
            // The && binds tighter than ?:, so the whole null-and-resolve test is the condition
            // and Lookup runs only when both parts hold.
            result = (parameterType != null) && TryGetParameterCategory(parameterType, out category) ? Lookup(category) : null;
            return result != null;
        }

        /// <summary>
        /// Only the cache lookup is tolerant here: the category is resolved with the throwing
        /// GetParameterCategory, so a bad type, property name or missing attribute still raises an
        /// exception instead of returning false.
        /// </summary>
        public bool TryLookup<T>(string propertyName, out IReadOnlyList<IParameter> result)
            where T : IDataFramework
        {
            string category = this.GetParameterCategory(typeof(T), propertyName);
            return this.TryLookup(category, out result);
        }

        public bool TryLookup<T>(string propertyName, string key, out IParameter result)
            where T : IDataFramework
        {
            string category = this.GetParameterCategory(typeof(T), propertyName);
            return this.TryLookup(category, key, out result);
        }

        /// <summary>
        /// Null or empty category or key returns false before touching the cache; otherwise the
        /// first parameter whose key matches ignoring case is returned through TryGetFirst.
        /// </summary>
        public bool TryLookup(string category, string key, out IParameter result)
        {
            result = null;
            if ((string.IsNullOrEmpty(category)) || (string.IsNullOrEmpty(key)))
                return false;

            return this.Lookup(category).TryGetFirst(x => key.Equals(x.Key, StringComparison.OrdinalIgnoreCase), out result);
        }

        public bool TryLookup(
          string category, out IReadOnlyList<IParameter> result)
        {
            result = null;
            // Reads through AltTryGetValue, so whether the category exists is reported by the
            // return value; a null or empty category short-circuits to false.
            return !string.IsNullOrEmpty(category) && AltTryGetValue(category, out result);
        }

        /// <summary>
        /// Only a null description is rejected up front; an empty string goes to the match and
        /// finds only parameters whose Description is also empty.
        /// </summary>
        public bool TryLookupByDescription(string category, string description, out IParameter result)
        {
            result = null;
            if ((string.IsNullOrEmpty(category)) || (description == null))
                return false;

            return this.Lookup(category).TryGetFirst(x => description.Equals(x.Description, StringComparison.OrdinalIgnoreCase), out result);
        }

        /// <summary>
        /// Built on TryLookup(category, out list) rather than Lookup(category), so an unknown or
        /// empty category gives false; the key must be non-empty.
        /// </summary>
        internal bool TryLookupByKey(string category, string key, out IParameter result)
        {
            result = null;
            if (string.IsNullOrEmpty(key))
                return false;

            IReadOnlyList<IParameter> parameters;
            return this.TryLookup(category, out parameters)
                    && parameters.TryGetFirst(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase), out result);
        }

        /// <summary>
        /// Casts the untyped value to IParameter; a null value passes the cast and ends as false in
        /// the typed overload.
        /// </summary>
        bool IAssociatedItemProvider<INamed>.TryGetItem(object value, out INamed result) { return this.TryGetItem((IParameter)value, out result); }

        /// <summary>
        /// Maps a parameter to the shared NamedCategory for its Category, creating it on first
        /// request; a null parameter returns false.
        /// </summary>
        public bool TryGetItem(IParameter value, out INamed result)
        {
            result = null;

            if (value != null)
            {
                bool gotLock = false;

                try
                {
                    // Looking up and adding under one lock keeps two threads from both adding an
                    // item for the same category, so each category name maps to one shared
                    // NamedCategory instance.
                    Monitor.Enter(_Categories, ref gotLock);

                    // This match uses ==, ordinal and case-sensitive, while the base cache groups
                    // categories ignoring case, so "Status" and "status" get separate
                    // NamedCategory objects though they share one parameter list.
                    if (!_Categories.TryGetFirst(x => x.Name == value.Category, out result))
                    {
                        result = new NamedCategory(value.Category);
                        _Categories.Add(result);
                    }
                }
                finally
                {
                    // Monitor.Enter sets gotLock only when the lock was actually taken, so Exit
                    // runs only when the lock is owned, even if Enter fails with an exception.
                    if (gotLock)
                        Monitor.Exit(_Categories);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Non-generic form of the same mapping: it returns the NamedCategory as object, or null
        /// with false for a null parameter.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            INamed item;
            result = this.TryGetItem((IParameter)value, out item)
                && item != null
                    ? item
                    : null;
            return result != null;
        }


        /// <summary>
        /// Built anew on each read: a Parameter requesting all template parts and marked Active,
        /// passed as the template to change-set resolution.
        /// </summary>
        private IDatabaseObject ServerTemplate
        {
            get
            {
                return new Parameter(DataFrameworkObject.AllAvailableTemplateParts)
                {
                    Active = true
                };
            }
        }

        /// <summary>
        /// Exposes the base class's last check date and this cache's object type to change-set
        /// consumers.
        /// </summary>
        DateTime? DataObjects.IChangeSetResolver.LastCheckDate { get { return base.LastCheckDate; } }

        System.Type DataObjects.IChangeSetResolver.ObjectType { get { return this.ObjectType; } }

        /// <summary>
        /// Delegates to the base's asynchronous BeginGetExists; complete it with EndGetTargetExists
        /// on the returned IAsyncResult.
        /// </summary>
        public IAsyncResult BeginGetTargetExists(IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            return this.BeginGetExists(credentials, callback, state);
        }

        /// <summary>
        /// Credentials are checked before the async work starts, so a null value throws on the
        /// calling thread; changeSet is passed through as given.
        /// </summary>
        IAsyncResult DataObjects.IChangeSetResolver.BeginTryResolveChangeSet(IApplicationCredentials credentials, DataObjects.IChangeSet changeSet, AsyncCallback callback, object state)
        {
            if (credentials == null)
                throw new ArgumentNullException("credentials");

            DebugX.WriteLine("{0}.BeginTryResolveChangeSet()", this.GetType().Name);
            // Runs TryResolveChangeSet with the credentials, the change set and a fresh server
            // template through the utility AsyncResult, whose bool outcome EndTryResolveChangeSet
            // later collects.
            return Utilities.Threading.AsyncResult.Begin(callback, state, new Func<IApplicationCredentials, DataObjects.IChangeSet, IDatabaseObject, bool>(TryResolveChangeSet), credentials, changeSet, this.ServerTemplate);
        }

        public bool EndGetTargetExists(IAsyncResult ar, out Exception error)
        {
            return this.EndGetExists(ar, out error);
        }

        bool DataObjects.IChangeSetResolver.EndTryResolveChangeSet(IAsyncResult ar, out Exception error)
        {
            DebugX.WriteLine("{0}.EndTryResolveChangeSet()", this.GetType().Name);
            // Completes the resolution started by BeginTryResolveChangeSet; the bool outcome and
            // any exception come back from the utility AsyncResult.
            return Utilities.Threading.AsyncResult.End<bool>(ar, false, out error);
        }

        /// <summary>
        /// Read-only auto-property initialized from _Default; its correctness depends on the
        /// ordering noted on that field.
        /// </summary>
        public static ParameterCache Default { get; }= _Default;
    }
}
