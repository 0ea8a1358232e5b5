/*
 * Lists the selectors a caller passes to pick the queries of one MF, MIS or insurance screen, plus
 * a two-member SIP/STP master choice. Each member's numeric value is its position counted from 0.
 * Inserting or reordering members therefore shifts the numbers of every member after it, wherever
 * those numbers are stored or compared.
 */
namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// The MF selectors: each picks the queries of one screen in the data layer.
    /// </summary>
    public enum MFMiscellaneous
    {
        AutoTransactionPendingLog,
        BrokTdsVoucherDAL,
        BulkEmail,
        ClientNominee,
        CommonLib,
        Dividend,
        DuplicateTransactions,
        FolioGoalMapping,
        FolioKYC,
        FOLIOTRANSFER,
        FORMS,
        FUNDBATCHUPDATE,
        FUNDCOMPARISION,
        HOLIDAY,
        LETTERHEAD,
        NAVCALENDAR,
        NAVEntryMaintenance,
        NAVGraph,
        NAVHistory,
        PendingImportLog,
        PROFITLOSSSETTING,
        RECONCILESIP,
        REVERSALTRANSACTIONS,
        SIPBROWSER,
        SPECIALBROKERAGE,
        TRAILBROKERAGE,
        TRAILPAYABLEBATCHDELETE,
        TRAILPAYABLEBATCHUPDATE,
        TRAILRECEIVABLEBATCHDELETE,
        TRAILRECEIVABLEBATCHUPDATE,
        TRANSACTIONPOSTINGSIP,
        TRANSACTIONPOSTINGSTP,
        TransactionsBrowser,
        TransactionTransfer,
        UpfrontBrokerageBatchEdit,
        upFrontBrokerageReconcillation,
        UpfrontPayableBatchDelete,
        UpfrontPayableBatchEdit,
        UpfrontReceivableBatchDelete,
        UpfrontReceivableBatchEdit
    }

    /// <summary>
    /// The MIS and insurance selectors.
    /// </summary>
    public enum MIMiscellaneous
    {
        /// <summary>
        /// Several names, such as HOLIDAY, NAVCALENDAR and NAVHistory, repeat those of
        /// MFMiscellaneous, but this is a separate type, so one cannot be passed for the other
        /// without a cast, and their numbers differ.
        /// </summary>
        BulkEmail,
        FUNDBENCHMARKDETAIL,
        FUNDPERFORMANCEDETAIL,
        HOLIDAY,
        NAVCALENDAR,
        NAVComparisonReport,
        NAVHistory,
        PolicyAdminCharges,
        PolicyAlteration,
        PolicyFUPDateBatchUpdate,
        PremiumAllocationCharges,
        ProductSnapshot,
        UpdateFundPerformance,
        VMGOLDMIPRODUCTSNAPSHOT,
        VMGOLDMITOPCUSTOMERS
    }

    public enum MFDEMasters
    {
        SIP,
        STP
    }
}
