using System;
using System.Globalization;
using System.Resources;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The resource lookup of the manufacturing windows' designers (images of buttons, layouts): the
    /// windows' .resx hold placeholder pictures only, so where a window has no resources, or its .resx
    /// lacks a key, a lookup finds nothing (null, no resources applied) instead of failing.
    /// </summary>
    public class FormResourceManager : System.ComponentModel.ComponentResourceManager
    {
        public FormResourceManager(Type t) : base(t) { }

        public override object GetObject(string name, CultureInfo culture)
        {
            try { return base.GetObject(name, culture); }
            catch (MissingManifestResourceException) { return null; }
        }

        public override object GetObject(string name) => GetObject(name, null);

        public override string GetString(string name, CultureInfo culture)
        {
            try { return base.GetString(name, culture); }
            catch (MissingManifestResourceException) { return null; }
        }

        public override string GetString(string name) => GetString(name, null);

        public override void ApplyResources(object value, string objectName, CultureInfo culture)
        {
            try { base.ApplyResources(value, objectName, culture); }
            catch (MissingManifestResourceException) { }
        }
    }
}
