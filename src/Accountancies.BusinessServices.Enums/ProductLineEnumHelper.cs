using System;
using System.ComponentModel;
using System.Linq;

namespace Accountancies.BusinessServices.Enums
{
    /// <summary>
    /// Names of the product lines: the registry branch each line's modules are installed under
    /// (the first part of a module key such as "SymfoniaErp_FKF"), and the line's description.
    /// </summary>
    public static class ProductLineEnumHelper
    {
        /// <summary>
        /// "Symfonia" for Podatki, "Symfonia Erp" for Evnedor, "Sage50c" for Symfonia3, "KIP" for
        /// Kip; empty for All.
        /// </summary>
        public static string GetRegistryBranchName(this ModuleProductLineEnum productLine)
        {
            switch (productLine)
            {
                case ModuleProductLineEnum.Podatki:
                    return "Symfonia";
                case ModuleProductLineEnum.Evnedor:
                    return "Symfonia Erp";
                case ModuleProductLineEnum.Symfonia3:
                    return "Sage50c";
                case ModuleProductLineEnum.Kip:
                    return "KIP";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The value's Description attribute, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return string.Empty;
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null
                ? null
                : field.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// The line whose registry branch name (spaces ignored, any case) or member name is the
        /// stored text; All when none matches.
        /// </summary>
        public static ModuleProductLineEnum ConvertFromCommon(string productLine)
        {
            if (string.IsNullOrWhiteSpace(productLine))
                return ModuleProductLineEnum.All;
            var text = productLine.Replace(" ", "");
            foreach (ModuleProductLineEnum line in Enum.GetValues(typeof(ModuleProductLineEnum)))
            {
                if (line == ModuleProductLineEnum.All)
                    continue;
                if (string.Equals(line.GetRegistryBranchName().Replace(" ", ""), text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(line.ToString(), text, StringComparison.OrdinalIgnoreCase))
                    return line;
            }
            return ModuleProductLineEnum.All;
        }
    }
}
