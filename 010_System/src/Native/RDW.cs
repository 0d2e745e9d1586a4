/*
 * Redraw option bits combined with bitwise OR, each a distinct power of two from 0x0001 to 0x0800.
 */
namespace System.Native {
  [Flags]public enum RDW:uint {
         INVALIDATE = 0x0001U, 
         INTERNALPAINT = 0x0002U, 
         ERASE = 0x0004U, 
         VALIDATE = 0x0008U, 
         NOINTERNALPAINT = 0x0010U, 
         NOERASE = 0x0020U, 
         NOCHILDREN = 0x0040U, 
         ALLCHILDREN = 0x0080U, 
         UPDATENOW = 0x0100U, 
         ERASENOW = 0x0200U, 
         FRAME = 0x0400U, 
         NOFRAME = 0x0800U
    }
}
