/*
 * Names the server utility operations taken by BeginUtility, UtilityAsync and ExecuteUtilityThen.
 * They cover graphs, ticket book checkout, sync, login, exports, notifications and scofflaw data.
 * Members are numbered from zero in the listed order, so inserting or reordering members changes
 * their numeric values.
 */
namespace Vellalor.digiTICKET.Data {
	public enum UtilityOption {
		ServerGetUtc,
		GraphMonthlyGrants,
		GraphMonthlyOfficerTickets,
		GraphMonthlyTickets,
		GraphMonthlyTop10Violations,
		GraphMonthlyWarnings,
		GraphMonthlySelectedEnforcement,
		GraphThisMonthsOfficerTickets,
		GraphGroupTicketWarnings,
		GetCourtDocketTotals,
		OfficerCheckoutTickets,
		CheckoutTicketBlocks,
		CheckoutReleaseTicketBooks,
		GetTicketCheckoutBlockInfo,
		AllocateTicketBook,
		UnallocateTicketBook,
		SyncFiles,
		GetPreparedUserSignature,
		GetChangeSets,
		ExpungeRecord,
		DemoCenterMapPoints,
		Login,
		CreateExportData,
		AutoExportRequest,
		UpdateAutoExportStatus,
		GetParsingData,
		GetFallbackParsingData,
		ChangePassword,
		NotificationGetPendingNotifications,
		NotificationAcknowledgePendingNotifications,
		GetScofflaw,
		GetScofflawChangeSets,
	}
}
