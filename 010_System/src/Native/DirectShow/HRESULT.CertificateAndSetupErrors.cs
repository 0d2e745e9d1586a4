/*
 * Named Windows error codes for ASN.1 encoding, certificate services, enrollment, trust
 * verification, font signing, media server and device setup failures, exposed as read-only static
 * properties on the partial HRESULT class. Every getter casts an unsigned 32-bit literal to
 * HRESULT through the class's explicit conversion from uint, so each read runs that conversion
 * again and nothing is stored or shared between calls. The properties take no input and have no
 * call-order needs. Callers compare a returned code against one of them through Equals, which the
 * class declares via IEquatable<HRESULT>. Values come in blocks that climb by one, with gaps where
 * the numbering jumps.
 */
namespace System.Native.DirectShow
{
	using System;
	using System.Security.Permissions;
	
	public partial class HRESULT: System.IComparable,IEquatable<HRESULT>
		{			
			/// <summary>
			/// Every value in this file is at least 2147483648, so the top bit, which is the
			/// severity bit in the HRESULT layout, is set. Such a literal cannot be an int, so each
			/// one is written as a uint with the u suffix and converted from there. For example,
			/// 2148085771 is 0x8009300B: severity 1, facility (v &gt;&gt; 16) &amp; 0x1FFF = 9, and
			/// code v &amp; 0xFFFF = 0x300B.
			/// </summary>
			public static HRESULT OSS_BAD_PTR{get{ return (HRESULT)(2148085771u);}}
			/// <summary>
			/// The OSS_ run climbs by exactly one per line, from 0x8009300B up to 0x8009302E
			/// (2148085806) at OSS_CANT_CLOSE_TRACE_FILE. Every value inside the run is taken, so a
			/// new member can only go at its end or into a gap. The compiler does not check a name
			/// against its value.
			/// </summary>
			public static HRESULT OSS_BAD_TIME{get{ return (HRESULT)(2148085772u);}}
			public static HRESULT OSS_INDEFINITE_NOT_SUPPORTED{get{ return (HRESULT)(2148085773u);}}
			public static HRESULT OSS_MEM_ERROR{get{ return (HRESULT)(2148085774u);}}
			public static HRESULT OSS_BAD_TABLE{get{ return (HRESULT)(2148085775u);}}
			public static HRESULT OSS_TOO_LONG{get{ return (HRESULT)(2148085776u);}}
			public static HRESULT OSS_CONSTRAINT_VIOLATED{get{ return (HRESULT)(2148085777u);}}
			public static HRESULT OSS_FATAL_ERROR{get{ return (HRESULT)(2148085778u);}}
			public static HRESULT OSS_ACCESS_SERIALIZATION_ERROR{get{ return (HRESULT)(2148085779u);}}
			public static HRESULT OSS_NULL_TBL{get{ return (HRESULT)(2148085780u);}}
			public static HRESULT OSS_NULL_FCN{get{ return (HRESULT)(2148085781u);}}
			public static HRESULT OSS_BAD_ENCRULES{get{ return (HRESULT)(2148085782u);}}
			public static HRESULT OSS_UNAVAIL_ENCRULES{get{ return (HRESULT)(2148085783u);}}
			public static HRESULT OSS_CANT_OPEN_TRACE_WINDOW{get{ return (HRESULT)(2148085784u);}}
			public static HRESULT OSS_UNIMPLEMENTED{get{ return (HRESULT)(2148085785u);}}
			public static HRESULT OSS_OID_DLL_NOT_LINKED{get{ return (HRESULT)(2148085786u);}}
			public static HRESULT OSS_CANT_OPEN_TRACE_FILE{get{ return (HRESULT)(2148085787u);}}
			public static HRESULT OSS_TRACE_FILE_ALREADY_OPEN{get{ return (HRESULT)(2148085788u);}}
			public static HRESULT OSS_TABLE_MISMATCH{get{ return (HRESULT)(2148085789u);}}
			public static HRESULT OSS_TYPE_NOT_SUPPORTED{get{ return (HRESULT)(2148085790u);}}
			public static HRESULT OSS_REAL_DLL_NOT_LINKED{get{ return (HRESULT)(2148085791u);}}
			public static HRESULT OSS_REAL_CODE_NOT_LINKED{get{ return (HRESULT)(2148085792u);}}
			public static HRESULT OSS_OUT_OF_RANGE{get{ return (HRESULT)(2148085793u);}}
			public static HRESULT OSS_COPIER_DLL_NOT_LINKED{get{ return (HRESULT)(2148085794u);}}
			public static HRESULT OSS_CONSTRAINT_DLL_NOT_LINKED{get{ return (HRESULT)(2148085795u);}}
			public static HRESULT OSS_COMPARATOR_DLL_NOT_LINKED{get{ return (HRESULT)(2148085796u);}}
			public static HRESULT OSS_COMPARATOR_CODE_NOT_LINKED{get{ return (HRESULT)(2148085797u);}}
			public static HRESULT OSS_MEM_MGR_DLL_NOT_LINKED{get{ return (HRESULT)(2148085798u);}}
			public static HRESULT OSS_PDV_DLL_NOT_LINKED{get{ return (HRESULT)(2148085799u);}}
			public static HRESULT OSS_PDV_CODE_NOT_LINKED{get{ return (HRESULT)(2148085800u);}}
			public static HRESULT OSS_API_DLL_NOT_LINKED{get{ return (HRESULT)(2148085801u);}}
			public static HRESULT OSS_BERDER_DLL_NOT_LINKED{get{ return (HRESULT)(2148085802u);}}
			public static HRESULT OSS_PER_DLL_NOT_LINKED{get{ return (HRESULT)(2148085803u);}}
			public static HRESULT OSS_OPEN_TYPE_ERROR{get{ return (HRESULT)(2148085804u);}}
			public static HRESULT OSS_MUTEX_NOT_CREATED{get{ return (HRESULT)(2148085805u);}}
			public static HRESULT OSS_CANT_CLOSE_TRACE_FILE{get{ return (HRESULT)(2148085806u);}}
			/// <summary>
			/// CRYPT_E_ASN1_ERROR starts a new block at 2148086016, which is 0x80093100. It keeps
			/// facility 9 from the OSS_ codes, but the code part moves up to 0x3100. Lines from
			/// here through CRYPT_E_ASN1_UTF8 (0x8009310E) step by one.
			/// </summary>
			public static HRESULT CRYPT_E_ASN1_ERROR{get{ return (HRESULT)(2148086016u);}}
			public static HRESULT CRYPT_E_ASN1_INTERNAL{get{ return (HRESULT)(2148086017u);}}
			public static HRESULT CRYPT_E_ASN1_EOD{get{ return (HRESULT)(2148086018u);}}
			public static HRESULT CRYPT_E_ASN1_CORRUPT{get{ return (HRESULT)(2148086019u);}}
			public static HRESULT CRYPT_E_ASN1_LARGE{get{ return (HRESULT)(2148086020u);}}
			public static HRESULT CRYPT_E_ASN1_CONSTRAINT{get{ return (HRESULT)(2148086021u);}}
			public static HRESULT CRYPT_E_ASN1_MEMORY{get{ return (HRESULT)(2148086022u);}}
			public static HRESULT CRYPT_E_ASN1_OVERFLOW{get{ return (HRESULT)(2148086023u);}}
			public static HRESULT CRYPT_E_ASN1_BADPDU{get{ return (HRESULT)(2148086024u);}}
			public static HRESULT CRYPT_E_ASN1_BADARGS{get{ return (HRESULT)(2148086025u);}}
			public static HRESULT CRYPT_E_ASN1_BADREAL{get{ return (HRESULT)(2148086026u);}}
			public static HRESULT CRYPT_E_ASN1_BADTAG{get{ return (HRESULT)(2148086027u);}}
			public static HRESULT CRYPT_E_ASN1_CHOICE{get{ return (HRESULT)(2148086028u);}}
			public static HRESULT CRYPT_E_ASN1_RULE{get{ return (HRESULT)(2148086029u);}}
			public static HRESULT CRYPT_E_ASN1_UTF8{get{ return (HRESULT)(2148086030u);}}
			/// <summary>
			/// Numbering jumps here from 0x8009310E to 0x80093133 (2148086067). It jumps again at
			/// CRYPT_E_ASN1_EXTENDED, to 0x80093201 (2148086273). The skipped values have no
			/// property in this file.
			/// </summary>
			public static HRESULT CRYPT_E_ASN1_PDU_TYPE{get{ return (HRESULT)(2148086067u);}}
			public static HRESULT CRYPT_E_ASN1_NYI{get{ return (HRESULT)(2148086068u);}}
			public static HRESULT CRYPT_E_ASN1_EXTENDED{get{ return (HRESULT)(2148086273u);}}
			public static HRESULT CRYPT_E_ASN1_NOEOD{get{ return (HRESULT)(2148086274u);}}
			/// <summary>
			/// CERTSRV_E_ codes open at 0x80094001. Subtracting 0x80090000, which is 2148073472,
			/// from 2148089857 leaves 16385, which is 0x4001. The run steps by one to 0x80094013 at
			/// CERTSRV_E_DOWNLEVEL_DC_SSL_OR_UPGRADE.
			/// </summary>
			public static HRESULT CERTSRV_E_BAD_REQUESTSUBJECT{get{ return (HRESULT)(2148089857u);}}
			public static HRESULT CERTSRV_E_NO_REQUEST{get{ return (HRESULT)(2148089858u);}}
			public static HRESULT CERTSRV_E_BAD_REQUESTSTATUS{get{ return (HRESULT)(2148089859u);}}
			public static HRESULT CERTSRV_E_PROPERTY_EMPTY{get{ return (HRESULT)(2148089860u);}}
			public static HRESULT CERTSRV_E_INVALID_CA_CERTIFICATE{get{ return (HRESULT)(2148089861u);}}
			public static HRESULT CERTSRV_E_SERVER_SUSPENDED{get{ return (HRESULT)(2148089862u);}}
			public static HRESULT CERTSRV_E_ENCODING_LENGTH{get{ return (HRESULT)(2148089863u);}}
			public static HRESULT CERTSRV_E_ROLECONFLICT{get{ return (HRESULT)(2148089864u);}}
			public static HRESULT CERTSRV_E_RESTRICTEDOFFICER{get{ return (HRESULT)(2148089865u);}}
			public static HRESULT CERTSRV_E_KEY_ARCHIVAL_NOT_CONFIGURED{get{ return (HRESULT)(2148089866u);}}
			public static HRESULT CERTSRV_E_NO_VALID_KRA{get{ return (HRESULT)(2148089867u);}}
			public static HRESULT CERTSRV_E_BAD_REQUEST_KEY_ARCHIVAL{get{ return (HRESULT)(2148089868u);}}
			public static HRESULT CERTSRV_E_NO_CAADMIN_DEFINED{get{ return (HRESULT)(2148089869u);}}
			public static HRESULT CERTSRV_E_BAD_RENEWAL_CERT_ATTRIBUTE{get{ return (HRESULT)(2148089870u);}}
			public static HRESULT CERTSRV_E_NO_DB_SESSIONS{get{ return (HRESULT)(2148089871u);}}
			public static HRESULT CERTSRV_E_ALIGNMENT_FAULT{get{ return (HRESULT)(2148089872u);}}
			public static HRESULT CERTSRV_E_ENROLL_DENIED{get{ return (HRESULT)(2148089873u);}}
			public static HRESULT CERTSRV_E_TEMPLATE_DENIED{get{ return (HRESULT)(2148089874u);}}
			public static HRESULT CERTSRV_E_DOWNLEVEL_DC_SSL_OR_UPGRADE{get{ return (HRESULT)(2148089875u);}}
			/// <summary>
			/// A second CERTSRV_E_ block starts at 0x80094800 (2148091904) with the same prefix but
			/// a higher code part. It steps by one up to 0x80094817 at CERTSRV_E_INVALID_EK.
			/// </summary>
			public static HRESULT CERTSRV_E_UNSUPPORTED_CERT_TYPE{get{ return (HRESULT)(2148091904u);}}
			public static HRESULT CERTSRV_E_NO_CERT_TYPE{get{ return (HRESULT)(2148091905u);}}
			public static HRESULT CERTSRV_E_TEMPLATE_CONFLICT{get{ return (HRESULT)(2148091906u);}}
			public static HRESULT CERTSRV_E_SUBJECT_ALT_NAME_REQUIRED{get{ return (HRESULT)(2148091907u);}}
			public static HRESULT CERTSRV_E_ARCHIVED_KEY_REQUIRED{get{ return (HRESULT)(2148091908u);}}
			public static HRESULT CERTSRV_E_SMIME_REQUIRED{get{ return (HRESULT)(2148091909u);}}
			public static HRESULT CERTSRV_E_BAD_RENEWAL_SUBJECT{get{ return (HRESULT)(2148091910u);}}
			public static HRESULT CERTSRV_E_BAD_TEMPLATE_VERSION{get{ return (HRESULT)(2148091911u);}}
			public static HRESULT CERTSRV_E_TEMPLATE_POLICY_REQUIRED{get{ return (HRESULT)(2148091912u);}}
			public static HRESULT CERTSRV_E_SIGNATURE_POLICY_REQUIRED{get{ return (HRESULT)(2148091913u);}}
			public static HRESULT CERTSRV_E_SIGNATURE_COUNT{get{ return (HRESULT)(2148091914u);}}
			public static HRESULT CERTSRV_E_SIGNATURE_REJECTED{get{ return (HRESULT)(2148091915u);}}
			public static HRESULT CERTSRV_E_ISSUANCE_POLICY_REQUIRED{get{ return (HRESULT)(2148091916u);}}
			public static HRESULT CERTSRV_E_SUBJECT_UPN_REQUIRED{get{ return (HRESULT)(2148091917u);}}
			public static HRESULT CERTSRV_E_SUBJECT_DIRECTORY_GUID_REQUIRED{get{ return (HRESULT)(2148091918u);}}
			public static HRESULT CERTSRV_E_SUBJECT_DNS_REQUIRED{get{ return (HRESULT)(2148091919u);}}
			public static HRESULT CERTSRV_E_ARCHIVED_KEY_UNEXPECTED{get{ return (HRESULT)(2148091920u);}}
			public static HRESULT CERTSRV_E_KEY_LENGTH{get{ return (HRESULT)(2148091921u);}}
			public static HRESULT CERTSRV_E_SUBJECT_EMAIL_REQUIRED{get{ return (HRESULT)(2148091922u);}}
			public static HRESULT CERTSRV_E_UNKNOWN_CERT_TYPE{get{ return (HRESULT)(2148091923u);}}
			public static HRESULT CERTSRV_E_CERT_TYPE_OVERLAP{get{ return (HRESULT)(2148091924u);}}
			public static HRESULT CERTSRV_E_TOO_MANY_SIGNATURES{get{ return (HRESULT)(2148091925u);}}
			public static HRESULT CERTSRV_E_RENEWAL_BAD_PUBLIC_KEY{get{ return (HRESULT)(2148091926u);}}
			public static HRESULT CERTSRV_E_INVALID_EK{get{ return (HRESULT)(2148091927u);}}
			/// <summary>
			/// CERTSRV_E_KEY_ATTESTATION is 0x8009481A, which is three past CERTSRV_E_INVALID_EK.
			/// The values 0x80094818 and 0x80094819 have no property in this file.
			/// </summary>
			public static HRESULT CERTSRV_E_KEY_ATTESTATION{get{ return (HRESULT)(2148091930u);}}
			/// <summary>
			/// XENROLL_E_ codes run from 0x80095000 through 0x80095005, one apart, and stay in
			/// facility 9.
			/// </summary>
			public static HRESULT XENROLL_E_KEY_NOT_EXPORTABLE{get{ return (HRESULT)(2148093952u);}}
			public static HRESULT XENROLL_E_CANNOT_ADD_ROOT_CERT{get{ return (HRESULT)(2148093953u);}}
			public static HRESULT XENROLL_E_RESPONSE_KA_HASH_NOT_FOUND{get{ return (HRESULT)(2148093954u);}}
			public static HRESULT XENROLL_E_RESPONSE_UNEXPECTED_KA_HASH{get{ return (HRESULT)(2148093955u);}}
			public static HRESULT XENROLL_E_RESPONSE_KA_HASH_MISMATCH{get{ return (HRESULT)(2148093956u);}}
			public static HRESULT XENROLL_E_KEYSPEC_SMIME_MISMATCH{get{ return (HRESULT)(2148093957u);}}
			/// <summary>
			/// These TRUST_E_ codes sit at 0x80096001 through 0x80096005, then at 0x80096010,
			/// 0x80096019 and 0x8009601E for BAD_DIGEST, BASIC_CONSTRAINTS and FINANCIAL_CRITERIA.
			/// They share the TRUST_E_ prefix with the block that starts at
			/// TRUST_E_PROVIDER_UNKNOWN, but not its facility, which is 11 there.
			/// </summary>
			public static HRESULT TRUST_E_SYSTEM_ERROR{get{ return (HRESULT)(2148098049u);}}
			public static HRESULT TRUST_E_NO_SIGNER_CERT{get{ return (HRESULT)(2148098050u);}}
			public static HRESULT TRUST_E_COUNTER_SIGNER{get{ return (HRESULT)(2148098051u);}}
			public static HRESULT TRUST_E_CERT_SIGNATURE{get{ return (HRESULT)(2148098052u);}}
			public static HRESULT TRUST_E_TIME_STAMP{get{ return (HRESULT)(2148098053u);}}
			public static HRESULT TRUST_E_BAD_DIGEST{get{ return (HRESULT)(2148098064u);}}
			public static HRESULT TRUST_E_BASIC_CONSTRAINTS{get{ return (HRESULT)(2148098073u);}}
			public static HRESULT TRUST_E_FINANCIAL_CRITERIA{get{ return (HRESULT)(2148098078u);}}
			/// <summary>
			/// MSSIPOTF_E_ codes run from 0x80097001 (2148102145) to 0x8009700D. They skip
			/// 0x8009700E and 0x8009700F, then continue at 0x80097010 with
			/// MSSIPOTF_E_FAILED_POLICY.
			/// </summary>
			public static HRESULT MSSIPOTF_E_OUTOFMEMRANGE{get{ return (HRESULT)(2148102145u);}}
			public static HRESULT MSSIPOTF_E_CANTGETOBJECT{get{ return (HRESULT)(2148102146u);}}
			public static HRESULT MSSIPOTF_E_NOHEADTABLE{get{ return (HRESULT)(2148102147u);}}
			public static HRESULT MSSIPOTF_E_BAD_MAGICNUMBER{get{ return (HRESULT)(2148102148u);}}
			public static HRESULT MSSIPOTF_E_BAD_OFFSET_TABLE{get{ return (HRESULT)(2148102149u);}}
			public static HRESULT MSSIPOTF_E_TABLE_TAGORDER{get{ return (HRESULT)(2148102150u);}}
			public static HRESULT MSSIPOTF_E_TABLE_LONGWORD{get{ return (HRESULT)(2148102151u);}}
			public static HRESULT MSSIPOTF_E_BAD_FIRST_TABLE_PLACEMENT{get{ return (HRESULT)(2148102152u);}}
			public static HRESULT MSSIPOTF_E_TABLES_OVERLAP{get{ return (HRESULT)(2148102153u);}}
			public static HRESULT MSSIPOTF_E_TABLE_PADBYTES{get{ return (HRESULT)(2148102154u);}}
			public static HRESULT MSSIPOTF_E_FILETOOSMALL{get{ return (HRESULT)(2148102155u);}}
			public static HRESULT MSSIPOTF_E_TABLE_CHECKSUM{get{ return (HRESULT)(2148102156u);}}
			public static HRESULT MSSIPOTF_E_FILE_CHECKSUM{get{ return (HRESULT)(2148102157u);}}
			public static HRESULT MSSIPOTF_E_FAILED_POLICY{get{ return (HRESULT)(2148102160u);}}
			public static HRESULT MSSIPOTF_E_FAILED_HINTS_CHECK{get{ return (HRESULT)(2148102161u);}}
			public static HRESULT MSSIPOTF_E_NOT_OPENTYPE{get{ return (HRESULT)(2148102162u);}}
			public static HRESULT MSSIPOTF_E_FILE{get{ return (HRESULT)(2148102163u);}}
			public static HRESULT MSSIPOTF_E_CRYPT{get{ return (HRESULT)(2148102164u);}}
			public static HRESULT MSSIPOTF_E_BADVERSION{get{ return (HRESULT)(2148102165u);}}
			public static HRESULT MSSIPOTF_E_DSIG_STRUCTURE{get{ return (HRESULT)(2148102166u);}}
			public static HRESULT MSSIPOTF_E_PCONST_CHECK{get{ return (HRESULT)(2148102167u);}}
			public static HRESULT MSSIPOTF_E_STRUCTURE{get{ return (HRESULT)(2148102168u);}}
			/// <summary>
			/// ERROR_CRED_REQUIRES_CONFIRMATION takes 0x80097019, the value right after
			/// MSSIPOTF_E_STRUCTURE at 0x80097018, even though its prefix differs. The prefix alone
			/// does not show which block a name's value falls in.
			/// </summary>
			public static HRESULT ERROR_CRED_REQUIRES_CONFIRMATION{get{ return (HRESULT)(2148102169u);}}
			/// <summary>
			/// The facility changes here: 2148204545 is 0x800B0001, so (v &gt;&gt; 16) &amp; 0x1FFF
			/// gives 11 rather than 9. TRUST_E_, DIGSIG_E_ and PERSIST_E_ names share one run from
			/// 0x800B0001 to 0x800B000B.
			/// </summary>
			public static HRESULT TRUST_E_PROVIDER_UNKNOWN{get{ return (HRESULT)(2148204545u);}}
			public static HRESULT TRUST_E_ACTION_UNKNOWN{get{ return (HRESULT)(2148204546u);}}
			public static HRESULT TRUST_E_SUBJECT_FORM_UNKNOWN{get{ return (HRESULT)(2148204547u);}}
			public static HRESULT TRUST_E_SUBJECT_NOT_TRUSTED{get{ return (HRESULT)(2148204548u);}}
			public static HRESULT DIGSIG_E_ENCODE{get{ return (HRESULT)(2148204549u);}}
			public static HRESULT DIGSIG_E_DECODE{get{ return (HRESULT)(2148204550u);}}
			public static HRESULT DIGSIG_E_EXTENSIBILITY{get{ return (HRESULT)(2148204551u);}}
			public static HRESULT DIGSIG_E_CRYPTO{get{ return (HRESULT)(2148204552u);}}
			public static HRESULT PERSIST_E_SIZEDEFINITE{get{ return (HRESULT)(2148204553u);}}
			public static HRESULT PERSIST_E_SIZEINDEFINITE{get{ return (HRESULT)(2148204554u);}}
			public static HRESULT PERSIST_E_NOTSELFSIZING{get{ return (HRESULT)(2148204555u);}}
			/// <summary>
			/// TRUST_E_NOSIGNATURE restarts the code part at 0x800B0100, which is 2148204544 + 256.
			/// CERT_E_ and TRUST_E_ names then interleave, one apart, up to CERT_E_INVALID_NAME at
			/// 0x800B0114.
			/// </summary>
			public static HRESULT TRUST_E_NOSIGNATURE{get{ return (HRESULT)(2148204800u);}}
			public static HRESULT CERT_E_EXPIRED{get{ return (HRESULT)(2148204801u);}}
			public static HRESULT CERT_E_VALIDITYPERIODNESTING{get{ return (HRESULT)(2148204802u);}}
			public static HRESULT CERT_E_ROLE{get{ return (HRESULT)(2148204803u);}}
			public static HRESULT CERT_E_PATHLENCONST{get{ return (HRESULT)(2148204804u);}}
			public static HRESULT CERT_E_CRITICAL{get{ return (HRESULT)(2148204805u);}}
			public static HRESULT CERT_E_PURPOSE{get{ return (HRESULT)(2148204806u);}}
			public static HRESULT CERT_E_ISSUERCHAINING{get{ return (HRESULT)(2148204807u);}}
			public static HRESULT CERT_E_MALFORMED{get{ return (HRESULT)(2148204808u);}}
			public static HRESULT CERT_E_UNTRUSTEDROOT{get{ return (HRESULT)(2148204809u);}}
			public static HRESULT CERT_E_CHAINING{get{ return (HRESULT)(2148204810u);}}
			public static HRESULT TRUST_E_FAIL{get{ return (HRESULT)(2148204811u);}}
			public static HRESULT CERT_E_REVOKED{get{ return (HRESULT)(2148204812u);}}
			public static HRESULT CERT_E_UNTRUSTEDTESTROOT{get{ return (HRESULT)(2148204813u);}}
			public static HRESULT CERT_E_REVOCATION_FAILURE{get{ return (HRESULT)(2148204814u);}}
			public static HRESULT CERT_E_CN_NO_MATCH{get{ return (HRESULT)(2148204815u);}}
			public static HRESULT CERT_E_WRONG_USAGE{get{ return (HRESULT)(2148204816u);}}
			public static HRESULT TRUST_E_EXPLICIT_DISTRUST{get{ return (HRESULT)(2148204817u);}}
			public static HRESULT CERT_E_UNTRUSTEDCA{get{ return (HRESULT)(2148204818u);}}
			public static HRESULT CERT_E_INVALID_POLICY{get{ return (HRESULT)(2148204819u);}}
			public static HRESULT CERT_E_INVALID_NAME{get{ return (HRESULT)(2148204820u);}}
			public static HRESULT NS_W_SERVER_BANDWIDTH_LIMIT{get{ return (HRESULT)(2148335619u);}}
			public static HRESULT NS_W_FILE_BANDWIDTH_LIMIT{get{ return (HRESULT)(2148335620u);}}
			public static HRESULT NS_W_UNKNOWN_EVENT{get{ return (HRESULT)(2148335712u);}}
			public static HRESULT NS_I_CATATONIC_FAILURE{get{ return (HRESULT)(2148336025u);}}
			public static HRESULT NS_I_CATATONIC_AUTO_UNFAIL{get{ return (HRESULT)(2148336026u);}}
			/// <summary>
			/// SPAPI_E_ codes use facility 15 and start at a code part of zero, since 2148466688 is
			/// exactly 0x800F0000. They come in three runs: 0x800F0000 to 0x800F0003, 0x800F0100 to
			/// 0x800F0103, and 0x800F0200 onward.
			/// </summary>
			public static HRESULT SPAPI_E_EXPECTED_SECTION_NAME{get{ return (HRESULT)(2148466688u);}}
			public static HRESULT SPAPI_E_BAD_SECTION_NAME_LINE{get{ return (HRESULT)(2148466689u);}}
			public static HRESULT SPAPI_E_SECTION_NAME_TOO_LONG{get{ return (HRESULT)(2148466690u);}}
			public static HRESULT SPAPI_E_GENERAL_SYNTAX{get{ return (HRESULT)(2148466691u);}}
			public static HRESULT SPAPI_E_WRONG_INF_STYLE{get{ return (HRESULT)(2148466944u);}}
			public static HRESULT SPAPI_E_SECTION_NOT_FOUND{get{ return (HRESULT)(2148466945u);}}
			public static HRESULT SPAPI_E_LINE_NOT_FOUND{get{ return (HRESULT)(2148466946u);}}
			public static HRESULT SPAPI_E_NO_BACKUP{get{ return (HRESULT)(2148466947u);}}
			/// <summary>
			/// The third SPAPI_E_ run starts at 0x800F0200 and steps by one through every remaining
			/// line, reaching 0x800F0232 at SPAPI_E_CANT_REMOVE_DEVINST.
			/// </summary>
			public static HRESULT SPAPI_E_NO_ASSOCIATED_CLASS{get{ return (HRESULT)(2148467200u);}}
			public static HRESULT SPAPI_E_CLASS_MISMATCH{get{ return (HRESULT)(2148467201u);}}
			public static HRESULT SPAPI_E_DUPLICATE_FOUND{get{ return (HRESULT)(2148467202u);}}
			public static HRESULT SPAPI_E_NO_DRIVER_SELECTED{get{ return (HRESULT)(2148467203u);}}
			public static HRESULT SPAPI_E_KEY_DOES_NOT_EXIST{get{ return (HRESULT)(2148467204u);}}
			public static HRESULT SPAPI_E_INVALID_DEVINST_NAME{get{ return (HRESULT)(2148467205u);}}
			public static HRESULT SPAPI_E_INVALID_CLASS{get{ return (HRESULT)(2148467206u);}}
			public static HRESULT SPAPI_E_DEVINST_ALREADY_EXISTS{get{ return (HRESULT)(2148467207u);}}
			public static HRESULT SPAPI_E_DEVINFO_NOT_REGISTERED{get{ return (HRESULT)(2148467208u);}}
			public static HRESULT SPAPI_E_INVALID_REG_PROPERTY{get{ return (HRESULT)(2148467209u);}}
			public static HRESULT SPAPI_E_NO_INF{get{ return (HRESULT)(2148467210u);}}
			public static HRESULT SPAPI_E_NO_SUCH_DEVINST{get{ return (HRESULT)(2148467211u);}}
			public static HRESULT SPAPI_E_CANT_LOAD_CLASS_ICON{get{ return (HRESULT)(2148467212u);}}
			public static HRESULT SPAPI_E_INVALID_CLASS_INSTALLER{get{ return (HRESULT)(2148467213u);}}
			public static HRESULT SPAPI_E_DI_DO_DEFAULT{get{ return (HRESULT)(2148467214u);}}
			public static HRESULT SPAPI_E_DI_NOFILECOPY{get{ return (HRESULT)(2148467215u);}}
			public static HRESULT SPAPI_E_INVALID_HWPROFILE{get{ return (HRESULT)(2148467216u);}}
			public static HRESULT SPAPI_E_NO_DEVICE_SELECTED{get{ return (HRESULT)(2148467217u);}}
			public static HRESULT SPAPI_E_DEVINFO_LIST_LOCKED{get{ return (HRESULT)(2148467218u);}}
			public static HRESULT SPAPI_E_DEVINFO_DATA_LOCKED{get{ return (HRESULT)(2148467219u);}}
			public static HRESULT SPAPI_E_DI_BAD_PATH{get{ return (HRESULT)(2148467220u);}}
			public static HRESULT SPAPI_E_NO_CLASSINSTALL_PARAMS{get{ return (HRESULT)(2148467221u);}}
			public static HRESULT SPAPI_E_FILEQUEUE_LOCKED{get{ return (HRESULT)(2148467222u);}}
			public static HRESULT SPAPI_E_BAD_SERVICE_INSTALLSECT{get{ return (HRESULT)(2148467223u);}}
			public static HRESULT SPAPI_E_NO_CLASS_DRIVER_LIST{get{ return (HRESULT)(2148467224u);}}
			public static HRESULT SPAPI_E_NO_ASSOCIATED_SERVICE{get{ return (HRESULT)(2148467225u);}}
			public static HRESULT SPAPI_E_NO_DEFAULT_DEVICE_INTERFACE{get{ return (HRESULT)(2148467226u);}}
			public static HRESULT SPAPI_E_DEVICE_INTERFACE_ACTIVE{get{ return (HRESULT)(2148467227u);}}
			public static HRESULT SPAPI_E_DEVICE_INTERFACE_REMOVED{get{ return (HRESULT)(2148467228u);}}
			public static HRESULT SPAPI_E_BAD_INTERFACE_INSTALLSECT{get{ return (HRESULT)(2148467229u);}}
			public static HRESULT SPAPI_E_NO_SUCH_INTERFACE_CLASS{get{ return (HRESULT)(2148467230u);}}
			public static HRESULT SPAPI_E_INVALID_REFERENCE_STRING{get{ return (HRESULT)(2148467231u);}}
			public static HRESULT SPAPI_E_INVALID_MACHINENAME{get{ return (HRESULT)(2148467232u);}}
			public static HRESULT SPAPI_E_REMOTE_COMM_FAILURE{get{ return (HRESULT)(2148467233u);}}
			public static HRESULT SPAPI_E_MACHINE_UNAVAILABLE{get{ return (HRESULT)(2148467234u);}}
			public static HRESULT SPAPI_E_NO_CONFIGMGR_SERVICES{get{ return (HRESULT)(2148467235u);}}
			public static HRESULT SPAPI_E_INVALID_PROPPAGE_PROVIDER{get{ return (HRESULT)(2148467236u);}}
			public static HRESULT SPAPI_E_NO_SUCH_DEVICE_INTERFACE{get{ return (HRESULT)(2148467237u);}}
			public static HRESULT SPAPI_E_DI_POSTPROCESSING_REQUIRED{get{ return (HRESULT)(2148467238u);}}
			public static HRESULT SPAPI_E_INVALID_COINSTALLER{get{ return (HRESULT)(2148467239u);}}
			public static HRESULT SPAPI_E_NO_COMPAT_DRIVERS{get{ return (HRESULT)(2148467240u);}}
			public static HRESULT SPAPI_E_NO_DEVICE_ICON{get{ return (HRESULT)(2148467241u);}}
			public static HRESULT SPAPI_E_INVALID_INF_LOGCONFIG{get{ return (HRESULT)(2148467242u);}}
			public static HRESULT SPAPI_E_DI_DONT_INSTALL{get{ return (HRESULT)(2148467243u);}}
			public static HRESULT SPAPI_E_INVALID_FILTER_DRIVER{get{ return (HRESULT)(2148467244u);}}
			public static HRESULT SPAPI_E_NON_WINDOWS_NT_DRIVER{get{ return (HRESULT)(2148467245u);}}
			public static HRESULT SPAPI_E_NON_WINDOWS_DRIVER{get{ return (HRESULT)(2148467246u);}}
			public static HRESULT SPAPI_E_NO_CATALOG_FOR_OEM_INF{get{ return (HRESULT)(2148467247u);}}
			public static HRESULT SPAPI_E_DEVINSTALL_QUEUE_NONNATIVE{get{ return (HRESULT)(2148467248u);}}
			public static HRESULT SPAPI_E_NOT_DISABLEABLE{get{ return (HRESULT)(2148467249u);}}
			/// <summary>
			/// As with every getter above, this one holds no state. Reading it twice runs the
			/// uint-to-HRESULT conversion twice on 2148467250, so code that compares against it
			/// should use the Equals the class declares rather than assume two reads give one
			/// object.
			/// </summary>
			public static HRESULT SPAPI_E_CANT_REMOVE_DEVINST{get{ return (HRESULT)(2148467250u);}}
		}
}
