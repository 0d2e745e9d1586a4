/*
 * Stand-in for urlmon's FindMimeFromData, which the System layer's Win32.TryFindMimeFromData
 * P/Invokes to sniff scanned bytes (051 ImageDecoder). Answers as urlmon does with FMFD_DEFAULT:
 * image/bmp, image/gif, image/pjpeg, image/x-png from the data's first bytes, text/plain for
 * text, else application/octet-stream. The answer is a malloc'd UTF-16 string, which Mono's
 * Marshal.FreeCoTaskMem frees. Mono maps "urlmon.dll" here by a <dllmap> in Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o liburlmon.so urlmon.c
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

int32_t FindMimeFromData(void *bc, const uint16_t *url, const uint8_t *data, uint32_t size,
                         const uint16_t *proposed, uint32_t flags, uint16_t **mimeOut, uint32_t reserved)
{
    const char *mime = "text/plain";
    uint32_t i;
    if (!data || !mimeOut) return 0x80070057; /* E_INVALIDARG */
    if (size >= 2 && data[0] == 'B' && data[1] == 'M') mime = "image/bmp";
    else if (size >= 4 && memcmp(data, "GIF8", 4) == 0) mime = "image/gif";
    else if (size >= 2 && data[0] == 0xFF && data[1] == 0xD8) mime = "image/pjpeg";
    else if (size >= 4 && memcmp(data, "\x89PNG", 4) == 0) mime = "image/x-png";
    else
        for (i = 0; i < size; i++)
            if (data[i] < 0x20 && data[i] != '\t' && data[i] != '\n' && data[i] != '\r') { mime = "application/octet-stream"; break; }
    size_t n = strlen(mime);
    uint16_t *out = malloc((n + 1) * sizeof(uint16_t));
    if (!out) return 0x8007000E; /* E_OUTOFMEMORY */
    for (i = 0; i <= n; i++) out[i] = (uint8_t)mime[i];
    *mimeOut = out;
    return 0;
}
