/*
 * Stand-in for the advapi32 registry reads (RegOpenKeyExW / RegQueryValueExW / RegCloseKey) that
 * the System layer's Win32.GetSystemModel P/Invokes; the printing engine asks it whether the
 * device is a Casio IT-9000 before it picks a renderer. Linux has no registry: the one key read,
 * HKLM\HARDWARE\DESCRIPTION\System\BIOS value SystemProductName, answers the machine's DMI
 * product name (empty when there is none); every other key is not found. Mono maps "advapi32.dll"
 * here by a <dllmap> in Vellalor.System.dll.config. The keys are closed by the framework's
 * SafeRegistryHandle, whose RegCloseKey import (in mscorlib) no per-assembly dllmap reaches: the
 * soname lets that lookup find this library once the System layer has loaded it.
 *
 *   gcc -shared -fPIC -Wl,-soname,libadvapi32.so -o libadvapi32.so advapi32.c
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <ctype.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234
#define HKEY_LOCAL_MACHINE 0x80000002u
#define KEY_BASE ((uintptr_t)0x0B100)
#define REG_SZ 1

/* The key HKLM\HARDWARE\DESCRIPTION\System\BIOS, which callers open one level at a time; a
   handle is KEY_BASE plus the number of its levels opened. */
static const char *const LEVELS[] = { "HARDWARE", "DESCRIPTION", "System", "BIOS" };
#define LEVEL_COUNT 4

static int equals_ascii(const uint16_t *wide, const char *ascii, size_t count)
{
    size_t i;
    for (i = 0; i < count && wide[i]; i++)
        if (!ascii[i] || wide[i] > 0x7f || tolower(wide[i]) != tolower((unsigned char)ascii[i])) return 0;
    return ascii[i] == 0;
}

uint32_t RegOpenKeyExW(uintptr_t key, const uint16_t *subKey, uint32_t options, uint32_t desired, uintptr_t *result)
{
    size_t level, length;

    *result = 0;
    if ((uint32_t)key == HKEY_LOCAL_MACHINE) level = 0;
    else if (key > KEY_BASE && key <= KEY_BASE + LEVEL_COUNT) level = key - KEY_BASE;
    else return ERROR_FILE_NOT_FOUND;
    while (subKey && *subKey) {
        for (length = 0; subKey[length] && subKey[length] != '\\'; length++) ;
        if (level == LEVEL_COUNT || !equals_ascii(subKey, LEVELS[level], length)) return ERROR_FILE_NOT_FOUND;
        level++;
        subKey += length;
        if (*subKey) subKey++;
    }
    *result = KEY_BASE + level;
    return ERROR_SUCCESS;
}

uint32_t RegQueryValueExW(uintptr_t key, const uint16_t *name, void *reserved, uint32_t *type, uint8_t *data, uint32_t *size)
{
    char product[256] = "";
    uint32_t i, length, needed;
    FILE *file;

    if (key != KEY_BASE + LEVEL_COUNT || !name || !equals_ascii(name, "SystemProductName", (size_t)-1))
        return ERROR_FILE_NOT_FOUND;
    if ((file = fopen("/sys/class/dmi/id/product_name", "r")) != NULL) {
        if (!fgets(product, sizeof product, file)) product[0] = 0;
        fclose(file);
    }
    length = (uint32_t)strcspn(product, "\r\n");
    needed = (length + 1) * 2;
    if (type) *type = REG_SZ;
    if (!data) { *size = needed; return ERROR_SUCCESS; }
    if (*size < needed) { *size = needed; return ERROR_MORE_DATA; }
    for (i = 0; i <= length; i++) {
        data[2 * i] = i < length ? (uint8_t)product[i] : 0;
        data[2 * i + 1] = 0;
    }
    *size = needed;
    return ERROR_SUCCESS;
}

uint32_t RegCloseKey(uintptr_t key)
{
    return ERROR_SUCCESS;
}
