/*
 * Holds one process-wide Type-to-Type dictionary, created in the static constructor; callers fill
 * and read it through Map, whose private setter keeps the instance from being replaced elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    public static class DisconnectedMetadata
    {
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static DisconnectedMetadata()
        {
            Map = new Dictionary<Type, Type>();
        }

        private static Dictionary<Type, Type> _Map;
        public static Dictionary<Type, Type> Map { get => _Map; private set => _Map = value; }
    }
}
