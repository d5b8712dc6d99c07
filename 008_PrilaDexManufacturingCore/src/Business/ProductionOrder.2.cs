/*
 * Handles the additional-field, material-quantity, delivery-numbering and correction-document work
 * of a production order. The quantity methods act only when materials are flushed manually, and
 * they write the amount to get or return onto each BOM line. The two delivery-number methods
 * choose one of three rows in HM.INIFILE based on the receipt group and two system parameters;
 * they swallow every error. The correction methods first find the order's income document type and
 * then the correction type it points to. They post an InventoryDocument through the integration
 * service, and on failure they drop session changes and throw ValidationError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Common.Utils;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Module;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrder : XPCustomObject
    {
        /// <summary>
        /// Builds a value row linked to the field definition with the given key and adds it to this
        /// order's collection. Nothing here commits it, so it is stored only when the session is
        /// saved.
        /// </summary>
        public ProductionOrderAdditionalFields AddAdditionalField(int idAdditionalField)
        {
            var dicv = (ProductionAdditionalFields)Session.GetObjectByKey(typeof(ProductionAdditionalFields), idAdditionalField);
            var newValue = new ProductionOrderAdditionalFields(Session)
            {
                AdditionalFieldsID = dicv
            };
            ProductionOrderAdditionalFieldsCollection.Add(newValue);

            return newValue;
        }

        /// <summary>
        /// For manual flushing, sets each BOM line's amount still to issue: planned minus issued,
        /// never below zero, and capped at current stock. Other flush methods leave the lines
        /// untouched. It always returns true and clears ValidationMessage.
        /// </summary>
        public bool FillMaterialsToGet()
        {
            ValidationMessage = "";
            if (MaterialFlushMethod == MaterialFlushMethod.Manual) //pokaz surowce dla wszystkich statusow
            {
                foreach (ProductionOrderBOM pob in ProductionOrderBOMs)
                {
                    // Example: planned 10 and issued 4 give 6. If issued is 12, the difference is
                    // negative and the amount becomes 0.
                    pob.QTYRequiredToGet = pob.QTYPlanned - pob.QTYIssued > 0 ? pob.QTYPlanned - pob.QTYIssued : 0;
                    // The cap stops a request for more than the stock holds. With 6 needed and 3
                    // in stock, QTYRequiredToGet becomes 3.
                    if (pob.QTYRequiredToGet > pob.CurrentStock)
                        pob.QTYRequiredToGet = pob.CurrentStock;
                }
            }
            return true;
        }

        /// <summary>
        /// For manual flushing, sets each given BOM line's amount to get as its per-unit quantity
        /// times qty. The result is rounded to the configured precision, with midpoint values
        /// rounded away from zero. Any exception is reported through ValidationMessage and returns
        /// false instead of propagating.
        /// </summary>
        public bool FillMaterialsToGetComplete(decimal qty, List<ProductionOrderBOM> productionOrderBoms)
        {
            ValidationMessage = "";
            try
            {
                if (MaterialFlushMethod == MaterialFlushMethod.Manual) //pokaz surowce dla wszystkich statusow
                {
                    foreach (ProductionOrderBOM pob in productionOrderBoms)
                    {
                        var maxQTYPrecision = 4;
                        // TryParse writes 0 to its out argument when parsing fails, so an
                        // unparsable parameter gives 0 decimals, not 4. A parameter that is not a
                        // string makes the cast throw, and the catch below handles it. The
                        // parameter is read again for each line.
                        int.TryParse((string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision), out maxQTYPrecision);
                        // Example: UnitQTY 0.125 and qty 3 give 0.375. With precision 2 this
                        // rounds away from zero to 0.38.
                        pob.QTYRequiredToGet = Math.Round(pob.UnitQTY * (qty), maxQTYPrecision, MidpointRounding.AwayFromZero);
                    }
                }
            }
            catch (Exception e)
            {
                ValidationMessage = "Błąd podczas wypełniania ilości.\n\n" + e.Message;
                return false;
            }


            return true;
        }

        /// <summary>
        /// Sets the amount to return on each given BOM line for manual flushing, using a fixed 4
        /// decimals and no exception handling. Example: UnitQTY 0.33333 and qty 2 give 0.66666,
        /// which rounds to 0.6667. It always returns true.
        /// </summary>
        public bool FillMaterialsToReturnComplete(decimal qty, List<ProductionOrderBOM> productionOrderBom)
        {
            ValidationMessage = "";
            if (MaterialFlushMethod == MaterialFlushMethod.Manual) //pokaz surowce dla wszystkich statusow
            {
                foreach (ProductionOrderBOM pob in productionOrderBom)
                {
                    pob.QTYRequiredToReturn = Math.Round(pob.UnitQTY * (qty), 4, MidpointRounding.AwayFromZero);
                }
            }
            return true;
        }
        /// <summary>
        /// Stores obj as text in the napis column of one HM.INIFILE row. Group 1 uses the
        /// Semifinishedproduct row when continuous numbering of intermediate deliveries is on.
        /// Group 2 uses the Product row when continuous numbering of deliveries is on. In all other
        /// cases it uses the szablony row named by key. Every exception is swallowed, so the caller
        /// gets no sign of failure.
        /// </summary>
        public static void SetLastDeliveryNumber(int obj, string key, int receiptGroup)
        {
            try
            {
                String sqlQuery = String.Empty;
                // Because of short-circuit evaluation, the parameter is read only when the group
                // matches. If the value is not a bool, the cast throws and the catch absorbs it.
                if (receiptGroup == 1 && (bool)Globals.GetSystemParameters(Module.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate))
                {
                    // When the row does not exist yet, this script inserts 0 and does not use
                    // @napis. Only an existing row receives obj.
                    sqlQuery = @"if not exists (select * from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Semifinishedproduct')
                                	begin
                                		insert into hm.INIFILE(plik,sekcja,klucz,napis) values('firma.hm','szablonPZF','Semifinishedproduct',0)		
                                	end
                                else
                                	begin
                                		Update hm.INIFILE 
                                		set napis=@napis
                                		where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Semifinishedproduct'
                                	end";
                }
                else if (receiptGroup == 2 && (bool)Globals.GetSystemParameters(Module.Defs.ParametersContinuousNumberingOfDeliveries))
                {
                    sqlQuery = @"if not exists (select * from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Product')
                                	begin
                                		insert into hm.INIFILE(plik,sekcja,klucz,napis) values('firma.hm','szablonPZF','Product',0)		
                                	end
                                else
                                	begin
                                		Update hm.INIFILE 
                                		set napis=@napis
                                		where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Product'
                                	end";
                }

                // This fallback covers any other group value and also groups 1 or 2 when their
                // numbering parameter is off.
                if (String.IsNullOrEmpty(sqlQuery))
                {
                    sqlQuery = @"IF EXISTS (SELECT * FROM [HM].[INIFILE] WHERE [sekcja]='szablony' AND [plik]='firma.hm' AND [klucz]=@key)
                                                      UPDATE [HM].[INIFILE] SET [napis]=@napis WHERE [sekcja]='szablony' AND [plik]='firma.hm' AND [klucz]=@key
                                                      ELSE
                                                      INSERT INTO [HM].[INIFILE] ([plik], [sekcja], [klucz], [napis]) VALUES ('firma.hm', 'szablony', @key, @napis) ";
                }
                var command = new SqlCommand(sqlQuery, Globals.BISession.DBConnection);
                // The two fixed-key scripts never reference @key, so key may be null for them. The
                // fallback script does use @key.
                if (key != null)
                {
                    command.Parameters.Add("@key", SqlDbType.VarChar);
                    command.Parameters["@key"].Value = key;
                }

                command.Parameters.Add("@napis", SqlDbType.VarChar);
                // The number is stored as its plain decimal string; for example, 42 is stored as
                // "42".
                command.Parameters["@napis"].Value = obj.ToString();
                command.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the counter from the same three HM.INIFILE rows that SetLastDeliveryNumber writes,
        /// chosen by the same rules. A missing row is created with 0, and 0 is returned. The method
        /// also returns 0 when the scalar is null or when any step throws.
        /// </summary>
        public static int GetLastDeliveryNumber(string key, int receiptGroup)
        {
            try
            {
                String sqlQuery = String.Empty;
                if (receiptGroup == 1 && (bool)Globals.GetSystemParameters(Module.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate))
                {
                    // The script ends with select @result, so it returns a single value: '0' for a
                    // new row, or the stored napis.
                    sqlQuery = @"declare @result varchar(max);
                                  if not exists (select * from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Semifinishedproduct')
                                  	begin
                                  		insert into hm.INIFILE(plik,sekcja,klucz,napis) values('firma.hm','szablonPZF','Semifinishedproduct',0)
                                  		set @result='0'
                                  	end
                                  else
                                  	begin
                                  		set @result=(select top 1 napis from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Semifinishedproduct')
                                  	end
                                  select @result";
                }
                else if (receiptGroup == 2 && (bool)Globals.GetSystemParameters(Module.Defs.ParametersContinuousNumberingOfDeliveries))
                {
                    sqlQuery = @"declare @result varchar(max);
                                  if not exists (select * from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Product')
                                  	begin
                                  		insert into hm.INIFILE(plik,sekcja,klucz,napis) values('firma.hm','szablonPZF','Product',0)
                                  		set @result='0'
                                  	end
                                  else
                                  	begin
                                  		set @result=(select top 1 napis from hm.INIFILE where plik='firma.hm' and sekcja='szablonPZF' and klucz ='Product')
                                  	end
                                  select @result";
                }

                if (String.IsNullOrEmpty(sqlQuery))
                {
                    sqlQuery = @"declare @result varchar(max);
                                if not exists (SELECT top 1 [napis] FROM [HM].[INIFILE] WHERE [sekcja]='szablony' AND [plik]='firma.hm' AND [klucz]=@key)
                                	begin
                                		insert into hm.INIFILE(plik,sekcja,klucz,napis) values('firma.hm','szablony',@key,0)
                                		set @result='0'
                                	end
                                else
                                	begin
                                		set @result=(SELECT top 1 [napis] FROM [HM].[INIFILE] WHERE [sekcja]='szablony' AND [plik]='firma.hm' AND [klucz]=@key)
                                	end
                                select @result";
                }
                var command = new SqlCommand(sqlQuery, Globals.BISession.DBConnection);
                command.Parameters.AddWithValue("@key", SqlDbType.Text);
                command.Parameters["@key"].Value = key;
                // ExecuteScalar returns the first column of the first row, which is the @result
                // value selected above.
                var reader = command.ExecuteScalar();
                if (reader != null)
                {
                    // Text that is not an integer, such as an empty napis, makes Parse throw. The
                    // catch then makes the method return 0.
                    int idmz1 = int.Parse(reader.ToString());
                    return idmz1;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Builds an unsaved issue-correction line that returns qtytoreturn of the original issue
        /// line. The line is created in a new Session rather than this order's session. The issue
        /// document type comes from the order or from the default parameter, and its CorrectionID
        /// gives the correction type; if either is missing, the method throws ValidationError.
        /// </summary>
        public ProductionInventoryDoc AddReturnLine(ProductionInventoryDoc originaldocline, decimal qtytoreturn, bool? hasCorrection = null)
        {
            var session = new Session();
            // When hasCorrection is true, the new line points to the original's parent, not to the
            // original, so it is tied to the document that was first corrected.
            var indoc = new ProductionInventoryDoc(session)
            {
                BOMLineID = originaldocline.BOMLineID,
                CreateDate = DateTime.Today,
                CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode,
                StockDocKind = StockDocKind.IssueCorrection,
                ParentDoc = hasCorrection.HasValue && hasCorrection.Value ? originaldocline.ParentDoc : originaldocline,
                OrderNumber = DocNumber
            };

            //Ustawianie odpowiednich pól zwracanej linii do korekty
            ProductionStockDocType originalstockDocType;
            // This parameter decides whether the issue document type comes from the order's type
            // or from the system default.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
            {
                originalstockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocOUT);
            }
            else
            {
                originalstockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIssue));
            }

            if (originalstockDocType == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego wydania związanego ze zleceniem!");
            }

            // The correction document type is the one that the issue type names through
            // CorrectionID.
            var stockdoctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), originalstockDocType.CorrectionID);
            if (stockdoctype == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego korekty związanego ze zleceniem!");
            }

            indoc.DocExtType = stockdoctype.Code;
            indoc.DocStatus = StockDocStatus.Awaiting;
            indoc.Site = originaldocline.Site;
            indoc.Item = originaldocline.Item;
            indoc.ItemPrice = originaldocline.ItemPrice;
            // A return is recorded as a negative quantity; returning 5 gives QTY -5.
            indoc.QTY = -qtytoreturn;
            indoc.IsCorrection = true;
            indoc.CorrectionType = StockDocCorrectionType.QuantityCorrection;
            indoc.InternalDocID = originaldocline.InternalDocID;
            // These four fields link the correction to the corrected document's number, line
            // position, document ID and line ID.
            indoc.CorrectionToLP = originaldocline.DocLP;
            indoc.CorrectionToNr = originaldocline.DocNumber;
            indoc.CorrectionToID = originaldocline.StockDocID;
            indoc.CorrectionToLineID = originaldocline.StockDocLineID;
            indoc.DeliveryID = originaldocline.DeliveryID;

            return indoc;
        }

        /// <summary>
        /// Raises price corrections on income documents whose price differs from the order's unit
        /// cost when the order is closed. The unit cost is (CalcStockValue + CalcNonStockValue) /
        /// QTYProduced. Each matching document gets its own correction document through the
        /// integration service. Scripts may skip a document, and any failure throws and stops the
        /// loop.
        /// </summary>
        public void GenerateClosingCorrection()
        {
            // The reload makes the filter below work on stored rows, not on cached collection
            // contents.
            ProductionInventoryDocs.Reload();
            ProductionStockDocType stockDocType;
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
            {
                stockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocIN);
            }
            else
            {
                stockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIncome));
            }

            if (stockDocType == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego przyjęcia związanego ze zleceniem!");
            }

            var stockdocCorrType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), stockDocType.CorrectionID);
            if (stockdocCorrType == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego korekty przyjęcia związanego ze zleceniem!");
            }

            // Keeps income documents that are not cancelled, not in the trash, and still have a
            // positive quantity after earlier corrections, where the price differs from unit cost.
            // Example: values 800 + 200 with 50 produced give a unit cost of 20, so a receipt
            // priced at 18 is selected.
            var doclist = ProductionInventoryDocs.Where(docorg => docorg.DocStatus != StockDocStatus.Cancelled && docorg.StockDocKind == StockDocKind.Income && !docorg.IsTrash && docorg.QTYAfterCorrection != null && docorg.QTYAfterCorrection > 0 && docorg.ItemPrice != (CalcStockValue + CalcNonStockValue) / QTYProduced).ToList();
            // With no matching documents, nothing is posted and no error is raised.
            if (doclist.Count() == 0)
            {
                return;
            }

            foreach (ProductionInventoryDoc doc in doclist)
            {
                // The contractor code comes from the sales orders linked to this order's ID. It is
                // looked up again for every document.
                string contractorCodeForMG = GlobalIntegration.IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID);

                var doc_new = new InventoryDocument()
                {
                    InventoryCode = doc.Site.SiteCode,
                    DocumentType = stockdocCorrType.Code,
                    Comment = "OPIS",
                    ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    ContractorCode = contractorCodeForMG
                };

                // The position points to the parent document when there is one, otherwise to the
                // document itself. Quantity 0 makes it a price-only correction. Value is the
                // remaining quantity times unit cost; for example, 10 × 20 gives 200.
                var posCorr = new InventoryDocumentPosition()
                {
                    ProductId = Item.HMID,
                    UnitOfMeasure = Item.UoM,
                    Price = (CalcStockValue + CalcNonStockValue) / QTYProduced,
                    ProductCode = doc.Item.ItemCode,
                    ProductName = doc.Item.ItemName,
                    IDPoz = doc.ParentDoc?.StockDocID ?? doc.StockDocID,
                    IDPozKoryg = doc.StockDocLineID,
                    OriginalQuantity = doc.QTY,
                    ToCorrectionQuantity = -doc.QTY,
                    PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(IsAfterCorrection.After)
                    {
                        CorrectionToLp = doc.DocLP,
                        CorrectionType = CorrectionType.Price,
                        IsAfterCorrection = IsAfterCorrection.After,
                        Quantity = 0,
                        Value = Convert.ToDecimal(doc.QTYAfterCorrection) * ((CalcStockValue + CalcNonStockValue) / QTYProduced),
                        Price = (CalcStockValue + CalcNonStockValue) / QTYProduced,
                        UnitOfMeasure = doc.Item.UoM
                    }
                };
                doc_new.DocumentPositions.Add(posCorr);

                // This setting decides whether the correction goes to the buffer. Handlers and the
                // script can change it through ref.
                var buf = Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_INCOMECORRECTIONTOBUFOR);
                try
                {
                    var allScriptsResult = true;
                    // Event handlers run first and can cancel by setting allScriptsResult to
                    // false. The script can then cancel by returning false. Either way only this
                    // document is skipped, and exceptions from either are wrapped in
                    // ValidationError.
                    OnBeforeGeneratingCorrectionDocumentOnClosingOrder?.Invoke(this, doc, doc_new, ref buf, ref allScriptsResult);
                    if (!allScriptsResult) continue;
                    if (Script?.BeforeGeneratingCorrectionDocumentOnClosingOrder(this, doc, doc_new, ref buf) == false)
                        continue;
                }
                catch (Exception e)
                {
                    throw new ValidationError($"Problem podczas wykonywania skryptów '{nameof(Script.BeforeGeneratingCorrectionDocumentOnClosingOrder)}'.\n" + e.Message);
                }

                // The result is tested as Success, carrying IncomeDocumentInfo, or as Error
                // carrying a message. Anything else falls through to the generic error below.
                var result = GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc_new, ID, "PZF", DocNumber, doc.StockDocID, buf);
                if (result is Success)
                {
                    var okResult = result as Success;
                    var incomeInfo = okResult.ReturnValue as Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo;

                    if (incomeInfo != null)
                    {
                        // The created stock document is reassigned to the current user under the
                        // "MG" kind.
                        GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, incomeInfo.StockDocumentId,
                            Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");

                        try
                        {
                            var docResultInfo = new HMDocResultInfo();
                            docResultInfo.IdMG = incomeInfo.StockDocumentId;
                            docResultInfo.IdsMZ.Add(incomeInfo.StockDocLineId);

                            // The after-creation script receives the new document's ID and its
                            // line ID. Its exceptions are rethrown as ValidationError.
                            Script?.AfterIncomeCorrectionDocumentCreation(docResultInfo);
                        }
                        catch (Exception e)
                        {
                            throw new ValidationError($"Problem podczas wykonywania skryptów '{nameof(Script.AfterIncomeCorrectionDocumentCreation)}'.\n" + e.Message);
                        }
                    }
                    else
                    {
                        throw new ValidationError("Problem podczas wystawieniem dokumentu.\n" +
                                              "Obiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                    }
                }
                else
                {
                    // DropChanges discards only this session's pending changes. Nothing here
                    // undoes correction documents already posted for earlier rows in the loop.
                    Session.DropChanges();
                    var errorResult = result as Error;
                    if (errorResult != null)
                    {
                        throw new ValidationError($"Nie można wystawić dokumentu. \n\"{errorResult.Message}\"");
                    }

                    throw new ValidationError(
                        "Nie można wystawić dokumentu.\nObiekt interacji OLE Automation nie może wystawić dokumentu.");
                }
            }
        }

        /// <summary>
        /// Releases the reservations held on an income line and clears their history. It then posts
        /// a quantity correction that removes whatever is still in stock from that delivery.
        /// Reservations are released before any validation, so a later throw leaves them released.
        /// It returns true and zeroes QTYToPut.
        /// </summary>
        public bool MakeIncomeStockDocCorrection(ProductionInventoryDoc incomedoc)
        {

            #region Uwolnienie rezerwacji

            // Each reservation found for the income line is updated with its delivery ID and
            // quantity.
            var reservations = GlobalIntegration.GetInfoAboutResrvationFromProduction(Globals.BISession.DBSAConnection, incomedoc.StockDocLineID);
            foreach (ResrvationInfoFromProduction resrvations in reservations)
            {

                ReservationDelivery rezerwDostawy = new ReservationDelivery
                {
                    IdDW = resrvations.IdDw,
                    Qty = resrvations.Qty
                };
                GlobalIntegration.IntegrationService.UpdateReservation(resrvations.IdRz, rezerwDostawy);
            }

            //czyszczenie historii rezerwacji
            GlobalIntegration.UpdateHistoryAboutReservation(Globals.BISession.DBSAConnection, incomedoc.StockDocLineID, 0);
            #endregion

            decimal qtyFromDelivery = 0;
            ValidationMessage = "";
            // This rejects a line only when it is both not an income document and in the trash. A
            // line that fails just one of these checks continues.
            if (incomedoc.StockDocKind != StockDocKind.Income && incomedoc.IsTrash)
            {
                Session.DropChanges();
                throw new ValidationError("Proszę wybrać inny rodzaj dokumentu do skorygowania!");
            }
            else
            {
                // This is the quantity still in stock from the delivery created by this income
                // document. Zero or less means it was already corrected or issued in full.
                qtyFromDelivery = Inventory.GetDeliveryStockByIncomeDoc(Session, incomedoc.Item.HMID, incomedoc.StockDocID);
                if (qtyFromDelivery <= 0)
                {
                    Session.DropChanges();
                    throw new ValidationError("Pozycja została już skorygowana bądź wydana!");
                }
                #region Wystaiwanie PWM                         

                ProductionStockDocType docType;

                // The type is resolved the same way as in GenerateClosingCorrection: the income
                // type comes from the order or the default, and its CorrectionID gives the
                // correction type.
                if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
                {
                    docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocIN);
                }
                else
                {
                    docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIncome));
                }

                if (docType == null)
                {
                    Session.DropChanges();
                    throw new ValidationError("Brak typu dokumentu magazynowego wydania związanego ze zleceniem!");
                }

                ProductionStockDocType doctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), docType.CorrectionID);
                if (doctype == null)
                {
                    Session.DropChanges();
                    throw new ValidationError("Brak typu dokumentu magazynowego korekty związanego ze zleceniem!");
                }

                // Unlike the closing correction, the document header also carries the ID of the
                // corrected income document.
                InventoryDocument doc = new InventoryDocument()
                {
                    InventoryCode = incomedoc.Site.SiteCode,
                    DocumentType = doctype.Code,
                    Comment = "OPIS",
                    ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    ContractorCode = GlobalIntegration.IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID),
                    CorrectionToID = incomedoc.StockDocID
                };

                // Example: 10 received and 3 issued leave 7 in stock, giving Quantity -7. Price 0
                // keeps this a quantity-only correction.
                var posCorr = new InventoryDocumentPosition()
                {
                    ProductId = Item.HMID,
                    UnitOfMeasure = Item.UoM,
                    Price = 0,
                    ProductCode = incomedoc.Item.ItemCode,
                    ProductName = incomedoc.Item.ItemName,
                    IDPoz = incomedoc.ParentDoc != null ? incomedoc.ParentDoc.StockDocID : incomedoc.StockDocID,
                    IDPozKoryg = incomedoc.StockDocLineID,
                    OriginalQuantity = incomedoc.QTY,
                    ToCorrectionQuantity = incomedoc.QTYAfterCorrection.GetValueOrDefault(),
                    PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(IsAfterCorrection.After)
                    {
                        CorrectionToLp = incomedoc.DocLP,
                        CorrectionType = CorrectionType.Quantity,
                        Quantity = -qtyFromDelivery,
                        IsAfterCorrection = IsAfterCorrection.Before,
                        Price = 0,
                        UnitOfMeasure = Item.UoM
                    }
                };

                doc.DocumentPositions.Add(posCorr);

                // The same buffering setting as the closing correction applies, but no
                // before-generation scripts can change it here.
                var buf = Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_INCOMECORRECTIONTOBUFOR);

                var result = GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID, "PZF", DocNumber, incomedoc.StockDocID, buf);
                if (result is Success)
                {
                    var okResult = result as Success;
                    var incomeInfo = okResult.ReturnValue as Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo;
                    if (incomeInfo != null)
                    {
                        GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, incomeInfo.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");

                        var docResultInfo = new HMDocResultInfo();
                        docResultInfo.IdMG = incomeInfo.StockDocumentId;
                        docResultInfo.IdsMZ.Add(incomeInfo.StockDocLineId);

                        // This script call has no wrapping try, so its exceptions reach the caller
                        // unchanged.
                        Script?.AfterIncomeCorrectionDocumentCreation(docResultInfo);
                    }
                    else
                    {
                        throw new ValidationError("Problem podczas wystawieniem dokumentu." + Environment.NewLine + "Obiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                    }
                }
                else
                {
                    Session.DropChanges();
                    var errorResult = result as Error;
                    if (errorResult != null)
                    {
                        throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + errorResult.Message);
                    }

                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + "Obiekt interacji OLE Automation nie może wystawić dokumentu.");
                }

                #endregion
            }

            try
            {
                // Clears the quantity waiting to be put away once the correction is posted. If
                // that assignment fails, the session's changes are dropped and the exception is
                // rethrown.
                QTYToPut = 0;
                return true;
            }
            catch
            {
                QTYToPut = 0;
                ((UnitOfWork)Session).DropChanges();
                throw;
            }
        }
    }
    
}
