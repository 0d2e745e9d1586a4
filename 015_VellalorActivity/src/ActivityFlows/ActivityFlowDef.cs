/*
 * Adds to an activity definition a named collection of sequence definitions and two references
 * into it: the initial sequence and the default failure sequence. Reading XML stores those two
 * only as names, so their elements can come before or after SequenceDefs. Each property looks its
 * name up in SequenceDefs on first access and caches the result. Writing goes the other way and
 * emits the Name of each resolved sequence.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Vellalor.Activity.ActivityFlows
{
	using Repositories;
	using digiTICKET.Utilities;
	using digiTICKET.Utilities.Converters;
	using digiTICKET.Utilities.Xml;

	/// <summary>
	///   A <see cref="ActivityDef" /> which coordinates transitioning between <see cref="ActivitySequenceDef" /> 's.
	/// </summary>
	public abstract class ActivityFlowDef : ActivityDef, IActivityFlowDef
	{
		#region Field/Property Names

		private const string INITIAL_ACTIVITY = "InitialActivity";
		private const string DEFAULT_FAILURE = "DefaultFailure";
		private const string SEQUENCE_DEFS = "SequenceDefs";

		#endregion

		/// <summary>
		///   The asset identity of the initial activity
		/// </summary>
		private IActivitySequenceDef _InitialActivity;

		/// <summary>
		///   The name of the initial activity asset
		/// </summary>
		private string _InitialActivityName;

		private IActivitySequenceDef _DefaultFailure;
		private string _DefaultFailureName;

		protected ActivityFlowDef()
		{
		}

		protected ActivityFlowDef(TimeSpan defaultTimeout)
			: base(defaultTimeout)
		{
		}


		#region IActivityFlowDef Members

		/// <summary>
		/// Returns null when no name was read. Otherwise SequenceDefs must already be loaded,
		/// because the name is looked up there on first access and the result is kept in
		/// _InitialActivity.
		/// </summary>
		public IActivitySequenceDef InitialActivity
		{
			get
			{
				if (this._InitialActivity == null
					 && !string.IsNullOrEmpty(this._InitialActivityName))
				{
					this._InitialActivity = this.SequenceDefs[this._InitialActivityName];
				}
				return this._InitialActivity;
			}
		}

		#endregion

		#region SequenceDefs

		public ActivitySequenceDefCollection SequenceDefs { get; private set; }

		#endregion

		/// <summary>
		/// Resolved the same lazy way as InitialActivity, from _DefaultFailureName.
		/// </summary>
		public IActivitySequenceDef DefaultFailure
		{
			get
			{
				if (this._DefaultFailure == null
					 && !string.IsNullOrEmpty(this._DefaultFailureName))
				{
					this._DefaultFailure = this.SequenceDefs[this._DefaultFailureName];
				}
				return this._DefaultFailure;
			}
		}


		#region IXmlConvertible Overrides

		protected override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			// Reading the property here forces the name lookup, so the written name comes from the
			// resolved sequence def.
			if (this.InitialActivity != null)
			{
				writer.AddItem(INITIAL_ACTIVITY, this.InitialActivity.Name);
			}
			if (this.DefaultFailure != null)
			{
				writer.AddItem(DEFAULT_FAILURE, this.DefaultFailure.Name);
			}
			writer.AddItem(SEQUENCE_DEFS, this.SequenceDefs);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case INITIAL_ACTIVITY:
					this._InitialActivityName = reader.ReadElementContentAsString();
					break;
				case DEFAULT_FAILURE:
					this._DefaultFailureName = reader.ReadElementContentAsString();
					break;
				case SEQUENCE_DEFS:
					// The collection is created once and then cleared, so a second SequenceDefs
					// element replaces the earlier contents instead of adding to them.
					if (this.SequenceDefs == null)
					{
						this.SequenceDefs = new ActivitySequenceDefCollection();
					}
					this.SequenceDefs.Clear();
					this.SequenceDefs.AddRange(reader.ReadElementContentAsEnumerable<IActivitySequenceDef>());
					break;
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		#endregion
	}
}
