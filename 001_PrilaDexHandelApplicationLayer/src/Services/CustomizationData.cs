using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Dane niezbędne do kompilacji dla rodzaju kastomizacji.
    /// </summary>
    public class CustomizationData : ICustomizationData
    {
        #region ICustomizationBaseData

        /// <summary>
        /// Typ kastomizacji.
        /// </summary>
        public CustomizationType CustomizationType { get; set; }

        /// <summary>
        /// Nazwa rodzaju/typu kastomizacji.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Lista typów kastomizacji do załadowania do endReference.
        /// </summary>
        public List<Type> Types { get; set; }

        /// <summary>
        /// Ścieżka XPath typu.
        /// </summary>
        public string DataXPath
        {
            get
            {
                // The path is built only from CustomizationType, so all definitions of one kind
                // share one XPath and one compile cache key.
                return XPathExtensions.JoinWithRoot(new object[] { CustomizationType });
            }
        }

        /// <summary>
        /// Lista assemblies dla endReferences.
        /// </summary>
        public List<Assembly> DefaultAssemblies =>
            Types.Select(x => x.Assembly)
            .Distinct().ToList();

        /// <summary>
        /// Zawartość using z endReferences.
        /// </summary>
        public string DefaultUsings 
        {
            get 
            {
                // Types from the same namespace give one using. Sorting makes the text stable, for
                // example "using System.Data.SqlClient;" comes before "using System;" by ordinal
                // comparison of the strings.
                var list = Types.Select(x => $"using {x.Namespace};").Distinct().ToList();
                list.Sort();
                return string.Join(Environment.NewLine, list);
            }
        }

        #endregion

        /// <summary>
        /// Nazwa namespace.
        /// </summary>
        public string Namespace => "Lorvomex.PL.Customization";

        /// <summary>
        /// Nazwa generowanej klasy.
        /// </summary>
        public string ClassName => CustomizationType.ToString();

        /// <summary>
        /// Sygnatura klasy ("public class ..a.b : ..c.d").
        /// </summary>
        public string ClassSignature { get; set; }

        /// <summary>
        /// Nazwa funkcji wejściowej.
        /// </summary>
        public string MethodName => "Customize";

        /// <summary>
        /// Sygnatura funkcji wejściowej.
        /// </summary>
        public string MethodSignature { get; set; }

        /// <summary>
        /// Domyślny kod funkcji wejściowej.
        /// </summary>
        public string DefaultCode { get; set; }

        /// <summary>
        /// Domyślny kod wykorzystywany będzie dla metod innych.
        /// </summary>
        public string DefaultAdditionalCode { get; set; }

        /// <summary>
        /// Funkcja zwracająca kod do intellisense.
        /// </summary>
        /// <param name="withfunction">Czy wykorzystywać definicję głównej funkcji 'Customize(..)'.</param>
        /// <returns></returns>
        public string GetIntellisenseCode(bool withfunction)
        {
            // Without the function, the class body stays empty, so intellisense sees only the base
            // class members.
            var fCode = "";

            if (withfunction)
            {
                fCode = $@"{MethodSignature}
{{
{DefaultCode}
}}";
            }

            // The doubled braces are escaped literal braces. "}}}}" closes both the class and the
            // namespace.
            return $@"{DefaultUsings}
namespace {Namespace}
{{
{ClassSignature}
{{
{fCode}
}}}}";
        }

        /// <summary>
        /// Funkcja generuje using dla kastomizacji.
        /// </summary>
        /// <param name="defs"></param>
        /// <returns></returns>
        private string GetUsing(List<CustomizationDefinition> defs)
        {
            return CustomizationClassesCreator.GetUsings(DefaultUsings + Environment.NewLine +
                String.Join(Environment.NewLine, defs.Select(x => x.UsingsCode)));
        }

        /// <summary>
        /// Funkcja generuje assemblies dla endReferences.
        /// </summary>
        /// <param name="defs"></param>
        /// <returns></returns>
        public List<string> GetAssemblies(List<CustomizationDefinition> defs)
        {
            // Distinct removes assembly paths that appear both in the definitions and in the
            // built-in type list.
            return CustomizationClassesCreator.GetAssemblies(defs, Types).Distinct().ToList();
        }

        /// <summary>
        /// Funkcja generuje kod dla klasy kastomizacji.
        /// </summary>
        /// <param name="defs"></param>
        /// <returns></returns>
        public string GetCode(List<CustomizationDefinition> defs)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(GetUsing(defs));

            stringBuilder.AppendLine($"namespace {Namespace}");
            stringBuilder.AppendLine("{");

            // Each definition becomes its own class, ClassName_i, in the same order as defs.
            // GetFullClassName(i) and the executor's lookup depend on that index, so the order of
            // defs must not change between generating the code and loading the types.
            for (int i = 0; i < defs.Count; i++)
            {
                var def = defs[i];
                stringBuilder.AppendLine($"// definicja '{def.Name}'");
                stringBuilder.AppendLine($@"public class {ClassName}_{i} : {nameof(KSeF.KSeFCustomizationBase)} {{");

                stringBuilder.AppendLine();
                // The single constructor takes IServiceFactory, which is why Create passes the
                // service factory to Activator.CreateInstance.
                stringBuilder.AppendLine($"public {ClassName}_{i}(PrilaDex.Common.Metadata.API.Services.{nameof(PrilaDex.Common.Metadata.API.Services.IServiceFactory)} serviceFactory) : base(serviceFactory) {{}}");

                stringBuilder.AppendLine();
                stringBuilder.AppendLine("// wywoływana funkcja");
                stringBuilder.AppendLine(MethodSignature);
                stringBuilder.AppendLine("{");
                // Only the first function of a definition is used. A definition without functions
                // gets the default body.
                stringBuilder.AppendLine(def.Functions.FirstOrDefault()?.Code ?? DefaultCode);
                stringBuilder.AppendLine("}");

                stringBuilder.AppendLine();
                stringBuilder.AppendLine("// kod pomocniczy");
                // Shared code is placed inside the class, so it can declare extra members next to
                // Customize.
                stringBuilder.AppendLine(def.SharedCode);

                stringBuilder.AppendLine();
                stringBuilder.AppendLine("}");
            }
            stringBuilder.AppendLine("}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Funkcja zwraca pełna nazwę klasy z użyciem indeksu.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetFullClassName(int index)
        {
            return $"{Namespace}.{ClassName}_{index}";
        }
    }
}
