namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Wartość enumeratora <b>InterestPeriodType</b> określa zasadę obliczania odsetek jeżeli nie istnieje grupa odsetkowa lub stawka o odpowiednim terminie płatności.
	/// Wartość <b>Yearly</b> oznacza, że odsetki mają być obliczane wg @InterestGroup zdefiniowanej dla @Contractor.
	/// Wartość <b>Daily</b> oznacza, że odsetki należy obliczyć wg stawki na dany dzień zdefiniowanej dla @Contractor.
	/// Zasady obliczania odsetek opierają się o wartości zdefiniowane w programie jako stawki odsetkowe dla wzorca @DocumentTypeSchemaDefinition.
	/// <example>
	/// <para>Dla wzorca <b>11 - Faktura sprzedaży</b> istnieją w programie następujące stawki odsetkowe</para>
	/// <para>
	/// <list type="bullet">
	/// <item><description> stawka rodzaju A - obowiązuje dla kontrahentów, których @InterestGroup = <b>Rodzaj A</b>
	/// <para> oznacza to, że odsetki dla faktur sprzedaży obliczamy wg stawki zdefiniowanej w wierszu o kodzie <b>OA</b>;</para> </description></item>
	/// <item><description> stawka rodzaju B - obowiązuje dla kontrahentów, których @InterestGroup = <b>Rodzaj B</b>
	/// <para> oznacza to, że odsetki dla faktur sprzedaży obliczamy wg stawki zdefiniowanej w wierszu o kodzie <b>OB</b>;</para> </description></item>
	/// <item><description> stawka rodzaju C - obowiązuje dla kontrahentów, których @InterestGroup = <b>Rodzaj C</b>
	/// <para>oznacza to, że odsetki dla faktur sprzedaży obliczamy wg stawki odpowiedniej dla hipotetycznego @InterestGroup, która nie występuje w programie, przykładowo <b>Rodzaj</b> o kodzie <b>OC</b>;</para> </description></item>
	/// <item><description> stawka rodzaju <b>OD</b> - obowiązuje dla wszystkich kontrahentów, których @InterestGroup nie występuje w programie
	/// <para>oznacza to, że odsetki dla faktur sprzedaży obliczamy wg stawki odpowiedniej dla hipotetycznego @InterestGroup, która nie występuje w programie, przykładowo <b>Rodzaj</b> o kodzie <b>Rodzaj D</b>;</para></description></item>
	/// </list>
	/// </para>
	/// </example>
	/// </summary>
	[Flags]
	public enum InterestPeriodType
    {
		/// <summary>
		/// Odsetki będą naliczane zgodnie z obowiązująca stawką na dany dzień bez względu na @InterestGroup zdefiniowaną dla @Contractor.
		/// </summary>
		[Description("D")]
		Daily = 1, // 'D'

		/// <summary>
		/// Odsetki będą naliczane wg @InterestGroup zdefiniowanej dla @Contractor. Nie mogą być wiec obliczane :
		/// dla faktur sprzedaży - stawką OD
		/// dla faktur zakupu - stawką UD
		/// </summary>
		[Description("R")]
		Yearly = 0, // 'R'
	}
}
