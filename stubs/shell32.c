/*
 * Stand-in for Windows' shell32.dll, for running UpperDAV under mono off Windows.
 * It holds SHGetFileInfo only, the one call Webdav.GetRemoteFiles makes: every file
 * gets a blank 16x16 icon handle made by libgdiplus (under mono an HICON is a
 * libgdiplus bitmap), which Icon.FromHandle accepts. No real file-type icons.
 * Built by src/UpperDAV.csproj into libshell32.so beside UpperDAV.exe.
 */
#include <stddef.h>

typedef struct
{
    void *hIcon;
} SHFILEINFO;

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipCreateHICONFromBitmap(void *bitmap, void **hicon);
extern int GdipDisposeImage(void *image);

void *SHGetFileInfo(const void *pszPath, unsigned int dwFileAttributes, SHFILEINFO *psfi, unsigned int cbFileInfo, unsigned int uFlags)
{
    void *bitmap = NULL;
    void *hicon = NULL;

    if (psfi == NULL || GdipCreateBitmapFromScan0(16, 16, 0, 0x26200A, NULL, &bitmap) != 0)
    {
        return (NULL);
    }
    GdipCreateHICONFromBitmap(bitmap, &hicon);
    GdipDisposeImage(bitmap);
    psfi->hIcon = hicon;
    return (hicon);
}
