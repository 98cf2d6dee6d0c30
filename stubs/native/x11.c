/*
 * Stand-in for the Windows API (user32 and gdi32 parts) for running DORMEVAN under Mono on Linux;
 * not part of the product. On the X display of $DISPLAY:
 *   keybd_event      a real key press through XTest (the key goes to the focused window);
 *   window capture   GetWindowDC/GetWindowRect/CreateCompatibleDC/CreateCompatibleBitmap/
 *                    SelectObject/BitBlt/DeleteDC/ReleaseDC/DeleteObject: the pixels on screen of a
 *                    window (under Mono, Control.Handle is its X window id) into a bitmap.
 * Image.FromHbitmap under Mono clones the HBITMAP as a libgdiplus GpBitmap (GdipCreateBitmapFromHBITMAP
 * is GdipCloneImage), so the bitmap made here is a libgdiplus bitmap. The program keeps these
 * handles in 32-bit ints (as GDI handles are on Windows), so the bitmap object handed out is a
 * copy of the libgdiplus object placed below 2 GB; it shares the pixel memory of the original.
 */
#define _GNU_SOURCE
#include "winstub.h"
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>
#include <dlfcn.h>
#include <malloc.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *x_dpy;
static int x_error;
static int (*x_prev_handler)(Display *, XErrorEvent *);

static int x_handler(Display *dpy, XErrorEvent *e)
{
    if (dpy == x_dpy) { x_error = e->error_code ? e->error_code : 1; return 0; }
    return x_prev_handler ? x_prev_handler(dpy, e) : 0;
}

/* Opens the display once and installs an error handler for the duration of a call (errors of
 * other connections go on to the handler that was there before). Call with x_lock held. */
static Display *x_begin(void)
{
    if (!x_dpy) x_dpy = XOpenDisplay(NULL);
    if (!x_dpy) return NULL;
    x_error = 0;
    x_prev_handler = XSetErrorHandler(x_handler);
    return x_dpy;
}

static void x_end(void)
{
    XSync(x_dpy, False);
    XSetErrorHandler(x_prev_handler);
}

/* ---------------------------------------------------------------- keybd_event */

static KeySym vk_keysym(unsigned vk)
{
    if (vk >= 0x30 && vk <= 0x39) return XK_0 + (vk - 0x30);
    if (vk >= 0x41 && vk <= 0x5A) return XK_a + (vk - 0x41);
    if (vk >= 0x60 && vk <= 0x69) return XK_KP_0 + (vk - 0x60);
    if (vk >= 0x70 && vk <= 0x7B) return XK_F1 + (vk - 0x70);
    switch (vk) {
    case 0x08: return XK_BackSpace;   case 0x09: return XK_Tab;        case 0x0D: return XK_Return;
    case 0x10: return XK_Shift_L;     case 0x11: return XK_Control_L;  case 0x12: return XK_Alt_L;
    case 0x1B: return XK_Escape;      case 0x20: return XK_space;      case 0x21: return XK_Prior;
    case 0x22: return XK_Next;        case 0x23: return XK_End;        case 0x24: return XK_Home;
    case 0x25: return XK_Left;        case 0x26: return XK_Up;         case 0x27: return XK_Right;
    case 0x28: return XK_Down;        case 0x2D: return XK_Insert;     case 0x2E: return XK_Delete;
    case 0x6A: return XK_KP_Multiply; case 0x6B: return XK_KP_Add;     case 0x6D: return XK_KP_Subtract;
    case 0x6E: return XK_KP_Decimal;  case 0x6F: return XK_KP_Divide;  case 0xBB: return XK_equal;
    case 0xBC: return XK_comma;       case 0xBD: return XK_minus;      case 0xBE: return XK_period;
    case 0xBF: return XK_slash;
    default: return NoSymbol;
    }
}

/* Without a window manager (e.g. under Xvfb) nothing has the X input focus (PointerRoot/None) and
 * keys would go to whatever is under the pointer. Windows sends them to the foreground window, so
 * then the topmost viewable top-level window (the program's form) gets the focus first. */
