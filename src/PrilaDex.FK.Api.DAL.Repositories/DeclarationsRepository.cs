using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The stored declarations (FK.deklaracje: kind, form template, period, correction, confirmed, the declaration an
    /// attachment belongs to) and their fields (FK.deklaracjePola: a row a field, its value in the column of its type;
    /// a list's rows are fields from 10001 on, each holding the XML of one row).
    /// </summary>
    public class DeclarationsRepository : IDeclarationsRepository, IDeclarationRepository, IDeclarationDataRepository, IVAT_UEDeclarationRepository
    {
        private const string Fields = "SELECT pole, tekst, kwota, liczba, data, wybor, rozszerzenie, opis FROM FK.deklaracjePola WHERE deklaracja = @p0 ORDER BY pole";

        public DeclarationDTO ReadDeclaration(int declarationId) =>
            FkSql.Query("SELECT id, typ, wzor, okres, dataOkresu, korekta FROM FK.deklaracje WHERE id = @p0", Read, declarationId).FirstOrDefault();

        public DeclarationDTO GetDeclaration(int declarationId) => ReadDeclaration(declarationId);

        /// <summary>The confirmed declaration of the kind with the latest period date up to the one given.</summary>
        public int GetLastConfirmedDeclarationId(string declarationType, DateTime periodDate) => Convert.ToInt32(FkSql.Scalar(
            "SELECT ISNULL((SELECT TOP 1 id FROM FK.deklaracje WHERE typ = @p0 AND zatwierdzona = 1 AND dataOkresu <= @p1 ORDER BY dataOkresu DESC, id DESC), 0)",
            declarationType, periodDate));

        public IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId) => FkSql.Query(
            "SELECT id, rodzajZal FROM FK.deklaracje WHERE nadrzedna = @p0 ORDER BY id",
            r => new DeclarationAttachmentDTO { DeclarationId = r.Get<int>("id"), DeclarationType = r.Get<DeclarationType>("rodzajZal") }, declarationId);

        public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(int declarationId) => FkSql.Query(Fields, r => new DeclarationDataFieldDTO
        {
            FieldNumber = r.Get<int>("pole"),
            StringValue = r.Get<string>("tekst"),
            AmountValue = r.Get<decimal?>("kwota"),
            IntegerValue = r.Get<int?>("liczba"),
            DateValue = r.Get<DateTime?>("data"),
            CheckValue = r.Get<int>("wybor"),
            ExtendedFields = r.Get<string>("rozszerzenie"),
            Description = r.Get<string>("opis"),
        }, declarationId);

        /// <summary>The fields' values; a descriptive field's text is its text value.</summary>
        public IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId) => FkSql.Query(Fields, r => new DeclarationFieldValueDTO
        {
            FieldNumber = r.Get<int>("pole"),
            StringValue = r.Get<string>("tekst") ?? r.Get<string>("opis"),
            AmountValue = r.Get<decimal?>("kwota"),
            IntegerValue = r.Get<int?>("liczba"),
            DateValue = r.Get<DateTime?>("data"),
            CheckValue = r.Get<int?>("wybor"),
        }, declarationId);

        /// <summary>The VAT-UE declaration's saved part F: its list fields that hold a VAT_UEK_DeclarationPartF row.</summary>
        public XElement ReadVATUESectionFAsXML(int declarationId) => new XElement("PartF",
            ReadDeclarationFields(declarationId).Where(f => f.ExtendedFields?.TrimStart().StartsWith("<") == true)
                .SelectMany(f => XElement.Parse(f.ExtendedFields).DescendantsAndSelf("VAT_UEK_DeclarationPartF")));

        private static DeclarationDTO Read(IDataRecord r) => new DeclarationDTO
        {
            Id = r.Get<int>("id"),
            DeclarationType = r.Get<string>("typ"),
            Template = r.Get<string>("wzor"),
            Period = r.Get<DateTime>("okres"),
            PeriodDate = r.Get<DateTime>("dataOkresu"),
            IsCorrection = r.Get<bool>("korekta"),
        };
    }
}
