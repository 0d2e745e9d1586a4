/*
 * Holds the build, SDK and build date constants that Library exposes as properties.
 */
using System;

namespace Lorvolin.Dormenex.Library
{
    class Version
    {
        public const string Build = "3.0.826.0";
        public const int Sdk = 1;
        public const string BuildDate = "2014/09/12 14:18:34";
        public const bool HasModifications = true;
    }
}
