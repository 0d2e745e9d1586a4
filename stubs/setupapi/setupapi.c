/*
 * Stand-in for the setupapi entry points the System layer's device enumeration (DeviceInfoSet)
 * P/Invokes under Mono on Linux, where no Windows device tree exists: every device information
 * set opens and is empty, so an enumeration ends at its first index with ERROR_NO_MORE_ITEMS.
 * Mono maps "setupapi.dll" here by a <dllmap> in Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libsetupapi.so setupapi.c
 */
#include <errno.h>

#define ERROR_NO_MORE_ITEMS 259

void *SetupDiGetClassDevsW(void *classGuid, const void *enumerator, void *hwndParent, unsigned flags) { return (void *)1; }

int SetupDiEnumDeviceInfo(void *deviceInfoSet, unsigned memberIndex, void *deviceInfoData)
{
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int SetupDiEnumDeviceInterfaces(void *deviceInfoSet, void *deviceInfoData, void *interfaceClassGuid, unsigned memberIndex, void *deviceInterfaceData)
{
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int SetupDiDestroyDeviceInfoList(void *deviceInfoSet) { return 1; }