static void ensure_focus(Display *dpy)
{
    Window focus, root, parent, *children = NULL;
    int revert;
    unsigned n = 0;
    XGetInputFocus(dpy, &focus, &revert);
    if (focus != PointerRoot && focus != None) return;
    if (!XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &children, &n) || x_error) return;
    for (int i = (int)n - 1; i >= 0; i--) {      /* children come bottom to top */
        XWindowAttributes a;
        x_error = 0;
        if (!XGetWindowAttributes(dpy, children[i], &a) || x_error) continue;
        if (a.map_state != IsViewable || a.override_redirect || a.class != InputOutput) continue;
        XSetInputFocus(dpy, children[i], RevertToPointerRoot, CurrentTime);
        break;
    }
    if (children) XFree(children);
}

/* flags 0: key down, KEYEVENTF_KEYUP (2): key up. A key down is followed at once by its key up:
 * Windows does not repeat a synthesized key that stays down, the X server would. */
WS_EXPORT void keybd_event(uint8_t vk, uint8_t scan, DWORD flags, uintptr_t extra)
{
    (void)scan; (void)extra;
    KeySym ks = vk_keysym(vk);
    if (ks == NoSymbol) return;
    pthread_mutex_lock(&x_lock);
    Display *dpy = x_begin();
    if (dpy) {
        KeyCode kc = XKeysymToKeycode(dpy, ks);
        ensure_focus(dpy);
        if (kc) {
            if (!(flags & 2)) XTestFakeKeyEvent(dpy, kc, True, CurrentTime);
            XTestFakeKeyEvent(dpy, kc, False, CurrentTime);
        }
        x_end();
    }
    pthread_mutex_unlock(&x_lock);
}

/* ---------------------------------------------------------------- device contexts and bitmaps */

typedef int (*gdip_from_scan0_t)(int, int, int, int, void *, void **);
typedef int (*gdip_dispose_t)(void *);
static gdip_from_scan0_t gdip_from_scan0;
static gdip_dispose_t gdip_dispose;

#define MAX_OBJ 32
#define DC_BASE 0x2000
#define STOCK_BITMAP 0x2F00
static struct { int used; int window_dc; Window win; intptr_t selected; } g_dc[MAX_OBJ];
static struct { void *low; size_t low_len; void *gdip; uint8_t *pixels; int w, h; } g_bmp[MAX_OBJ];

static int dc_slot(intptr_t h)
{
    intptr_t i = h - DC_BASE;
    return (i >= 0 && i < MAX_OBJ && g_dc[i].used) ? (int)i : -1;
}

static int bmp_slot(intptr_t h)
{
    for (int i = 0; i < MAX_OBJ; i++) if (g_bmp[i].low && (intptr_t)g_bmp[i].low == h) return i;
    return -1;
}

static intptr_t new_dc(int window_dc, Window win)
{
    for (int i = 0; i < MAX_OBJ; i++) {
        if (g_dc[i].used) continue;
        g_dc[i].used = 1; g_dc[i].window_dc = window_dc; g_dc[i].win = win; g_dc[i].selected = STOCK_BITMAP;
        return DC_BASE + i;
    }
    return 0;
}

WS_EXPORT intptr_t GetDesktopWindow(void)
{
    pthread_mutex_lock(&x_lock);
    Display *dpy = x_begin();
    intptr_t r = dpy ? (intptr_t)DefaultRootWindow(dpy) : 0;
    if (dpy) x_end();
    pthread_mutex_unlock(&x_lock);
    return r;
}

WS_EXPORT intptr_t GetWindowDC(intptr_t hwnd)
{
    pthread_mutex_lock(&x_lock);
    intptr_t r = new_dc(1, (Window)hwnd);
    pthread_mutex_unlock(&x_lock);
    return r;
}

WS_EXPORT int32_t ReleaseDC(intptr_t hwnd, intptr_t hdc)
{
    (void)hwnd;
    pthread_mutex_lock(&x_lock);
    int i = dc_slot(hdc), r = i >= 0 && g_dc[i].window_dc;
    if (r) g_dc[i].used = 0;
    pthread_mutex_unlock(&x_lock);
    return r;
}

WS_EXPORT intptr_t CreateCompatibleDC(intptr_t hdc)
{
    (void)hdc;
    pthread_mutex_lock(&x_lock);
    intptr_t r = new_dc(0, 0);
    pthread_mutex_unlock(&x_lock);
    return r;
}

