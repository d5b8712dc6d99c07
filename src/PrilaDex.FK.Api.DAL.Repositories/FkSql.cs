/*
 * Runs parameterised SQL against the FK schema of the company database through three entry points:
 * Query, Execute and Scalar. Each one first hands the schema script to DALSql.Ensure under the key
 * "FK", then passes the statement and its arguments on to the matching DALSql call. Every part of
 * the script is guarded by an IF ... IS NULL test, so running it again creates only what is absent
 * and leaves existing tables as they are. The repositories in this document number their
 * placeholders @p0, @p1 and so on in the order of the arguments they pass, and they reuse a number
 * where one value is needed twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Parameterised SQL on the FK tables of the company database (schema FK). The first commit names FK.dokumenty,
    /// FK.zapisy and FK.FROK (007's ledger queries) and, by their change notifications, AMXTFK (markers), defRej (VAT
    /// registers), uklady (arrangements) and TABEXC (EDP entries); the other tables the FK services read are named
    /// here. Each table is created at first use where the database has none, in its plainest form: the columns the
    /// program reads and writes.
    /// </summary>
    internal static class FkSql
    {
        /// <summary>
        /// Because each table is guarded only by OBJECT_ID, a table that already exists with
        /// another layout is not altered, and columns missing from it are not added. CREATE SCHEMA
        /// goes through EXEC because SQL Server requires it to be the only statement in its batch.
        /// The source column zrodlo is tinyint, which is why callers cast DocumentSource values to
        /// byte. The IDENTITY keys (dokumenty, zapisy, rejestry, rejestryKursy, daneKh, deklaracje,
        /// TABEXC) are assigned by the server. FK.cechyDok, FK.kontaNiepodatkowe and
        /// FK.deklaracjePola have no primary key, so these tables do not refuse duplicate rows
        /// themselves.
        /// </summary>
        private const string Schema =
            "IF SCHEMA_ID('FK') IS NULL EXEC('CREATE SCHEMA FK');" +
            "IF OBJECT_ID('FK.FROK') IS NULL CREATE TABLE FK.FROK (rokId int PRIMARY KEY, katalog nvarchar(50) NOT NULL, poczatek date NOT NULL, koniec date NOT NULL, zamknietyOkres int NOT NULL DEFAULT 0);" +
            "IF OBJECT_ID('FK.dokumenty') IS NULL CREATE TABLE FK.dokumenty (id int IDENTITY PRIMARY KEY, rokId smallint NOT NULL, guid uniqueidentifier NULL, zrodlo tinyint NOT NULL DEFAULT 0," +
            " skrot nvarchar(10) NULL, wzorzec int NOT NULL DEFAULT 0, nazwa nvarchar(50) NULL, numer int NOT NULL DEFAULT 0, okres smallint NULL, dataokr date NULL, dataDok date NULL, dataOper date NULL," +
            " dataPlat date NULL, termin int NULL, flaga int NOT NULL DEFAULT 0, bledy int NOT NULL DEFAULT 0, automat int NOT NULL DEFAULT 0, statusRep int NOT NULL DEFAULT 0, kontrahent int NULL, daneKh int NULL," +
            " nip nvarchar(20) NULL, ksefStatus int NOT NULL DEFAULT 0, ksefNumer nvarchar(50) NULL, ksefData datetime NULL, ksefKorekta nvarchar(50) NULL);" +
            "IF OBJECT_ID('FK.zapisy') IS NULL CREATE TABLE FK.zapisy (id int IDENTITY PRIMARY KEY, rokId smallint NOT NULL, dokument int NOT NULL, guid uniqueidentifier NULL, synt nvarchar(10) NOT NULL," +
            " poz1 nvarchar(10) NULL, poz2 nvarchar(10) NULL, poz3 nvarchar(10) NULL, poz4 nvarchar(10) NULL, poz5 nvarchar(10) NULL, strona tinyint NOT NULL DEFAULT 0, kwota decimal(18,2) NOT NULL DEFAULT 0," +
            " waluta nvarchar(3) NULL, wkwota decimal(18,2) NULL, kurs decimal(18,6) NULL, tabela int NULL, typkursu int NULL, opis nvarchar(256) NULL, numerDok nvarchar(50) NULL, dataZap date NULL, dataKPKW date NULL," +
            " dataokr date NULL, rozrachunek int NULL, wynikFin bit NOT NULL DEFAULT 0);" +
            "IF OBJECT_ID('FK.konta') IS NULL CREATE TABLE FK.konta (id int IDENTITY PRIMARY KEY, rokId smallint NOT NULL, konto nvarchar(60) NOT NULL, l0 int NOT NULL DEFAULT 0, l1 int NOT NULL DEFAULT 0," +
            " l2 int NOT NULL DEFAULT 0, l3 int NOT NULL DEFAULT 0, l4 int NOT NULL DEFAULT 0, l5 int NOT NULL DEFAULT 0, uwagi int NOT NULL DEFAULT 0, wynikowe bit NOT NULL DEFAULT 0);" +
            "IF OBJECT_ID('FK.uklady') IS NULL CREATE TABLE FK.uklady (rokId int NOT NULL, id int NOT NULL, typ int NOT NULL, nazwa nvarchar(100) NOT NULL, PRIMARY KEY (rokId, id));" +
            "IF OBJECT_ID('FK.ukladyKonta') IS NULL CREATE TABLE FK.ukladyKonta (rokId int NOT NULL, uklad int NOT NULL, kontoId int NOT NULL, pozycja nvarchar(200) NULL, PRIMARY KEY (rokId, uklad, kontoId));" +
            "IF OBJECT_ID('FK.znacznikiKont') IS NULL CREATE TABLE FK.znacznikiKont (rokId int NOT NULL, kontoId int NOT NULL, kr1 nvarchar(20) NULL, kr2 nvarchar(20) NULL, pd nvarchar(20) NULL," +
            " waznaNotatka bit NOT NULL DEFAULT 0, notatka nvarchar(max) NULL, dziedziczony bit NOT NULL DEFAULT 0, PRIMARY KEY (rokId, kontoId));" +
            "IF OBJECT_ID('FK.AMXTFK') IS NULL CREATE TABLE FK.AMXTFK (id int PRIMARY KEY, super int NOT NULL, nazwa nvarchar(100) NOT NULL, aktywny bit NOT NULL DEFAULT 1);" +
            "IF OBJECT_ID('FK.defRej') IS NULL CREATE TABLE FK.defRej (id int PRIMARY KEY, nazwa nvarchar(100) NOT NULL, typ int NOT NULL DEFAULT 0, blokada bit NOT NULL DEFAULT 0);" +
            "IF OBJECT_ID('FK.rejestry') IS NULL CREATE TABLE FK.rejestry (id int IDENTITY PRIMARY KEY, rokId smallint NOT NULL, dokument int NOT NULL, defRej int NOT NULL DEFAULT 0, kontrahent int NULL," +
            " daneKh int NULL, nadrzedny int NULL, netto decimal(18,2) NOT NULL DEFAULT 0, vat decimal(18,2) NOT NULL DEFAULT 0, waluta nvarchar(3) NULL, stawka decimal(5,2) NULL, rodzajStawki nvarchar(20) NULL," +
            " rodzajDostawy nvarchar(20) NULL, oss bit NOT NULL DEFAULT 0, krajDostawy nvarchar(2) NULL, krajWysylki nvarchar(2) NULL, idVAT nvarchar(30) NULL, idNIP nvarchar(30) NULL, korektaRok int NULL, korektaKwartal int NULL);" +
            "IF OBJECT_ID('FK.rejestryKursy') IS NULL CREATE TABLE FK.rejestryKursy (id int IDENTITY PRIMARY KEY, rokId smallint NOT NULL, dokument int NOT NULL, usluga nvarchar(50) NULL, kurs decimal(18,6) NULL, tabela int NULL, dataKursu date NULL);" +
            "IF OBJECT_ID('FK.cechyDok') IS NULL CREATE TABLE FK.cechyDok (rokId smallint NOT NULL, dokument int NOT NULL);" +
            "IF OBJECT_ID('FK.kontrahenci') IS NULL CREATE TABLE FK.kontrahenci (id int PRIMARY KEY, pozycja int NOT NULL, skrot nvarchar(50) NULL, nazwa nvarchar(200) NULL, nip nvarchar(20) NULL);" +
            "IF OBJECT_ID('FK.kontrahenciInc') IS NULL CREATE TABLE FK.kontrahenciInc (id int PRIMARY KEY, rokId smallint NOT NULL, nazwa nvarchar(200) NULL, nip nvarchar(20) NULL, miejscowosc nvarchar(60) NULL," +
            " ulica nvarchar(60) NULL, dom nvarchar(10) NULL, lokal nvarchar(10) NULL, kod nvarchar(10) NULL);" +
            "IF OBJECT_ID('FK.daneKh') IS NULL CREATE TABLE FK.daneKh (id int IDENTITY PRIMARY KEY, kontrahent int NULL, kodBazy smallint NOT NULL, nazwa nvarchar(200) NULL, nip nvarchar(20) NULL, kraj nvarchar(2) NULL," +
            " miejscowosc nvarchar(60) NULL, ulica nvarchar(60) NULL, dom nvarchar(10) NULL, lokal nvarchar(10) NULL, kod nvarchar(10) NULL);" +
            "IF OBJECT_ID('FK.deklaracje') IS NULL CREATE TABLE FK.deklaracje (id int IDENTITY PRIMARY KEY, typ nvarchar(20) NOT NULL, wzor nvarchar(10) NULL, okres date NOT NULL, dataOkresu date NOT NULL," +
            " korekta bit NOT NULL DEFAULT 0, zatwierdzona bit NOT NULL DEFAULT 0, nadrzedna int NULL, rodzajZal int NULL);" +
            "IF OBJECT_ID('FK.deklaracjePola') IS NULL CREATE TABLE FK.deklaracjePola (deklaracja int NOT NULL, pole int NOT NULL, tekst nvarchar(max) NULL, kwota decimal(18,2) NULL, liczba int NULL, data datetime NULL," +
            " wybor int NULL, rozszerzenie nvarchar(max) NULL, opis nvarchar(max) NULL);" +
            "IF OBJECT_ID('FK.wzoryDeklaracji') IS NULL CREATE TABLE FK.wzoryDeklaracji (id int PRIMARY KEY, typ nvarchar(20) NOT NULL, okresOd char(7) NOT NULL, okresDo char(7) NULL);" +
            "IF OBJECT_ID('FK.wzoryDeklaracjiPola') IS NULL CREATE TABLE FK.wzoryDeklaracjiPola (wzor int NOT NULL, pole int NOT NULL, typ int NOT NULL DEFAULT 0, wlasciwosci nvarchar(max) NULL, atrybut int NOT NULL DEFAULT 0, PRIMARY KEY (wzor, pole));" +
            "IF OBJECT_ID('FK.kategorieEDP') IS NULL CREATE TABLE FK.kategorieEDP (id int PRIMARY KEY, kategoria int NOT NULL, deklaracja nvarchar(20) NOT NULL);" +
            "IF OBJECT_ID('FK.TABEXC') IS NULL CREATE TABLE FK.TABEXC (id int IDENTITY PRIMARY KEY, rokId int NULL, dokument int NULL, numerDok nvarchar(50) NULL, dataDok date NULL, dataOper date NULL," +
            " deklaracja int NULL, poleDeklaracji int NULL, rozrachunek int NULL, idRozrachunku int NULL, kategoria int NULL, status int NOT NULL DEFAULT 0, dataokr date NULL, dataUtw datetime NOT NULL," +
            " opis nvarchar(256) NULL, kwota float NOT NULL DEFAULT 0, kwotaAuto float NULL, konto nvarchar(60) NULL, kontrahent int NULL, nazwaKh nvarchar(200) NULL, nipKh nvarchar(20) NULL, uzytkownik int NOT NULL DEFAULT 0," +
            " rozlPoRoku int NOT NULL DEFAULT 0);" +
            "IF OBJECT_ID('FK.kontaNiepodatkowe') IS NULL CREATE TABLE FK.kontaNiepodatkowe (rokId smallint NOT NULL, konto nvarchar(60) NOT NULL, rodzaj int NOT NULL);" +
            "IF OBJECT_ID('FK.ossDane') IS NULL CREATE TABLE FK.ossDane (guid uniqueidentifier PRIMARY KEY, zrodlo tinyint NOT NULL, kwartal int NOT NULL, rok int NOT NULL, dane nvarchar(max) NULL);";

        /// <summary>
        /// The read delegate turns one data record into one T. Callers here take FirstOrDefault
        /// when they expect at most one row, so an empty list is how "no match" reaches them, as
        /// null.
        /// </summary>
        public static List<T> Query<T>(string sql, Func<IDataRecord, T> read, params object[] args)
        {
            // The script is passed before the statement, so any table it creates is in place by
            // the time the query runs. Since it is passed on every call, it must stay a repeatable
            // batch.
            DALSql.Ensure("FK", Schema);
            return DALSql.Query(sql, read, args);
        }

        /// <summary>
        /// The int that comes back is ignored by every caller in this document.
        /// </summary>
        public static int Execute(string sql, params object[] args)
        {
            // The schema is ensured here too, so a write can be the first call made against an
            // empty database.
            DALSql.Ensure("FK", Schema);
            return DALSql.Execute(sql, args);
        }

        /// <summary>
        /// Callers turn the result with Convert.ToInt32 rather than a cast, because COUNT(*) yields
        /// an int while SCOPE_IDENTITY() yields a numeric value, which arrives as a decimal.
        /// </summary>
        public static object Scalar(string sql, params object[] args)
        {
            DALSql.Ensure("FK", Schema);
            return DALSql.Scalar(sql, args);
        }
    }
}
