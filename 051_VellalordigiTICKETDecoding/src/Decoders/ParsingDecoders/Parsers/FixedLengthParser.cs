/*
 * Splits a string into fields at fixed offsets, accepting only input whose length equals the
 * summed length of its element maps. Any exception while parsing goes to the exception handler and
 * is reported as a false return.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
	/// <summary>
	/// Parser for fixed length strings.
	/// </summary>
	internal class FixedLengthParser : Collection<FixedLengthElementMap>, IOrderedParser
	{
		/// <summary>
		/// int.MinValue marks the total as not yet computed, and the first read caches the sum of
		/// all map lengths. Maps added after that are not counted unless the value is set back to
		/// int.MinValue.
		/// </summary>
		private int _TotalLength;

		#region IParser Members

		public bool TryParse( string value, out ParsedRecord result )
		{
			result = null;

			try
			{
				if( Supports( value ) )
				{
					var record = new ParsedRecord( this.Cast<ElementMap>() );
					foreach( var e in this )
					{
						// Non-capturing maps still count toward the length, but no value is copied
						// into the record for them.
						if( e.IsCapturing )
						{
							record[e.DecodedName].Value = value.Substring( e.Index, e.Length );
						}
					}
					result = record;
				}
			}
			catch( Exception exception )
			{
				ExceptionHandler.Handle( exception );
			}

			return result != null;
		}

		#endregion

		#region Properties

		public int TotalLength
		{
			get
			{
				EnsureTotalLength();
				return _TotalLength;
			}
			set
			{
				_TotalLength = value;
			}
		}

		#endregion

		#region Constructors

		public FixedLengthParser()
			: base()
		{
			this._TotalLength = int.MinValue;
		}

		#endregion

		#region Methods

		private void EnsureTotalLength()
		{
			if( this._TotalLength == int.MinValue )
			{
				this._TotalLength = this.Sum( x => x.Length );
			}
		}

		private bool Supports( string value )
		{
			return value.Length == TotalLength;
		}

		#endregion
	}
}
