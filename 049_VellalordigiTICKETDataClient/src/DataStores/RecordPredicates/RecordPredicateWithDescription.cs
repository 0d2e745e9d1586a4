/*
 * Bundles a record predicate with its description, known types and object type as freely settable
 * properties.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
	internal class RecordPredicateWithDescription : IRecordPredicateWithDescription
	{
		internal const string ALL_RECORDS_DESCRIPTION = "All Records";

		private string          m_Description;
		private Type[]          m_KnownTypes;
		private Type            m_ObjectType;
		private RecordPredicate m_Predicate;

		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		public Type[] KnownTypes
		{
			get { return m_KnownTypes; }
			set { m_KnownTypes = value; }
		}

		public Type ObjectType
		{
			get { return m_ObjectType; }
			set { m_ObjectType = value; }
		}

		public bool IsAll
		{
			// The check compares only the description text, so any instance whose description
			// equals this constant reports IsAll, whatever Predicate holds.
			get { return m_Description == ALL_RECORDS_DESCRIPTION; }
		}

		public RecordPredicate Predicate
		{
			get
			{
				return m_Predicate;
			}

			set
			{
				m_Predicate = value;
			}
		}
	}
}
