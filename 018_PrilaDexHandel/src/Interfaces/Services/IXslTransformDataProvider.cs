namespace PrilaDex.Handel.Interfaces.Services
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// Data provider for XSL transformations
    /// </summary>
    public interface IXslTransformDataProvider
    {
        /// <summary>
        /// Type name
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Data for transformation
        /// </summary>
        XDocument InputData { get; }

        /// <summary>
        /// Transformation specific extension
        /// </summary>
        IXslTransformExtension Extension { get; }

        /// <summary>
        /// Transformation specific parameters
        /// </summary>
        Dictionary<string, object> Parameters { get; }

        /// <summary>
        /// Wrapper for <see cref="XslTransformDataProvider.SetDeliveryCountry()"/>
        /// </summary>
        void SetDeliveryCountry();
    }
}
