/* Stand-in for the Windows and C runtime entry points that DirectMidi.dll imports from the
   unnamed native module ([DllImport("<Unknown>")]). Built by the build into lib<Unknown>.so beside
   DirectMidi.dll. C runtime calls hand on to libc and libm; strings are UTF-16, as on Windows;
   COM start-up and handles have nothing to do here and succeed. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <uchar.h>

typedef char16_t wchar16;

void *AllocateMemory(uint32_t size) { return calloc(1, size ? size : 1); }
void *AllocateHeapBlock(uint32_t size) { return calloc(1, size ? size : 1); }
void delete(void *p) { free(p); }
void *MemoryCopy(void *dest, const void *src, uint32_t count) { return memcpy(dest, src, count); }
void MemoryCopyChars(wchar16 *dest, const wchar16 *src, uint32_t count) { memcpy(dest, src, count * sizeof(wchar16)); }
int32_t InterlockedIncrement(int32_t *value) { return __sync_add_and_fetch(value, 1); }
int32_t InterlockedDecrement(int32_t *value) { return __sync_sub_and_fetch(value, 1); }
double Log(double x) { return log(x); }
double Log10(double x) { return log10(x); }
int32_t NextRandom(void) { return rand(); }
void Sleep(uint32_t ms) { struct timespec t = { ms / 1000, (long)(ms % 1000) * 1000000L }; nanosleep(&t, NULL); }
uint32_t timeGetTime(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return (uint32_t)(t.tv_sec * 1000 + t.tv_nsec / 1000000); }

uint32_t wcslen(const wchar16 *s) { uint32_t n = 0; while (s[n]) n++; return n; }
int32_t lstrlenW(const wchar16 *s) { return s ? (int32_t)wcslen(s) : 0; }
wchar16 *CopyWideString(wchar16 *dest, const wchar16 *src) { memcpy(dest, src, (wcslen(src) + 1) * sizeof(wchar16)); return dest; }
wchar16 *lstrcpyW(wchar16 *dest, const wchar16 *src) { return CopyWideString(dest, src); }
wchar16 *wcscat(wchar16 *dest, const wchar16 *src) { CopyWideString(dest + wcslen(dest), src); return dest; }
wchar16 *lstrcatW(wchar16 *dest, const wchar16 *src) { return wcscat(dest, src); }

/* A BSTR keeps its byte length in the 4 bytes before the characters. */
uint32_t SysStringByteLen(const wchar16 *s) { return s ? ((const uint32_t *)s)[-1] : 0; }
wchar16 *SysAllocStringByteLen(const char *s, uint32_t len)
{
    uint32_t *block = calloc(1, len + 4 + 2);
    if (!block) return NULL;
    block[0] = len;
    if (s) memcpy(block + 1, s, len);
    return (wchar16 *)(block + 1);
}

int32_t CoInitialize(void *reserved) { return 0; }
void CoUninitialize(void) { }
void ReleaseObject(void *p) { }
void DeleteCriticalSection(void *section) { }
int32_t CloseHandle(void *handle) { return 1; }
uint32_t mmioClose(void *hmmio, uint32_t flags) { return 0; }
int32_t RegQueryValueExW(void *key, const wchar16 *name, uint32_t *reserved, uint32_t *type, uint8_t *data, uint32_t *size) { return 2; }
void *_encode_pointer(void *p) { return p; }
void *_decode_pointer(void *p) { return p; }
void *_encoded_null(void) { return NULL; }

static const struct { int32_t hr; const wchar16 *name; const wchar16 *description; } errors[] = {
    { 0, u"S_OK", u"The function completed successfully" },
    { 1, u"S_FALSE", u"Call successful, but returned FALSE" },
    { (int32_t)0x80004001, u"E_NOTIMPL", u"The function called is not supported at this time" },
    { (int32_t)0x80004005, u"E_FAIL", u"An undetermined error occurred" },
    { (int32_t)0x8007000E, u"E_OUTOFMEMORY", u"Ran out of memory" },
    { (int32_t)0x80070057, u"E_INVALIDARG", u"An invalid parameter was passed to the returning function" },
};

const wchar16 *DXGetErrorString9W(int32_t hr)
{
    for (size_t i = 0; i < sizeof errors / sizeof errors[0]; i++) if (errors[i].hr == hr) return errors[i].name;
    return u"Unknown";
}

const wchar16 *DXGetErrorDescription9W(int32_t hr)
{
    for (size_t i = 0; i < sizeof errors / sizeof errors[0]; i++) if (errors[i].hr == hr) return errors[i].description;
    return u"n/a";
}
