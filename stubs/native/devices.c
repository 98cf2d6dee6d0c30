/*
 * Stand-in for the Windows API (kernel32, setupapi, hid parts) for running DORMEVAN under Mono
 * on Linux; not part of the product. It enumerates and opens the stand-in dongles that the run
 * has plugged in:
 *   DORMEVAN_STUB_DONGLES       comma list of serials, read at every enumeration (default: none);
 *   DORMEVAN_STUB_DONGLES_FILE  optional file holding such a list (takes precedence when it exists),
 *                               so that a run can plug and unplug from outside the process.
 * Serial characters 2..4 give the model: 418/518/618/818/218 = DORMEVAN2012 (HID),
 * 638 = VSA2017 (USB virtual COM port).
 */
#define _GNU_SOURCE
#include "winstub.h"
#include <errno.h>
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

/* ---------------------------------------------------------------- plugged dongles */

int ws_kind_of_serial(const char *s)
{
    if (strlen(s) < 10) return DEV_NONE;
    if (!strncmp(s + 2, "418", 3) || !strncmp(s + 2, "518", 3) || !strncmp(s + 2, "618", 3) ||
        !strncmp(s + 2, "818", 3) || !strncmp(s + 2, "218", 3)) return DEV_D2012;
    if (!strncmp(s + 2, "638", 3)) return DEV_VSA2017;
    return DEV_NONE;
}

/* The plug list: from the file named by DORMEVAN_STUB_DONGLES_FILE (re-read when it changes),
 * else from DORMEVAN_STUB_DONGLES. */
static int plugged_list(char out[][SERIAL_MAX], int max)
{
    static char file_text[1024];
    static struct timespec file_mtime;
    static off_t file_size = -1;
    char text[1024] = "";
    const char *file = getenv("DORMEVAN_STUB_DONGLES_FILE");
    struct stat st;

    if (file && *file && stat(file, &st) == 0) {
        pthread_mutex_lock(&g_lock);
        if (st.st_size != file_size || st.st_mtim.tv_sec != file_mtime.tv_sec || st.st_mtim.tv_nsec != file_mtime.tv_nsec) {
            FILE *f = fopen(file, "r");
            size_t n = 0;
            if (f) { n = fread(file_text, 1, sizeof file_text - 1, f); fclose(f); }
            file_text[n] = 0;
            file_size = st.st_size;
            file_mtime = st.st_mtim;
        }
        strcpy(text, file_text);
        pthread_mutex_unlock(&g_lock);
    } else {
        const char *env = getenv("DORMEVAN_STUB_DONGLES");
        if (env) snprintf(text, sizeof text, "%s", env);
    }

    int n = 0;
    for (char *save = NULL, *tok = strtok_r(text, ", \t\r\n;", &save); tok && n < max; tok = strtok_r(NULL, ", \t\r\n;", &save)) {
        if (ws_kind_of_serial(tok) == DEV_NONE || strlen(tok) >= SERIAL_MAX) continue;
        int dup = 0;
        for (int i = 0; i < n; i++) if (!strcmp(out[i], tok)) dup = 1;
        if (!dup) snprintf(out[n++], SERIAL_MAX, "%s", tok);
    }
    return n;
}

int ws_is_plugged(const char *serial)
{
    char list[MAX_DEVICES][SERIAL_MAX];
    int n = plugged_list(list, MAX_DEVICES);
    for (int i = 0; i < n; i++) if (!strcmp(list[i], serial)) return 1;
    return 0;
}

static device g_devices[MAX_DEVICES];
static int g_ndevices;

device *ws_device(const char *serial)
{
    pthread_mutex_lock(&g_lock);
    for (int i = 0; i < g_ndevices; i++)
        if (!strcmp(g_devices[i].serial, serial)) { pthread_mutex_unlock(&g_lock); return &g_devices[i]; }
    device *d = NULL;
    if (g_ndevices < MAX_DEVICES) {
        d = &g_devices[g_ndevices++];
        snprintf(d->serial, SERIAL_MAX, "%s", serial);
        d->kind = ws_kind_of_serial(serial);
        pthread_mutex_init(&d->lock, NULL);
        pthread_condattr_t ca;
        pthread_condattr_init(&ca);
        pthread_condattr_setclock(&ca, CLOCK_MONOTONIC);
        pthread_cond_init(&d->cond, &ca);
        d->rng = 0x9E3779B97F4A7C15ull;
        for (const char *p = serial; *p; p++) d->rng = (d->rng ^ (unsigned char)*p) * 0x100000001B3ull;
    }
    pthread_mutex_unlock(&g_lock);
    return d;
}

