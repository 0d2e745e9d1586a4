/*
 * Keeps one process-wide cache of groups keyed by integer id. Each group also gets a
 * case-insensitive name key taken from its Name. The change-set machinery can query and resolve
 * groups through the IChangeSetResolver members. Callers reach the cache through Default; lookups
 * by id go through the base indexer, while lookups by name scan the cached items. The resolver
 * path wraps the base TryResolveChangeSet in an AsyncResult and hands it a freshly built Group
 * template; the matching End call reads the outcome back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class GroupCache : DatabaseObjectCacheBase<Int32, String, IGroup>, IChangeSetResolver
    {
        /// <summary>
        /// Private, so Default is the only instance. Names are compared with
        /// StringComparer.OrdinalIgnoreCase, so "Admins" and "ADMINS" give the same name key.
        /// </summary>
        private GroupCache()
            : base(
                null, 
                EqualityComparer<int>.Default, 
                x => x.Name, 
                StringComparer.OrdinalIgnoreCase)
        { 
        }

        public IGroup Lookup(Int32 groupId)
        {
            // Ids below 1 are rejected before the cache is touched, so zero and negative ids throw
            // instead of reaching the indexer.
            if (groupId < 1)
            {
                throw new ArgumentOutOfRangeException("groupId");
            }

            return this[groupId];
        }

        [NotNull]
        public IEnumerable<IGroup> LookupByName([NotNull] String name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (name == String.Empty)
                throw new ArgumentEmptyException("name");

            // Scans every cached group instead of using the name key, and returns a deferred LINQ
            // sequence. Matches are worked out again each time the result is enumerated, and
            // several groups sharing a name all come back.
            return this.Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, name));
        }

        protected override IDatabaseObject LoadTemplate
        {
            get 
            { 
                // The template's Name is the type name of ObjectType, here Group.
                return new LookupGroup 
                { 
                    Name = this.ObjectType.Name 
                }; 
            }
        }

        public override Type ObjectType 
        { 
            get { return typeof(Group); } 
        }

        public static GroupCache Default
        {
            get { return GroupCache._Default; } 
        }

        #region [ IChangeSetResolver ]

        /// <summary>
        /// Builds a new Group on every access, so changes made during one resolve call never carry
        /// into the next. The first GroupUsers entry is switched active and its select filter made
        /// optional.
        /// </summary>
        IDatabaseObject ServerTemplate
        {
            get
            {
                var group = new Group(DataFrameworkObject.AllAvailableTemplateParts);
                group.Active = true;
                group.GroupUsers[0].Active = true;
                group.GroupUsers[0].SelectFilter.IsRequired = false;
                return group;
            }
        }

        DateTime? IChangeSetResolver.LastCheckDate
        {
            get { return base.LastCheckDate; }
        }

        Type IChangeSetResolver.ObjectType
        {
            get { return this.ObjectType; }
        }

        public IAsyncResult BeginGetTargetExists(IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            return this.BeginGetExists(credentials, callback, state);
        }

        IAsyncResult IChangeSetResolver.BeginTryResolveChangeSet(IApplicationCredentials credentials, IChangeSet changeSet, AsyncCallback callback, object state)
        {
            if (credentials == null) 
                throw new ArgumentNullException("credentials");

            DebugX.WriteLine("{0}.BeginTryResolveChangeSet()", GetType().Name);

            // TryResolveChangeSet runs with the credentials, the change set and a fresh server
            // template; its bool result is read back through EndTryResolveChangeSet.
            return AsyncResult.Begin(
                callback, 
                state, 
                (Func<IApplicationCredentials, IChangeSet, IDatabaseObject, bool>)this.TryResolveChangeSet, 
                credentials,
                changeSet,
                ServerTemplate);
        }

        public bool EndGetTargetExists(IAsyncResult ar, out Exception error)
        {
            return this.EndGetExists(ar, out error);
        }

        bool IChangeSetResolver.EndTryResolveChangeSet(IAsyncResult ar, out System.Exception error)
        {
            DebugX.WriteLine("{0}.EndTryResolveChangeSet()", GetType().Name);

            return AsyncResult.End(ar, false, out error);
        }

        #endregion

        /// <summary>
        /// The static initializer creates the shared instance before Default is first read.
        /// </summary>
        static GroupCache _Default = new GroupCache();
    }
}
