using System.Runtime;
using System.Text;
using System.Runtime.CompilerServices;

namespace System.Text
{
    /// <summary>
    ///  StringBuilderCache hands out temporary StringBuilders.
    ///  
    ///  Use it when you need a temporary StringBuilder, something like
    ///  this:
    ///  
    ///  void Foo(){
    ///      var sb = StringBuilderCache.Acquire();
    ///      sb.Append(...);
    ///      sb.AppendFormat(...);
    ///      string value = StringBuilderCache.GetStringAndRelease(sb);
    ///  }
    ///  
    ///  Always call Release before returning a string from the method.
    ///  
    ///  Every call to Acquire creates a new StringBuilder.
    /// </summary>
    internal static class StringBuilderCache
    {
        /// <summary>
        /// Every call to Acquire returns a new builder and nothing is pooled, so callers never
        /// share an instance.
        /// </summary>
        private const int MaxBuilderSize = 360;

        /// <summary>
        ///  Acquire an empty StringBuilder.
        /// </summary>
        public static StringBuilder Acquire()
        {
            return new StringBuilder();
        }

        /// <summary>
        ///  Acquire an empty StringBuilder with the desired initial capacity.
        /// </summary>
        public static StringBuilder Acquire(int capacity)
        {
            // A negative capacity makes the StringBuilder constructor throw
            // ArgumentOutOfRangeException.
            return new StringBuilder(capacity);
        }

        ///  <summary>
        ///  Release the StringBuilder. Do not use your
        ///  reference to 'sb' after this call.
        ///  </summary>
        public static void Release(StringBuilder sb)
        {
        }

        /// <summary>
        ///  ToString() the stringbuilder, Release() it, and return the resulting string
        /// </summary>
        public static string GetStringAndRelease(StringBuilder sb)
        {
            // Take the string before Release, because the caller must not touch sb once it has
            // been released.
            string result = sb.ToString();
            Release(sb);
            return result;
        }
    }
}