/* ---------------------------------------------------------------- helpers */

double ws_now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec * 1e-9;
}

void ws_wait_until(device *d, double deadline)
{
    struct timespec ts;
    double whole = floor(deadline);
    ts.tv_sec = (time_t)whole;
    ts.tv_nsec = (long)((deadline - whole) * 1e9);
    pthread_cond_timedwait(&d->cond, &d->lock, &ts);
}

double ws_uniform(device *d)
{
    d->rng ^= d->rng << 13; d->rng ^= d->rng >> 7; d->rng ^= d->rng << 17;
    return ((d->rng >> 11) + 0.5) * (1.0 / 9007199254740992.0);
}

double ws_gauss(device *d)
{
    return sqrt(-2.0 * log(ws_uniform(d))) * cos(2.0 * M_PI * ws_uniform(d));
}

void ws_tone(double *hz, double *dbm)
{
    const char *env = getenv("DORMEVAN_STUB_TONE");
    *hz = TONE_HZ_DEFAULT;
    *dbm = TONE_DBM_DEFAULT;
    if (env && *env) {
        double f, p;
        if (sscanf(env, "%lf,%lf", &f, &p) == 2) { *hz = f; *dbm = p; }
    }
}

/* ---------------------------------------------------------------- record for tests */

#define MAX_RECORDS 64
static struct { char key[96]; char *text; } g_records[MAX_RECORDS];

void ws_record(const char *key, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    char *text = NULL;
    if (vasprintf(&text, fmt, ap) < 0) text = NULL;
    va_end(ap);
    if (!text) return;
    pthread_mutex_lock(&g_lock);
    int i;
    for (i = 0; i < MAX_RECORDS && g_records[i].text; i++)
        if (!strcmp(g_records[i].key, key)) break;
    if (i < MAX_RECORDS) {
        free(g_records[i].text);
        snprintf(g_records[i].key, sizeof g_records[i].key, "%s", key);
        g_records[i].text = text;
    } else free(text);
    pthread_mutex_unlock(&g_lock);
}

/* What a stand-in dongle last received, as text "name=value;...":
 *   what = "config"   VSA2017: last ConfigDongle frame, decoded fields and raw payload hex;
 *          "caltable" VSA2017: last SendCalibrationTable payload (hex of the 1028 bytes);
 *          "start"    DORMEVAN2012: last Start_Dongle arguments;
 *          "stop"     both: number of stop commands received so far.
 * Returns the full length of the text (copied into out, NUL-terminated, up to outlen), or -1. */
WS_EXPORT int stub_last_command(const char *serial, const char *what, char *out, int outlen)
{
    char key[96];
    int r = -1;
    snprintf(key, sizeof key, "%s/%s", serial ? serial : "", what ? what : "");
    pthread_mutex_lock(&g_lock);
    for (int i = 0; i < MAX_RECORDS && g_records[i].text; i++) {
        if (strcmp(g_records[i].key, key)) continue;
        r = (int)strlen(g_records[i].text);
        if (out && outlen > 0) snprintf(out, outlen, "%s", g_records[i].text);
        break;
    }
    pthread_mutex_unlock(&g_lock);
    return r;
}

/* ---------------------------------------------------------------- handles */

#define MAX_HANDLES 64
#define HANDLE_BASE 0x1000
static struct {
    int used;
    int kind;
    char serial[SERIAL_MAX];
    DWORD to_interval, to_mult, to_const;
} g_handles[MAX_HANDLES];

static int handle_slot(intptr_t h)
{
    intptr_t i = (h - HANDLE_BASE) / 4;
    if (h < HANDLE_BASE || (h - HANDLE_BASE) % 4 || i >= MAX_HANDLES || !g_handles[i].used) return -1;
    return (int)i;
}

device *ws_handle_device(intptr_t h, int kind)
{
    pthread_mutex_lock(&g_lock);
    int i = handle_slot(h);
    char serial[SERIAL_MAX] = "";
    if (i >= 0 && (kind == DEV_NONE || g_handles[i].kind == kind)) strcpy(serial, g_handles[i].serial);
    pthread_mutex_unlock(&g_lock);
    if (!*serial) { errno = ERROR_INVALID_HANDLE; return NULL; }
    if (!ws_is_plugged(serial)) { errno = ERROR_DEVICE_NOT_CONNECTED; return NULL; }
    return ws_device(serial);
}

void ws_handle_timeouts(intptr_t h, DWORD *interval, DWORD *mult, DWORD *constant)
{
    pthread_mutex_lock(&g_lock);
    int i = handle_slot(h);
    *interval = i >= 0 ? g_handles[i].to_interval : 0;
    *mult = i >= 0 ? g_handles[i].to_mult : 0;
    *constant = i >= 0 ? g_handles[i].to_const : 0;
    pthread_mutex_unlock(&g_lock);
}

