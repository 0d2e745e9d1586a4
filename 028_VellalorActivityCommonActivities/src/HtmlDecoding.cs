/*
 * Reads bytes from the "InputData" source and turns them into text with the system default
 * encoding. It HTML-decodes that text, repeating the decode if the definition asks for multiple
 * passes. The result is stored in "OutputData" as a one-element string list or as re-encoded
 * bytes. Missing input or an empty decoded result throws before OnCompleted is reached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Vellalor.Activity.Common.Activities
{
	public class HtmlDecoding : Activity<HtmlDecodingDef>
	{
		public HtmlDecoding( HtmlDecodingDef activityDef )
			: base( activityDef )
		{
		}

		protected override void OnInvoke()
		{
			byte [] inputData;

			if ( TryGetSourceValue<byte[]>( "InputData", out inputData ) )
			{
				string value = Encoding.Default.GetString( inputData );
				string decoded = HttpUtility.HtmlDecode( value );

				if ( Def.MultiplePasses )
				{
					// Allows at most ten extra passes and stops early once a pass changes nothing:
					// "&amp;amp;lt;" becomes "&amp;lt;" on the first decode, then "&lt;", then
					// "<", and the third loop pass leaves "<" unchanged.
					int exit = 10;
					while ( decoded != value && exit > 0 )
					{
						value = decoded;
						decoded = HttpUtility.HtmlDecode( value );
						exit--;
					}
				}

				if ( !string.IsNullOrEmpty( decoded ) )
				{
					switch ( Def.OutputType )
					{
						case "string":
							List<string> result = new List<string> { decoded };
							AddToRepository( result );
							break;
						case "byte[]":
							AddToRepository( Encoding.Default.GetBytes( decoded ) );
							break;
						// Any output type other than "string", including none, stores bytes.
						default:
							AddToRepository( Encoding.Default.GetBytes( decoded ) );
							break;
					}
				}
				else
					throw new Exception( string.Format( "File Is Empty" ) );
			}
			else
				throw new Exception( string.Format( "Input Is Empty" ) );

			OnCompleted();
		}

		private void AddToRepository( byte[] bytes )
		{
			this.SetTargetValue("OutputData", bytes);
		}

		private void AddToRepository( IEnumerable<string> messages )
		{
			this.SetTargetValue("OutputData", messages);
		}
	}
}
