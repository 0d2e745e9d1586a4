/*
 * Stand-in for the gdi32 entry points the field app's views P/Invoke through the System layer's
 * Win32 class under Mono on Linux: the screen's device capabilities, for an unscaled 96 dpi screen
 * of the README's Xvfb size (1024 x 768), where the desktop and logical resolutions are the same;
 * a region's creation, which fails; and the memory DC whose text metrics the display's scale reads.
 * Mono maps "gdi32.dll" here by a <dllmap> in Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libgdi32.so gdi32.c
 */
enum { HORZRES = 8, VERTRES = 10, LOGPIXELSX = 88, LOGPIXELSY = 90, DESKTOPVERTRES = 117, DESKTOPHORZRES = 118 };

int GetDeviceCaps(void *hdc, int index)
{
    switch (index) {
    case HORZRES: case DESKTOPHORZRES: return 1024;
    case VERTRES: case DESKTOPVERTRES: return 768;
    case LOGPIXELSX: case LOGPIXELSY: return 96;
    default: return 0;
    }
}

/* System.Drawing under Mono is libgdiplus, which holds no GDI regions: a region's creation fails
   (NULL), and the list view draws its whole background unclipped, as its code does without one. */
void *CreateRectRgn(int left, int top, int right, int bottom) { return 0; }

/* Display's scale factors measure the default font through a memory DC: an unscaled screen's
   6 x 13 reference cell, a fixed-pitch answer so its average width is taken as is. */
void *CreateCompatibleDC(void *hdc) { return (void *)1; }
int DeleteDC(void *hdc) { return 1; }
void *SelectObject(void *hdc, void *h) { return (void *)1; }
int DeleteObject(void *h) { return 1; }
int GetTextMetricsW(void *hdc, int *tm) { for (int i = 0; i < 14; i++) tm[i] = 0; tm[0] = 13; tm[5] = 6; return 1; }
