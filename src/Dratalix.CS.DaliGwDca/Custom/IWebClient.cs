/*
 * Disposable client abstraction exposing a proxy and one file-download method.
 */
using System;
using System.Net;

namespace Dratalix.CS.Custom
{
    public interface IWebClient : IDisposable
	{
		IWebProxy Proxy { get; set; }

		void DownloadFile(Uri _uriAddress, String _sFileName);
	}
}
