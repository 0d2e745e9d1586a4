/*
 * Base for record filters over a given object type: subclasses supply the match test, an emptiness
 * flag and a text description used by ToString.
 */
using System;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates
{
	public abstract class QueryPredicate
	{
		internal Type ObjectType { get; private set; }

		internal Type[] KnownTypes { get; private set; }

		protected QueryPredicate(Type objectType, Type[] knownTypes)
		{
			if (objectType == null)
				throw new ArgumentNullException("objectType");

			ObjectType = objectType;
			KnownTypes = knownTypes;
		}

		internal abstract bool IsEmpty { get; }

		#region Methods

		internal bool Invoke(IdtdConnection connection, IRecord value)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			if (value == null)
				throw new ArgumentNullException("value");

			// An empty predicate matches every record without building a context; otherwise the
			// subclass decides through a context holding the connection, the record and this
			// predicate.
			return (IsEmpty || Invoke(new RecordPredicateContext(connection, value, this)));
		}

		internal abstract bool Invoke(RecordPredicateContext context);

		#endregion

		#region Overridden methods

		public override string ToString()
		{
			return GetQueryDescription();
		}

		protected abstract string GetQueryDescription();

		#endregion
	}
}
