/*
 * Stand-in for ole32's ProgIDFromCLSID, which the System layer's Win32.IsComComponentRegistered
 * P/Invokes when [IsComComponentRegistered] decides whether an extension (e.g. 050's InterAct
 * reader decoder) is used. There is no COM registry under Mono on Linux, so every class answers
 * REGDB_E_CLASSNOTREG, as Windows does for a class that is not installed. Mono maps "ole32.dll"
 * here by a <dllmap> in Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libole32.so ole32.c
 */
#include <stddef.h>
#include <stdint.h>

uint32_t ProgIDFromCLSID(const void *clsid, uint16_t **progId)
{
    if (progId) *progId = NULL;
    return 0x80040154; /* REGDB_E_CLASSNOTREG */
}
