/*
 * Collects two image transfers from a Honeywell scanner and exposes the first one as the scan
 * result. ImageShipProcessor takes stream chunks through TryWrite and passes each to its current
 * CoreImageShipProcessor. When that processor finishes, it is disposed. The next chunk must then
 * start with a new IMGSHP command, which builds the second processor. CoreImageBoxProcessor uses
 * the same TryWrite contract: it parses command modifiers up to a group separator, then buffers
 * bytes until GDI+ can decode them as an image.
 */
using System;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.CommandProcessors.Imaging
{
	/// <summary>
	/// Image Ship Processor
	/// </summary>
	class ImageShipProcessor : HoneywellCommandProcessor<ImageShipCommand>
	{

		#region Declarations

		/// <summary>
		/// Starts as a processor built from the constructor's command; it is disposed and set to
		/// null after each image completes and on any failed write.
		/// </summary>
		private CoreImageShipProcessor _CurrentProcessor;
		/// <summary>
		/// Set when the first image completes; that image's bytes become _ResultBytes.
		/// </summary>
		private bool _FirstProcessorIsComplete = false;
		/// <summary>
		/// Set when the second image completes; the second image's bytes are not stored.
		/// </summary>
		private bool _SecondProcessorIsComplete = false;
		private Byte[] _ResultBytes;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing.IScanResult"/> from thie command.
		/// </summary>
		public override Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing.IScanResult Result
		{
			get
			{
				// Null until both flags are set; after two completions it wraps only the first
				// image's bytes.
				return (this._FirstProcessorIsComplete && this._SecondProcessorIsComplete) ? new ScanResult(false, this.ResultBytes) : null;
			}
		}

		/// <summary>
		/// see base member
		/// </summary>
		public override Byte[] ResultBytes
		{
			get
			{
				return _ResultBytes;
			}
			set
			{
				_ResultBytes = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="command">The command.</param>
		public ImageShipProcessor(ImageShipCommand command)
			: base(command)
		{
			_CurrentProcessor = new CoreImageShipProcessor(command);
		}

		#endregion

		#region Methods

		/// <summary>
		/// see base member
		/// </summary>
		/// <param name="value"></param>
		public override bool TryWrite(Stream value)
		{
			DebugX.WriteLine("{0}.TryWrite - ", this.GetType().FriendlyName());

			Boolean is_valid = false;

			DebugX.WriteLine("{0}._FirstProcessorIsComplete : {1}", this.GetType().FriendlyName(), _FirstProcessorIsComplete);
			DebugX.WriteLine("{0}._SecondProcessorIsComplete : {1}", this.GetType().FriendlyName(), _SecondProcessorIsComplete);

			// Once both images are done this block is skipped, is_valid stays false and the call
			// throws, so a finished processor rejects further data.
			if (this._FirstProcessorIsComplete == false || this._SecondProcessorIsComplete == false)
			{
				// After the first image, the next chunk must begin with an IMGSHP command; if it
				// does not parse as one, _CurrentProcessor stays null and the call throws below.
				if (this._CurrentProcessor == null)
				{
					CoreImageShipProcessor new_processor;
					if (ImageShipProcessor.TryCreateSecondaryProcessor(value, out new_processor))
					{
						this._CurrentProcessor = new_processor;
					}
				}

				if (this._CurrentProcessor != null)
				{
					if (this._CurrentProcessor.TryWrite(value))
					{
						// A write can succeed without finishing an image; the processor is then
						// kept for the next chunk.
						if (this._CurrentProcessor.IsComplete)
						{
							var result_bytes = this._CurrentProcessor.Result.ResultBytes;
							this._CurrentProcessor.Dispose();
							this._CurrentProcessor = null;
							if (this._FirstProcessorIsComplete && this._SecondProcessorIsComplete) { throw new InvalidOperationException(); }
							else if (this._FirstProcessorIsComplete == false)
							{
								this._FirstProcessorIsComplete = true;
								this._ResultBytes = result_bytes;
							}
							else { this._SecondProcessorIsComplete = true; }
						}

						is_valid = true;
					}
				}
			}


			// A rejected or unparsable chunk disposes the current processor and throws, so this
			// method returns true or throws, never false.
			if (is_valid == false)
			{
				if (this._CurrentProcessor != null) { this._CurrentProcessor.Dispose(); }
				this._CurrentProcessor = null;
				throw new InvalidOperationException("Image Ship Processor Failed");
			}

			return is_valid;
		}

		private static Boolean TryCreateSecondaryProcessor(Stream value, out CoreImageShipProcessor result)
		{
			result = null;

			Commands.IHoneywellCommand command;
			// A null stream yields no processor, as does a stream whose leading bytes fail to
			// parse or parse as another command type.
			if (value != null && Commands.HoneywellCommandHelper.TryParse(value, out command))
			{
				ImageShipCommand ship_command = command as ImageShipCommand;
				if (ship_command != null)
				{
					result = new CoreImageShipProcessor(ship_command);
				}
			}

			return (result != null);
		}

		#endregion
	}
	/// <summary>
	/// Image Box Processor
	/// </summary>
	class CoreImageBoxProcessor : HoneywellCommandProcessor<ImageBoxCommand>
	{
		/// <summary>
		/// Declaration: Group Separator
		/// </summary>
		const Byte GROUP_SEPERATOR = 0x1D;

		/// <summary>
		/// Declaration: _ParsingCommandModifiers
		/// </summary>
		Boolean _ParsingCommandModifiers = true;

		/// <summary>
		/// Declaration: _OutputStream
		/// </summary>
		System.IO.Stream _OutputStream;
		/// <summary>
		/// Declaration: Output _ResultBytes
		/// </summary>
		Byte[] _ResultBytes;

		/// <summary>
		/// see base member
		/// </summary>
		public override Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing.IScanResult Result
		{
			get
			{
				// Before an image decodes, this wraps null bytes.
				return new ScanResult(false, _ResultBytes);
			}
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="command">The command.</param>
		public CoreImageBoxProcessor(ImageBoxCommand command)
			: base(command)
		{
			// The buffer is held across calls until its contents decode as an image.
			_OutputStream = new MemoryStream();
		}

		/// <summary>
		/// see base member
		/// </summary>
		/// <param name="value"></param>
		public override Boolean TryWrite(System.IO.Stream value)
		{
			// _OutputStream is set to null once an image completes or on Dispose, so any later
			// write throws.
			if (_OutputStream == null) { throw new ObjectDisposedException(this.GetType().Name); }
			Boolean is_valid = false;

			if (value != null && IsComplete == false)
			{
				is_valid = true;

				if (_ParsingCommandModifiers)
				{
					// Modifiers are read until one fails to parse, then one byte is checked: 0x1D
					// ends the modifier section, and any other byte is pushed back by seeking -1
					// so it is not lost. The input stream must therefore be seekable.
					while (Command.TrySetModifier(value)) { }
					Int32 next;
					if ((next = value.ReadByte()) > -1)
					{
						if (next == GROUP_SEPERATOR) { _ParsingCommandModifiers = false; }
						else { value.Seek(-1, System.IO.SeekOrigin.Current); }
					}
				}

				// Each chunk is added to the buffer and the whole buffer is tested; the first time
				// it decodes, its bytes are kept and the buffer is released.
				if (_ParsingCommandModifiers == false && value.Position < value.Length)
				{
					_OutputStream.Write(value);
					if (IsImage(_OutputStream))
					{
						DebugX.WriteLine("{0} Image stream is valid", this.GetType().FriendlyName());
						_ResultBytes = _OutputStream.ToByteArray();
						_OutputStream.Dispose();
						_OutputStream = null;
					}
				}
			}

			return is_valid;
		}

		/// <summary>
		/// see base member
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			// Skipped when the buffer was already released on completion.
			if (_OutputStream != null)
			{
				_OutputStream.Dispose();
				_OutputStream = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Evaulates if the provided stream is valid.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		static Boolean IsImage(System.IO.Stream value)
		{
			Boolean result = false;

			// An empty buffer is never an image. The test decodes from the start through GDI+,
			// treats any exception as failure, and restores the original position so later writes
			// continue at the end.
			if (value.Length > 0)
			{
				Int64 start = value.Position;
				try
				{
					value.Seek(0, SeekOrigin.Begin);
					System.Runtime.InteropServices.SafeHandle image = null;
					if (System.Native.Win32.Gdip.TryCreateBitmapFromStream(value, ref image)) { image.Dispose(); result = true; }
				}
				catch { result = false; }
				finally { value.Seek(start, SeekOrigin.Begin); }
			}

			return result;
		}
	}
}
