namespace PrilaDex.Common.Business.Interfaces.TerytAPI_ServiceReference {
	using System;
	
	
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public class TerytWs1Client : System.ServiceModel.ClientBase<ITerytWs1>, ITerytWs1 {
		
		public TerytWs1Client() {
		}
		
		public TerytWs1Client(string endpointConfigurationName) : 
				base(endpointConfigurationName) {
		}
		
		public TerytWs1Client(string endpointConfigurationName, string remoteAddress) : 
				base(endpointConfigurationName, remoteAddress) {
		}
		
		public TerytWs1Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(endpointConfigurationName, remoteAddress) {
		}
		
		public TerytWs1Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(binding, remoteAddress) {
		}
		
		public bool CzyZalogowany() {
			return base.Channel.CzyZalogowany();
		}
		
		public System.Threading.Tasks.Task<bool> CzyZalogowanyAsync() {
			return base.Channel.CzyZalogowanyAsync();
		}
		
		public bool Zweryfikowany() {
			return base.Channel.Zweryfikowany();
		}
		
		public System.Threading.Tasks.Task<bool> ZweryfikowanyAsync() {
			return base.Channel.ZweryfikowanyAsync();
		}
		
		public OdpowiedzTeryt AktualizujPlacUlice(PlacUlica placUlica, PunktAdresowy punktAdresowy) {
			return base.Channel.AktualizujPlacUlice(placUlica, punktAdresowy);
		}
		
		public System.Threading.Tasks.Task<OdpowiedzTeryt> AktualizujPlacUliceAsync(PlacUlica placUlica, PunktAdresowy punktAdresowy) {
			return base.Channel.AktualizujPlacUliceAsync(placUlica, punktAdresowy);
		}
		
		public RMiejscowosciWiejskie[] RaportLiczbaMiejscowosciWiejskich(string dataStanu) {
			return base.Channel.RaportLiczbaMiejscowosciWiejskich(dataStanu);
		}
		
		public System.Threading.Tasks.Task<RMiejscowosciWiejskie[]> RaportLiczbaMiejscowosciWiejskichAsync(string dataStanu) {
			return base.Channel.RaportLiczbaMiejscowosciWiejskichAsync(dataStanu);
		}
		
		public RLiczbaJednostkiTerc[] RaportLiczbaJednostekTerc(string dataStanu) {
			return base.Channel.RaportLiczbaJednostekTerc(dataStanu);
		}
		
		public System.Threading.Tasks.Task<RLiczbaJednostkiTerc[]> RaportLiczbaJednostekTercAsync(string dataStanu) {
			return base.Channel.RaportLiczbaJednostekTercAsync(dataStanu);
		}
		
		public RJednostkiTerc[] RaportPorownanieTercNoweJednostki(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercNoweJednostki(dataOd, dataDo);
		}
		
		public System.Threading.Tasks.Task<RJednostkiTerc[]> RaportPorownanieTercNoweJednostkiAsync(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercNoweJednostkiAsync(dataOd, dataDo);
		}
		
		public RJednostkiTerc[] RaportPorownanieTercUsunieteJednostki(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercUsunieteJednostki(dataOd, dataDo);
		}
		
		public System.Threading.Tasks.Task<RJednostkiTerc[]> RaportPorownanieTercUsunieteJednostkiAsync(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercUsunieteJednostkiAsync(dataOd, dataDo);
		}
		
		public RZmianyTerc[] RaportPorownanieTercZmienioneNazwy(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneNazwy(dataOd, dataDo);
		}
		
		public System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneNazwyAsync(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneNazwyAsync(dataOd, dataDo);
		}
		
		public RZmianyTerc[] RaportPorownanieTercZmienioneSymbole(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneSymbole(dataOd, dataDo);
		}
		
		public System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneSymboleAsync(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneSymboleAsync(dataOd, dataDo);
		}
		
		public RZmianyTerc[] RaportPorownanieTercZmienioneSymboleINazwy(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneSymboleINazwy(dataOd, dataDo);
		}
		
		public System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneSymboleINazwyAsync(string dataOd, string dataDo) {
			return base.Channel.RaportPorownanieTercZmienioneSymboleINazwyAsync(dataOd, dataDo);
		}
		
		public string[] PobierzListeStanowTerc() {
			return base.Channel.PobierzListeStanowTerc();
		}
		
		public System.Threading.Tasks.Task<string[]> PobierzListeStanowTercAsync() {
			return base.Channel.PobierzListeStanowTercAsync();
		}
		
		public string[] PobierzListeStanowSimc() {
			return base.Channel.PobierzListeStanowSimc();
		}
		
		public System.Threading.Tasks.Task<string[]> PobierzListeStanowSimcAsync() {
			return base.Channel.PobierzListeStanowSimcAsync();
		}
		
		public string[] PobierzListeStanowUlic() {
			return base.Channel.PobierzListeStanowUlic();
		}
		
		public System.Threading.Tasks.Task<string[]> PobierzListeStanowUlicAsync() {
			return base.Channel.PobierzListeStanowUlicAsync();
		}
		
		public System.DateTime PobierzDateAktualnegoKatTerc() {
			return base.Channel.PobierzDateAktualnegoKatTerc();
		}
		
		public System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatTercAsync() {
			return base.Channel.PobierzDateAktualnegoKatTercAsync();
		}
		
		public System.DateTime PobierzDateAktualnegoKatNTS() {
			return base.Channel.PobierzDateAktualnegoKatNTS();
		}
		
		public System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatNTSAsync() {
			return base.Channel.PobierzDateAktualnegoKatNTSAsync();
		}
		
		public System.DateTime PobierzDateAktualnegoKatSimc() {
			return base.Channel.PobierzDateAktualnegoKatSimc();
		}
		
		public System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatSimcAsync() {
			return base.Channel.PobierzDateAktualnegoKatSimcAsync();
		}
		
		public System.DateTime PobierzDateAktualnegoKatUlic() {
			return base.Channel.PobierzDateAktualnegoKatUlic();
		}
		
		public System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatUlicAsync() {
			return base.Channel.PobierzDateAktualnegoKatUlicAsync();
		}
		
		public JednostkaTerytorialna[] PobierzListeWojewodztw(System.DateTime DataStanu) {
			return base.Channel.PobierzListeWojewodztw(DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListeWojewodztwAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzListeWojewodztwAsync(DataStanu);
		}
		
		public JednostkaTerytorialna[] PobierzListePowiatow(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzListePowiatow(Woj, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListePowiatowAsync(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzListePowiatowAsync(Woj, DataStanu);
		}
		
		public JednostkaTerytorialna[] PobierzListeGmin(string Woj, string Pow, System.DateTime DataStanu) {
			return base.Channel.PobierzListeGmin(Woj, Pow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListeGminAsync(string Woj, string Pow, System.DateTime DataStanu) {
			return base.Channel.PobierzListeGminAsync(Woj, Pow, DataStanu);
		}
		
		public JednostkaTerytorialna[] PobierzGminyiPowDlaWoj(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzGminyiPowDlaWoj(Woj, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzGminyiPowDlaWojAsync(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzGminyiPowDlaWojAsync(Woj, DataStanu);
		}
		
		public JednostkaNomenklaturyNTS[] PobierzListeRegionow(System.DateTime DataStanu) {
			return base.Channel.PobierzListeRegionow(DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeRegionowAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzListeRegionowAsync(DataStanu);
		}
		
		public JednostkaNomenklaturyNTS[] PobierzListePodregionow(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzListePodregionow(Woj, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListePodregionowAsync(string Woj, System.DateTime DataStanu) {
			return base.Channel.PobierzListePodregionowAsync(Woj, DataStanu);
		}
		
		public JednostkaNomenklaturyNTS[] PobierzListeWojewodztwWRegionie(string Reg, System.DateTime DataStanu) {
			return base.Channel.PobierzListeWojewodztwWRegionie(Reg, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeWojewodztwWRegionieAsync(string Reg, System.DateTime DataStanu) {
			return base.Channel.PobierzListeWojewodztwWRegionieAsync(Reg, DataStanu);
		}
		
		public JednostkaNomenklaturyNTS[] PobierzListePowiatowWPodregionie(string Podreg, System.DateTime DataStanu) {
			return base.Channel.PobierzListePowiatowWPodregionie(Podreg, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListePowiatowWPodregionieAsync(string Podreg, System.DateTime DataStanu) {
			return base.Channel.PobierzListePowiatowWPodregionieAsync(Podreg, DataStanu);
		}
		
		public JednostkaNomenklaturyNTS[] PobierzListeGminPowiecie(string Pow, string Podreg, System.DateTime DataStanu) {
			return base.Channel.PobierzListeGminPowiecie(Pow, Podreg, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeGminPowiecieAsync(string Pow, string Podreg, System.DateTime DataStanu) {
			return base.Channel.PobierzListeGminPowiecieAsync(Pow, Podreg, DataStanu);
		}
		
		public UlicaDrzewo[] PobierzListeUlicDlaMiejscowosci(string woj, string pow, string gmi, string rodzaj, string msc, bool czyWersjaUrzedowa, bool czyWersjaAdresowa, System.DateTime DataStanu) {
			return base.Channel.PobierzListeUlicDlaMiejscowosci(woj, pow, gmi, rodzaj, msc, czyWersjaUrzedowa, czyWersjaAdresowa, DataStanu);
		}
		
		public System.Threading.Tasks.Task<UlicaDrzewo[]> PobierzListeUlicDlaMiejscowosciAsync(string woj, string pow, string gmi, string rodzaj, string msc, bool czyWersjaUrzedowa, bool czyWersjaAdresowa, System.DateTime DataStanu) {
			return base.Channel.PobierzListeUlicDlaMiejscowosciAsync(woj, pow, gmi, rodzaj, msc, czyWersjaUrzedowa, czyWersjaAdresowa, DataStanu);
		}
		
		public Miejscowosc[] PobierzListeMiejscowosciWGminie(string Wojewodztwo, string Powiat, string Gmina, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWGminie(Wojewodztwo, Powiat, Gmina, DataStanu);
		}
		
		public System.Threading.Tasks.Task<Miejscowosc[]> PobierzListeMiejscowosciWGminieAsync(string Wojewodztwo, string Powiat, string Gmina, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWGminieAsync(Wojewodztwo, Powiat, Gmina, DataStanu);
		}
		
		public MiejscowoscPelna[] PobierzListeMiejscowosciWGminieZSymbolem(string Woj, string Pow, string Gmi, string Rodz, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWGminieZSymbolem(Woj, Pow, Gmi, Rodz, DataStanu);
		}
		
		public System.Threading.Tasks.Task<MiejscowoscPelna[]> PobierzListeMiejscowosciWGminieZSymbolemAsync(string Woj, string Pow, string Gmi, string Rodz, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWGminieZSymbolemAsync(Woj, Pow, Gmi, Rodz, DataStanu);
		}
		
		public Miejscowosc[] PobierzListeMiejscowosciWRodzajuGminy(string symbolWoj, string symbolPow, string symbolGmi, string symbolRodz, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWRodzajuGminy(symbolWoj, symbolPow, symbolGmi, symbolRodz, DataStanu);
		}
		
		public System.Threading.Tasks.Task<Miejscowosc[]> PobierzListeMiejscowosciWRodzajuGminyAsync(string symbolWoj, string symbolPow, string symbolGmi, string symbolRodz, System.DateTime DataStanu) {
			return base.Channel.PobierzListeMiejscowosciWRodzajuGminyAsync(symbolWoj, symbolPow, symbolGmi, symbolRodz, DataStanu);
		}
		
		public string[] PobierzSlownikRodzajowJednostek() {
			return base.Channel.PobierzSlownikRodzajowJednostek();
		}
		
		public System.Threading.Tasks.Task<string[]> PobierzSlownikRodzajowJednostekAsync() {
			return base.Channel.PobierzSlownikRodzajowJednostekAsync();
		}
		
		public RodzajMiejscowosci[] PobierzSlownikRodzajowSIMC(System.DateTime DataStanu) {
			return base.Channel.PobierzSlownikRodzajowSIMC(DataStanu);
		}
		
		public System.Threading.Tasks.Task<RodzajMiejscowosci[]> PobierzSlownikRodzajowSIMCAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzSlownikRodzajowSIMCAsync(DataStanu);
		}
		
		public string[] PobierzSlownikCechULIC() {
			return base.Channel.PobierzSlownikCechULIC();
		}
		
		public System.Threading.Tasks.Task<string[]> PobierzSlownikCechULICAsync() {
			return base.Channel.PobierzSlownikCechULICAsync();
		}
		
		public PlikKatalog PobierzKatalogTERCAdr(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogTERCAdr(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogTERCAdrAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogTERCAdrAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogTERC(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogTERC(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogTERCAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogTERCAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogNTS(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogNTS(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogNTSAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogNTSAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogSIMCAdr(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMCAdr(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCAdrAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMCAdrAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogSIMC(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMC(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMCAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogSIMCStat(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMCStat(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCStatAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogSIMCStatAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogULIC(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULIC(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULICAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogULICAdr(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULICAdr(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICAdrAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULICAdrAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogULICBezDzielnic(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULICBezDzielnic(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICBezDzielnicAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogULICBezDzielnicAsync(DataStanu);
		}
		
		public PlikKatalog PobierzStaryKatalogULIC(System.DateTime DataStanu) {
			return base.Channel.PobierzStaryKatalogULIC(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzStaryKatalogULICAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzStaryKatalogULICAsync(DataStanu);
		}
		
		public PlikKatalog PobierzKatalogWMRODZ(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogWMRODZ(DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogWMRODZAsync(System.DateTime DataStanu) {
			return base.Channel.PobierzKatalogWMRODZAsync(DataStanu);
		}
		
		public PlikZmiany PobierzZmianyTercUrzedowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyTercUrzedowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyTercUrzedowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyTercUrzedowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianyTercAdresowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyTercAdresowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyTercAdresowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyTercAdresowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianyNTS(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyNTS(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyNTSAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyNTSAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianySimcUrzedowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcUrzedowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcUrzedowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcUrzedowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianySimcAdresowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcAdresowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcAdresowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcAdresowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianySimcStatystyczny(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcStatystyczny(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcStatystycznyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianySimcStatystycznyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianyUlicUrzedowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicUrzedowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicUrzedowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicUrzedowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianyUlicAdresowy(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicAdresowy(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicAdresowyAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicAdresowyAsync(stanod, stando);
		}
		
		public PlikZmiany PobierzZmianyUlicBezDzielnic(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicBezDzielnic(stanod, stando);
		}
		
		public System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicBezDzielnicAsync(System.DateTime stanod, System.DateTime stando) {
			return base.Channel.PobierzZmianyUlicBezDzielnicAsync(stanod, stando);
		}
		
		public GeoTeryt PobierzGeoTerytPlikPelny(string rok, string kwartal, string kodTerytorialny) {
			return base.Channel.PobierzGeoTerytPlikPelny(rok, kwartal, kodTerytorialny);
		}
		
		public System.Threading.Tasks.Task<GeoTeryt> PobierzGeoTerytPlikPelnyAsync(string rok, string kwartal, string kodTerytorialny) {
			return base.Channel.PobierzGeoTerytPlikPelnyAsync(rok, kwartal, kodTerytorialny);
		}
		
		public GeoTeryt PobierzGeoTerytPlikRoznicowy(string rok, string kwartal, string kodTerytorialny) {
			return base.Channel.PobierzGeoTerytPlikRoznicowy(rok, kwartal, kodTerytorialny);
		}
		
		public System.Threading.Tasks.Task<GeoTeryt> PobierzGeoTerytPlikRoznicowyAsync(string rok, string kwartal, string kodTerytorialny) {
			return base.Channel.PobierzGeoTerytPlikRoznicowyAsync(rok, kwartal, kodTerytorialny);
		}
		
		public ZweryfikowanyAdresBezUlic[] WeryfikujAdresDlaMiejscowosci(string symbolMsc) {
			return base.Channel.WeryfikujAdresDlaMiejscowosci(symbolMsc);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresDlaMiejscowosciAsync(string symbolMsc) {
			return base.Channel.WeryfikujAdresDlaMiejscowosciAsync(symbolMsc);
		}
		
		public ZweryfikowanyAdresBezUlic[] WeryfikujAdresDlaMiejscowosciAdresowy(string symbolMsc) {
			return base.Channel.WeryfikujAdresDlaMiejscowosciAdresowy(symbolMsc);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresDlaMiejscowosciAdresowyAsync(string symbolMsc) {
			return base.Channel.WeryfikujAdresDlaMiejscowosciAdresowyAsync(symbolMsc);
		}
		
		public ZweryfikowanyAdres[] WeryfikujAdresDlaUlic(string symbolMsc, string SymUl) {
			return base.Channel.WeryfikujAdresDlaUlic(symbolMsc, SymUl);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujAdresDlaUlicAsync(string symbolMsc, string SymUl) {
			return base.Channel.WeryfikujAdresDlaUlicAsync(symbolMsc, SymUl);
		}
		
		public ZweryfikowanyAdres[] WeryfikujAdresDlaUlicAdresowy(string symbolMsc, string SymUl) {
			return base.Channel.WeryfikujAdresDlaUlicAdresowy(symbolMsc, SymUl);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujAdresDlaUlicAdresowyAsync(string symbolMsc, string SymUl) {
			return base.Channel.WeryfikujAdresDlaUlicAdresowyAsync(symbolMsc, SymUl);
		}
		
		public ZweryfikowanyAdresBezUlic[] WeryfikujAdresWmiejscowosci(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj) {
			return base.Channel.WeryfikujAdresWmiejscowosci(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresWmiejscowosciAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj) {
			return base.Channel.WeryfikujAdresWmiejscowosciAsync(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj);
		}
		
		public ZweryfikowanyAdresBezUlic[] WeryfikujAdresWmiejscowosciAdresowy(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj) {
			return base.Channel.WeryfikujAdresWmiejscowosciAdresowy(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresWmiejscowosciAdresowyAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj) {
			return base.Channel.WeryfikujAdresWmiejscowosciAdresowyAsync(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj);
		}
		
		public ZweryfikowanyAdres[] WeryfikujNazwaAdresUlic(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj, string NazwaUlicy) {
			return base.Channel.WeryfikujNazwaAdresUlic(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj, NazwaUlicy);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujNazwaAdresUlicAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj, string NazwaUlicy) {
			return base.Channel.WeryfikujNazwaAdresUlicAsync(Wojewodztwo, Powiat, Gmina, Miejscowosc, Rodzaj, NazwaUlicy);
		}
		
		public ZweryfikowanyAdres[] WeryfikujNazwaAdresUlicAdresowy(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosc, string rodzajMiejsc, string nazwaUlicy) {
			return base.Channel.WeryfikujNazwaAdresUlicAdresowy(nazwaWoj, nazwaPow, nazwaGmi, nazwaMiejscowosc, rodzajMiejsc, nazwaUlicy);
		}
		
		public System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujNazwaAdresUlicAdresowyAsync(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosc, string rodzajMiejsc, string nazwaUlicy) {
			return base.Channel.WeryfikujNazwaAdresUlicAdresowyAsync(nazwaWoj, nazwaPow, nazwaGmi, nazwaMiejscowosc, rodzajMiejsc, nazwaUlicy);
		}
		
		public JednostkaPodzialuTerytorialnego[] WyszukajJPT(string nazwa) {
			return base.Channel.WyszukajJPT(nazwa);
		}
		
		public System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJPTAsync(string nazwa) {
			return base.Channel.WyszukajJPTAsync(nazwa);
		}
		
		public Miejscowosc[] WyszukajMiejscowosc(string nazwaMiejscowosci, string identyfikatorMiejscowosci) {
			return base.Channel.WyszukajMiejscowosc(nazwaMiejscowosci, identyfikatorMiejscowosci);
		}
		
		public System.Threading.Tasks.Task<Miejscowosc[]> WyszukajMiejscowoscAsync(string nazwaMiejscowosci, string identyfikatorMiejscowosci) {
			return base.Channel.WyszukajMiejscowoscAsync(nazwaMiejscowosci, identyfikatorMiejscowosci);
		}
		
		public Miejscowosc[] WyszukajMiejscowoscWJPT(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosci, string identyfikatorMiejscowosci) {
			return base.Channel.WyszukajMiejscowoscWJPT(nazwaWoj, nazwaPow, nazwaGmi, nazwaMiejscowosci, identyfikatorMiejscowosci);
		}
		
		public System.Threading.Tasks.Task<Miejscowosc[]> WyszukajMiejscowoscWJPTAsync(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosci, string identyfikatorMiejscowosci) {
			return base.Channel.WyszukajMiejscowoscWJPTAsync(nazwaWoj, nazwaPow, nazwaGmi, nazwaMiejscowosci, identyfikatorMiejscowosci);
		}
		
		public Ulica[] WyszukajUlice(string nazwaulicy, string cecha, string nazwamiejscowosci) {
			return base.Channel.WyszukajUlice(nazwaulicy, cecha, nazwamiejscowosci);
		}
		
		public System.Threading.Tasks.Task<Ulica[]> WyszukajUliceAsync(string nazwaulicy, string cecha, string nazwamiejscowosci) {
			return base.Channel.WyszukajUliceAsync(nazwaulicy, cecha, nazwamiejscowosci);
		}
		
		public JednostkaPodzialuTerytorialnego[] WyszukajJednostkeWRejestrze(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrze(nazwa, identyfiks, kategoria, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJednostkeWRejestrzeAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeAsync(nazwa, identyfiks, kategoria, DataStanu);
		}
		
		public JednostkaPodzialuTerytorialnego[] WyszukajJednostkeWRejestrzeWebLS(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLS(nazwa, identyfiks, kategoria, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJednostkeWRejestrzeWebLSAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLSAsync(nazwa, identyfiks, kategoria, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public int WyszukajJednostkeWRejestrzeWebLSCount(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLSCount(nazwa, identyfiks, kategoria, DataStanu);
		}
		
		public System.Threading.Tasks.Task<int> WyszukajJednostkeWRejestrzeWebLSCountAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLSCountAsync(nazwa, identyfiks, kategoria, DataStanu);
		}
		
		public JednostkaPodzialuTerytorialnegoDoSortowania[] WyszukajJednostkeWRejestrzeWebLSZSortowaniem(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLSZSortowaniem(nazwa, identyfiks, kategoria, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnegoDoSortowania[]> WyszukajJednostkeWRejestrzeWebLSZSortowaniemAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajJednostkeWRejestrzeWebLSZSortowaniemAsync(nazwa, identyfiks, kategoria, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public WyszukanaMiejscowosc[] WyszukajMiejscowoscWRejestrze(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWRejestrze(nazwa, rodzajMiejscowosci, symbol, identyfiks, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaMiejscowosc[]> WyszukajMiejscowoscWRejestrzeAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWRejestrzeAsync(nazwa, rodzajMiejscowosci, symbol, identyfiks, DataStanu);
		}
		
		public WyszukanaUlica[] WyszukajUliceWRejestrze(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWRejestrze(nazwa, cecha, identyfikator, identyfiks, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaUlica[]> WyszukajUliceWRejestrzeAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWRejestrzeAsync(nazwa, cecha, identyfikator, identyfiks, DataStanu);
		}
		
		public WyszukanaMiejscowosc[] WyszukajMiejscowoscWeb(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWeb(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaMiejscowosc[]> WyszukajMiejscowoscWebAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebAsync(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, iloscRekordow, DataStanu);
		}
		
		public WyszukanaMiejscowoscZPodstawowa[] WyszukajMiejscowoscWebLS(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] idents, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebLS(nazwa, rodzajMiejscowosci, symbol, idents, czyPelnaNazwa, czyFragmentNazwy, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaMiejscowoscZPodstawowa[]> WyszukajMiejscowoscWebLSAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] idents, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebLSAsync(nazwa, rodzajMiejscowosci, symbol, idents, czyPelnaNazwa, czyFragmentNazwy, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public int WyszukajMiejscowoscWebCount(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebCount(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, DataStanu);
		}
		
		public System.Threading.Tasks.Task<int> WyszukajMiejscowoscWebCountAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebCountAsync(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, DataStanu);
		}
		
		public int WyszukajMiejscowoscWebCountLS(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebCountLS(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, czyFragmentNazwy, DataStanu);
		}
		
		public System.Threading.Tasks.Task<int> WyszukajMiejscowoscWebCountLSAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu) {
			return base.Channel.WyszukajMiejscowoscWebCountLSAsync(nazwa, rodzajMiejscowosci, symbol, identyfiks, czyPelnaNazwa, czyFragmentNazwy, DataStanu);
		}
		
		public WyszukanaUlica[] WyszukajUliceWeb(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWeb(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaUlica[]> WyszukajUliceWebAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebAsync(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, iloscRekordow, DataStanu);
		}
		
		public int WyszukajUliceWebCount(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebCount(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, DataStanu);
		}
		
		public System.Threading.Tasks.Task<int> WyszukajUliceWebCountAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebCountAsync(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, DataStanu);
		}
		
		public WyszukanaUlicaZPodstawowa[] WyszukajUliceWebLS(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebLS(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, czyFragmentNazwy, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public System.Threading.Tasks.Task<WyszukanaUlicaZPodstawowa[]> WyszukajUliceWebLSAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebLSAsync(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, czyFragmentNazwy, zawezenieRekordow, odKtoregoRekordu, iloscRekordow, DataStanu);
		}
		
		public int WyszukajUliceWebLSCount(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebLSCount(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, czyFragmentNazwy, DataStanu);
		}
		
		public System.Threading.Tasks.Task<int> WyszukajUliceWebLSCountAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu) {
			return base.Channel.WyszukajUliceWebLSCountAsync(nazwa, cecha, identyfikator, identyfiks, czyPelnaNazwa, czyFragmentNazwy, DataStanu);
		}
		
		public Statystki TerytWLiczbach(int wybierz) {
			return base.Channel.TerytWLiczbach(wybierz);
		}
		
		public System.Threading.Tasks.Task<Statystki> TerytWLiczbachAsync(int wybierz) {
			return base.Channel.TerytWLiczbachAsync(wybierz);
		}
		
		public string CiekawostkiTERC() {
			return base.Channel.CiekawostkiTERC();
		}
		
		public System.Threading.Tasks.Task<string> CiekawostkiTERCAsync() {
			return base.Channel.CiekawostkiTERCAsync();
		}
		
		public string CiekawostkiSIMC() {
			return base.Channel.CiekawostkiSIMC();
		}
		
		public System.Threading.Tasks.Task<string> CiekawostkiSIMCAsync() {
			return base.Channel.CiekawostkiSIMCAsync();
		}
		
		public string CiekawostkiULIC() {
			return base.Channel.CiekawostkiULIC();
		}
		
		public System.Threading.Tasks.Task<string> CiekawostkiULICAsync() {
			return base.Channel.CiekawostkiULICAsync();
		}
		
		public Licznosc LicznoscJednostek() {
			return base.Channel.LicznoscJednostek();
		}
		
		public System.Threading.Tasks.Task<Licznosc> LicznoscJednostekAsync() {
			return base.Channel.LicznoscJednostekAsync();
		}
		
		public ObiektyZZ[] ObiektyZZ(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.ObiektyZZ(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public System.Threading.Tasks.Task<ObiektyZZ[]> ObiektyZZAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.ObiektyZZAsync(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public AdresoBudynki[] AdresBudynkow(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.AdresBudynkow(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public System.Threading.Tasks.Task<AdresoBudynki[]> AdresBudynkowAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.AdresBudynkowAsync(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public AdresoBudynkiMieszkania[] AdresBudynkowMieszkania(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.AdresBudynkowMieszkania(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public System.Threading.Tasks.Task<AdresoBudynkiMieszkania[]> AdresBudynkowMieszkaniaAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl) {
			return base.Channel.AdresBudynkowMieszkaniaAsync(woj, pow, gmi, rodz, symbolMsc, SymUl);
		}
		
		public PlikZbioryNOBC ZbiorObiektowZZ(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.ZbiorObiektowZZ(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> ZbiorObiektowZZAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.ZbiorObiektowZZAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public PlikZbioryNOBC AdresyBudynkowZIdentyfikatoremAdresu(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZIdentyfikatoremAdresu(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZIdentyfikatoremAdresuAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZIdentyfikatoremAdresuAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public PlikZbioryNOBC AdresyBudynkowZIdentyfikatoremBudynku(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZIdentyfikatoremBudynku(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZIdentyfikatoremBudynkuAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZIdentyfikatoremBudynkuAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public PlikZbioryNOBC AdresyBudynkow(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkow(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public PlikZbioryNOBC AdresyBudynkowZLiczbaMieszkan(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZLiczbaMieszkan(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZLiczbaMieszkanAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowZLiczbaMieszkanAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public PlikZbioryNOBC AdresyBudynkowImieszkania(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowImieszkania(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
		
		public System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowImieszkaniaAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu) {
			return base.Channel.AdresyBudynkowImieszkaniaAsync(woj, pow, gmi, rodz, formatDanych, DataStanu);
		}
	}
}