WS_EXPORT BOOL DeleteDC(intptr_t hdc)
{
    pthread_mutex_lock(&x_lock);
    int i = dc_slot(hdc), r = i >= 0 && !g_dc[i].window_dc;
    if (r) g_dc[i].used = 0;
    pthread_mutex_unlock(&x_lock);
    return r;
}

/* The window's rectangle on the screen (root window coordinates). */
static int window_rect(Display *dpy, Window w, int *x, int *y, int *wd, int *ht)
{
    XWindowAttributes a;
    Window child;
    if (!XGetWindowAttributes(dpy, w, &a) || x_error) return 0;
    if (!XTranslateCoordinates(dpy, w, a.root, 0, 0, x, y, &child) || x_error) return 0;
    *wd = a.width;
    *ht = a.height;
    return 1;
}

typedef struct { int32_t left, top, right, bottom; } RECT;

WS_EXPORT BOOL GetWindowRect(intptr_t hwnd, RECT *r)
{
    int x, y, w, h, ok = 0;
    if (!r) return 0;
    pthread_mutex_lock(&x_lock);
    Display *dpy = x_begin();
    if (dpy) {
        ok = window_rect(dpy, (Window)hwnd, &x, &y, &w, &h);
        x_end();
    }
    pthread_mutex_unlock(&x_lock);
    if (ok) { r->left = x; r->top = y; r->right = x + w; r->bottom = y + h; }
    return ok;
}

static void *low_copy(const void *obj, size_t size, size_t *len_out)
{
    size_t pg = (size_t)sysconf(_SC_PAGESIZE), len = (size + pg - 1) & ~(pg - 1);
    for (uintptr_t a = 0x10000000; a + len < 0x7FFF0000; a += 0x10000) {
        void *p = mmap((void *)a, len, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == MAP_FAILED) continue;
        if ((uintptr_t)p != a) { munmap(p, len); continue; }
        memcpy(p, obj, size);
        *len_out = len;
        return p;
    }
    return NULL;
}

WS_EXPORT intptr_t CreateCompatibleBitmap(intptr_t hdc, int32_t w, int32_t h)
{
    (void)hdc;
    if (w <= 0 || h <= 0) return 0;
    pthread_mutex_lock(&x_lock);
    if (!gdip_from_scan0) {
        void *lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
        if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW | RTLD_GLOBAL);
        if (lib) {
            gdip_from_scan0 = (gdip_from_scan0_t)dlsym(lib, "GdipCreateBitmapFromScan0");
            gdip_dispose = (gdip_dispose_t)dlsym(lib, "GdipDisposeImage");
        }
    }
    intptr_t r = 0;
    int i;
    for (i = 0; i < MAX_OBJ && g_bmp[i].low; i++) {}
    uint8_t *pixels = i < MAX_OBJ ? calloc((size_t)w * h, 4) : NULL;
    void *bmp = NULL;
    /* PixelFormat32bppRGB (0x00022009) over our own pixel memory, 4 bytes B,G,R,x per pixel */
    if (pixels && gdip_from_scan0 && gdip_from_scan0(w, h, w * 4, 0x00022009, pixels, &bmp) == 0 && bmp) {
        size_t len;
        void *low = low_copy(bmp, malloc_usable_size(bmp), &len);
        if (low) {
            g_bmp[i].low = low; g_bmp[i].low_len = len; g_bmp[i].gdip = bmp;
            g_bmp[i].pixels = pixels; g_bmp[i].w = w; g_bmp[i].h = h;
            r = (intptr_t)low;
        }
    }
    if (!r) { if (bmp && gdip_dispose) gdip_dispose(bmp); free(pixels); }
    pthread_mutex_unlock(&x_lock);
    return r;
}

WS_EXPORT intptr_t SelectObject(intptr_t hdc, intptr_t obj)
{
    pthread_mutex_lock(&x_lock);
    int i = dc_slot(hdc);
    intptr_t prev = 0;
    if (i >= 0 && !g_dc[i].window_dc && (obj == STOCK_BITMAP || bmp_slot(obj) >= 0)) {
        prev = g_dc[i].selected;
        g_dc[i].selected = obj;
    }
    pthread_mutex_unlock(&x_lock);
    return prev;
}

