/*
 * Tree-view image-list kinds; values are 0 and 2, with 1 not defined here.
 */
namespace System.Native
{
    public enum TVSIL : int
    {
        NORMAL = 0,
        STATE = 2,
    }
}
