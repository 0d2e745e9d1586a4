/*
 * Implements IWebProxy either by forwarding every call to a wrapped proxy or, when none is given,
 * by sending all traffic to one fixed address that is never bypassed. Credentials default to the
 * process's default network credentials.
 */
using System;
using System.Net;

namespace Vellalor.Activity.Utils
{
	public class WebProxy : IWebProxy
	{

		public WebProxy()
		{
			// Runs before the bodies of the other constructors through their this() call, so their
			// field assignments override the defaults set here.
			init();
		}

		public WebProxy(System.Uri proxyAddress) : this()
		{
			_ProxyAddress = proxyAddress;
		}

		public WebProxy(System.Net.IWebProxy theWrappedProxy, System.Uri proxyAddress)
			: this()
		{
			_WrappedProxy = theWrappedProxy;
			_ProxyAddress = proxyAddress;
		}
		#region IWebProxy Members
		public ICredentials Credentials
		{
			get 
			{
				if (null != _WrappedProxy)
					return _WrappedProxy.Credentials;
				return _Credentials; 
			}
			set 
			{
				// With a wrapped proxy the value goes only to that proxy, so _Credentials keeps
				// its earlier value.
				if (null != _WrappedProxy)
					_WrappedProxy.Credentials = value;
				else
					_Credentials = value;
			}
		}

		public Uri GetProxy(Uri destination)
		{
			if (null != _WrappedProxy)
				return _WrappedProxy.GetProxy(destination);
			// Every destination maps to the same address; after the parameterless constructor that
			// address is null.
			return _ProxyAddress;
		}

		public bool IsBypassed(Uri host)
		{
			if (null != _WrappedProxy)
				return _WrappedProxy.IsBypassed(host);
			return false;
		}

        #endregion

        private ICredentials _Credentials;
        private IWebProxy _WrappedProxy;
        private readonly Uri _ProxyAddress;
        private void init()
        {
            _WrappedProxy = null;
            _Credentials = CredentialCache.DefaultCredentials;
        }
	}
}