WS_EXPORT BOOL DeleteObject(intptr_t obj)
{
    pthread_mutex_lock(&x_lock);
    int i = bmp_slot(obj);
    if (i >= 0) {
        for (int k = 0; k < MAX_OBJ; k++) if (g_dc[k].used && g_dc[k].selected == obj) g_dc[k].selected = STOCK_BITMAP;
        if (gdip_dispose) gdip_dispose(g_bmp[i].gdip);
        munmap(g_bmp[i].low, g_bmp[i].low_len);
        free(g_bmp[i].pixels);
        memset(&g_bmp[i], 0, sizeof g_bmp[i]);
    }
    pthread_mutex_unlock(&x_lock);
    return i >= 0;
}

/* Copies what the screen shows of the source window (its part outside the screen stays black)
 * into the bitmap selected into the destination DC. Only SRCCOPY. */
WS_EXPORT BOOL BitBlt(intptr_t dst, int32_t x, int32_t y, int32_t w, int32_t h, intptr_t src, int32_t xs, int32_t ys, DWORD rop)
{
    int ok = 0;
    if (rop != 0x00CC0020) return 0;
    pthread_mutex_lock(&x_lock);
    int di = dc_slot(dst), si = dc_slot(src);
    int bi = di >= 0 ? bmp_slot(g_dc[di].selected) : -1;
    Display *dpy = (bi >= 0 && si >= 0 && g_dc[si].window_dc) ? x_begin() : NULL;
    if (dpy) {
        int wx, wy, ww, wh;
        Window root = DefaultRootWindow(dpy);
        if (window_rect(dpy, g_dc[si].win, &wx, &wy, &ww, &wh)) {
            int sw = DisplayWidth(dpy, DefaultScreen(dpy)), sh = DisplayHeight(dpy, DefaultScreen(dpy));
            /* source rectangle on screen, clipped to the screen and to the destination bitmap */
            int sx0 = wx + xs, sy0 = wy + ys, dx0 = x, dy0 = y, cw = w, ch = h;
            if (sx0 < 0) { dx0 -= sx0; cw += sx0; sx0 = 0; }
            if (sy0 < 0) { dy0 -= sy0; ch += sy0; sy0 = 0; }
            if (dx0 < 0) { sx0 -= dx0; cw += dx0; dx0 = 0; }
            if (dy0 < 0) { sy0 -= dy0; ch += dy0; dy0 = 0; }
            if (sx0 + cw > sw) cw = sw - sx0;
            if (sy0 + ch > sh) ch = sh - sy0;
            if (dx0 + cw > g_bmp[bi].w) cw = g_bmp[bi].w - dx0;
            if (dy0 + ch > g_bmp[bi].h) ch = g_bmp[bi].h - dy0;
            ok = 1;
            if (cw > 0 && ch > 0) {
                XImage *img = XGetImage(dpy, root, sx0, sy0, (unsigned)cw, (unsigned)ch, AllPlanes, ZPixmap);
                if (img && !x_error) {
                    int rs = __builtin_ctzl(img->red_mask), gs = __builtin_ctzl(img->green_mask), bs = __builtin_ctzl(img->blue_mask);
                    int rb = 8 - __builtin_popcountl(img->red_mask), gb = 8 - __builtin_popcountl(img->green_mask),
                        bb = 8 - __builtin_popcountl(img->blue_mask);
                    for (int r = 0; r < ch; r++) {
                        uint8_t *out = g_bmp[bi].pixels + ((size_t)(dy0 + r) * g_bmp[bi].w + dx0) * 4;
                        for (int c = 0; c < cw; c++, out += 4) {
                            unsigned long p = XGetPixel(img, c, r);
                            out[0] = (uint8_t)(((p & img->blue_mask) >> bs) << (bb > 0 ? bb : 0));
                            out[1] = (uint8_t)(((p & img->green_mask) >> gs) << (gb > 0 ? gb : 0));
                            out[2] = (uint8_t)(((p & img->red_mask) >> rs) << (rb > 0 ? rb : 0));
                            out[3] = 0xFF;
                        }
                    }
                } else ok = 0;
                if (img) XDestroyImage(img);
            }
        }
        x_end();
    }
    pthread_mutex_unlock(&x_lock);
    return ok;
}
