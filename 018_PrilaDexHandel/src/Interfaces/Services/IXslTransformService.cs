namespace PrilaDex.Handel.Interfaces.Services
{
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// XSL transformation service
    /// </summary>
    public interface IXslTransformService
    {
        /// <summary>
        /// Executes XSL transformation
        /// </summary>
        /// <param name="transformName">Transformation name to load from file or to cache (some guid for example)</param>
        /// <param name="transformProvider">Transformation content provvider (file content for example)</param>
        /// <param name="dataProvider">Data provider</param>
        /// <param name="xslTransformExtensions">XSL transformation extensions (optional)</param>
        XDocument Execute(string transformName, Func<string> transformProvider, IXslTransformDataProvider dataProvider, params IXslTransformExtension[] xslTransformExtensions);

        /// <summary>
        /// Uproszczenie metody <see cref="Execute(string, Func{string}, IXslTransformDataProvider, IXslTransformExtension[])"/>
        /// Dostarczyciel XSL z pliku XSL o zadanej nazwie
        /// </summary>
        XDocument Execute(string transformFileName, IXslTransformDataProvider dataProvider, params IXslTransformExtension[] xslTransformExtensions);
    }
}
