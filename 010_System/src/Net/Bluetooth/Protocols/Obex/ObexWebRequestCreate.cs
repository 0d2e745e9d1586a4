/*
 * Builds a new ObexWebRequest for every URI passed to Create, without checking it.
 */
using System;
using System.Net;

namespace System.Net.Bluetooth.Protocols.Obex
{
    class ObexWebRequestCreate : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return new ObexWebRequest(uri);
        }
    }
}
