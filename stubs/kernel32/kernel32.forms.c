/*
 * More kernel32 stand-ins, for the paths a themed form takes under Mono on Linux: the last-error
 * word (Mono keeps it in errno) and the Windows version test, which no Windows version passes here.
 * Built into the same libkernel32.so as kernel32.c:
 *
 *   gcc -shared -fPIC -o libkernel32.so kernel32.c kernel32.forms.c
 */
#include <errno.h>
#include <stdint.h>

void SetLastError(uint32_t error) { errno = (int)error; }

uint64_t VerSetConditionMask(uint64_t mask, uint32_t type, uint8_t condition) { return mask; }

int VerifyVersionInfoW(void *info, uint32_t type, uint64_t mask) { errno = 1150; /* ERROR_OLD_WIN_VERSION */ return 0; }
