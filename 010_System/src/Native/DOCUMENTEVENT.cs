/*
 * Print document event codes. STARTDOCPRE repeats 5 and ENDDOCPRE repeats 8, so each pair is a
 * single value and ToString may return either name. The POST events take 12 and 13.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
namespace System.Native
{
    public enum DOCUMENTEVENT
    {
        CREATEDCPRE = 1,
        CREATEDCPOST = 2,
        RESETDCPRE = 3,
        RESETDCPOST = 4,
        STARTDOC = 5,
        STARTDOCPRE = 5,
        STARTPAGE = 6,
        ENDPAGE = 7,
        ENDDOC = 8,
        ENDDOCPRE = 8,
        ABORTDOC = 9,
        DELETEDC = 10,
        ESCAPE = 11,
        ENDDOCPOST = 12,
        STARTDOCPOST = 13,
        QUERYFILTER = 14
    }
}
