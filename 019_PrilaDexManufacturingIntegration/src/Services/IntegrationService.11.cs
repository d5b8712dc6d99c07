/*
 * Converts a quantity between the base unit jm and the two extra units jmDod1 and jmDod2 of the
 * dynamic record tw, using its factors przelJmDod1 and przelJmDod2. Moving from the base unit
 * divides by a factor, moving to it multiplies, and moving between the two extra units goes
 * through the base unit.
 */
using PrilaDex.Manufacturing.Integration.Utils;
using System;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
		public Decimal GetQuantity(dynamic tw, Decimal inQuantity, String inUoM, String OutUoM)
		{
			Decimal quantity = 0;
			try
			{
				// Matching units, an empty unit or a null record return the input unchanged.
				if (inUoM == OutUoM || String.IsNullOrEmpty(inUoM) || String.IsNullOrEmpty(OutUoM) || tw == null)
				{
					quantity = inQuantity;
				}
				else
				{
					// From jm, any OutUoM other than jmDod1 is divided by przelJmDod2; for
					// example, 10 jm with przelJmDod1 = 2.5 gives 4 jmDod1.
					if (inUoM == tw.jm.ToString())
					{
						if (OutUoM == tw.jmDod1.ToString())
						{
							if (Math.Round((Decimal)tw.przelJmDod1, 5) > 0)
							{
								quantity = (inQuantity / (Decimal)tw.przelJmDod1);
							}
						}
						else if (Math.Round((Decimal)tw.przelJmDod2, 5) > 0)
						{
							quantity = (inQuantity / (Decimal)tw.przelJmDod2);
						}
					}

					if (inUoM == tw.jmDod1.ToString())
					{
						if (OutUoM == tw.jm.ToString())
						{
							quantity = (inQuantity * (Decimal)tw.przelJmDod1);
						}
						else if (Math.Round((Decimal)tw.przelJmDod2, 5) > 0)
						{
							// For example, 3 jmDod1 with przelJmDod1 = 4 and przelJmDod2 = 2 gives
							// 3 * 4 / 2 = 6.
							quantity = (inQuantity * (Decimal)tw.przelJmDod1 / (Decimal)tw.przelJmDod2);
						}
					}

					if (inUoM == tw.jmDod2.ToString())
					{
						if (OutUoM == tw.jm.ToString())
						{
							quantity = (inQuantity * (Decimal)tw.przelJmDod2);
						}
						else if (Math.Round((Decimal)tw.przelJmDod1, 5) > 0)
						{
							quantity = (inQuantity * (Decimal)tw.przelJmDod2 / (Decimal)tw.przelJmDod1);
						}
					}
				}

				// A result that rounds to zero for a nonzero input means no branch matched or a
				// factor was zero.
				if (Math.Round(quantity, 5) == 0 && Math.Round(inQuantity, 5) != 0)
				{
					throw new ProductionValidationException(string.Format(
						"Błąd podczas przeliczania ilości we wskazanej jednostce miary.\nNazwa towaru: {0}\nKod towaru: {1}\nJednostka wejściowa {2}\nJednostka wyjściowa {3}", new object[] { tw.nazwa, tw.kod, inUoM, OutUoM }));
				}
			}
			catch (Exception ex)
			{
				// Every exception, including the one above, is rethrown as
				// ProductionValidationException with only its message.
				throw new ProductionValidationException(ex.Message);
			}

			return quantity;
		}
    }
}
