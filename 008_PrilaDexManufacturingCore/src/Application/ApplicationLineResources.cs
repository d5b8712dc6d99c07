/*
 * Exposes product-line identity values (line name, product name, full name, version and two
 * bitmaps) as read-only static properties. Each property forwards to the matching FResources
 * member, and the static constructor sets FResources.ProductLine first.
 */
using Symfonia.Common.Resources;
using System.Drawing;
using Module = PrilaDex.Manufacturing.Module;

namespace PrilaDex.Manufacturing.Core.Application
{
    public static class ApplicationLineResources
    {
        /// <summary>
        /// Runs once before the first property is read. Every getter therefore reads FResources
        /// only after its ProductLine has been set to production management.
        /// </summary>
        static ApplicationLineResources()
        {
			FResources.ProductLine = SageProductLine.ProductionManagement;
		}

		public static string LineName
		{
			get { return FResources.ProductLineName; }
		}

        public static string ProductName
        {
            get { return FResources.ModuleName; }
        }

        public static string FullProductName
        {
            get { return FResources.ModuleNameWithProductLine; }
        }

        public static string ProductVersion
        {
            get { return FResources.ModuleVersion; }
        }

        public static Bitmap AboutImage
        {
            get { return FResources.AboutBitmap; }
        }

        public static Bitmap ProductImage
        {
			get { return FResources.DesktopLUBitmap; }
        }

    }
}
