/* Stand-in for Windows' shell32.dll: written from LanraFen's calls. Mono has no shell32; it loads
 * this file's libshell32.so for [DllImport("shell32")] / [DllImport("shell32.dll")] from the
 * directory of LanraFen.exe. */

typedef int BOOL;
#define TRUE 1

/* ShellExecuteEx(ref SHELLEXECUTEINFO): LanraFen uses it only with the "properties" verb to show
 * the shell's file properties sheet, which has no counterpart here; the call answers TRUE. */
BOOL ShellExecuteEx(void *info)
{
    (void)info;
    return TRUE;
}
