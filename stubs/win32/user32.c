/* Stand-in for Windows' user32.dll: written from LanraFen's calls. Mono has no user32; it loads
 * this file's libuser32.so for [DllImport("user32")] / [DllImport("user32.dll")] from the
 * directory of LanraFen.exe. Window work is handed to Mono's own Windows Forms driver
 * (System.Windows.Forms.XplatUI) through the Mono embedding API, looked up at run time with
 * dlsym(RTLD_DEFAULT, ...), so this library has no link-time dependency on Mono. */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stddef.h>

typedef int BOOL;
#define TRUE 1
#define FALSE 0

/* HWND_BROADCAST: a message posted to it reaches every top-level window. */
#define HWND_BROADCAST ((intptr_t)0xFFFF)

/* Opaque Mono embedding types and the few entry points used. */
typedef struct _MonoImage MonoImage;
typedef struct _MonoClass MonoClass;
typedef struct _MonoMethod MonoMethod;
typedef struct _MonoObject MonoObject;

typedef MonoImage *(*image_loaded_fn)(const char *name);
typedef MonoClass *(*class_from_name_fn)(MonoImage *image, const char *name_space, const char *name);
typedef MonoMethod *(*get_method_fn)(MonoClass *klass, const char *name, int param_count);
typedef MonoObject *(*runtime_invoke_fn)(MonoMethod *method, void *obj, void **params, MonoObject **exc);
typedef void *(*object_unbox_fn)(MonoObject *obj);

static runtime_invoke_fn _RuntimeInvoke;
static object_unbox_fn _ObjectUnbox;

/* Finds a static method of System.Windows.Forms.XplatUI by name and parameter count.
 * Returns NULL when Mono or Windows Forms is not loaded. */
static MonoMethod *xplatui_method(const char *name, int param_count)
{
    image_loaded_fn image_loaded = (image_loaded_fn)dlsym(RTLD_DEFAULT, "mono_image_loaded");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    get_method_fn get_method = (get_method_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    MonoImage *image;
    MonoClass *klass;

    _RuntimeInvoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    _ObjectUnbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
    if (!image_loaded || !class_from_name || !get_method || !_RuntimeInvoke || !_ObjectUnbox)
        return NULL;

    image = image_loaded("System.Windows.Forms");
    if (!image)
        return NULL;
    klass = class_from_name(image, "System.Windows.Forms", "XplatUI");
    if (!klass)
        return NULL;
    return get_method(klass, name, param_count);
}

/* Stable message id per name, in the range 0xC000..0xFFFF like Windows: a case-insensitive
 * FNV-1a hash of the name, so the same name gives the same id in every process. */
int RegisterWindowMessage(const char *name)
{
    uint32_t hash = 2166136261u;
    const unsigned char *p;

    if (!name || !*name)
        return 0;
    for (p = (const unsigned char *)name; *p; p++)
    {
        unsigned char c = *p;
        if (c >= 'A' && c <= 'Z')
            c = (unsigned char)(c - 'A' + 'a');
        hash = (hash ^ c) * 16777619u;
    }
    return 0xC000 + (int)(hash % 0x4000);
}

/* Places a window: hands x, y, width and height to XplatUI.SetWindowPos(IntPtr,int,int,int,int).
 * hWndInsertAfter and the flags (LanraFen passes SWP_NOACTIVATE | SWP_NOZORDER) ask for no
 * z-order or activation change, which XplatUI.SetWindowPos does not make anyway. */
BOOL SetWindowPos(intptr_t hWnd, intptr_t hWndInsertAfter, int x, int y, int cx, int cy, unsigned int flags)
{
    static MonoMethod *method;
    MonoObject *exc = NULL;
    void *args[5];

    (void)hWndInsertAfter;
    (void)flags;
    if (!method)
        method = xplatui_method("SetWindowPos", 5);
    if (!method)
        return FALSE;

    args[0] = &hWnd;
    args[1] = &x;
    args[2] = &y;
    args[3] = &cx;
    args[4] = &cy;
    _RuntimeInvoke(method, NULL, args, &exc);
    return exc == NULL;
}

/* Posts a message to a window's queue through XplatUI.PostMessage(IntPtr, Msg, IntPtr, IntPtr).
 * A broadcast has no other windows to reach here and answers TRUE without doing anything. */
BOOL PostMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    static MonoMethod *method;
    MonoObject *exc = NULL;
    MonoObject *result;
    void *args[4];

    if (hWnd == HWND_BROADCAST)
        return TRUE;
    if (!method)
        method = xplatui_method("PostMessage", 4);
    if (!method)
        return FALSE;

    args[0] = &hWnd;
    args[1] = &msg;
    args[2] = &wParam;
    args[3] = &lParam;
    result = _RuntimeInvoke(method, NULL, args, &exc);
    if (exc || !result)
        return FALSE;
    return *(unsigned char *)_ObjectUnbox(result) ? TRUE : FALSE;
}

/* Global hot keys: there is no system-wide keyboard hook here; registering and unregistering
 * answer TRUE. */
BOOL RegisterHotKey(intptr_t hWnd, int id, unsigned int modifiers, unsigned int vk)
{
    (void)hWnd;
    (void)id;
    (void)modifiers;
    (void)vk;
    return TRUE;
}

BOOL UnregisterHotKey(intptr_t hWnd, int id)
{
    (void)hWnd;
    (void)id;
    return TRUE;
}
