/*
 * Describes the NMMAIN table as a fixed list of typed column definitions, and turns raw values for
 * those columns into literal text. NmMain hands three things to its TableBase base class through
 * overrides: the column list, NAME_ID as the primary key, and the table name. Each OleDbColumn
 * holds a name, a data type, a nullable flag, a length and a decimal count. GetColumnType builds
 * the type text, such as Character(15). GetColumnTextValue writes a value as a quoted string or a
 * braced date literal, and GetDefaultValue gives a placeholder for each type. The generic
 * OleDbColumn ties a column to an enum member, and that member's name becomes the column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
    /// <summary>
    /// Binds the NMMAIN column list to TableBase. The three overrides below return the static
    /// column array, NAME_ID as the key, and TABLE_NAME. Each constructor passes its input
    /// unchanged to the matching base constructor.
    /// </summary>
    public class NmMain : TableBase<NmMainField>
    {
        /// <summary>
        /// Public, so other code can name the table without an instance; TableName returns this
        /// same constant.
        /// </summary>
        public const String TABLE_NAME = "NMMAIN";


        /// <summary>
        /// Built once and shared by every NmMain, because Columns returns this same array. Each
        /// entry gives field, type, nullable flag and length, and the enum member's name becomes
        /// the column name. Every DateTime, Date and Memo entry is nullable. Of the rest, only the
        /// Character entries from JDHCAR onward are nullable, apart from EMCONT_NAM, EMCONT_PHO and
        /// EMCONT_REL. The two Float entries use the four-argument constructor, so their decimal
        /// count is 0 and their type text is Float(20.0). DOB is the only Date entry.
        /// </summary>
        private static readonly OleDbColumn<NmMainField>[] _AllColumns = new OleDbColumn<NmMainField>[] {
new OleDbColumn<NmMainField>(NmMainField.ADDCONSOLE, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.ADDMODULE, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.ADDRID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.ADDTIME, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.ADDUSER, ILeadsDbType.Character, false, 11),
new OleDbColumn<NmMainField>(NmMainField.AGE, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.AGE2, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.ALIASCOUNT, ILeadsDbType.Numeric, false, 3),
new OleDbColumn<NmMainField>(NmMainField.ALIAS_ID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.APPOWNER, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.APPSTATE, ILeadsDbType.Numeric, false, 2),
new OleDbColumn<NmMainField>(NmMainField.APT_FLR, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.ATTNYPHONE, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.ATTNY_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.ATTNY_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.ATTNY_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.ATTNY_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.ATTORNEY, ILeadsDbType.Character, false, 30),
new OleDbColumn<NmMainField>(NmMainField.BC_INSTALL, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BC_INSURAN, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BC_MANUFAC, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BC_MONITOR, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BC_OTHER, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BC_VENDOR, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.BBSCLASS, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.BBSTIME, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.BIRTHCNTRY, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.BIRTHPLACE, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.BIRTHSTATE, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.BUSINESS, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.CAD_ID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.CATEGORY1, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.CATEGORY2, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.CITIZENSHP, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.CITY, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.CNT_CNT, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.CT_BASIS, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.CT_END_DT, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.CT_PO_NBR, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.CT_STRT_DT, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DATEHIRED, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DATEOFRESD, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DBCOPIED, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.DEPENDANTS, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.DISTRICT, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.DL_STATE, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.DL_TYPE, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.DNATEST, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.DOB, ILeadsDbType.Date, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DOD, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DOWNLOADTS, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.DR_LIC, ILeadsDbType.Character, false, 25),
new OleDbColumn<NmMainField>(NmMainField.EDUCATION, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.EMAIL, ILeadsDbType.Character, false, 50),
new OleDbColumn<NmMainField>(NmMainField.EMPLOYER, ILeadsDbType.Character, false, 30),
new OleDbColumn<NmMainField>(NmMainField.EMPL_ADDR, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.EMRG_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.EMRG_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.EMRG_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.EMRG_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.EM_ADDR, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.EM_NAME, ILeadsDbType.Character, false, 80),
new OleDbColumn<NmMainField>(NmMainField.EM_PHONE, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.EM_RELN, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.ETHNIC, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.EXPFLAG, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.EXPNAME, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.EYE, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.EYE2, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.FAX, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.FAX_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.FAX_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.FAX_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.FAX_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.FBI_NBR, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.FEDRLIC, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.FIRST, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.GEOX, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.GEOY, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.HAIR, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.HEIGHT, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.HEIGHT2, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.HENRY1, ILeadsDbType.Character, false, 11),
new OleDbColumn<NmMainField>(NmMainField.HENRY2, ILeadsDbType.Character, false, 11),
new OleDbColumn<NmMainField>(NmMainField.HENRYKEY, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.HISTFLAG, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.HM_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.HM_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.HM_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.HM_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.HPHONE, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.IMMIGRTNBR, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.INSURANCE, ILeadsDbType.Character, false, 40),
new OleDbColumn<NmMainField>(NmMainField.INSUR_NBR, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.JBOOKID, ILeadsDbType.Character, false, 12),
new OleDbColumn<NmMainField>(NmMainField.JLRCVDTS, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.JLSENTTS, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.JPERMANENT, ILeadsDbType.Character, false, 12),
new OleDbColumn<NmMainField>(NmMainField.JPREBOOKID, ILeadsDbType.Float, false, 20),
new OleDbColumn<NmMainField>(NmMainField.JSYSID, ILeadsDbType.Float, false, 20),
new OleDbColumn<NmMainField>(NmMainField.LAST, ILeadsDbType.Character, false, 40),
new OleDbColumn<NmMainField>(NmMainField.LKMAINID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.LOCAL_ID, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.LOCKCNT, ILeadsDbType.Numeric, false, 4),
new OleDbColumn<NmMainField>(NmMainField.LOCKED, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.LOCKSUM, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.MARITAL, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.MIDDLE, ILeadsDbType.Character, false, 40),
new OleDbColumn<NmMainField>(NmMainField.MILIBRANCH, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.MILISTATUS, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.MOB_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.MOB_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.MOB_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.MOB_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.MODTIME, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MODUSER, ILeadsDbType.Character, false, 11),
new OleDbColumn<NmMainField>(NmMainField.MPHONE, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.NAMETYPE, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.NAME_ID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.NCICFPC, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.NEIGHBORHD, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.NMCHKBOX1, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.NMCHKBOX2, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.NMIMAGE, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.NMQUALITY, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.NMSIGID, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.NM_CAT, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.NM_NARR, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.OCA, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.OCCUPATION, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.OTHER_NIC, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.PAGER, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.PROB_OFFCR, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.PROB_TYPE, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.RACE, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.RELIGION, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.REPORTAREA, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.RESTRICTNM, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.RES_STATUS, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.SEX, ILeadsDbType.Character, false, 1),
new OleDbColumn<NmMainField>(NmMainField.SKINTONE, ILeadsDbType.Character, false, 6),
new OleDbColumn<NmMainField>(NmMainField.SOUNDFIRST, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.SOUNDLAST, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.SSN, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.STATE, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.STATE_ID, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.STREET, ILeadsDbType.Character, false, 80),
new OleDbColumn<NmMainField>(NmMainField.STREETDIR, ILeadsDbType.Character, false, 2),
new OleDbColumn<NmMainField>(NmMainField.STREETNBR, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.STREETNBRN, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.SUBDIVISN, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.SUFFIX, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.TENTATIVID, ILeadsDbType.Numeric, false, 1),
new OleDbColumn<NmMainField>(NmMainField.TRACT, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.UPLOADTS, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.VERIFYDATE, ILeadsDbType.DateTime, true, 8),
new OleDbColumn<NmMainField>(NmMainField.WARNFLAG, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.WATCHNUM, ILeadsDbType.Numeric, false, 4),
new OleDbColumn<NmMainField>(NmMainField.WEAPON, ILeadsDbType.Character, false, 4),
new OleDbColumn<NmMainField>(NmMainField.WEAPONDESC, ILeadsDbType.Character, false, 20),
new OleDbColumn<NmMainField>(NmMainField.WEIGHT, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.WEIGHT2, ILeadsDbType.Numeric, false, 11),
new OleDbColumn<NmMainField>(NmMainField.WK_CITY, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.WK_CNTY, ILeadsDbType.Character, false, 3),
new OleDbColumn<NmMainField>(NmMainField.WK_EXT, ILeadsDbType.Character, false, 5),
new OleDbColumn<NmMainField>(NmMainField.WK_NUM, ILeadsDbType.Character, false, 9),
new OleDbColumn<NmMainField>(NmMainField.WPHONE, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.ZIP, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.ZONE, ILeadsDbType.Character, false, 8),
new OleDbColumn<NmMainField>(NmMainField.JDHCAR, ILeadsDbType.Character, true, 30),
new OleDbColumn<NmMainField>(NmMainField.FEGSPOUSE, ILeadsDbType.Character, true, 30),
new OleDbColumn<NmMainField>(NmMainField.JDWHERE, ILeadsDbType.Character, true, 75),
new OleDbColumn<NmMainField>(NmMainField.OPPDADDNTS, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.FEGHIGHSCH, ILeadsDbType.Character, true, 15),
new OleDbColumn<NmMainField>(NmMainField.JDHEDUC, ILeadsDbType.Character, true, 15),
new OleDbColumn<NmMainField>(NmMainField.BBSBOOK, ILeadsDbType.Character, true, 15),
new OleDbColumn<NmMainField>(NmMainField.AAMDATA, ILeadsDbType.Character, true, 15),
new OleDbColumn<NmMainField>(NmMainField.ADLT_BKNO, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.JUV_BKNO, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.OPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.OPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.JSCO_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.JCSO_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.LPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.LPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.FWPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.FWPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MRPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MRPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MSPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MSPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.GDPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.GDPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.RPPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.RPPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.SHPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.SHPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.LQPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.LQPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.WWPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.WWPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.OPPD_CELL, ILeadsDbType.Character, true, 12),
new OleDbColumn<NmMainField>(NmMainField.EMCONT_NAM, ILeadsDbType.Character, false, 80),
new OleDbColumn<NmMainField>(NmMainField.EMCONT_ADD, ILeadsDbType.Memo, true, 4),
new OleDbColumn<NmMainField>(NmMainField.EMCONT_PHO, ILeadsDbType.Character, false, 10),
new OleDbColumn<NmMainField>(NmMainField.EMCONT_REL, ILeadsDbType.Character, false, 15),
new OleDbColumn<NmMainField>(NmMainField.OPPDSCHOOL, ILeadsDbType.Memo, true, 2),
new OleDbColumn<NmMainField>(NmMainField.PKPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.PKPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.PVPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.PVPD_JUV, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MHPD_ADLT, ILeadsDbType.Character, true, 8),
new OleDbColumn<NmMainField>(NmMainField.MHPD_JUV, ILeadsDbType.Character, true, 8)};

        /// <summary>
        /// Adds nothing to the base constructor; the column list is static, so there is no
        /// per-instance column setup here.
        /// </summary>
        public NmMain()
            : base()
        { }

        /// <summary>
        /// Passes the name-to-value dictionary straight to the base constructor; this class neither
        /// reads nor checks the keys itself.
        /// </summary>
        public NmMain(Dictionary<String, String> values)
            : base(values)
        { }

        /// <summary>
        /// Passes the XML element straight to the base constructor; any reading of it happens
        /// there, not in this class.
        /// </summary>
        public NmMain(System.Xml.Linq.XElement element)
            : base(element)
        { }

        /// <summary>
        /// Yields the shared static array in its declared order, so a loop over the columns sees
        /// ADDCONSOLE first and MHPD_JUV last. Callers receive the array itself, not a copy.
        /// </summary>
        public override IEnumerable<OleDbColumn<NmMainField>> Columns
        {
            get { return _AllColumns; }
        }

        /// <summary>
        /// NAME_ID is declared in the array as a non-nullable Numeric column of length 11, so its
        /// type text is Numeric(11).
        /// </summary>
        protected override NmMainField PrimaryKey
        {
            get { return NmMainField.NAME_ID; }
        }

        /// <summary>
        /// Returns TABLE_NAME, so the table name lives in one place.
        /// </summary>
        protected override string TableName
        {
            get { return TABLE_NAME; }
        }
    }

    /// <summary>
    /// Links a column definition to an enum member. The struct constraint keeps TEnum a value type,
    /// and the base name is field.ToString(), so NmMainField.ADDCONSOLE gives the column name
    /// ADDCONSOLE. Renaming an enum member therefore renames the column.
    /// </summary>
    public class OleDbColumn<TEnum> : OleDbColumn where TEnum:struct
    {
        /// <summary>
        /// Kept next to the string name so callers can match columns by enum value. It is settable,
        /// but changing it later does not update Name, which has a private setter and is fixed at
        /// construction.
        /// </summary>
        public TEnum Field { get; set; }
        
        /// <summary>
        /// The decimalPrecision argument only shows up in the Float type text, as Float(Length.Decimal).
        /// </summary>
        public OleDbColumn(TEnum field, ILeadsDbType type, bool isNullable, int maximumLength, int decimalPrecision)
            : base(field.ToString(), type, isNullable, maximumLength, decimalPrecision)
        {
            Field = field;
        }
        /// <summary>
        /// The four-argument form used by every entry in the NMMAIN array. It passes 0 as the
        /// decimal count, which matters only for the Float type text.
        /// </summary>
        public OleDbColumn(TEnum field, ILeadsDbType type, bool isNullable, int maximumLength)
            : this(field, type, isNullable, maximumLength, 0)
        { }
    }
    /// <summary>
    /// Plain column description: name, type, nullable flag, length and decimal count. Its helpers
    /// give the type declaration, a value literal and a default for each type.
    /// </summary>
    public class OleDbColumn
    {
        /// <summary>
        /// Decimal count. GetColumnType reads it only for Float, where it comes after the dot in
        /// Float(Length.Decimal).
        /// </summary>
        public int Decimal { get; set; }
        public ILeadsDbType ILeadsDbType { get; private set; }
        public bool IsNullable { get; private set; }
        /// <summary>
        /// Publicly settable, unlike Name and Type, so a later change alters GetColumnType's text;
        /// for example, setting 20 on a Character(15) column gives Character(20).
        /// </summary>
        public int Length { get; set; }
        public string Name { get; private set; }
        public ILeadsDbType Type { get; private set; }

        /// <summary>
        /// Stores the arguments as given with no range check, so a negative length or decimal count
        /// would appear as-is in GetColumnType's text.
        /// </summary>
        public OleDbColumn(String name, ILeadsDbType type, bool isNullable, int length, int dec) 
        {
            Name = name;
            Type = type;
            IsNullable = isNullable;
            Length = length;
            Decimal = dec;
        }

        /// <summary>
        /// Formats a raw string as literal text for the given type. The type comes from the
        /// argument, not from this column's Type, so a caller must pass the column's own type to
        /// get matching output. A null or empty DateTime or Date value returns null. Numeric, Memo,
        /// Float and any other type return the value unchanged and unquoted.
        /// </summary>
        public virtual Object GetColumnTextValue(ILeadsDbType type, String value)
        {
            // Stays null unless a branch assigns it, which is how an empty date value comes back
            // as null.
            Object objResult = null;
            switch (type)
            {
                // Example with an embedded quote: 12" PIPE becomes "12"+CHR(34)+" PIPE", so the
                // inner quote does not end the literal early.
                case ILeadsDbType.Character:
                    {
                        // The value is wrapped in double quotes; an embedded double quote is
                        // written as "+CHR(34)+". For example, ABC becomes "ABC". A null value
                        // becomes "" because String.Concat treats null as empty.
                        objResult = String.Concat("\"", value == null ? null : value.Replace("\"", "\"+CHR(34)+\""), "\"");
                        break;
                    }
                // DateTime and Date share one branch, so both produce the same braced literal with
                // a time of day.
                case ILeadsDbType.DateTime:
                case ILeadsDbType.Date:
                    {
                        // Null or empty input skips parsing and leaves the result null instead of
                        // throwing.
                        if (!String.IsNullOrEmpty(value))
                        {
                            DateTime parsedDate = DateTime.MinValue;
                            // TryParse uses the current culture, so the same string can give a
                            // different date, or fail, under different regional settings. The
                            // output is always formatted with InvariantCulture.
                            if (!DateTime.TryParse(value, out parsedDate))
                            {
                                // Unparseable text throws instead of writing a blank, so one bad
                                // date stops the caller; the message includes the raw value.
                                throw new InvalidOperationException("Unable to parse DateTime. Value : " + value);
                            }
                            // Date literal in braces. For example, 2020-03-05 14:07 gives
                            // {03/05/2020 02:07:00 PM}. Date columns also get a time part.
                            objResult = String.Concat(@"{", parsedDate.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), "}");
                        }
                        break;
                    }
                // Numeric, Memo and Float values are returned as given. For example, a Numeric
                // value 42 is written as 42, and Memo text gets no quotes and no CHR(34) escaping.
                default:
                    {
                        objResult = value;
                        break;
                    }
            }

            return objResult;
        }

        /// <summary>
        /// Builds the type declaration from this column's own Type and Length. For example, NAME_ID
        /// gives Numeric(11), EMAIL gives Character(50) and BBSCLASS gives Memo(4).
        /// </summary>
        public String GetColumnType()
        {
            String strResult = null;

            // Switches on this column's Type, unlike the other two methods, which take the type as
            // an argument.
            switch (Type)
            {
                case ILeadsDbType.Character:
                    {
                        strResult = String.Format("Character({0})", Length);
                        break;
                    }
                case ILeadsDbType.Numeric:
                    {
                        strResult = String.Format("Numeric({0})", Length);
                        break;
                    }
                // Date has no type text of its own, so DOB, a Date column of length 8, is declared
                // as DateTime(8).
                case ILeadsDbType.DateTime:
                case ILeadsDbType.Date:
                    {
                        strResult = String.Format("DateTime({0})", Length);
                        break;
                    }
                case ILeadsDbType.Memo:
                    {
                        strResult = String.Format("Memo({0})", Length);
                        break;
                    }
                case ILeadsDbType.Float:
                    {
                        // Float adds the decimal count after a dot. JSYSID has length 20 and
                        // decimal 0, so it gives Float(20.0).
                        strResult = String.Format("Float({0}.{1})", Length, Decimal);
                        break;
                    }
                // Any type without a case here throws, so a new ILeadsDbType member needs its own
                // branch before columns of that type can be declared.
                default:
                    throw new InvalidOperationException("Unknown Datatype : " + Type.ToString());
            }

            return strResult;
        }

        /// <summary>
        /// Returns a placeholder for each type. Like GetColumnTextValue, it switches on the
        /// argument, not on Type. The results differ in kind: text for Character and Memo, an int
        /// for Numeric, a double for Float, and a DateTime object for DateTime.
        /// </summary>
        public object GetDefaultValue(ILeadsDbType type)
        {
            Object objResult = null;
            switch (type)
            {
                case ILeadsDbType.Character:
                    {
                        StringBuilder sb = new StringBuilder();
                        // Already in literal form: three characters, a double quote, a space and a
                        // double quote. This is the same text GetColumnTextValue gives for a
                        // single space.
                        sb.Append("\" \"");
                        objResult = sb.ToString();
                        break;
                    }
                case ILeadsDbType.Numeric:
                    {
                        // A boxed int 0, not a string, so it carries no quotes.
                        objResult = 0;
                        break;
                    }
                // Only DateTime is handled here; Date falls to the default branch and gets
                // String.Empty.
                case ILeadsDbType.DateTime:
                    {
                        // Reads the clock on each call, so two calls give different values. The
                        // result is a DateTime object, not a braced literal.
                        objResult = DateTime.Now;
                        break;
                    }
                case ILeadsDbType.Memo:
                    {
                        // An empty string without quotes, unlike the Character default.
                        objResult = String.Empty;
                        break;
                    }
                case ILeadsDbType.Float:
                    {
                        // 0d makes the boxed value a double, unlike the int 0 for Numeric.
                        objResult = 0d;
                        break;
                    }
                // Reached by Date and by any type without a case here, so DOB's default is an
                // empty string rather than the current time.
                default:
                    {
                        objResult = String.Empty;
                        break;
                    }
            }

            return objResult;
        }
    }
}
