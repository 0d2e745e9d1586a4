/*
 * Holds the static settings an Activity reads: a timeout and a repository map of source and target
 * names, read from and written to XML. Subclasses supply the source names and may extend the
 * target names. Reading a Repository element builds the RepositoryDef from those names before
 * deserializing into it, then makes sure an Error target exists. Activity.OnCompleted writes
 * failures to that target, and SetTargetValue throws if the key is missing. With the default
 * Timeout of TimeSpan.MaxValue, Activity.Invoke starts no timer.
 */
using System;
using System.Linq;
using System.Xml;

namespace Vellalor.Activity
{
	using Repositories;
	using digiTICKET.ActivityFlowLibrary.Repositories;
	using digiTICKET.Utilities;
	using digiTICKET.Utilities.Converters;
	using digiTICKET.Utilities.Xml;

	public abstract class ActivityDef : ActivityKey, IActivityDef
	{
		#region Field/Property Names

		private const string REPOSITORY = "Repository";
		private const string TIMEOUT = "Timeout";
		public const string INPUT_DATA = "InputData";
		public const string OUTPUT_DATA = "OutputData";

		private const string ERROR = "Error";

		#endregion

		/// <summary>
		/// Kept so that WriteXml can leave out Timeout while it still equals the default; a def
		/// built with 30 seconds writes no Timeout element until the value changes.
		/// </summary>
		private readonly TimeSpan _DefaultTimeout;

		protected ActivityDef()
			: this(TimeSpan.MaxValue)
		{
		}

		protected ActivityDef(TimeSpan defaultTimeout)
		{
			this._DefaultTimeout = defaultTimeout;
			this.Timeout = defaultTimeout;
		}

		#region Repository Definitions

		protected abstract string[] RepositorySourceNames { get; }

		protected virtual string[] RepositoryTargetNames
		{
			get
			{
				return new[] { ERROR };
			}
		}

		#endregion

		#region IActivityDef Members

		public RepositoryDef Repository { get; private set; }

		public TimeSpan Timeout { get; protected set; }

		#endregion

		#region IXmlConvertible Overrides

		protected override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			if (this.Timeout != _DefaultTimeout)
			{
				writer.AddItem(TIMEOUT, this.Timeout, SystemTypeConverter<TimeSpan>.Default);
			}
			writer.AddItem(REPOSITORY, this.Repository);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			string key;
			switch (reader.Name)
			{
				case TIMEOUT:
					this.Timeout = reader.ReadElementContentAs(SystemTypeConverter<TimeSpan>.Default);
					break;
				case REPOSITORY:
					this.Repository = new RepositoryDef(this.RepositorySourceNames, this.RepositoryTargetNames);
					Serialization.Deserialize(this.Repository, reader);
					if (this.Repository.Targets == null)
					{
						this.Repository.Targets = new RepositoryItemCollection(new[] { ERROR });
					}
					// If no target is named Error, one mapping Error to Error is added; if an
					// entry exists but the lookup reports no mapping, it is reset to Error.
					if (!this.Repository.Targets.Any(x => x.Name == ERROR))
					{
						this.Repository.Targets.Add(new RepositoryItem("Error", "Error"));
					}
					else if (!this.Repository.Targets.TryGetValue(ERROR, out key))
					{
						this.Repository.Targets[ERROR] = ERROR;
					}
					break;
				default:
					base.SetValueFromXml(reader);
					break;
			}
		}

		#endregion

	}
}
