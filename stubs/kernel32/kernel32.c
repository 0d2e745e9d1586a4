/*
 * Stand-in for the kernel32 directory search (FindFirstFile / FindNextFile / FindClose) that the
 * System layer's Win32.FindFiles P/Invokes, so the local file store (006 Table.FileNames) lists its
 * record files under Mono on Linux. Only these entry points; Mono maps "kernel32" here by a
 * <dllmap> in the calling assembly's .config. Patterns are the Win32 ones ('*', '?'), matched
 * without regard to case, as on Windows.
 *
 *   gcc -shared -fPIC -o libkernel32.so kernel32.c
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fnmatch.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_NO_MORE_FILES 18
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define FILE_ATTRIBUTE_NORMAL 0x80

typedef struct { uint32_t low, high; } FILETIME;
typedef struct {
    uint32_t attributes;
    FILETIME created, accessed, written;
    uint32_t sizeHigh, sizeLow, reserved0, reserved1;
} HEADER;
typedef struct { HEADER h; char name[260]; char alternate[14]; } FIND_DATA_A;

typedef struct { DIR *dir; char folder[4096]; char pattern[1024]; } SEARCH;

static void split(const char *path, SEARCH *s)
{
    char temp[4096];
    strncpy(temp, path, sizeof temp - 1);
    temp[sizeof temp - 1] = 0;
    for (char *p = temp; *p; p++) if (*p == '\\') *p = '/';
    char *slash = strrchr(temp, '/');
    if (slash) { *slash = 0; strcpy(s->folder, *temp ? temp : "/"); strcpy(s->pattern, slash + 1); }
    else { strcpy(s->folder, "."); strcpy(s->pattern, temp); }
    /* Win32 reads "*.*" as every name, and "*." as names without an extension; both as "*" here. */
    if (!strcmp(s->pattern, "*.*") || !strcmp(s->pattern, "*.")) strcpy(s->pattern, "*");
}

/* Fills the header and the UTF-8 name of the next matching entry; 0 when there is none. */
static int next(SEARCH *s, HEADER *h, char *name)
{
    struct dirent *e;
    while ((e = readdir(s->dir))) {
        if (fnmatch(s->pattern, e->d_name, FNM_CASEFOLD)) continue;
        char full[8192];
        struct stat st;
        snprintf(full, sizeof full, "%s/%s", s->folder, e->d_name);
        memset(h, 0, sizeof *h);
        if (!stat(full, &st)) {
            h->attributes = S_ISDIR(st.st_mode) ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL;
            h->sizeLow = (uint32_t)st.st_size;
            h->sizeHigh = (uint32_t)((uint64_t)st.st_size >> 32);
            /* 100 ns ticks since 1601 */
            uint64_t t = ((uint64_t)st.st_mtime + 11644473600ULL) * 10000000ULL;
            h->written.low = (uint32_t)t; h->written.high = (uint32_t)(t >> 32);
            h->created = h->accessed = h->written;
        }
        strncpy(name, e->d_name, 259);
        name[259] = 0;
        return 1;
    }
    errno = ERROR_NO_MORE_FILES;
    return 0;
}

static void *first(const char *path, HEADER *h, char *name)
{
    SEARCH *s = calloc(1, sizeof *s);
    split(path, s);
    if (!(s->dir = opendir(s->folder))) {
        free(s);
        errno = ERROR_FILE_NOT_FOUND;
        return (void *)(intptr_t)-1; /* INVALID_HANDLE_VALUE */
    }
    /* An existing folder with no match answers "." (which the System layer's FindFiles skips) and
       then no more files, so an empty table lists as empty instead of failing. */
    if (!next(s, h, name)) {
        memset(h, 0, sizeof *h);
        h->attributes = FILE_ATTRIBUTE_DIRECTORY;
        strcpy(name, ".");
    }
    return s;
}

void *FindFirstFileA(const char *path, FIND_DATA_A *data)
{
    memset(data, 0, sizeof *data);
    return first(path, &data->h, data->name);
}

void *FindFirstFile(const char *path, FIND_DATA_A *data) { return FindFirstFileA(path, data); }

int FindNextFileA(void *handle, FIND_DATA_A *data)
{
    memset(data, 0, sizeof *data);
    return next((SEARCH *)handle, &data->h, data->name);
}

int FindNextFile(void *handle, FIND_DATA_A *data) { return FindNextFileA(handle, data); }

/*
 * The UTF-16 entry points (the System layer declares FindFirstFileW / FindNextFileW) take a
 * UTF-16 path. WIN32_FIND_DATA itself is declared CharSet.Auto, which Mono marshals as UTF-8 on
 * Unix, so the structure filled is the 8-bit one.
 */
void *FindFirstFileW(const uint16_t *path, FIND_DATA_A *data)
{
    char narrow[4096];
    int i = 0;
    for (; path[i] && i < 4095; i++) narrow[i] = (char)path[i];
    narrow[i] = 0;
    return FindFirstFileA(narrow, data);
}

int FindNextFileW(void *handle, FIND_DATA_A *data) { return FindNextFileA(handle, data); }

int FindClose(void *handle)
{
    SEARCH *s = handle;
    if (!s || s == (void *)(intptr_t)-1) return 0;
    closedir(s->dir);
    free(s);
    return 1;
}
