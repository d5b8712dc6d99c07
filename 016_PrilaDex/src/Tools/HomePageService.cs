namespace PrilaDex.Tools
{
	using System;
	using System.Collections.Generic;

	using PrilaDex;

	using Symfonia.Common.Defs;

	/// <summary>Serwis strony początkowej</summary>
	public static class HomePageService
	{
		private static BoolLock _initialized = new BoolLock(false);
		
		private static bool _initializing = false;
		/// <summary>Inicjalizuje statyczny interface</summary>
		/// <returns>Wynik inicjalizacji</returns>
		public static IResult Initialize()
		{
			CResult result = new CResult("HomePageService.Initialize");
			try
			{
				// The lock makes concurrent callers wait, and the _initializing flag returns early
				// on a re-entrant call from the same thread.
				lock(_initialized)
				{
					if (_initializing || (bool)_initialized)
						return result;

					try
					{
						_initializing = true;
						// The state is marked initialized as soon as the result has no errors, so
						// later calls return at once.
						_initialized.State = result.Success;
					}
					finally
					{
						_initializing = false;
					}
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		private static List<IHomePageElement> _elements = new List<IHomePageElement>();
		/// <summary>Określa, czy wyświetlane są elementy strony początkowej dla wybranej firmy</summary>
		public static bool UseHomePage { get; set; }

		/// <summary>
		/// Elements not shown in firm mode are kept separately; Elements returns one list or the
		/// other depending on UseHomePage.
		/// </summary>
		private static List<IHomePageElement> _nonFirm = new List<IHomePageElement>();

		/// <summary>Listy elementów, które mają być wyświetlone na stronie początkowej</summary>
		public static List<IHomePageElement> Elements
		{
			get
			{
				if (UseHomePage)
					return _elements;
				else
					return _nonFirm;
			}
		}

		/// <summary>Rejestruje element w serwisie strony początkowej</summary>
		/// <param name="element">Element do strony początkowej</param>
		/// <param name="showInFirmState">Czy bazowy element ma być wyświetlony w trybie
		/// dla wybranej firmy</param>
		/// <returns>Wynik rejestracji</returns>
		public static IResult RegisterElement(IHomePageElement element, bool showInFirmState)
		{
			CResult result = new CResult("HomePageService.RegisterElement");
			// The lists are not synchronized; registrations from several threads at once are not
			// guarded here.
			try
			{
				if (showInFirmState)
					_elements.Add(element);
				else
					_nonFirm.Add(element);
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}

		/// <summary>Rejestruje element w serwisie strony początkowej</summary>
		/// <param name="element">Element do strony początkowej</param>		
		/// <returns>Wynik rejestracji</returns>
		public static IResult RegisterElement(IHomePageElement element)
		{
			// Without a flag the element is registered for the selected-firm mode.
			return RegisterElement(element, true);
		}
	}
}