/* ---------------------------------------------------------------- device paths */

static const uint8_t GUID_HID[16] =      /* {4D1E55B2-F16F-11CF-88CB-001111000030} */
    { 0xB2, 0x55, 0x1E, 0x4D, 0x6F, 0xF1, 0xCF, 0x11, 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 };
static const uint8_t GUID_COMPORT[16] =  /* {86E0D1E0-8089-11D0-9CE4-08003E301F73} */
    { 0xE0, 0xD1, 0xE0, 0x86, 0x89, 0x80, 0xD0, 0x11, 0x9C, 0xE4, 0x08, 0x00, 0x3E, 0x30, 0x1F, 0x73 };

static void device_path(const char *serial, char *out, size_t n)
{
    if (ws_kind_of_serial(serial) == DEV_D2012) {
        /* A HID interface path carries an instance id, not the serial. */
        unsigned h = 2166136261u;
        for (const char *p = serial; *p; p++) h = (h ^ (unsigned char)*p) * 16777619u;
        snprintf(out, n, "\\\\?\\hid#vid_%04x&pid_%04x#7&%x&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                 VID_STUB, PID_D2012, h & 0xfffffff);
    } else {
        snprintf(out, n, "\\\\?\\usb#vid_%04x&pid_%04x#%s#{86e0d1e0-8089-11d0-9ce4-08003e301f73}",
                 VID_STUB, PID_VSA2017, serial);
    }
}

/* ---------------------------------------------------------------- kernel32 */

WS_EXPORT intptr_t CreateFile(const char *path, DWORD access, DWORD share, void *sa, DWORD disposition,
                              DWORD flags, intptr_t templ)
{
    (void)access; (void)sa; (void)flags; (void)templ;
    char list[MAX_DEVICES][SERIAL_MAX], p[256];
    int n = plugged_list(list, MAX_DEVICES);
    if (!path || disposition != 3 /* OPEN_EXISTING */) { errno = ERROR_INVALID_PARAMETER; return INVALID_HANDLE; }
    for (int i = 0; i < n; i++) {
        device_path(list[i], p, sizeof p);
        if (strcasecmp(p, path)) continue;
        int kind = ws_kind_of_serial(list[i]);
        pthread_mutex_lock(&g_lock);
        if (kind == DEV_VSA2017 || !(share & 3)) {     /* a COM port (or an exclusive open) allows one handle */
            for (int k = 0; k < MAX_HANDLES; k++)
                if (g_handles[k].used && !strcmp(g_handles[k].serial, list[i])) {
                    pthread_mutex_unlock(&g_lock);
                    errno = ERROR_ACCESS_DENIED;
                    return INVALID_HANDLE;
                }
        }
        for (int k = 0; k < MAX_HANDLES; k++) {
            if (g_handles[k].used) continue;
            memset(&g_handles[k], 0, sizeof g_handles[k]);
            g_handles[k].used = 1;
            g_handles[k].kind = kind;
            strcpy(g_handles[k].serial, list[i]);
            pthread_mutex_unlock(&g_lock);
            device *d = ws_device(list[i]);
            if (kind == DEV_VSA2017) vsa_reset(d); else d2012_reset(d);
            errno = 0;
            return HANDLE_BASE + 4 * k;
        }
        pthread_mutex_unlock(&g_lock);
        errno = ERROR_ACCESS_DENIED;
        return INVALID_HANDLE;
    }
    errno = ERROR_FILE_NOT_FOUND;
    return INVALID_HANDLE;
}

WS_EXPORT BOOL CloseHandle(intptr_t h)
{
    pthread_mutex_lock(&g_lock);
    int i = handle_slot(h);
    char serial[SERIAL_MAX] = "";
    if (i >= 0) { strcpy(serial, g_handles[i].serial); g_handles[i].used = 0; }
    pthread_mutex_unlock(&g_lock);
    if (i < 0) { errno = ERROR_INVALID_HANDLE; return 0; }
    device *d = ws_device(serial);
    if (d) {   /* wake anything waiting on the device, so it sees the handle is gone */
        pthread_mutex_lock(&d->lock);
        pthread_cond_broadcast(&d->cond);
        pthread_mutex_unlock(&d->lock);
    }
    return 1;
}

typedef struct { DWORD interval, mult, constant, wmult, wconstant; } COMMTIMEOUTS;

WS_EXPORT BOOL SetCommTimeouts(intptr_t h, const COMMTIMEOUTS *t)
{
    pthread_mutex_lock(&g_lock);
    int i = handle_slot(h);
    if (i >= 0 && g_handles[i].kind == DEV_VSA2017 && t) {
        g_handles[i].to_interval = t->interval;
        g_handles[i].to_mult = t->mult;
        g_handles[i].to_const = t->constant;
    }
    pthread_mutex_unlock(&g_lock);
    if (i < 0 || !t) { errno = ERROR_INVALID_HANDLE; return 0; }
    return 1;
}

WS_EXPORT BOOL ReadFile(intptr_t h, void *buf, int32_t n, int32_t *got, void *ovl)
{
    (void)ovl;
    int r = 0;
    if (got) *got = 0;
    device *d = ws_handle_device(h, DEV_VSA2017);
    if (!d || n < 0 || (!buf && n)) return 0;
    int g = 0;
    r = vsa_read(d, h, buf, n, &g);
    if (got) *got = g;
    return r;
}

WS_EXPORT BOOL WriteFile(intptr_t h, const void *buf, int32_t n, int32_t *put, void *ovl)
{
    (void)ovl;
    if (put) *put = 0;
    device *d = ws_handle_device(h, DEV_VSA2017);
    if (!d || n < 0 || (!buf && n)) return 0;
    vsa_write(d, buf, n);
    if (put) *put = n;
    return 1;
}

WS_EXPORT BOOL PurgeComm(intptr_t h, DWORD flags)
{
    device *d = ws_handle_device(h, DEV_VSA2017);
    if (!d) return 0;
    vsa_purge(d, flags);
    return 1;
}

/* ---------------------------------------------------------------- setupapi */

typedef struct {
    uint32_t magic;
    int count;
    char serial[MAX_DEVICES][SERIAL_MAX];
} devinfo_set;

#define DIGCF_PRESENT 0x2
#define DIGCF_DEVICEINTERFACE 0x10

WS_EXPORT void *SetupDiGetClassDevs(const uint8_t *guid, const char *enumerator, void *hwnd, DWORD flags)
{
    (void)enumerator; (void)hwnd;
    if (!guid || !(flags & DIGCF_DEVICEINTERFACE)) { errno = ERROR_INVALID_PARAMETER; return (void *)INVALID_HANDLE; }
    devinfo_set *s = calloc(1, sizeof *s);
    if (!s) return (void *)INVALID_HANDLE;
    s->magic = 0x53444931;
    int want = !memcmp(guid, GUID_HID, 16) ? DEV_D2012 : !memcmp(guid, GUID_COMPORT, 16) ? DEV_VSA2017 : DEV_NONE;
    char list[MAX_DEVICES][SERIAL_MAX];
    int n = plugged_list(list, MAX_DEVICES);
    for (int i = 0; i < n; i++)
        if (want != DEV_NONE && ws_kind_of_serial(list[i]) == want) strcpy(s->serial[s->count++], list[i]);
    errno = 0;
    return s;
}

WS_EXPORT BOOL SetupDiDestroyDeviceInfoList(void *set)
{
    devinfo_set *s = set;
    if (!s || (intptr_t)s == INVALID_HANDLE || s->magic != 0x53444931) { errno = ERROR_INVALID_HANDLE; return 0; }
    s->magic = 0;
    free(s);
    return 1;
}

/* SP_DEVICE_INTERFACE_DATA and SP_DEVINFO_DATA: cbSize, a GUID, a DWORD, Reserved (ULONG_PTR): 28
 * bytes in a 32-bit process, 32 in a 64-bit one. cbSize must say the size of this process. */
#define SP_DATA_SIZE (24 + (int32_t)sizeof(uintptr_t))

WS_EXPORT BOOL SetupDiEnumDeviceInterfaces(void *set, void *devinfo, const uint8_t *guid, DWORD index, uint8_t *data)
{
    devinfo_set *s = set;
    (void)devinfo;
    if (!s || (intptr_t)s == INVALID_HANDLE || s->magic != 0x53444931) { errno = ERROR_INVALID_HANDLE; return 0; }
    int32_t cb;
    if (!data || !guid) { errno = ERROR_INVALID_PARAMETER; return 0; }
    memcpy(&cb, data, 4);
    if (cb != SP_DATA_SIZE) { errno = ERROR_INVALID_USER_BUFFER; return 0; }
    if ((int)index >= s->count) { errno = ERROR_NO_MORE_ITEMS; return 0; }
    int32_t flags = 1 /* SPINT_ACTIVE */;
    memcpy(data + 4, guid, 16);
    memcpy(data + 20, &flags, 4);
    uintptr_t reserved = index + 1;
    memcpy(data + 24, &reserved, sizeof reserved);
    errno = 0;
    return 1;
}

/* SP_DEVICE_INTERFACE_DETAIL_DATA: cbSize (the fixed part: 8 in a 64-bit process, 5 or 6 in a
 * 32-bit one), then the path as 8-bit characters (the ANSI form, which is what CharSet.Auto means
 * under Mono on Unix). A SP_DEVINFO_DATA given has its cbSize checked; nothing is written to it. */
WS_EXPORT BOOL SetupDiGetDeviceInterfaceDetail(void *set, const uint8_t *data, uint8_t *detail, int32_t size,
                                               int32_t *required, void *devinfo)
{
    devinfo_set *s = set;
    if (!s || (intptr_t)s == INVALID_HANDLE || s->magic != 0x53444931) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (!data) { errno = ERROR_INVALID_PARAMETER; return 0; }
    if (devinfo && *(const int32_t *)devinfo != SP_DATA_SIZE) { errno = ERROR_INVALID_USER_BUFFER; return 0; }
    uint32_t reserved = 0;
    memcpy(&reserved, data + 24, 4);
    if (reserved < 1 || (int)reserved > s->count) { errno = ERROR_INVALID_PARAMETER; return 0; }
    char path[256];
    device_path(s->serial[reserved - 1], path, sizeof path);
    int32_t need = (int32_t)(4 + strlen(path) + 1);
    if (need < 8) need = 8;
    if (required) *required = need;
    if (!detail || size < need) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    int32_t cb;
    memcpy(&cb, detail, 4);
    if (cb != 5 && cb != 6 && cb != 8) { errno = ERROR_INVALID_USER_BUFFER; return 0; }
    memcpy(detail + 4, path, strlen(path) + 1);
    errno = 0;
    return 1;
}

/* ---------------------------------------------------------------- hid */

WS_EXPORT void HidD_GetHidGuid(uint8_t *guid)
{
    if (guid) memcpy(guid, GUID_HID, 16);
}

typedef struct { int32_t Size; uint16_t VendorID, ProductID, VersionNumber; } HIDD_ATTRIBUTES;

WS_EXPORT BOOL HidD_GetAttributes(intptr_t h, HIDD_ATTRIBUTES *a)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d || !a) return 0;
    a->VendorID = VID_STUB;
    a->ProductID = PID_D2012;
    a->VersionNumber = 0x0100;
    return 1;
}

