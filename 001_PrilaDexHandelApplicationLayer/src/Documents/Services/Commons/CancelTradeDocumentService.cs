/*
 * Cancels trade documents through the shared flow of CancelDocumentService. CancelDoc builds a
 * TradeBaseDocument from the args, looking in the session too, and chains the inherited permission
 * check with the inherited correction check. It adds no check of its own, and CanCancel is left to
 * the base class.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class CancelTradeDocumentService : CancelDocumentService
	{
		protected readonly IMetadataDTOFactory metadataDTOFactory;
		protected readonly IWorkParametersRepository parametersRepository;
		protected readonly ILoginService loginService;

		public CancelTradeDocumentService(
			IOperationsPermissionsService operationsPermissionsService,
			IMetadataDTOFactory metadataDTOFactory,
			ILoginService loginService,
			IWorkParametersRepository parametersRepository,
			IDocumentTypeService documentTypeService
		) : base(
			operationsPermissionsService, documentTypeService)
		{
			this.metadataDTOFactory = metadataDTOFactory;
			this.parametersRepository = parametersRepository;
			this.loginService = loginService;
		}

		public override OperationResult CancelDoc(ExecuteOperationArgs args)
		{
			var document = metadataDTOFactory.Create<TradeBaseDocument>(args, lookInSession: true);

			// Only form HMF2010 is passed as an allowed form id for the permission check, together
			// with a denial message carrying the current user's login.
			var possibleFormIds =
				new List<string> {"HMF2010"};
			var deniedPermissionErrorMessage = BaseDocumentMessages.NoCancelTradeDocumentPermission(loginService.CurrentUser.Login);
			return CheckCancelDocPermissions(args, document, possibleFormIds, deniedPermissionErrorMessage)
				.Then(doc => CheckCorrectionDoc(args, doc));
		}
	}
}
