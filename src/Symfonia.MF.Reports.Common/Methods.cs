namespace Symfonia.MF.Reports.Common
{
    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum BarCodesServiceMethod
    {
        CodeScanned,
        GetUser,
        LoginUsingTheCode,
        ProcessExternalAction,
        ReadParams,
        SetFocus,
        TryParseBarCodeItem
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum BomRepositoryMethod
    {
        AttachProduct,
        CanAttachProductToOrderBom,
        CreateEmptyInventoryState,
        GetBomItems,
        GetCollectedQuantities,
        GetDeliveries,
        GetDeliveriesForBomItems,
        GetInventoryStates,
        GetIssueDocummentsForOrder,
        GetValuesForBomItem,
        GetValuesForItems,
        SetDefaultInventory,
        SetInventory,
        SetInventoryStateCode,
        SetInventoryStateCollectedQuantity
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum BomServiceMethod
    {
        AreInventoriesValid,
        AreIssueDocumentsExists,
        CanCreateIncomeCorrection,
        CreateDocument,
        CreateIncomeCorrection,
        CreateIncomeCorrectionDocument,
        CreateIncomeDocument,
        CreateIssueCorrectionDocument,
        CreateIssueDocument,
        CreateTrashIncomeCorrection,
        CreateTrashIncomeDocument,
        GetContractorCode,
        GetDeliveriesByRwDocumentPosition,
        GetExternalCode,
        GetIncomeDocumentByTypeSerialNumber,
        GetIncomeDocumentByTypeSerialNumberId,
        GetIncomeDocumentToCorrection,
        GetLastDeliveryNumber,
        GetQuantityAfterCorrection,
        GetQuantityCorrection,
        GetTrashDocuments,
        MakeInventoryDocument,
        RemoveBomItem,
        SetLastDeliveryNumber
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum CleanerServiceMethod
    {
        CleanAll,
        CleanSelectedOperation,
        CleanWorkCardView
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum DatabaseRepositoryMethod
    {
        GetLastDatabase,
        GetModuleVersion,
        GetServerDatetime,
        IsModuleFunctionalityAvailable
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum JobServiceMethod
    {
        AddFinishedJob,
        AddNote,
        CanUserStartNewJob,
        CheckIsCompleted,
        CheckOrderHistory,
        CreatePlannedJob,
        FiltrOperations,
        GetFinishedJob,
        GetJobStatesOnMachinesInOperation,
        GetJobs,
        GetMachineById,
        GetOperationState,
        GetStartedJobForUser,
        GetStartedJobWithWithFinshedJobAndPlanedJobById,
        GetStateOperationInfo,
        GetUserOperationByPlannedJobId,
        GetUserOperationListView,
        GetUserOperations,
        GetWorkHours,
        HasOperationPrecedesor,
        IsOperationFinished,
        StartPlannedJob,
        UpdateOrderOperation
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum LoadingOverlayServiceMethod
    {
        BlockKeyboardInput,
        BlockMouseInput,
        CloseOverlay,
        ShowOverlay
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum LoginServiceMethod
    {
        Login,
        Logout,
        SaveSelectedDatabase,
        TryLogin
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum MachineCenterRepositoryMethod
    {
        GetMachineCenters,
        GetMachinesWithoutMachineCenter,
        MergeMachines
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum NavigationServiceMethod
    {
        BackToWorkCard,
        BomReturn,
        GoToDocumentation,
        Home,
        ReturnMethod,
        SetView,
        ShowSelectionView,
        ShowView
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum OrderRepositoryMethod
    {
        SelectedOrderSetter
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum OrderServiceMethod
    {
        ChangeDueDate,
        ChangeOrderStatus,
        CheckFinishedStartedJobExist,
        CheckIncomDocExists,
        CheckOrderStatus,
        FillOrder,
        GetAdditionalFields,
        GetClassifications,
        GetOrderStatus,
        GetOrderTrashes,
        GetOrderWithAllDependencies,
        GetOrderWithAllDependenciesByDocNumber,
        GetOrderWithAllDependenciesByOrderOperationId,
        GetOrdersByTypeAndNumber,
        SetQtyProduced
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum PmfViewRegistryMethod
    {
        CreateDataContextProperty,
        CreateNavigationDataTemplate,
        GetNavigationTemplate
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum ProductLabelPrintingServiceMethod
    {
        AskForChoiceOfLabel,
        ConvertToRepxItem,
        GetContractorCode,
        GetDefaultProductLabel,
        GetExternalCode,
        GetInfoAboutProduct,
        GetInventoryDocumentByStockDockId,
        GetLabelForDocument,
        GetProductLabelById,
        GetProductLabelData,
        GetProductLabels,
        GetProductionOrderById,
        LoadAanPrintProductLabelRepix,
        LoadProductLabels,
        PrintLabelForDocument,
        PrintLabelForSerialNumber,
        PrintProductLabel,
        PrintProductsForSelectedItems,
        PrintRepx,
        PrintSerialNumbersLabel,
        SetDefaultPrintLabel,
        SetProductLabelData,
        ShowPrintingLabelsSelectionView
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum ProductsRepositoryMethod
    {
        GetProduct,
        GetProductsQueryable,
        GetSelectedUoM,
        GetSelectedUoMConverter,
        GetUnitItemPriceWGForRecipt
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum ReportServicesMethod
    {
        ChangeStateOperation,
        ChangeStateOrder,
        CompareGoodQuantityWithPlanedQuantity,
        GetLastUserOrderNumberForJob,
        GetMadedQuantity,
        HasOtherUserStartTheTheJob,
        HasUserStartTheJob,
        OperationPlannedForCurrentUser,
        StartOperation,
        StopOperation
    }

    /// <summary>The methods of the service that its <see cref="MethodExecutor{TMethod}"/> runs.</summary>
    public enum UserRepositoryMethod
    {
        AddLock,
        ClearLock,
        DeleteLock,
        GetProductionWorkerByCardNumber,
        GetSelectedERPUserAssignedDepartments,
        GetUsers,
        GetWorkerPermissions,
        IsLocked,
        IsPermitted,
        IsSelectedErpUserAdmin,
        IsSelectedErpUserPermittedToOrderType
    }
}
