/*
 * Stand-in for the user32 entry points the Metro controls (039) P/Invoke through the System layer's
 * Win32 class while a themed form opens under Mono on Linux. Mono's WinForms draws and lays out
 * its windows itself; its window handles are not user32 windows, so window queries answer with an
 * empty result (no device context, parent or focus) and redraw requests succeed without drawing. Mono
 * maps "user32.dll" here by a <dllmap> in Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libuser32.so user32.c
 */
#include <stdint.h>
#include <string.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

/* Registered names get ids from 0xC000 up, the same id for the same name, as on Windows. */
static uint16_t names[256][64];
static int count;

int RegisterWindowMessageW(const uint16_t *name)
{
    int i, n = 0;
    while (name[n] && n < 63) n++;
    for (i = 0; i < count; i++)
        if (!memcmp(names[i], name, n * 2) && !names[i][n]) return 0xC000 + i;
    if (count == 256) return 0;
    memcpy(names[count], name, n * 2);
    names[count][n] = 0;
    return 0xC000 + count++;
}

intptr_t GetClassLongPtrW(void *hWnd, int index) { return 0; }

/* No window has a user32 device context (the frame painting finds none and leaves the frame to
   Mono), a user32 parent or the user32 focus. */
void *GetDCEx(void *hWnd, void *clipRegion, unsigned flags) { return 0; }

void *GetFocus(void) { return 0; }

void *GetParent(void *hWnd) { return 0; }

/* Mono makes a control's window when it shows the control, so a window asked about is shown. */
int IsWindowVisible(void *hWnd) { return 1; }

int GetWindowRect(void *hWnd, RECT *rect) { memset(rect, 0, sizeof *rect); return 1; }

int RedrawWindow(void *hWnd, const RECT *update, void *region, unsigned flags) { return 1; }

intptr_t SetClassLongPtrW(void *hWnd, int index, intptr_t value) { return 0; }

int SetWindowPos(void *hWnd, void *after, int x, int y, int cx, int cy, unsigned flags) { return 1; }

/* Mono's windows carry no user32 styles: a style read is none, a style set is not kept. */
intptr_t GetWindowLongPtrW(void *hWnd, int index) { return 0; }

intptr_t SetWindowLongPtrW(void *hWnd, int index, intptr_t value) { return 0; }

/* No user32 window receives a message sent to a Mono window, so each answers 0 (e.g. unchecked). */
intptr_t SendMessageW(void *hWnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }

/* The screen's device context (asked with no window) is a token the gdi32 stand-in answers for. */
void *GetDC(void *hWnd) { return (void *)1; }

int ReleaseDC(void *hWnd, void *hdc) { return 1; }

/* Device arrival notices (WM_DEVICECHANGE) never come on Linux: a registration is a token, kept until freed. */
void *RegisterDeviceNotificationW(void *hRecipient, void *filter, unsigned flags) { return (void *)1; }

int UnregisterDeviceNotification(void *handle) { return 1; }

/* The active window is Mono's, which no user32 handle names: a token no WinForms control answers to. */
void *GetActiveWindow(void) { return (void *)1; }
