/*
 * Resolves XML resources and, when the base fetch throws a WebException, retries it through the
 * system proxy. GetEntity stores the URI in a field and hands _PrepareRequest and _PerformRequest
 * to GateWayService.PerformOperation, which calls prepare first and then perform. Those two
 * methods pass the request and the response stream through fields. Failures are added to the error
 * list and null is returned instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Policy;
using System.Xml;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using PrilaDex;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Класс обработчика исключений при работе с сетью
    /// При ошибке сети повторяет запрос через прокси-сервер с учётными данными
    /// </summary>
	public class NetworkAccessXmlUrlResolver : System.Xml.XmlUrlResolver
	{
		private List<Exception> _errors = null;
		private WebRequest _request = null;
		private Uri _absoluteUri = null;
		private Stream _response = null;

		/// <summary>
		/// A null list is replaced by a private one, so the caller then cannot see the recorded
		/// errors.
		/// </summary>
		public NetworkAccessXmlUrlResolver(List<Exception> errors)
		{
			_errors = errors;
			if (errors == null) _errors = new List<Exception>();
		}

		private bool _PerformRequest()
		{
			if (_request != null) _response = _request.GetResponse().GetResponseStream();
			return true;
		}

		private void _PrepareRequest(CredentialCache credo)
		{
			if (_absoluteUri != null)
			{
				_request = System.Net.WebRequest.Create(_absoluteUri);
				IWebProxy proxy = System.Net.WebRequest.GetSystemWebProxy();
				if (proxy != null)
				{
					proxy.Credentials = credo;
					_request.Proxy = proxy;
				}
			}
		}

		public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
		{
			object result = null;
			try
			{
				result = base.GetEntity(absoluteUri, role, ofObjectToReturn);
			}
			catch (WebException exception)
			{
				// This is cleared so that a stream left by an earlier call is not returned.
				_response = null;
				_absoluteUri = absoluteUri;
				try
				{
					// When the operation reports an error, the first WebException is recorded and
					// null is returned.
					if (new GateWayService().PerformOperation(_PerformRequest, _PrepareRequest).Error)
					{
						_errors.Add(exception);
						return result;
					}
					return _response;
				}
				catch (System.Exception e) { _errors.Add(e); }
			}
			catch (System.Exception e)
			{
				_errors.Add(e);
			}
			return result;
		} 
	}
}
