/*
 * More kernel32 stand-ins, for the paths a themed form takes under Mono on Linux: the last-error
 * word (Mono keeps it in errno), the Windows version test, which no Windows version passes here,
 * the memory status the app start logs, the Bluetooth monitor's event, the clock a sync sets and
 * the clearing of buffers the System layer allocates.
 * Built into the same libkernel32.so as kernel32.c:
 *
 *   gcc -shared -fPIC -o libkernel32.so kernel32.c kernel32.forms.c
 */
#include <errno.h>
#include <stdint.h>
#include <string.h>

void SetLastError(uint32_t error) { errno = (int)error; }

uint64_t VerSetConditionMask(uint64_t mask, uint32_t type, uint8_t condition) { return mask; }

int VerifyVersionInfoW(void *info, uint32_t type, uint64_t mask) { errno = 1150; /* ERROR_OLD_WIN_VERSION */ return 0; }

/* The field app asks for an event when the Bluetooth event monitor starts, whose thread then waits on
   the Windows CE Bluetooth message queue, which Linux lacks: creation fails (NULL, ERROR_NOT_SUPPORTED),
   so the caller finds no paired devices and logs it, as without a Bluetooth stack. */
void *CreateEventW(void *attributes, int manualReset, int initialState, const uint16_t *name) { errno = 50; return 0; }

/* The machine's clock is not the app's to set (a sync sets it to the server's): the call fails as for a
   user without the privilege (FALSE, ERROR_PRIVILEGE_NOT_HELD), and the clock stays as it is. */
typedef struct { uint16_t year, month, dayOfWeek, day, hour, minute, second, milliseconds; } SYSTEMTIME;

int SetLocalTime(const SYSTEMTIME *time) { errno = 1314; return 0; }

#include <sys/sysinfo.h>

/* MEMORYSTATUSEX, filled from the machine's own memory figures (the app start logs memory use). */
typedef struct {
    uint32_t dwLength, dwMemoryLoad;
    uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile, ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

int GlobalMemoryStatusEx(MEMORYSTATUSEX *status)
{
    struct sysinfo info;
    if (sysinfo(&info) != 0) return 0;
    uint64_t unit = info.mem_unit ? info.mem_unit : 1;
    status->ullTotalPhys = info.totalram * unit;
    status->ullAvailPhys = info.freeram * unit;
    status->ullTotalPageFile = (info.totalram + info.totalswap) * unit;
    status->ullAvailPageFile = (info.freeram + info.freeswap) * unit;
    status->ullTotalVirtual = status->ullTotalPageFile;
    status->ullAvailVirtual = status->ullAvailPageFile;
    status->ullAvailExtendedVirtual = 0;
    status->dwMemoryLoad = status->ullTotalPhys ? (uint32_t)(100 - status->ullAvailPhys * 100 / status->ullTotalPhys) : 0;
    return 1;
}

/* The System layer clears the buffers it allocates for controls to fill with kernel32's RtlZeroMemory. */
void RtlZeroMemory(void *destination, size_t length) { memset(destination, 0, length); }
