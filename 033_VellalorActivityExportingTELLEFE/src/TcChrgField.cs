/*
 * Enumerates the field keys that TcChrg column definitions can refer to, one member per field.
 */
namespace Vellalor.Activity.Exporting.TELLEFEN {

	public enum TcChrgField {
		ADDTIME,
		ADDUSER,
		ARCHRGID,
		ARR_CHRG,
		CHRGDESC,
		CHRG_CNT,
		CHRG_SEQ,
		DATE_DISP,
		DBCOPIED,
		DISPOSITN,
		DOWNLOADTS,
		FINEAMT,
		FINEAMNT,
		LOCKCNT,
		LOCKSUM,
		LWCHRGID,
		MODTIME,
		MODUSER,
		REQAPPEAR,
		STATUTEID,
		TCCHRGID,
		TCMAINID,
		UCR_CODE,
		UPLOADTS,
		XTCMAINID,
		SPDLMT,
		SPDCITED
	}
}
