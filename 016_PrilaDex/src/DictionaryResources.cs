/*
 * Creates, seeds and upgrades three struct-tree dictionaries: countries, regions and company
 * departments. The Collect methods build in-memory lists of ElementDataContainer entries, each
 * with a fixed GUID, a shortcut, a name, a boolean and extended attributes. The installers first
 * make sure a dictionary exists through InstallDictionary, then turn the entries into IElement
 * objects and save them one by one through FElements. The two UpgradeCountries methods patch a
 * countries dictionary that is already filled, matching stored elements to list entries by
 * shortcut and adding only what is missing. Methods with a try block put exceptions into the
 * returned CResult instead of throwing, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Symfonia.Common.Defs;
using Symfonia.Common.StructTree;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.DAL;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.Subjects;
using Symfonia.Common.Users;
using Symfonia.Common.Application;
using Symfonia.Common.Licencing;
using SCT = Symfonia.Common.StructTree;

namespace PrilaDex
{
	/// <summary>
	/// Every member is static, so the class is only a container for the dictionary GUIDs, the seed
	/// lists and the installers. The GUID fields are readonly and each Collect method builds a new
	/// list on every call, so no mutable state is shared between calls.
	/// </summary>
	public class DictionaryResources
	{
		#region GUIDS DICTIONARIES

		/// <summary>
		/// GUID słownika krajów - uzywany w struct.tree
		/// </summary>
		public static readonly Guid dictCountries = new Guid("B4B8932D-E1DC-4150-9604-6DA76F492970");

		/// <summary>
		/// GUID słownika regionów - uzywany w struct.tree
		/// </summary>
		public static readonly Guid dictRegions = new Guid("9628EDDA-2DA6-4052-82F5-EA8D3B639E97");

		/// <summary>
		/// GUID słownika powiatów - uzywany w struct.tree
		/// </summary>
		public static readonly Guid dictDistricts = new Guid("bceb8534-31e9-4200-8124-d492a6c359ba");

		/// <summary>
		/// GUID słownika gmin - uzywany w struct.tree
		/// </summary>
		public static readonly Guid dictCommunes = new Guid("43dc9be6-a4ed-44b0-aeb1-38c729eafbd5");

		/// <summary>
		/// GUID słownika działow firmy
		/// </summary>
		public static readonly Guid dictDepartments = new Guid("47DB7F52-8190-4ad7-A8F4-F54AA6A5B1D5");

		#endregion

		#region INSTALATOR SŁOWNIKÓW

		/// <summary>
		/// Creates an empty dictionary record under guid unless one already exists, which makes
		/// repeated calls harmless. A later call returns an empty result and leaves the stored
		/// name, shortcut, owner and EditableInUI flag unchanged, so new argument values never
		/// reach a database where the dictionary is already present. No elements are created here;
		/// InstallElements or InstallCountryDictionaryElements fill the dictionary afterwards.
		/// </summary>
		public static IResult InstallDictionary(Guid guid, string name, string shortcut, string owner, bool editableInUI)
		{
			// The string only labels the result. The result is returned whether the dictionary was
			// created, was already there, or failed.
			CResult retval = new CResult("DictionaryResources.InstallDictionary");
			try
			{
				bool exist;
				// Existence is checked by GUID alone. A dictionary with the same name under
				// another GUID does not count as existing here.
				SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FDicts.DictionaryExists(guid, out exist));
				// Returning early also skips the EditableInUI assignment, so a flag passed by a
				// later caller is never applied to an existing dictionary.
				if (exist)
					return retval;

				// The arguments go to CDict in the order guid, shortcut, name, owner, while this
				// method's own parameters list name before shortcut. Keep that order when editing,
				// or the display name and the shortcut trade places.
				var cdict = new CDict(guid, shortcut, name, owner);
				// The value comes from the caller. The countries and regions installers pass true,
				// and InstallDepartments passes false.
				cdict.EditableInUI = editableInUI;
				// Saving happens only on the path where the dictionary was missing. An exception
				// from the check or from the save jumps to the catch below.
				SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FDicts.SaveDict(cdict));
			}
			catch (Exception ex)
			{
				// Exceptions are stored in the result and not rethrown, so a caller that ignores
				// the returned IResult will not notice a failed install.
				retval.Add(ex);
			}
			return retval;
		}

		/// <summary>
		/// Seeds the dictionary found by dictGuid with the given entries, but only while the
		/// dictionary is completely empty. This is a one-time first fill and not a sync: once any
		/// element exists, even one a user added, the whole list is skipped and missing entries are
		/// never added. DictNameGenitive is used only in the result title and in the not-found
		/// message.
		/// </summary>
		public static IResult InstallElements(Guid dictGuid, List<ElementDataContainer> elemx, string DictNameGenitive)
		{
			CResult retval = new CResult(string.Format("Instalowanie elementów słownika {0}", DictNameGenitive));
			try
			{
				IDict dict;
				SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FDicts.GetDictByGuid(dictGuid, out dict));
				// A missing dictionary is reported by throwing, and the catch turns that into an
				// error in retval. InstallDictionary must run first, as it does in
				// InstallRegionsDictionaryWithElements and InstallDepartments.
				if (dict == null)
					throw new Exception(string.Format("Nie odnaleziono słownika {0}", DictNameGenitive));

				// The -1 is only a placeholder that the count call is expected to overwrite. If it
				// stayed -1, the test below would be false and the list would be installed as if
				// the dictionary were empty.
				int count = -1;
				SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.GetElementsCount(dict.Id, out count));
				// Any positive count ends the method with an empty result. Example: a regions
				// dictionary holding one hand-made element receives none of the sixteen entries
				// from CollectRegions.
				if (count > 0)
					return retval;

				// Elements are built and saved one at a time, and nothing here undoes an earlier
				// SaveElement. If the fifth save throws, the first four stay saved. A later run
				// then skips the whole list, because the count is no longer zero.
				foreach(var e in elemx)
					{
						// Each element takes its Id from the entry's GUID string and its kind from
						// dict.Id, so seeded elements get the same identifiers in every database.
						IElement el = CreateNewElement(e, dict.Id);
						SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.SaveElement(el));
					}
			}
			catch (Exception ex)
			{
				retval.Add(ex);
			}
			return retval;

		}

		/// <summary>
		/// Builds the standard country list used by the country installers and by both upgrades, as
		/// a new list on every call. Each entry has a fixed element GUID, a two-letter code as
		/// shortcut, a display name, a boolean, and the same three extended attributes in the same
		/// order. Every consumer matches entries to stored elements by shortcut, so each code must
		/// stay unique in the list.
		/// </summary>
		public static List<ElementDataContainer> CollectCountries()
		{
			List<ElementDataContainer> c = new List<ElementDataContainer>();

			// NAZWY ATTRIBUTÓW
			String prCzyUE = "kraj.czyUE";
			// Each name is passed twice, once as the attribute name and once as its title
			// (UpgradeCountriesTo2021 reads Name and Title separately), so the title equals the
			// key.
			String prFormatNIP = "kraj.formatNIP";
			String prFormatVAT = "kraj.formatVAT";

			// XI and PL are the only entries with a non-empty kraj.formatNIP pattern; every other
			// country stores an empty string there. XI is also one of the three codes
			// UpgradeCountriesTo2021 adds to existing dictionaries.
			c.Add(new ElementDataContainer("12F1ABE7-C045-4241-95B2-363A48AE275B", "XI", "Irlandia Północna", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "^(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$)|([a-zA-Z][a-zA-Z]\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$)", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));


			// PL's VAT pattern is exactly ten digits between ^ and $ with no letters, so
			// 1234567890 matches and PL1234567890 does not.
			c.Add(new ElementDataContainer("df073624-9911-4584-9a3e-db55b7063526", "PL", "Polska", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "^((\\d\\d\\d/-\\d\\d\\d/-\\d\\d/-\\d\\d)|(\\d\\d\\d/-\\d\\d/-\\d\\d/-\\d\\d\\d)|(R/(\\d){9})|(P/(\\d){11})|(\\d{10}))$", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// AT's VAT pattern is the letter U followed by eight digits: U12345678 matches, while
			// 12345678 alone does not.
			c.Add(new ElementDataContainer("b3bbf43b-f8d0-474a-9cfd-d86709073ed0", "AT", "Austria", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^U\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// BE's VAT pattern has two alternatives, nine or ten digits. An eight-digit value
			// fails both, and so does an eleven-digit one, because of the closing $.
			c.Add(new ElementDataContainer("931e3886-a455-4fce-9e09-1d4d4b014b00", "BE", "Belgia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d))$", false)
				}));
			// DE takes exactly nine digits. It shares this pattern with EL, PT and EE.
			c.Add(new ElementDataContainer("88aabe6e-bbd7-48c1-93fc-f86076009fae", "DE", "Niemcy", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// DK takes exactly eight digits, the same pattern stored for FI, LU, HU, MT and SI.
			c.Add(new ElementDataContainer("ae0696a6-594e-4e64-948b-0ca2b605fb07", "DK", "Dania", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// The code stored here is EL. Both upgrades and InstallCountryDictionaryElements match
			// by shortcut, so this entry only pairs with a stored element whose shortcut is EL.
			c.Add(new ElementDataContainer("4fdff9c7-8253-46e3-b028-18626ff49906", "EL", "Grecja", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("6e029c06-10c3-411c-a6d9-52a632d2577f", "ES", "Hiszpania", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\c\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\c)|(\\c\\d\\d\\d\\d\\d\\d\\d\\c))$", false)
				}));
			c.Add(new ElementDataContainer("6f13a4e1-de4e-4782-ac62-d1a2eeb0e263", "FI", "Finlandia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// FR's first two characters come from a class of letters and digits that leaves out i,
			// I, o and O, followed by nine digits. AB123456789 and 12123456789 match; IO123456789
			// does not.
			c.Add(new ElementDataContainer("27bb954c-ec1e-4b00-9282-9da35f811c20", "FR", "Francja", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^[a-hj-np-zA-HJ-NP-Z0-9][a-hj-np-zA-HJ-NP-Z0-9]\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// GB is the only entry whose boolean after the name is true while kraj.czyUE is false;
			// in every other entry the two agree. Its VAT pattern accepts nine or twelve digits,
			// or GD or HA followed by three digits, such as GD123.
			c.Add(new ElementDataContainer("d66c5a01-6955-4cab-a6e2-a1c295de714c", "GB", "Wielka Brytania", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),//mozna badc wylaczone
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(GD\\d\\d\\d)|(HA\\d\\d\\d))$", false)
				}));
			c.Add(new ElementDataContainer("99edb22e-2750-456e-bf76-def5f8521999", "IE", "Irlandia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\c)|(\\d\\d\\d\\d\\d\\d\\d\\c[AHW])|(\\d(\\w|[+*])\\d\\d\\d\\d\\d\\c))$", false)
				}));
			// IT takes exactly eleven digits, the same pattern as LV and HR. 12345678901 matches
			// and a twelve-digit value does not.
			c.Add(new ElementDataContainer("98fa7a5f-e9d5-4b38-939d-c405d4c3e7df", "IT", "Włochy", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("4fb00651-5596-41f1-9732-aa08055c5918", "LU", "Luksemburg", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// NL takes nine digits, then the letter B, then two digits: 123456789B01 matches,
			// while 12345678901 does not.
			c.Add(new ElementDataContainer("a1aaf31f-4071-4d8d-979c-0159b4018d3a", "NL", "Niderlandy", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\dB\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("bf1d70bc-3cb1-4368-9825-8605fd44ad9a", "PT", "Portugalia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// SE takes exactly twelve digits. LT also allows twelve digits, but as one of two
			// alternatives.
			c.Add(new ElementDataContainer("a2f3fa52-3f3c-4a47-a4aa-34d58301d622", "SE", "Szwecja", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("d91a31fb-0c29-4ac1-aa50-af011689e4f8", "CY", "Cypr", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\c$", false)
				}));
			// CZ lists three alternatives, so any value of eight, nine or ten digits matches, and
			// seven or eleven digits do not.
			c.Add(new ElementDataContainer("16387836-88c2-4154-a210-ab922e6d78d4", "CZ", "Republika Czeska", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d))$", false)
				}));
			c.Add(new ElementDataContainer("8150a4b1-7ba0-4931-8c0c-84444f942479", "EE", "Estonia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("a16d3cf4-88fa-4312-95cc-4f561c6dd0c4", "HU", "Węgry", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// LT accepts nine or twelve digits. Ten and eleven digits fail both alternatives.
			c.Add(new ElementDataContainer("5f96eb91-a1d4-421d-bb47-24015d02e8e6", "LT", "Litwa", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d))$", false)
				}));
			c.Add(new ElementDataContainer("86675f84-fd05-4415-ab72-24a6303e1df9", "LV", "Łotwa", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("888212eb-d228-42e8-8e15-5eb2ed908893", "MT", "Malta", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			c.Add(new ElementDataContainer("effcc49d-e0c2-45ed-9b74-8dd9e7eef4d4", "SI", "Słowenia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// SK accepts nine or ten digits through two anchored alternatives.
			c.Add(new ElementDataContainer("c8b7230e-776d-405c-a5e0-e38b8af2eea7", "SK", "Słowacja", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^((\\d\\d\\d\\d\\d\\d\\d\\d\\d)|(\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d))$", false)
				}));
			c.Add(new ElementDataContainer("07221c49-9203-472f-8d5d-147d97a60406", "HR", "Chorwacja", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "^\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d$", false)
				}));
			// From this entry on, the non-EU countries follow with the boolean and kraj.czyUE both
			// false and both patterns empty. The only exceptions below are BG and RO, which are
			// flagged true.
			c.Add(new ElementDataContainer("c5901b31-8d1f-4345-949d-8ca6f5102e05", "AD", "Andora", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9f90156f-8ae1-4fde-a852-f9160b0a3f8e", "AE", "Zjedn.Emiraty Arabskie", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b279c413-c7ca-4458-8042-9f6720d1c232", "AF", "Afganistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e345a053-d89f-4e84-8b85-680fc17c3026", "AG", "Antigua i Barbuda", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("41b43e39-99c8-4419-9775-e3c22f9f3d8c", "AI", "Anguilla", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a52ceb64-c544-47b5-8a26-dedf6055f190", "AL", "Albania", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b04c5054-adee-44df-adc7-f20b75ea98d2", "AM", "Armenia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("eb155ff0-30bd-48d7-b5e3-ba0739d71841", "AN", "Antyle Niderlandzkie", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3a10295c-7a3b-47ad-8b17-f2d73c775ef4", "AO", "Angola", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e6976476-3dc9-4f4a-8540-dad513ca901c", "AQ", "Antarktyda", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("11b7f023-b7c6-46ed-800a-74c95b82bcd9", "AR", "Argentyna", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("40034f21-9812-480e-9ee9-50f28021efc2", "AS", "Samoa Amerykańskie", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7cbebff9-ad0e-4cd7-8bc1-30508614831d", "AU", "Australia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("71605184-80a6-45c4-9081-0c3f94b10a3a", "AW", "Aruba", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c913febe-6ebe-4ef6-b955-2e279c573e40", "AZ", "Azerbejdżan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f367bf0d-a107-479f-819b-52c96c14da8a", "BA", "Bośnia i Hercegowina", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6fc89666-3e25-41f2-85c6-b0824a8c579a", "BB", "Barbados", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d0f53cc6-3b7d-4ca1-9c7d-d47896e696b5", "BD", "Bangladesz", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4fb36d57-715a-47d7-914e-8f5478c5f40f", "BF", "Burkina Faso", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// BG is flagged true and as an EU member like the entries above, but both its NIP and
			// VAT patterns are empty.
			c.Add(new ElementDataContainer("acc9eec3-2062-40d3-9335-2cf0df292bf4", "BG", "Bułgaria", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("70d50261-a1e0-47dd-afe3-3b96c1d72bac", "BH", "Bahrajn", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4e80233b-5e6c-414d-867a-5561fe297c92", "BI", "Burundi", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3da84c52-11c0-42e8-89be-c0649b96196d", "BJ", "Benin", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("32aeadff-d0d0-4f64-812f-ed0c63dae87f", "BM", "Bermudy", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("5cabe39e-3f56-4299-a560-d915954f3fc1", "BN", "Brunei Darussalam", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3287a5aa-96be-42ca-8a26-2711c06e07d4", "BO", "Boliwia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("1ebd42ac-0192-4505-8404-ec25caaef123", "BR", "Brazylia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("24f43f55-406d-48e9-a0b2-d82d7e034fc0", "BS", "Bahamy", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0b73cf3f-6e00-42ed-86ae-5ee42932ec4c", "BT", "Bhutan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b924ba78-6938-4624-b83c-aaffd1992ce0", "BV", "Wyspa Bouveta", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6f969af3-5d65-432b-ab05-52deb29dbcc1", "BW", "Botswana", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4adc1952-78c8-4651-87ff-5c79a918dc7c", "BY", "Białoruś", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("44d192bc-2e1d-4cd1-ad7f-1914b35c20a3", "BZ", "Belize", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0370d88f-15fd-4911-9cc5-61c5342bd25d", "CA", "Kanada", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("36dfb03a-5379-452f-8f45-a2e78ef92241", "CC", "Wyspy Kokosowe (Keelinga)", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("574e6d8c-e42b-4a2d-9dc8-87f18b1b6a23", "CD", "Republika Demokratyczna Kongo", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("177d675d-3eb8-4209-888b-e941e4f73051", "CF", "Republika Środkowoafrykańska", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("89a3c25f-610e-4b0a-8b15-ca3b935c0849", "CG", "Kongo", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("ed44c05b-c336-44f5-99e6-f21909f1ddc9", "CH", "Szwajcaria", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a388a878-8549-40fe-bb50-0c7999c16d40", "CI", "Wybrzeże Kości Słoniowej", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("dc66a3d4-2166-42b0-8f4d-4224537257e3", "CK", "Wyspy Cooka", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3dc0f1b5-5d47-4eeb-94a4-b169167bc022", "CL", "Chile", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("89f9637d-8fc6-498a-8c88-c886528fc69c", "CM", "Kamerun", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("363bccfe-2f9b-4228-a05e-619d66ba7272", "CN", "Chiny", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("19ecad7e-ccee-4f0a-8f95-97fb1ee240ae", "CO", "Kolumbia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d42d8897-5162-4082-8756-a6c6cabc1d0d", "CR", "Kostaryka", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// CS is a separate element from RS and ME further down, each with its own GUID and
			// shortcut, so installing the list creates all three.
			c.Add(new ElementDataContainer("83885cb1-77f7-4498-9f95-07cfaa7b7fb4", "CS", "Serbia i Czarnogóra", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0de25a05-40d8-4217-996a-f909a27bd865", "CU", "Kuba", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("79bd33c0-fed6-4ff8-aa78-5b3fed555aa8", "CV", "Zielony Przylądek", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0f98ff6a-18df-401d-bf16-96b823d491bd", "CX", "Wyspa Bożego Narodzenia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3f4d1469-e219-4478-8f62-5a6602736e36", "DJ", "Dżibuti", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9356e42c-8acf-4881-af02-65ac02d2683c", "DM", "Dominika", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("aa1f64de-b510-43ed-826d-903cff9a3258", "DO", "Dominikana", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("22897e18-169e-49e1-b0f1-eb379d3a4d47", "DZ", "Algieria", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("be70240b-dbb2-497b-bcc8-abff8f9daf3e", "EC", "Ekwador", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c5728a54-1352-414f-8500-2119b2057071", "EG", "Egipt", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7e6cdcec-112b-42c2-8af5-b70b8e7bc63a", "ER", "Erytrea", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0c421fd6-69ad-49c6-842f-17cbcece1a5f", "ET", "Etiopia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6894512a-ae3f-458a-8815-e4e0c9fffab0", "FJ", "Fidżi Republika", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("faf6295f-3f0c-4ed2-8ff8-04a9d3147adb", "FK", "Falklandy", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("98b26aad-15a4-4233-8d50-c7164beb91d5", "FM", "Mikronezja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3cdb7e8b-355d-4b69-b76b-68d5246d71bb", "FO", "Wyspy Owcze", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3adf2b36-d7f4-4ea7-964f-84dd8f44cd0c", "GA", "Gabon", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("69e01ae8-0f91-4085-8768-75ac5e63be76", "GD", "Grenada", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e848a7c4-6f43-42cb-9fa2-78541dba472f", "GE", "Gruzja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a607221e-6e21-4bfb-ad20-2c46ac724738", "GH", "Ghana", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("94f97873-7704-49d3-be75-4ad963db418e", "GI", "Gibraltar", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0b742e60-4f7f-4d33-8e69-bc74e6fc9b4c", "GL", "Grenlandia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7572162d-a7c0-438a-bdc7-efc59b413ca1", "GM", "Gambia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3ac36c52-a478-44e1-80ed-f3b1cfce5793", "GN", "Gwinea", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("53f8b2b3-4a7f-489e-875e-e77369b50d2e", "GQ", "Gwinea Równikowa", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("232900cc-5841-434d-b755-2a74af551b6b", "GS", "Południowa Georgia i Południowe Wyspy Sandwich", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("8442fb05-9676-49d1-b272-b1152c4890ac", "GT", "Gwatemala", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e9a8c57a-898f-4622-8cf3-34db605eceee", "GU", "Guam", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0411ccdc-0fe1-4dea-ba1b-57752fab085d", "GW", "Gwinea-Bissau", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f73c98c1-73b0-4e03-9c4f-f7b9e89b182a", "GY", "Gujana", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b736dcc0-8a76-4df3-b9eb-063583775bcb", "HK", "Hongkong", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0f8484cc-25fb-4883-b028-461f70ace640", "HM", "Wyspy Heard i McDonald", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("32443c92-9860-4130-8496-28bf39ec93d7", "HN", "Honduras", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b508e12b-7fd5-4063-948d-9f5b4686ac18", "HT", "Haiti", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("5328ff46-fd97-4476-a14c-7967b71bdaa7", "ID", "Indonezja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c45fc408-a094-4c7f-af9f-545b2cf118fb", "IL", "Izrael", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c26f315d-b34b-4710-968e-acb47a0abd5a", "IN", "Indie", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("82874b69-78cd-4594-8f59-9c99c99f398c", "IO", "Brytyjskie Terytorium Oceanu Indyjskiego", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("25dbc7d8-201d-4ae6-bbb1-358dc6337fc7", "IQ", "Irak", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("25a3400a-b879-4c17-8eaa-e7efd9e4ad3f", "IR", "Iran", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("42f34871-ace5-4692-bc0e-adcdb3d20957", "IS", "Islandia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4dd3d9a3-586e-4959-95b3-5d3531593502", "JM", "Jamajka", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e7d09ca2-c6c4-47ed-ad6f-e49cabb99966", "JO", "Jordania", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f077ed8c-16ff-4028-87cc-cb5992363eb5", "JP", "Japonia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("50076f91-e69a-4a32-9b16-3f0187a803d0", "KE", "Kenia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4ccd7a1f-84b2-46c1-b120-94bdcf86dce5", "KG", "Kirgistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a37dc4dc-539e-4e54-84dd-8697d3103229", "KH", "Kambodża", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9db0cac0-67df-4dee-af83-d4a03ccbc20f", "KI", "Kiribati", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("64f4c7ed-0df0-4af7-aef0-58eb03a24c5f", "KM", "Komory", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("87d88a09-ae79-410d-a259-32b654ef4ce8", "KN", "Saint Kitts i Nevis", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d265928a-a1ba-4dee-8723-53e5c27c9fe6", "KP", "Koreańska Republika Ludowo-Demokratyczna", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a5aa24c8-6033-4da9-898e-72e748273c18", "KR", "Republika Korei", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7c9723eb-42f3-4d50-9bf1-582db72b2538", "KW", "Kuwejt", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("60a0b1fd-e0e9-40a3-98fd-60d7749aa941", "KY", "Kajmany", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("510a41a0-53df-4596-b8f4-48f42cae11c6", "KZ", "Kazachstan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3f625ea4-6b97-4dcf-9cc8-188336fe6954", "LA", "Laos", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("28b55ff0-fbf9-4269-a08b-4d74c6e9a4f3", "LB", "Liban", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a0cb61a1-7f2c-4687-bff2-65b3eba9194f", "LC", "Saint Lucia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("fe69d200-1da6-48a6-bd9f-55459c4dfccb", "LI", "Liechtenstein", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2a6e44ac-fd63-4caf-8325-49a5525a99da", "LK", "Sri Lanka", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6947d4f2-dc1c-4f3e-b5dd-8c36242505a8", "LR", "Liberia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f8d62609-c0c4-44f2-9575-559b4d4735a2", "LS", "Lesotho", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c7ab1c5e-2cfa-408c-a5ad-2d27418c71a8", "LY", "Libia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("ca46e84e-af88-4200-9a79-3fcfa1c23321", "MA", "Maroko", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f7878424-d934-4fab-bbc5-497668b4a02c", "MD", "Mołdowa", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b4afc3b2-7fe6-44a8-b480-7fb01e0fd300", "MG", "Madagaskar", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("21cdac51-d432-445d-8bc2-0c25c0e84062", "MH", "Wyspy Marshalla", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0e0b7261-46fc-4656-83c4-dd5243422f1a", "MK", "Macedonia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("99ebe943-1676-47b9-82d1-47335a687b0b", "ML", "Mali", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f7189e20-8b4e-406e-a119-7d10a7e714f2", "MM", "Myanmar (Burma)", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9cf42dc9-e908-4a31-8d92-b182690940e6", "MN", "Mongolia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2d0aa894-f047-416b-b843-817621242b9c", "MO", "Makau", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b7694dbe-522c-4b7f-be24-9c68af476c2f", "MP", "Mariany Północne", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d9e43494-0b4e-4eba-87ed-8f29aa0f02ba", "MR", "Mauretania", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7a6d698a-cae7-4095-a8cb-8a6e7f04d044", "MS", "Montserrat", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4f5855a4-4ff0-416f-aabb-0f982ebc1a90", "MU", "Mauritius", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("0180bb41-d503-4a9a-8f7e-056984cd0be4", "MV", "Malediwy", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("ecc36fe8-d668-4067-a8a8-d7e6bd179096", "MW", "Malawi", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("dd4005df-6065-403e-a2ce-66f545fdbbc3", "MX", "Meksyk", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("afbb1adb-7e8c-45ed-b31d-817afdcaa738", "MY", "Malezja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f6206f54-a57a-44bf-9de2-c3a027967fdd", "MZ", "Mozambik", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4dda1425-494d-4fcc-9310-1dc31c80121c", "NA", "Namibia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c5cafa94-e076-49f6-b644-968570b9875f", "NC", "Nowa Kaledonia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("78a6f918-b89c-475e-853b-ee6da9ee3d2a", "NE", "Niger", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2d8acffa-4750-41a5-a2a5-17779c938149", "NF", "Norfolk", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f5d242ad-b469-4820-b7d4-294d1d04f24f", "NG", "Nigeria", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c2465aee-dd10-4324-9d71-9b1044e89c69", "NI", "Nikaragua", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("500dc8c7-806e-4c8b-a137-68cf4c0ab456", "NO", "Norwegia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("8375f27a-0667-4749-9fa3-8ee1de2bb7d0", "NP", "Nepal", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a10b8eee-7611-49f8-adb3-f4c8f4ba4dad", "NR", "Nauru", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2ed97cc2-44ca-4ec5-ad09-d4db01e8f5f1", "NU", "Niue", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("287da8d3-dcbd-43b5-b188-d31e359be9df", "NZ", "Nowa Zelandia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("e12112de-3c30-483d-8fce-81642b113ce4", "OM", "Oman", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9631c465-06c7-451e-b2d1-14cef1a081da", "PA", "Panama", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("bb7ad47b-7ebf-4940-bd36-132c8481dad9", "PE", "Peru", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("62cb9f8b-937d-4ebd-b215-58a57ebab8c3", "PF", "Polinezja Francuska", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("40b4f805-06da-4e29-a74d-ca37726e3d07", "PG", "Papua Nowa Gwinea", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("87ed3522-b094-4e6f-b5ad-e17d67f14c70", "PH", "Filipiny", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("689543ac-8b52-423d-bd2d-02304434cc75", "PK", "Pakistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("dd59ff16-0685-458d-ab7f-da53f7a66a1b", "PM", "Saint Pierre i Miquelon", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2840fb3c-28bb-427f-ac04-2b6338163021", "PN", "Pitcairn", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7bac3675-399b-4438-a301-dbd6ec407dab", "PS", "Okupowane Terytorium Palestyny", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("81e68a11-3059-4087-88c2-465b7d26784f", "PW", "Palau", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2358819a-2afb-4e45-ac7f-a60617cd481b", "PY", "Paragwaj", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9828e5ce-198b-475f-90f9-2c22456f88a2", "QA", "Katar", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// RO is like BG: flagged true and as an EU member, with both format patterns empty.
			c.Add(new ElementDataContainer("07842bc6-0221-488c-bdb1-240d782fea79", "RO", "Rumunia", true,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, true, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6b223280-9eae-48db-ad3a-dda0f162aab3", "RU", "Rosja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("de21631d-c175-48af-a205-8e09fe9059a9", "RW", "Rwanda", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("af0b1e3d-9996-43e5-85ea-8a5c6a9dae57", "SA", "Arabia Saudyjska", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4dc8580e-6d2e-4813-ae3a-3d092f14bcdf", "SB", "Wyspy Salomona", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("038046db-9e87-45d6-b58f-2f8a4b4dcb28", "SC", "Seszele", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("21f10d5f-3398-4626-8f72-4c73351c305b", "SD", "Sudan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("67a372b8-56c0-4e89-9cab-57c83dcbf2dd", "SG", "Singapur", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("bb49d790-3c27-45fe-8d0e-05a627d8be17", "SH", "Święta Helena", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2559d5c1-a66b-4adf-ae04-cabeab474565", "SL", "Sierra Leone", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d2879acd-645a-4f59-9f99-43c117a6875c", "SM", "San Marino", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("1823f84c-2ee0-4571-bcde-db227489056f", "SN", "Senegal", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("14a0d07c-da98-45a6-ba04-0a9f15424aaf", "SO", "Somalia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d2f51aee-1219-4d3a-95e7-312e59b535d2", "SR", "Surinam", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("282a4e08-6199-4e99-8610-6c4e3e816a03", "ST", "Wyspy Św.Tomasza i Książęca", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7fe5bebd-13fe-481d-8bcd-c9aedf4161a3", "SV", "Salwador", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2f866c78-a774-4b20-99b6-e879e2526372", "SY", "Syria", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4c16099e-defd-4444-b0d2-010afe6b68e0", "SZ", "Suazi", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9a215d06-98a5-4ffc-aba7-b410aa824de9", "TC", "Wyspy Turks i Caicos", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("625c8801-7f43-4ff5-bfd2-6d825c9bcb9d", "TD", "Czad", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4d0e0b9f-7985-43bb-a79a-ac07f4b28e6b", "TF", "Francuskie Terytorium Południowe", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("aeaab87d-d7e6-47f4-b739-2b7d2367e6f7", "TG", "Togo", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("5d846f54-6004-4abf-b202-a80390c08ce0", "TH", "Tajlandia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b75d99c9-7ab1-48db-ac5d-daf9426c26f7", "TJ", "Tadżykistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d98135b1-adc5-4b38-8f6a-3e05ec8d8e96", "TK", "Tokelau", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("df9bfe4f-36e3-41b9-bbdd-4eeef9817d12", "TL", "Timor Wschodni", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9bcde447-3834-41f9-8b46-d3a111d8f8ae", "TM", "Turkmenistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("ada26576-9c6a-47cf-925e-39dcc6035648", "TN", "Tunezja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c29cbbd3-635c-4f80-806d-3b90850ee8ec", "TO", "Tonga", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("d8e4bd0d-2176-4467-8a7b-d3e0d61e26a6", "TR", "Turcja", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("03a99e0e-de87-4acb-95bf-cfe469dfac53", "TT", "Trynidad i Tobago", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("80057253-c886-4c9c-87a1-fb9f2e7355f2", "TV", "Tuvalu", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("db4ee7c1-4e7e-4a6b-a912-78676690d5c1", "TW", "Tajwan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("5c79b3b9-da6f-45de-bb94-cd8360f8de1e", "TZ", "Tanzania", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c14ca142-d630-46a6-bbcb-d5baf07021ba", "UA", "Ukraina", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("cff5aa37-a6a9-49ce-a098-968ea2ed7c62", "UG", "Uganda", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4f81a3e1-c4b1-4386-9c80-66f3f1258407", "UM", "Minor (Powiernicze Wyspy Pacyfiku Stanów Zjednoczonych)", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f2f05fa6-e178-4c93-9793-fe38d5e30054", "US", "Stany Zjednoczone Ameryki", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6c9194db-c018-44ca-bf8d-b8ff9203641a", "UY", "Urugwaj", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4bba1361-e866-49a3-ba83-edac305cf03c", "UZ", "Uzbekistan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c665fd1d-8001-46d3-81e7-0d3d29c51f52", "VA", "Watykan", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("cfebbbec-dbae-47f6-8319-6038d16c714c", "VC", "Saint Vincent i Grenadyny", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("9c6b9dfb-403a-4496-8d4a-e87aa75ee997", "VE", "Wenezuela", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a7fb4466-70d3-44a4-8356-533abbf21827", "VG", "Wyspy Dziewicze-W.B.", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c4752ec5-6a3e-4c10-8dce-6cd38ceb605d", "VI", "Wyspy Dziewicze-USA", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("73560e72-9b8f-402e-8498-4e78ee644491", "VN", "Wietnam", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2c124767-c00d-4183-b51c-5da62bb5adc4", "VU", "Vanuatu", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("5b6b8e2c-3fca-4128-b018-0237d3405ccb", "WF", "Wallis i Futuna", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("bb2c3107-e8b5-47a2-bab4-0b3b03eec661", "WS", "Samoa", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4357b39a-3cbb-4262-8c32-40dde9f1fe1c", "XC", "Ceuta", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("960c2d1b-35f8-4bdc-9d7a-2b88947f9e3d", "XL", "Melilla", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2fce427b-855e-4329-8083-e76a582071ca", "YE", "Jemen", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("3c26ec85-c155-4a62-a15e-b3aad6f226d0", "YT", "Majotta", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a6a1e43d-0166-4a21-9fb5-64673f65fce8", "ZA", "Republika Południowej Afryki", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("a1c3aa29-65f3-4d23-b82e-4111d5755ebf", "ZM", "Zambia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("37f84ddf-1285-4858-b7cc-d0222b68e650", "ZW", "Zimbabwe", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// RS and ME, together with XI at the top, are the codes UpgradeCountriesTo2021
			// reconciles. The GUIDs and attributes given here are what that upgrade writes into
			// existing dictionaries.
			c.Add(new ElementDataContainer("f40c47d0-6af5-4b99-8514-76ddf6cdbf04", "RS", "Serbia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("67673608-3e89-40bc-8c1a-5537657cc29d", "ME", "Czarnogóra", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// XK is not one of the UpgradeCountriesTo2021 codes. A dictionary that lacks it gets
			// it only through InstallCountryDictionaryElements, which adds entries missing by
			// shortcut; InstallElements writes only into an empty dictionary.
			c.Add(new ElementDataContainer("99c69440-1ba1-4f37-a9c3-4556b70b1e14", "XK", "Kosowo", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f2716e32-2aec-41e6-b79a-6aea1b17f0bf", "SJ", "Svalbard i Jan Mayen", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("2e45057c-02a7-4ed1-afae-ef724cbb1124", "RE", "Reunion", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("49313be6-30d7-4a33-8123-25561d2a3bb1", "PR", "Portoryko", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("7f8e5979-e060-4c5b-b3d9-5b50ef3b2c92", "MQ", "Martynika", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("1b21f8f7-e975-4cb4-b6fb-7c952d748f87", "MF", "Saint Martin", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("4108adfc-5635-4841-807f-f37ec2f275fd", "MC", "Monako", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("b8ce13dc-2798-4541-a03d-5e5d688f2267", "JE", "Jersey", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("80ef6966-42ad-42bd-a5ff-6f25ff1394d5", "IM", "Wyspa Man", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("f5a7ea6d-e92f-4000-bb18-7d85d8b28939", "GP", "Gwadelupa", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("97f8b339-b413-432c-b176-d177e14b68be", "GG", "Guernsey", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("6a9cc381-cf6d-4374-947e-12f44d1ffa56", "GF", "Gujana Francuska", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("c618c286-bc3f-4773-9855-c1bccfc530df", "EH", "Sahara Zachodnia", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			c.Add(new ElementDataContainer("db4e4d8c-fcf3-41b6-b668-4e8ef25371d4", "BL", "Saint Barthelemy", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));
			// This is the last entry. List order is the order in which the installers save
			// elements, and UpgradeCountriesTo2021's Join keeps the same order for its three
			// codes.
			c.Add(new ElementDataContainer("1806246b-0624-409b-b5a1-de5e0fea6b30", "AX", "Aland Islands", false,
				new IExAttribute[] {
					new CExAttribute(prCzyUE, prCzyUE, false, false),
					new CExAttribute(prFormatNIP, prFormatNIP, "", false),
					new CExAttribute(prFormatVAT, prFormatVAT, "", false)
				}));

			return c;
		}

 		/// <summary>
		/// Instalacja słownika krajów
		/// </summary>
		public static IResult InstallCountriesDictionary(Guid guid, string owner)
		{
			// The genitive word is used as both name and shortcut, and the dictionary is editable
			// in the UI. Unlike the country element methods, this one takes the GUID from the
			// caller.
			return InstallDictionary(guid, "krajów", "krajów", owner, true);
		}

		/// <summary>
		/// Aktualizacja słownika krajów UE do wersji 2012a
		/// mieniona ewentualnych atrybutów kraj.formatNIP kraj.formatVAT kraj.czy.UE
		/// </summary>
		/// <returns></returns>
		public static IResult UpgradeCountriesTo2012a()
		{
			// Adds the three country attributes to stored countries that lack them, taking values
			// from CollectCountries. It touches only elements already in the dictionary whose
			// shortcut appears in the list; it creates no elements and never overwrites an
			// attribute that is already present. Both sides are upper-cased before matching, so a
			// stored shortcut pl pairs with the list entry PL.
			CResult cret = new CResult("Konwersja słownika krajów do wersji 2012a");
			try
			{
				// The target is always dictCountries. It is wrapped as an identifier because
				// GetElements takes an IIdentifier.
				IIdentifier iSlownikKrajow = new CIdentifier(DictionaryResources.dictCountries);
				DREnumerable<CElement> rElements;
				CResult.Verify(FElements.GetElements(iSlownikKrajow, true, out rElements));
				// A null enumeration is treated as nothing to upgrade, and the method returns an
				// empty result.
				if (rElements == null)
					return cret;

				Dictionary<string, CElement> dElements = new Dictionary<string, CElement>();
				// Keys are upper-cased shortcuts. If two stored elements share a shortcut apart
				// from case, Dictionary.Add throws and the catch records it. Because every save
				// happens after this loop, no element is upgraded in that case.
				foreach (CElement ee in rElements)
					dElements.Add(ee.Shortcut.ToUpper(), ee);
				// The enumeration is released before any SaveElement call; from here on only the
				// copied elements in dElements are used.
				rElements.Dispose();

				// An empty dictionary is left alone. Filling it belongs to
				// InstallCountryDictionaryElements, which attaches the attributes when it creates
				// the elements.
				if (dElements.Count == 0)
					return cret;

				// The list supplies the attribute objects to add. The patterns and flags therefore
				// come from CollectCountries and not from the database.
				List<ElementDataContainer> ck = CollectCountries();

				// Zachodzi przypadek co prawda bardzo trudny, że po dodaniu atrybutu kraj.formatNIP uzytkownik uzupełni te wartosci
				// wtedy go straci. 
				foreach (ElementDataContainer eldc in ck)
				{
					// Entries without attributes have nothing to add. Every entry in the current
					// list has three, so this guard skips nothing today.
					if (eldc.exAttribs == null || eldc.exAttribs.Length == 0)
						continue;
					// Upper-casing both sides makes the match ignore case. ToUpper uses the
					// current culture, which makes no difference for the plain two-letter codes in
					// the list.
					string es = eldc.shortcut.ToUpper();
					// Countries that are in the list but not in the database are skipped, so this
					// upgrade never inserts elements.
					if (!dElements.ContainsKey(es))
						continue;
					CElement e = dElements[es];
					if (e == null)
						continue;
					// Three or more attributes count as already upgraded, whatever their names.
					// Example: an element holding kraj.czyUE and two user-defined attributes has
					// three and is skipped, so it never gets kraj.formatNIP or kraj.formatVAT
					// here.
					if (e.ExtendedAttributes != null && e.ExtendedAttributes.Length >= 3)
						continue;
					// Each flag starts as missing. It is cleared when a stored attribute has
					// exactly that name, compared with C# == and so case-sensitively.
					bool brakUE = true;
					bool brakNIP = true;
					bool brakVAT = true;
					if (e.ExtendedAttributes != null)
						foreach (IExAttribute iex in e.ExtendedAttributes)
						{
							if (iex.Name == "kraj.czyUE") brakUE = false;
							if (iex.Name == "kraj.formatNIP") brakNIP = false;
							if (iex.Name == "kraj.formatVAT") brakVAT = false;
						}
					List<IExAttribute> l_iex = new List<IExAttribute>();
					// Stored attributes come first and keep their order and values, and missing
					// ones are appended after them. A null or empty array adds nothing.
					if (e.ExtendedAttributes != null && e.ExtendedAttributes.Length > 0)
						l_iex.AddRange(e.ExtendedAttributes);
					// The filter takes from the list entry only the names still marked missing.
					// Trace: a stored element holds only kraj.czyUE, so brakUE is false and the
					// other two flags are true. The new array is the stored kraj.czyUE followed by
					// the list's formatNIP and formatVAT.
					foreach(IExAttribute iex in eldc.exAttribs.Where(a => (a.Name == "kraj.czyUE" && brakUE) || (a.Name == "kraj.formatNIP" && brakNIP) || (a.Name == "kraj.formatVAT" && brakVAT)))
					   l_iex.Add(iex);
					// The merged list is assigned back as an array and each element is saved on
					// its own. A failing save ends the loop: earlier countries stay upgraded, and
					// a rerun skips them because they now hold three attributes.
					e.ExtendedAttributes = l_iex.ToArray();
					CResult.Verify(FElements.SaveElement(e));
				}
			}
			catch (Exception ex)
			{
				cret.Add(ex);
			}
			return cret;
		}

		/// <summary>
		/// Aktualizacja słownika krajów do wersji 2021
		/// uzupełnia kraje RS, ME i XI oraz ich brakujące atrybuty
		/// </summary>
		/// <returns></returns>
		public static IResult UpgradeCountriesTo2021()
		{
			// Makes sure the countries dictionary contains RS, ME and XI with every attribute the
			// list defines for them. Unlike UpgradeCountriesTo2012a, it both creates missing
			// elements and extends existing ones, and it queries only these codes instead of
			// reading the whole dictionary. Stored attribute values are never replaced; only names
			// absent from an element are added.
			CResult cret = new CResult("Konwersja słownika krajów do wersji 2021");
			try
			{
				// These codes drive both the database query and the selection from
				// CollectCountries. Adding a code here is enough for both steps, provided the list
				// has an entry with exactly that upper-case shortcut.
				var sKodyWyznaczonych = new string[] { "RS", "ME", "XI" };
				IIdentifier iSlownikKrajow = new CIdentifier(DictionaryResources.dictCountries);

				// The typed table is used here only to supply ShortcutColumn for the condition
				// below; no rows are loaded into it.
				var elTable = new Symfonia.Common.StructTree.Struct.DataSetStruct.ElementsDataTable();
				DREnumerable<CElement> rElements;
				// The single condition limits the query to elements whose shortcut is in
				// sKodyWyznaczonych, so other countries are never read.
				var conditions = new [] {
					new CCondition(elTable.ShortcutColumn, SSOperationType.IsInValuesList, sKodyWyznaczonych)
				};
				CResult.Verify(FElements.GetElements(out rElements, iSlownikKrajow, null, null, conditions, -1, true, true));
				// A null result exits before the loop. In that case even missing codes are not
				// created, although an empty dictionary would otherwise get them.
				if (rElements == null)
					return cret;

				// słownik istniejących elementów według skrótu kraju
				var dElements = new Dictionary<string, CElement>();
				// The using block disposes the enumeration after all rows are copied. It also does
				// so when Add throws on a duplicate upper-cased shortcut, which the catch then
				// records.
				using (rElements)
					foreach (CElement ee in rElements)
						dElements.Add(ee.Shortcut.ToUpper(), ee as CElement);

				var l_elalele = CollectCountries();

				// elementy listy krajów o wyznaczonych kodach
				IEnumerable<ElementDataContainer> elementyWUdkltCo = l_elalele.Join(sKodyWyznaczonych,
														c => c.shortcut,
														s => s,
														(c, s) => c
													);

				// The Join keeps the list's order, so the loop visits XI, then RS, then ME, and
				// not the order of sKodyWyznaczonych.
				foreach (ElementDataContainer w in elementyWUdkltCo)
				{
					IElement ee;
					// The lookup uses w.shortcut as written. It matches the upper-cased keys only
					// because the three list codes are already upper case.
					if (dElements.ContainsKey(w.shortcut))
					{
						ee = dElements[w.shortcut];
						// Each list attribute is looked up on the element by exact name, and only
						// absent names are added, with the list's name, title, value and access
						// flag. A user's value for an existing attribute survives. Example: a
						// stored XI holding only kraj.czyUE gains kraj.formatNIP and
						// kraj.formatVAT.
						foreach (var mustBElExAttrib in w.exAttribs)
						{
							var e = ee.ExtendedAttributes.FirstOrDefault(a => a.Name == mustBElExAttrib.Name);
							if (e == null)
								ee.AddExtendedAttribute(mustBElExAttrib.Name, mustBElExAttrib.Title, mustBElExAttrib.Value, mustBElExAttrib.AccessFlag);
						}
					}
					else
						ee = CreateNewElement(w, iSlownikKrajow);
					// Both branches end here. An existing element is saved even when nothing was
					// added, and a missing code is saved as built by CreateNewElement, with the
					// list GUID and all three attributes.
					CResult.Verify(FElements.SaveElement(ee));
				}
			}
			catch (Exception ex)
			{
				cret.Add(ex);
			}
			return cret;
		}

		/// <summary>
		/// słownik krajów
		/// </summary>
		/// <returns></returns>
		public static IResult InstallCountryDictionaryElements()
		{
			// Passes the countries GUID, the full CollectCountries list and the genitive name used
			// in messages.
			return InstallCountryDictionaryElements(
				dictCountries,
				CollectCountries(),
				"krajów");
		}

		/// <summary>
		/// Instaluje w słowniku krajów standardową listę krajów.
		/// Najbezpieczniej używać InstallCountryDictionaryElements (bez parametrów)
		/// </summary>
		/// <param name="dictGuid"></param>
		/// <param name="elemx"></param>
		/// <param name="DictNameGenitive"></param>
		/// <returns></returns>
		public static IResult InstallCountryDictionaryElements(Guid dictGuid, List<ElementDataContainer> elemx, string DictNameGenitive)
		{
			// Passes false for withAtrribKodKraju, so no "Kod kraju" attribute value is rewritten
			// on this path.
			return InstallCountryDictionaryElements(dictCountries, CollectCountries(), DictNameGenitive, false);
		}

		/// <summary>
		/// Upserts every list entry into the dictionary by shortcut, unlike InstallElements, which
		/// only fills an empty dictionary. New elements get the list GUID and values. Existing ones
		/// have their title and description reset from the list, stay active if either side is
		/// active, and receive any list attributes whose names they lack, keeping the values they
		/// already have. With withAtrribKodKraju set, an attribute named "Kod kraju" on an element
		/// with a two-letter shortcut is given the shortcut as its value.
		/// </summary>
		public static IResult InstallCountryDictionaryElements(Guid dictGuid, List<ElementDataContainer> elemx, string DictNameGenitive, bool withAtrribKodKraju)
		{
			CResult retval = new CResult(string.Format("Instalowanie elementów słownika {0}", DictNameGenitive));
			try
			{
				IDict dict;
				SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FDicts.GetDictByGuid(dictGuid, out dict));
				// A missing dictionary stops the method before any element is touched, and the
				// error goes into retval through the catch.
				if (dict == null)
					throw new Exception(string.Format("Nie odnaleziono słownika {0}", DictNameGenitive));

				foreach (ElementDataContainer c in elemx )
				{
					IElement el;
					// The lookup goes by shortcut within this dictionary, and the stored element's
					// GUID plays no part. An element whose shortcut a user changed is therefore
					// not found under the list code.
					SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.GetElementByShortcut(c.shortcut, dict.Id, true, out el));
					if (el == null)
					{
						// Here NewElement receives dict.Id, while CreateNewElement calls it
						// without one. Both paths then set ElementKind explicitly.
						SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.NewElement(dict.Id, out el));
						// The Id comes from the list GUID, so every database that gets the country
						// this way uses the same identifier for it. new Guid throws
						// FormatException on a malformed string, and the catch records it.
						el.Id = new CIdentifier(new Guid(c.sguid));
						el.ElementKind = dict.Id;
						el.Shortcut = c.shortcut;
						el.Title = c.title;
						el.Description = c.descr;
						// Active for a new element comes straight from the list. Existing elements
						// follow the OR rule further down.
						el.Active = c.active;
					}
					else
					{
						// Trace: a stored Title of "DE" with Description "Niemcy" becomes Title
						// "Niemcy" and an empty Description. In this branch the list's title,
						// description and Active are not applied during this run.
						if (el.Title!=null && el.Title.Length==2 && !string.IsNullOrEmpty(el.Description)) // przypadek gdzie zamiast edytować skrót ktos edytował nazwę :-/
						{
							el.Title = el.Description;
							el.Description = string.Empty;
						}
						else
						{
							// Each condition comes down to "differs from the list", so both fields
							// end up equal to the list values. A country retitled "Germany" under
							// DE is set back to "Niemcy".
							if (string.IsNullOrEmpty(el.Title) || el.Title != c.title) el.Title = c.title;
							if (string.IsNullOrEmpty(el.Description) || el.Description != c.descr) el.Description = c.descr;
							// Active is ORed. A list entry marked true turns on an inactive
							// element, but a false list entry never turns off an element a user
							// activated.
							el.Active = el.Active || c.active;
						}
					}

					// Collects the names already on the element, so that list attributes below
					// never duplicate or replace a stored one.
					List<string> ne = new List<string>(); //ISSUE 5175
					List<IExAttribute> ln = new List<IExAttribute>();
					// Stored attributes go in first with their current values. A null or empty
					// array contributes nothing to the merge.
					if (el.ExtendedAttributes != null && el.ExtendedAttributes.Length != 0)
					{
						ln.AddRange(el.ExtendedAttributes);
						foreach (IExAttribute e in el.ExtendedAttributes)
							ne.Add(e.Name);
					}
					// A list attribute is appended only when its name is new; List.Contains on
					// strings compares case-sensitively. Example: an element holding kraj.czyUE
					// with a user value keeps that value and gains kraj.formatNIP and
					// kraj.formatVAT from the list.
					foreach (IExAttribute e in c.exAttribs)
					{
						if (ne.Contains(e.Name))
							continue;
						ln.Add(e);
					}
					// When both sources are empty, ExtendedAttributes keeps its previous value
					// instead of being set to an empty array.
					if (ln.Count > 0)
						el.ExtendedAttributes = ln.ToArray();

					if (withAtrribKodKraju) // atrybut "Kod kraju" = skrót kraju
					{
						// Only attributes already on the element after the merge are scanned.
						// CollectCountries defines no "Kod kraju", so a value is written only
						// where that attribute came from elsewhere. An element whose shortcut is
						// not two characters long keeps its value.
						foreach (IExAttribute e in el.ExtendedAttributes)
						{
							if (e.Name.CompareTo("Kod kraju") == 0 && el.Shortcut.Length == 2)
							{
								// The value is overwritten on every run with the flag set, so a
								// user's edit of "Kod kraju" on a two-letter country is replaced
								// by the shortcut each time.
								e.Value = el.Shortcut;
							}
						}					
					}

					// Each element is saved on its own. If one save throws, the loop stops and the
					// elements before it stay saved; a rerun finds them by shortcut and updates
					// them instead of creating duplicates.
					SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.SaveElement(el));
				}
			}
			catch (Exception ex)
			{
				retval.Add(ex);
			}
			return retval;
		}

		/// <summary>
		///Kolektor regionów
		/// </summary>
		/// <returns></returns>
		public static List<ElementDataContainer> CollectRegions()
		{
			// Returns the sixteen region entries as a new list. Each entry uses its name as both
			// shortcut and title, passes an empty string before the boolean true, and has no
			// extended attributes, so CreateNewElement gives these elements an empty attribute
			// array.
			List<ElementDataContainer> c = new List<ElementDataContainer>();

			// Region entries use the constructor with an extra string before the boolean, which
			// country entries do not pass. That string is empty for every region.
			c.Add(new ElementDataContainer("be4a8098-c260-4cb8-925c-206102041910", "dolnośląskie", "dolnośląskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("7c47a252-8083-4d85-a526-a81333683f6e", "kujawsko-pomorskie", "kujawsko-pomorskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("3aef0381-345b-4a73-9b5c-5610417b811f", "lubuskie", "lubuskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("00272c43-9c0b-4568-a851-7f8ce9eda00c", "lubelskie", "lubelskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("e538f16e-02d6-423d-9c3b-27510bf2ecba", "łódzkie", "łódzkie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("c378d830-d1a3-4c72-8d64-c592d3eb9bc2", "małopolskie", "małopolskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("ef407fe0-535f-42b1-b482-daebd3842d53", "mazowieckie", "mazowieckie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("1565a76c-8354-44db-9358-3d07aedee031", "opolskie", "opolskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("b8469222-037a-4cba-91be-70d67b246511", "podkarpackie", "podkarpackie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("d0c87e70-527f-493c-8baf-197248b0159c", "podlaskie", "podlaskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("8b788511-c75f-4097-a1e1-ab0f09810e24", "pomorskie", "pomorskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("cda130cd-207c-4689-a8db-962eada0f656", "śląskie", "śląskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("f8b8a91b-5fb5-47e4-8d8f-05ee66bff447", "świętokrzyskie", "świętokrzyskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("0a67eb9a-6ccc-4faf-b05f-e5f2dcf50e2a", "warmińsko-mazurskie", "warmińsko-mazurskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("339ded2a-8286-4806-b60d-db5f0d40c689", "wielkopolskie", "wielkopolskie", "", true, new IExAttribute[] { }));
			c.Add(new ElementDataContainer("8e469354-0abd-4207-be97-b35ebf7941ef", "zachodniopomorskie", "zachodniopomorskie", "", true, new IExAttribute[] { }));

			return c;
		}

		/// <summary>
		/// Instalacja słownika rejonów
		/// </summary>
		private static IResult InstallRegionsDictionary(Guid dictGuid, string owner)
		{
			// Wraps InstallDictionary so its failures land in a result titled for regions. The
			// dictionary is created with "Rejony" as both name and shortcut and is editable in the
			// UI.
			CResult retval = new CResult("Instalowanie słownika rejonów");
			try
			{
				// Verify is applied to the inner result. Anything thrown, whether by
				// InstallDictionary or by Verify, is caught and added to retval.
				SCTUtility.Verify(InstallDictionary(dictRegions, "Rejony", "Rejony", owner, true));
			}
			catch (Exception ex)
			{
				retval.Add(ex);
			}
			return retval;
		}

		/// <summary>
		/// Creates the regions dictionary if it is missing, then seeds it, in that order, because
		/// InstallElements reports an error when the dictionary does not exist. Seeding is skipped
		/// when the dictionary already holds elements, and both outcomes end up in one result.
		/// </summary>
		public static IResult InstallRegionsDictionaryWithElements(string owner)
		{
			CResult cret = InstallRegionsDictionary(dictRegions, owner) as CResult;
			// Elements are installed even when the dictionary step reported an error. If the
			// dictionary is still missing, InstallElements adds its own not-found error to the
			// same result.
			cret.Add(InstallElements(dictRegions, CollectRegions(), "rejonów"));
			return cret;
		}

		/// <summary>
		/// installacja dzialow firmy
		/// </summary>
		public static IResult InstallDepartments(string owner)
		{
			// Follows the same two steps as the regions installer: create the dictionary if
			// missing, here not editable in the UI, then seed it only while it is empty. The
			// second step runs whatever the first one returned, and both results are added to
			// retval.
			CResult retval = new CResult("Instalacja działów firmy");
			retval.Add(InstallDictionary(dictDepartments, "Działy firmy", "Działy firmy", owner, false)); // istalacja nowego slownika
			retval.Add(InstallElements(dictDepartments, CollectDepartments(), "działów firmy")); // lista dostepnych dzialów
			return retval;
		}

		/// <summary>
		/// Metoda pomocnicza
		/// </summary>
		private static List<ElementDataContainer> CollectDepartments()
		{
			// Holds a single entry, shortcut HAN titled "firma". InstallElements writes it only
			// into an empty departments dictionary.
			List<ElementDataContainer> c = new List<ElementDataContainer>();
			c.Add(new ElementDataContainer("ee4d28cc-ed82-4061-ab5e-1d313714b73f", "HAN", "firma", "", true, new IExAttribute[] { }));
			return c;
		}

		/// <summary>
		/// Tworzy nowy element słownika
		/// </summary>
		private static IElement CreateNewElement(ElementDataContainer elx, IIdentifier elementKindId)
		{
			// Builds an unsaved element from a list entry; every caller saves it afterwards. The
			// Id comes from the entry's GUID string, the kind from elementKindId, and the entry's
			// attribute array is passed to ExtendedAttributes.
			IElement el;
			// NewElement is called here without a dictionary id. The ElementKind assignment below
			// is what ties the element to its dictionary.
			SCTUtility.Verify(Symfonia.Common.StructTree.Struct.FElements.NewElement(out el));
			// new Guid throws FormatException for a malformed sguid. Both callers catch it into
			// their result, so one bad entry stops the rest of that list from being saved.
			el.Id = new CIdentifier(new Guid(elx.sguid));
			el.ElementKind = elementKindId;
			el.Shortcut = elx.shortcut;
			el.Title = elx.title;
			el.Description = elx.descr;
			el.Active = elx.active;
			el.ExtendedAttributes = elx.exAttribs;
			return el;
		}

		#endregion  // instalator słowników

	}

}
