/*
 * Reads XML bytes from the input socket, deletes every node that the XPath //ElementToRemove
 * selects at any depth, and writes the result as UTF-8 bytes to the output socket before
 * signalling completion; it throws when there is no input value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Repos.Interfaces;
using Vellalor.digiTICKET.Utilities.Extensions;

namespace Vellalor.Activity.Common.Activities.Xml
{
	public class XmlElementStripper : Activity<XmlElementStripperDef>
	{
		public XmlElementStripper(XmlElementStripperDef activityDef)
			: base(activityDef)
		{
		}

		protected override void OnInvoke()
		{
			byte[] inXml;
			if (this.TryGetSourceValue(InSocketNames.InputData.ToString(), out inXml))
			{
				MemoryStream msXmlOut = new MemoryStream();
				XmlDocument xDocOut = new XmlDocument();
				// Leaves external DTDs and entities unresolved while loading.
				xDocOut.XmlResolver = null;

				using (MemoryStream msXmlIn = new MemoryStream(inXml))
				{
					// Set before Load so the original whitespace survives into the output.
					xDocOut.PreserveWhitespace = true;
					xDocOut.Load(msXmlIn);

					XmlNodeList xmlNodes = xDocOut.SelectNodes("//" + this.Def.ElementToRemove);

					if (xmlNodes != null)
					{

						for (int x = 0; x < xmlNodes.Count; x++)
						{
							// Selected nodes with no parent, such as attributes, are left in
							// place.
							if (xmlNodes[x].ParentNode != null)
							{
								xmlNodes[x].ParentNode.RemoveChild(xmlNodes[x]);
							}
						}
					}

					// Writes no byte-order mark; disposing the writer flushes it into msXmlOut
					// before ToArray reads it.
					using (XmlTextWriter xtw = new XmlTextWriter(msXmlOut, new UTF8Encoding(false)))
					{
						xDocOut.Save(xtw);
					}

					this.AddXmlToRepository(msXmlOut.ToArray());
				}
			}
			else
			{
				throw new Exception(string.Format("File Is Empty", string.Empty));
			}

			this.OnCompleted();
		}

		private void AddXmlToRepository(byte[] strippedXml)
		{
			this.SetTargetValue(OutSocketNames.OutputData.ToString(), strippedXml);
		}
	}
}
