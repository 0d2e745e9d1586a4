/*
 * Formats a captured value by looking it up in a shared parameter cache under a configured
 * category. It returns the key, text or description of the matching parameter, as chosen by the
 * configured output column. Building an instance fills the cache first if it is not yet loaded, by
 * selecting active parameters asynchronously and blocking until the completion callback signals.
 * Lookup tries the key, then the text, then the description, and a value with no match comes back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;

using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
	public class ParameterCapturePattern : CapturePattern
	{
		private string _Category;
		private string _OutputColumn;

		protected override void SetValueFromXml( System.Xml.XmlReader reader )
		{
			switch ( reader.Name )
			{
				case "Category":
					_Category = reader.ReadElementContentAsString();
					break;
				case "OutputColumn":
					_OutputColumn = reader.ReadElementContentAsString();
					break;
				default:
					base.SetValueFromXml( reader );
					break;
			}
		}

		public ParameterCapturePattern()
		{
			Pattern = null;

			if ( !ParameterCache.Default.IsLoaded )
			{
				GetParameters();
			}
		}

		private void GetParameters()
		{
			List<IParameter> tmp = new List<IParameter>();
			Exception error = null;

			DataAccess da = new DataAccess();
			Parameter parameter = Parameter.GetTemplate();
			parameter.Active = true;

			// The wait event makes the async select blocking: the callback records any error and
			// sets the event on every path, so WaitOne returns.
			using ( ManualResetEvent waitEvent = new ManualResetEvent( false ) )
			{
				da.SelectCompleted += ( s, e ) =>
				{
					error = e.Error;
					if ( error == null )
					{
						try
						{
							tmp.AddRange( e.Result.Select( param => param as IParameter ) );

							ParameterCache.Default.Load( tmp );
						}
						catch ( Exception ex )
						{
							tmp = null;
							error = ex;
						}
					}
					waitEvent.Set();
				};
				da.SelectAsync( ApplicationCredentialsProvider.Anonymous, new List<Parameter>() { parameter } );

				waitEvent.WaitOne();
			}

			if ( error != null )
			{
				// Connection errors are swallowed; any other error, including one thrown while
				// loading the cache, is rethrown.
				if ( !ExceptionHandler.IsConnectionError( error ) )
				{
					throw error;
				}
			}
		}

		private bool TryLookupParameterByText( string category, string text, out IParameter parameter )
		{
			parameter = null;

			// Any exception from the text lookup counts as no match.
			try
			{
				parameter = ParameterCache.Default.LookupByText( category, text );
			}
			catch ( Exception ) { }

			return ( parameter != null );
		}

		public override string Format( string value )
		{
			IParameter parameter;

			if ( ParameterCache.Default.TryLookup( _Category, value, out parameter ) ||
				TryLookupParameterByText( _Category, value, out parameter ) ||
				ParameterCache.Default.TryLookupByDescription( _Category, value, ref parameter ) )
			{
				switch ( _OutputColumn )
				{
					case "Key":			return parameter.Key;
					case "Text":		return parameter.Text;
					case "Description": return parameter.Description;
					// An unknown or missing output column only fails once a match is found;
					// unmatched values never reach this switch.
					default: throw new NotSupportedException( string.Format( "Invalid Column Specified for Output: {0}", _OutputColumn ) );
				}
			}
			else
			{
				return value;
			}
		}
	}
}
