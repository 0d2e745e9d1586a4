/*
 * Stand-in for the user32 entry points the Metro controls (039) P/Invoke through the System layer's
 * Win32 class while a themed form opens under Mono on Linux. Mono's WinForms draws and lays out
 * its windows itself; its window handles are not user32 windows, so window queries answer with an
 * empty result (no device context, parent or focus), except a window's rectangles, read from the X
 * server, and redraw requests succeed without drawing. Mono maps "user32.dll" here by a <dllmap> in
 * Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libuser32.so user32.c
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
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

/*
 * A window's rectangle is the X server's: Mono's X11 driver gives each control a client window
 * (whose X id is the control's Handle) inside a whole window holding its frame, so the whole
 * window's size and screen position are what Windows answers. They are read over this library's
 * own connection through libxcb, which reports a bad window in its reply rather than through the
 * process's X error handler. Without an X server the rectangle is empty.
 */
typedef struct { unsigned int sequence; } COOKIE;
typedef struct { uint8_t type, depth; uint16_t seq; uint32_t len, root; int16_t x, y; uint16_t width, height, border; uint8_t pad[2]; } GEOMETRY;
typedef struct { uint8_t type, pad0; uint16_t seq; uint32_t len, root, parent; uint16_t count; uint8_t pad1[14]; } TREE;
typedef struct { uint8_t type, same; uint16_t seq; uint32_t len, child; int16_t x, y; } TRANSLATE;

static void *xcb;
static COOKIE (*query_tree)(void *, uint32_t);
static TREE *(*query_tree_reply)(void *, COOKIE, void **);
static COOKIE (*get_geometry)(void *, uint32_t);
static GEOMETRY *(*get_geometry_reply)(void *, COOKIE, void **);
static COOKIE (*translate)(void *, uint32_t, uint32_t, int16_t, int16_t);
static TRANSLATE *(*translate_reply)(void *, COOKIE, void **);
static pthread_once_t xcb_once = PTHREAD_ONCE_INIT;

static void xcb_open(void)
{
    void *lib = dlopen("libxcb.so.1", RTLD_NOW);
    void *(*connect)(const char *, int *);
    int (*has_error)(void *);
    if (!lib || !getenv("DISPLAY")) return;
    connect = dlsym(lib, "xcb_connect");
    has_error = dlsym(lib, "xcb_connection_has_error");
    query_tree = dlsym(lib, "xcb_query_tree");
    query_tree_reply = dlsym(lib, "xcb_query_tree_reply");
    get_geometry = dlsym(lib, "xcb_get_geometry");
    get_geometry_reply = dlsym(lib, "xcb_get_geometry_reply");
    translate = dlsym(lib, "xcb_translate_coordinates");
    translate_reply = dlsym(lib, "xcb_translate_coordinates_reply");
    xcb = connect(0, 0);
    if (has_error(xcb)) xcb = 0;
}

int GetWindowRect(void *hWnd, RECT *rect)
{
    void *error[3] = { 0 };
    TREE *tree;
    GEOMETRY *geometry = 0;
    TRANSLATE *origin = 0;
    uint32_t window = (uint32_t)(uintptr_t)hWnd;
    memset(rect, 0, sizeof *rect);
    pthread_once(&xcb_once, xcb_open);
    if (!xcb) return 1;
    if ((tree = query_tree_reply(xcb, query_tree(xcb, window), &error[0]))) {
        if (tree->parent != tree->root) window = tree->parent;
        geometry = get_geometry_reply(xcb, get_geometry(xcb, window), &error[1]);
        origin = translate_reply(xcb, translate(xcb, window, tree->root, 0, 0), &error[2]);
    }
    if (geometry && origin) {
        rect->left = origin->x;
        rect->top = origin->y;
        rect->right = origin->x + geometry->width;
        rect->bottom = origin->y + geometry->height;
    }
    free(tree); free(geometry); free(origin); free(error[0]); free(error[1]); free(error[2]);
    return geometry && origin;
}

/* A window's client rectangle is its client window's size, at 0,0. */
int GetClientRect(void *hWnd, RECT *rect)
{
    void *error = 0;
    GEOMETRY *geometry = 0;
    memset(rect, 0, sizeof *rect);
    pthread_once(&xcb_once, xcb_open);
    if (xcb && (geometry = get_geometry_reply(xcb, get_geometry(xcb, (uint32_t)(uintptr_t)hWnd), &error))) {
        rect->right = geometry->width;
        rect->bottom = geometry->height;
    }
    free(geometry); free(error);
    return geometry != 0;
}

int RedrawWindow(void *hWnd, const RECT *update, void *region, unsigned flags) { return 1; }

intptr_t SetClassLongPtrW(void *hWnd, int index, intptr_t value) { return 0; }

int SetWindowPos(void *hWnd, void *after, int x, int y, int cx, int cy, unsigned flags) { return 1; }

/* Mono's windows carry no user32 styles: a style read is none, a style set is not kept. */
intptr_t GetWindowLongPtrW(void *hWnd, int index) { return 0; }

intptr_t SetWindowLongPtrW(void *hWnd, int index, intptr_t value) { return 0; }

/* No user32 window receives a message sent to a Mono window, so each answers 0 (e.g. unchecked),
   except a list view's selected column, which is none (-1), as a list view starts. */
intptr_t SendMessageW(void *hWnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return msg == 0x10AE /* LVM_GETSELECTEDCOLUMN */ ? -1 : 0; }

/* The screen's device context (asked with no window) is a token the gdi32 stand-in answers for. */
void *GetDC(void *hWnd) { return (void *)1; }

int ReleaseDC(void *hWnd, void *hdc) { return 1; }

/* Device arrival notices (WM_DEVICECHANGE) never come on Linux: a registration is a token, kept until freed. */
void *RegisterDeviceNotificationW(void *hRecipient, void *filter, unsigned flags) { return (void *)1; }

int UnregisterDeviceNotification(void *handle) { return 1; }

/* The active window is Mono's, which no user32 handle names: a token no WinForms control answers to. */
void *GetActiveWindow(void) { return (void *)1; }

/* Mono draws a control's scroll bars as child controls, so no window has a native scroll bar: hiding
   one succeeds, and each is reported invisible (STATE_SYSTEM_INVISIBLE in its first state word). */
typedef struct { uint32_t size; RECT bar; int32_t line, thumbTop, thumbBottom, reserved; uint32_t state[6]; } SCROLLBARINFO;

int ShowScrollBar(void *hWnd, int bar, int show) { return 1; }

int GetScrollBarInfo(void *hWnd, int32_t objectId, SCROLLBARINFO *info)
{
    memset(&info->bar, 0, sizeof *info - sizeof info->size);
    info->state[0] = 0x8000;
    return 1;
}

/* A Mono control's children are Mono windows that no window class names (e.g. the tab control's
   up-down arrows are drawn by Mono): a child window search finds none. */
void *FindWindowExW(void *parent, void *after, const uint16_t *className, const uint16_t *windowName) { return 0; }
