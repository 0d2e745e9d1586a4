/*
 * Endpoint that writes a stream's content to a file, creating any missing directories and
 * replacing an existing file. Null arguments throw directly, but any I/O error is caught and
 * handed to onFailure, which Send in the base class rethrows.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public class StreamToFileEndPoint : FlexibleEndPointBase<Stream, FileInfo>
	{
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected override void SendThen([NotNull] Stream content, [NotNull] FileInfo file, Action onSuccess, Action<Exception> onFailure)
		{
			if (content == null)
			{ throw new ArgumentNullException("content"); }
			if (file == null)
			{ throw new ArgumentNullException("file"); }

			Exception error = null;
			try
			{
				// Missing directories are created before opening. FileMode.Create replaces any
				// existing content.
				file.Directory.CreateAll();
				using (var fileStream = file.Open(FileMode.Create, FileAccess.Write))
				{ fileStream.Write(content); }
			}
			catch (Exception err)
			{ error = err; }
			// The callbacks run outside the try, so an exception thrown by onSuccess is not caught
			// and reported again through onFailure.
			if (error != null)
			{ onFailure(error); }
			else
			{ onSuccess(); }
		}
	}
}
