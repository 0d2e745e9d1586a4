/*
 * Declares an internal Status class that has only an empty constructor.
 */
namespace Lorvolin.Dormenex.Status
{
    class Status
    {
        public Status()
        {
        }
    }
}
