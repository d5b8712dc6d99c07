/*
 * Runs XSLT transforms over data from an IXslTransformDataProvider and returns the output as an
 * XDocument. Transforms supplied as text are compiled once per name and cached until the user logs
 * off, while transforms given by file name are compiled on every call. Each run merges the
 * supplied extensions with the injected defaults, registers them before the transform and
 * unregisters them afterwards on the finished document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class XslTransformService : IXslTransformService
	{
		private readonly IXslTransformExtension[] _xslTransformExtensions;

		private readonly Dictionary<string, XslCompiledTransform> _cacheXslCompiledTransform;

		public XslTransformService(ILoginService loginService, IXslTransformExtension[] xslTransformExtensions)
		{
			_xslTransformExtensions = xslTransformExtensions;
			_cacheXslCompiledTransform = new Dictionary<string, XslCompiledTransform>();
			// Logging off empties the cache, so the next Execute by name calls the transform
			// provider again.
			loginService.UserLoggedOff += (s, e) => { _cacheXslCompiledTransform.Clear(); };
		}

		public XDocument Execute(string transformName, Func<string> transformProvider, IXslTransformDataProvider dataProvider,
			params IXslTransformExtension[] xslTransformExtensions)
		{
			XslCompiledTransform xslCompiledTransform = GetXslCompiledTransform(transformName, transformProvider);
			return Execute(xslCompiledTransform, dataProvider, xslTransformExtensions);
		}

		public XDocument Execute(string transformFileName, IXslTransformDataProvider dataProvider, params IXslTransformExtension[] xslTransformExtensions)
		{
			XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
			// XsltSettings(true, true) enables the XSLT document() function and embedded script,
			// and XmlUrlResolver resolves includes and imports relative to the file.
			xslCompiledTransform.Load(transformFileName, new XsltSettings(true, true), new XmlUrlResolver());
			return Execute(xslCompiledTransform, dataProvider, xslTransformExtensions);
		}

		private XDocument Execute(XslCompiledTransform xslCompiledTransform, IXslTransformDataProvider dataProvider,
			params IXslTransformExtension[] xslTransformExtensions)
		{
			XDocument doc = new XDocument();
			List<IXslTransformExtension> extensions = new List<IXslTransformExtension>();
			// The provider's own extension goes first, followed by the non-null extensions passed
			// by the caller.
			if (dataProvider.Extension != null)
			{
				extensions.Add(dataProvider.Extension);
			}
			if (xslTransformExtensions != null)
			{
				extensions.AddRange(xslTransformExtensions.Where(x => x != null));
			}
			// A default extension is skipped when an extension of the same runtime type was
			// already supplied, so the supplied instances take precedence. When nothing is
			// supplied, all defaults are used.
			if (extensions.Any())
			{
				IEnumerable<Type> excluded = extensions.Select(x => x.GetType());
				extensions.AddRange(_xslTransformExtensions.Where(x => !excluded.Contains(x.GetType())));
			}
			else
			{
				extensions.AddRange(_xslTransformExtensions);
			}
			using (XmlWriter writer = doc.CreateWriter())
			{
				using (XmlReader reader = dataProvider.InputData.CreateReader())
				{
					XsltArgumentList xsltArgument = new XsltArgumentList();
					//register extensions
					extensions.ForEach(x => x.Register(dataProvider, xsltArgument));
					xslCompiledTransform.Transform(reader, xsltArgument, writer);
				}
			}
			//unregister extensions
			extensions.Reverse();
			extensions.ForEach(x => x.UnRegister(doc));
			return doc;
		}
		
		private XslCompiledTransform CreateXslCompiledTransform(string transform)
		{
			XslCompiledTransform xslCompiledTransform;
			using (StringReader stringReader = new StringReader(transform))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader))
				{
					xslCompiledTransform = new XslCompiledTransform();
					xslCompiledTransform.Load(xmlReader,new XsltSettings(true, true),new XmlUrlResolver());
				}
			}

			return xslCompiledTransform;
		}

		private XslCompiledTransform GetXslCompiledTransform(string id, Func<string> transformProvider)
		{
			// transformProvider is called only on a cache miss. A compile failure throws before
			// anything is stored, so the next call with that name tries again.
			if (!_cacheXslCompiledTransform.ContainsKey(id))
			{
				string transform = transformProvider();
				_cacheXslCompiledTransform[id] = CreateXslCompiledTransform(transform);
			}

			return _cacheXslCompiledTransform[id];
		}
	}
}
