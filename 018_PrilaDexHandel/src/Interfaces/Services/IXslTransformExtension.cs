namespace PrilaDex.Handel.Interfaces.Services
{
    using System.Xml.Linq;
    using System.Xml.Xsl;

    /// <summary>
    /// XSL transformation extension
    /// </summary>
    public interface IXslTransformExtension
    {
        /// <summary>
        /// Registers extenstion for transformation
        /// </summary>
        /// <param name="dataProvider">Data provider</param>
        /// <param name="xsltArguments">Transformation specific arguments</param>
        void Register(IXslTransformDataProvider dataProvider, XsltArgumentList xsltArguments);

        /// <summary>
        /// Modifies transformation result if necessary
        /// </summary>
        /// <param name="xsltResultData">Transformation result data</param>
        /// <returns><paramref name="xsltResultData"/> with modifications if necessary</returns>
        XDocument UnRegister(XDocument xsltResultData);
    }
}
