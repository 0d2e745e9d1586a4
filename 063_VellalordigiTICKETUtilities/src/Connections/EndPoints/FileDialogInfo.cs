/*
 * Holds WinForms file dialog settings apart from any dialog, so they can be prepared ahead and
 * copied onto a FileDialog through ApplyTo. The constructor gives each property the value named in
 * its DefaultValue attribute.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public abstract class FileDialogInfo
	{
		[DefaultValue(true)]
		public bool AddExtension { get; set; }

		[DefaultValue(false)]
		public virtual bool CheckFileExists { get; set; }

		[DefaultValue(true)]
		public bool CheckPathExists { get; set; }

		[DefaultValue("")]
		public string DefaultExt { get; set; }

		[DefaultValue(true)]
		public bool DereferenceLinks { get; set; }

		[DefaultValue("")]
		public string FileName { get; set; }

		[DefaultValue(""), LocalizableAttribute(true)]
		public string Filter { get; set; }

		/// <summary>
		/// FilterIndex counts from 1, as FileDialog does, so 1 selects the first filter pair.
		/// </summary>
		[DefaultValue(1)]
		public int FilterIndex { get; set; }

		[DefaultValue("")]
		public string InitialDirectory { get; set; }

		[DefaultValue(false)]
		public bool RestoreDirectory { get; set; }

		[DefaultValue(false)]
		public bool ShowHelp { get; set; }

		[DefaultValue(false)]
		public bool SupportMultiDottedExtensions { get; set; }

		[DefaultValue(""), LocalizableAttribute(true)]
		public string Title { get; set; }

		[DefaultValue(true)]
		public bool ValidateNames { get; set; }

		/// <summary>
		/// DefaultValue attributes only describe defaults to designers and serializers; these
		/// assignments make the real starting values match them. The properties not set here
		/// (CheckFileExists, RestoreDirectory, ShowHelp, SupportMultiDottedExtensions) start as
		/// false, which is what their attributes state.
		/// </summary>
		protected FileDialogInfo()
		{
			AddExtension = true;
			CheckPathExists = true;
			DefaultExt = String.Empty;
			DereferenceLinks = true;
			FileName = String.Empty;
			Filter = String.Empty;
			FilterIndex = 1;
			InitialDirectory = String.Empty;
			Title = String.Empty;
			ValidateNames = true;
		}

		/// <summary>
		/// Copies each setting onto the given dialog. CheckFileExists is read through its virtual
		/// getter, so a derived override of that property is what reaches the dialog.
		/// </summary>
		protected virtual void ApplyTo(FileDialog value)
		{
			value.AddExtension = AddExtension;
			value.CheckFileExists = CheckFileExists;
			value.CheckPathExists = CheckPathExists;
			value.DefaultExt = DefaultExt;
			value.DereferenceLinks = DereferenceLinks;
			value.FileName = FileName;
			value.Filter = Filter;
			value.FilterIndex = FilterIndex;
			value.InitialDirectory = InitialDirectory;
			value.RestoreDirectory = RestoreDirectory;
			value.ShowHelp = ShowHelp;
			value.SupportMultiDottedExtensions = SupportMultiDottedExtensions;
			value.Title = Title;
			value.ValidateNames = ValidateNames;
		}
	}
}
