/*
 * EAD subtype constructed inside the library from one data string.
 */
namespace MelmeVel.DLIDLib.Immigration
{
    public class EAD_PDF : EAD
    {
        internal EAD_PDF(string Data)
        {
            
        }
    }
}
