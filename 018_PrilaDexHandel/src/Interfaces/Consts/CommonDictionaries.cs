/*
 * Exposes one readonly Guid for the tax category dictionary, parsed once.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Consts
{
    public class CommonDictionaries
    {
        public static readonly Guid TaxCategoryDictionaryGuid = new Guid("2E02AA47-4A01-4C2E-B288-2AB33DD99A2D");
    }
}