/* The serial as a NUL-terminated UTF-16LE string; len is the buffer size in bytes. */
WS_EXPORT BOOL HidD_GetSerialNumberString(intptr_t h, uint8_t *buf, int32_t len)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d || !buf) return 0;
    size_t n = strlen(d->serial);
    if ((int32_t)(2 * (n + 1)) > len) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    for (size_t i = 0; i <= n; i++) { buf[2 * i] = (uint8_t)d->serial[i]; buf[2 * i + 1] = 0; }
    return 1;
}

/* The preparsed data is a pointer to a byte of the stand-in's own, one per handle, set while the
 * data is held; HidP_GetCaps reports the 64-byte reports of the dongle. */
static uint8_t g_preparsed[MAX_HANDLES];

static int preparsed_held(intptr_t pp)
{
    return pp >= (intptr_t)g_preparsed && pp < (intptr_t)(g_preparsed + MAX_HANDLES) && *(uint8_t *)pp;
}

WS_EXPORT BOOL HidD_GetPreparsedData(intptr_t h, intptr_t *pp)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d || !pp) return 0;
    uint8_t *held = &g_preparsed[(h - HANDLE_BASE) / 4];
    *held = 1;
    *pp = (intptr_t)held;
    return 1;
}

WS_EXPORT BOOL HidD_FreePreparsedData(intptr_t pp)
{
    if (!preparsed_held(pp)) return 0;
    *(uint8_t *)pp = 0;
    return 1;
}

WS_EXPORT int32_t HidP_GetCaps(intptr_t pp, uint16_t *caps)
{
    if (!preparsed_held(pp) || !caps) return (int32_t)0xC0110001; /* HIDP_STATUS_INVALID_PREPARSED_DATA */
    memset(caps, 0, 64);
    caps[0] = 0x0001;       /* Usage */
    caps[1] = 0xFF00;       /* UsagePage: vendor defined */
    caps[2] = 65;           /* InputReportByteLength */
    caps[3] = 65;           /* OutputReportByteLength */
    return 0x00110000;      /* HIDP_STATUS_SUCCESS */
}

WS_EXPORT BOOL HidD_FlushQueue(intptr_t h)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d) return 0;
    d2012_flush(d);
    return 1;
}
