/*
 * Runs metadata operations, field edits and list changes on data addressed by an XPath, wrapping
 * the raw data in a DTO made by the factory. Each public call builds a DTO for the type named by
 * the first XPath element. When no data was supplied and the operation may need it, the record is
 * read by its Id parameter. After the change, the DTO's data is copied into ResultData. Two caches
 * persist across calls: DTO types per type name, and operation availability per path and operation
 * name. The availability cache is emptied when the user logs off. ExecuteOperation turns
 * exceptions into error results, while the field and list methods let them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class MetadataPlugin : IMetadataPlugin
	{
		/// <summary>
		/// Lazy, so the service is resolved on first use rather than at construction.
		/// </summary>
		private readonly Lazy<IMainDataOperationsService> _mainDataOperationsService;
		private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
		/// <summary>
		/// Remembers the concrete DTO type per type name, so later Empty calls pass that type
		/// instead of null.
		/// </summary>
		private readonly Dictionary<string, Type> _metadataDTOTypes;
		/// <summary>
		/// Keyed by the index-free path joined with the operation name. It is cleared on logoff, so
		/// calls after that query the service again.
		/// </summary>
		private readonly Dictionary<string, bool> _operationsAvailable;

		public MetadataPlugin(Lazy<IMainDataOperationsService> mainDataOperationsService, Lazy<IMetadataDTOFactory> metadataDTOFactory, ILoginService loginService)
		{
			_mainDataOperationsService = mainDataOperationsService;
			_metadataDTOFactory = metadataDTOFactory;
			_metadataDTOTypes = new Dictionary<string, Type>();
			_operationsAvailable = new Dictionary<string, bool>();

			loginService.UserLoggedOff += (s, e) => _operationsAvailable.Clear();
		}

		private Exception GetOperationErrorException(string operationName)
		{
			return new Exception("Nie udało się wykonać operacji '" + operationName + "'.");
		}

		/// <summary>
		/// Only the first XPath element selects the type, so a path into a nested field still
		/// yields the DTO of the whole object. On the first request for a type, Empty receives
		/// null, and the runtime type of the returned DTO is cached.
		/// </summary>
		private IComplexTypeWrapper GetDTO(string dataXPath, object data)
		{
			var typeName = dataXPath.GetFirstElement();

			IComplexTypeWrapper res;

			if (_metadataDTOTypes.TryGetValue(typeName, out var t))
			{
				res = _metadataDTOFactory.Value.Empty(typeName, t);
			}
			else
			{
				res = _metadataDTOFactory.Value.Empty(typeName, null);
				_metadataDTOTypes.Add(typeName, res.GetType());
			}

			if (data != null)
				SetDTOData(res, data);

			return res;
		}

		private object GetDTOData(IComplexTypeWrapper dto)
		{
			// Returns null when the DTO's metadata service is not a DataAndUIMetadataWrapper.
			return ((IMetadataDTOWrapper)dto).MetadataService is DataAndUIMetadataWrapper dataWrapper ? dataWrapper.XmlData : null;
		}

		/// <summary>
		/// Unlike GetDTOData, the casts here throw InvalidCastException when the service is of
		/// another type.
		/// </summary>
		private void SetDTOData(IComplexTypeWrapper dto, object data)
		{
			((DataAndUIMetadataWrapper)((IMetadataDTOWrapper)dto).MetadataService).SetXmlData(data);
		}

		/// <summary>
		/// Reads the record only when no data was supplied and the operation is not known to need
		/// no input. Unknown operations (null) count as needing input. For example, Update without
		/// data reads the record with the Id parameter, defaulting to 0, while Delete skips the
		/// read. After a read, IsRecordUpToDate is added to the parameters.
		/// </summary>
		private bool ReadDataIfNeeded(ExecuteOperationArgs operationArgs)
		{
			if (operationArgs.Data == null && (OperationRequiresInputData(operationArgs.OperationName) ?? true))
			{
				var dto = GetDTO(operationArgs.DataXPath, null);

				if (dto == null)
					return false;

				var id = operationArgs.GetParam("Id", 0);
				dto.Read(id);

				// An invalid DTO after Read stops the operation instead of letting it run on an
				// empty object.
				if (!dto.IsValid())
					throw new Exception($"Błąd odczytu obiektu '{operationArgs.DataXPath}' o identyfikatorze {id}.");

				operationArgs.Data = GetDTOData(dto);

				operationArgs.OperationParams.Add("IsRecordUpToDate", true);
			}

			return true;
		}

		/// <summary>
		/// Each distinct key asks the service only once until logoff. The key is built from the
		/// index-free path, so items of one collection share a cache entry.
		/// </summary>
		private bool IsOperationAvailable(ExecuteOperationArgs operationArgs)
		{
			var dataXPath = operationArgs.DataXPath.RemoveElementIndexes();
			var operationKeyName = XPathExtensions.Join(dataXPath, operationArgs.OperationName);

			if (!_operationsAvailable.ContainsKey(operationKeyName))
				_operationsAvailable[operationKeyName] = _mainDataOperationsService.Value.GetOperation(dataXPath, operationArgs.OperationName) != null;

			return _operationsAvailable[operationKeyName];
		}

		/// <summary>
		/// Builds a multiline text: the base message first, then one line per message of the
		/// result.
		/// </summary>
		private string GetError(string baseError, OperationResult operationResult)
		{
			var resError = new System.Text.StringBuilder();
			resError.AppendLine(baseError);

			foreach (var message in operationResult.Messages)
			{
				resError.AppendLine(message.Message);
			}

			return resError.ToString();
		}

		/// <summary>
		/// Returns null, not an error result, when the operation is unavailable for the path. Any
		/// exception, including the one thrown for a null DTO result, becomes an error
		/// OperationResult carrying the exception message.
		/// </summary>
		public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			try
			{
				if (!IsOperationAvailable(operationArgs))
					return null;
				if (!ReadDataIfNeeded(operationArgs))
					return null;

				var dtoExecuteOperationArgs = GetDTO(operationArgs.DataXPath, operationArgs.Data);

				var result = dtoExecuteOperationArgs.ExecuteOperationAndApplyData(operationArgs) ??
				       throw GetOperationErrorException(operationArgs.OperationName);
				// ResultData is refreshed from the DTO only when the result reports changed data.
				if (result.ChangedData?.Count > 0)
					result.ResultData = GetDTOData(dtoExecuteOperationArgs);

				return result;
			}
			catch (Exception e)
			{
				return new OperationResult(operationArgs, e.Message);
			}
		}

		/// <summary>
		/// The field must implement ISimpleTypeWrapper&lt;T&gt;, and T drives the conversion of the
		/// value from its string form. For example, the number 5 is passed as "5" and converted to
		/// T. The call on the field goes through dynamic, so the SetValueWithValueChanged overload
		/// for that T is bound at run time.
		/// </summary>
		public OperationResult SetValueWithValueChanged(string fieldXPath, object value, ExecuteOperationArgs operationArgs)
		{
			var typeName = operationArgs.DataXPath.GetFirstElement();
			var dto = GetDTO(operationArgs.DataXPath, operationArgs.Data);
			if (dto == null)
				throw new Exception($"DTO nie istnieje dla typu '{typeName}'.");

			ReadDataIfNeeded(operationArgs);

			var field = dto.GetFieldByPath(fieldXPath);
			if (field == null)
				throw new Exception($"Pole '{fieldXPath}' nie istnieje w typie '{typeName}'.");

			// Picks the closed ISimpleTypeWrapper<T> interface among all interfaces of the field's
			// runtime type.
			var simpleType = field.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISimpleTypeWrapper<>));
			if (simpleType == null)
				throw new Exception($"Pole '{fieldXPath}' nie jest elementem prostym w typie '{typeName}'.");

			var valueType = simpleType.GetGenericArguments()[0];

			dynamic oValue = XmlConverter.ToType(value?.ToString(), valueType);
			var operationResult = ((dynamic)field).SetValueWithValueChanged(oValue, operationArgs) ?? throw GetOperationErrorException(operationArgs.OperationName);
            if (operationResult.ChangedData?.Count > 0 || !operationResult.IsError)
                operationResult.ResultData = GetDTOData(dto);
            return operationResult;
		}

		/// <summary>
		/// The whole DataXPath must resolve to a collection field. The item count is compared
		/// before and after the call, so a non-error result that leaves the count unchanged is
		/// thrown as an exception listing the result's messages. For example, 3 items before and 3
		/// after with no error throws.
		/// </summary>
		public (OperationResult, string) AddItemToList(ExecuteOperationArgs operationArgs)
		{
			var typeName = operationArgs.DataXPath.GetFirstElement();
			var dto = GetDTO(operationArgs.DataXPath, operationArgs.Data);
			if (dto == null)
				throw new Exception($"DTO nie istnieje dla typu '{typeName}'.");

			ReadDataIfNeeded(operationArgs);

			var field = dto.GetFieldByPath(operationArgs.DataXPath) as ICollectionTypeWrapper;
			if (field == null)
				throw new Exception($"Pole '{operationArgs.DataXPath}' nie jest kolekcją w typie '{typeName}'.");

			var lastIndex = field.Count;
			var changelist = field.AddItemToList(operationArgs);
			if (changelist.Item1 == null)
				throw GetOperationErrorException(operationArgs.OperationName);
			if (!changelist.Item1.IsError && lastIndex == field.Count)
				throw new Exception(GetError($"Operacja dodawania elementu wykonana dla pola '{operationArgs.DataXPath}' nie zmodyfikowała danych.", changelist.Item1));
			if (changelist.Item1.ChangedData?.Count > 0)
				changelist.Item1.ResultData = GetDTOData(dto);

			return changelist;
		}
		/// <summary>
		/// Uses the same lookup and count check as AddItemToList but returns only the result, and
		/// passes idx to the collection unchanged.
		/// </summary>
		public OperationResult RemoveItemsFromList(int idx, ExecuteOperationArgs operationArgs)
		{
			var typeName = operationArgs.DataXPath.GetFirstElement();
			var dto = GetDTO(operationArgs.DataXPath, operationArgs.Data);
			if (dto == null)
				throw new Exception($"DTO nie istnieje dla typu '{typeName}'.");

			ReadDataIfNeeded(operationArgs);

			var field = dto.GetFieldByPath(operationArgs.DataXPath) as ICollectionTypeWrapper;
			if (field == null)
				throw new Exception($"Pole '{operationArgs.DataXPath}' nie jest kolekcją w typie '{typeName}'.");

			var lastItemCount = field.Count;
			var operationResult = field.RemoveItemsFromList(idx, operationArgs) ?? throw GetOperationErrorException(operationArgs.OperationName);
			if (!operationResult.IsError && lastItemCount == field.Count)
				throw new Exception(GetError($"Operacja usuwania elementu wykonana dla pola '{operationArgs.DataXPath}' nie zmodyfikowała danych.", operationResult));
			if (operationResult.ChangedData?.Count > 0)
				operationResult.ResultData = GetDTOData(dto);

			return operationResult;
		}

		/// <summary>
		/// Three-way answer: true for operations known to need loaded data, false for those known
		/// not to, and null for any other name. ReadDataIfNeeded treats null as true.
		/// </summary>
		public bool? OperationRequiresInputData(string operationName)
		{
			switch (operationName)
			{
				// w przypadku założenia z powyższej listy mamy pewność. W przeciwnym wypadku nic nie możemy powiedzieć o operacji (nie potrafimy przewidzieć)

				case "Create":
				case "Update":
				case "AddItemToList":
				case "LeaveInBuffer":
				case "RemoveItemsFromList":
				case "UpdateWithoutValidation":
					return true;

				case "Delete":
				case "Undo":
				case "Read":
				case "Edit":
				case "New":
				case "First":
					return false;
				default: return null;
			}
		}

		/// <summary>
		/// Same three-way scheme for whether an operation needs editing. The lists differ from
		/// those for input data: Undo is true here and false there, and PrepareOperationParameters
		/// appears only here.
		/// </summary>
		public bool? OperationRequiresEditing(string operationName)
		{
			switch (operationName)
			{
				// w przypadku założenia z powyższej listy mamy pewność. W przeciwnym wypadku nic nie możemy powiedzieć o operacji (nie potrafimy przewidzieć)

				case "Create":
				case "Update":
				case "Undo":
				case "AddItemToList":
				case "LeaveInBuffer":
				case "RemoveItemsFromList":
				case "UpdateWithoutValidation":
				case "PrepareOperationParameters":
					return true;

				case "Delete":
				case "Read":
				case "Edit":
				case "Next":
				case "Last":
				case "New":
				case "Use":
				case "First":
				case "Close":
				case "Previous":
					return false;
				default: return null;
			}
		}
	}
}
