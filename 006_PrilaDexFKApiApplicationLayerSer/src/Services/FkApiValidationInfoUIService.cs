/*
 * Adapts the shared validation-info service for the FK API. ShowValidationMessages forwards the
 * message list and title to IValidationInfoUIService.Show, together with two callbacks stored in
 * fields.
 */
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;

using System;
using System.Collections.Generic;

using DataFieldMessage = PrilaDex.Common.Metadata.API.DTO.DataFieldMessage;
using XPath = PrilaDex.Common.Metadata.API.DTO.XPath;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
	public class FkApiValidationInfoUIService : IFkApiValidationInfoUIService
	{
		private readonly IValidationInfoUIService _validationInfoUIService;
		private Action<XPath> _changeFocus;
		private Action<Common.Interfaces.MessageResult> _validationInfoFinished;

		public FkApiValidationInfoUIService(IValidationInfoUIService validationInfoUIService)
		{
			_validationInfoUIService	= validationInfoUIService;
			// Both callbacks start as empty lambdas, so focus-change requests and the finished
			// result are ignored. Nothing in this class replaces them.
			_changeFocus				= xPath								=> { };
			_validationInfoFinished		= result							=> { };
		}

		public void ShowValidationMessages(List<DataFieldMessage> validationMessages, string title)
		{
			// Messages are shown ordered by XPath.
			_validationInfoUIService.Show(validationMessages, _changeFocus, _validationInfoFinished, true, title, MessagesSortOrder.XPath);
		}
	}

}
