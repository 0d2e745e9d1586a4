/*
 * Reports counterfeit reasons for an identification; only DLID_PDF inputs are checked, through
 * CheckPdf, and anything else yields CounterfeitReasons.None.
 */
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Validation;
namespace App
{
    internal sealed partial class CounterfeitChecker
    {
        public static CounterfeitReasons IsCounterfeit(IIdentification ID)
        {
            CounterfeitReasons Reasons = CounterfeitReasons.None;
            if (ID is DLID_PDF) { Reasons = CheckPdf((DLID_PDF)ID); }
            return Reasons;
        }
    }
}
