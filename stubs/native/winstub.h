/*
 * Stand-in for the Windows API (kernel32, user32, gdi32, setupapi, hid) and the maker's
 * DORMEVAN2012.dll, for running DORMEVAN under Mono on Linux; not part of the product.
 * Shared declarations of libwinstub.so.
 */
#ifndef WINSTUB_H
#define WINSTUB_H

#include <stdint.h>
#include <stddef.h>
#include <pthread.h>

#define WS_EXPORT __attribute__((visibility("default")))

typedef int32_t BOOL;
typedef uint32_t DWORD;
#define INVALID_HANDLE ((intptr_t)-1)

/* Windows error codes, delivered through errno (Mono's SetLastError reads errno on Unix). */
#define ERROR_FILE_NOT_FOUND        2
#define ERROR_ACCESS_DENIED         5
#define ERROR_INVALID_HANDLE        6
#define ERROR_INVALID_PARAMETER     87
#define ERROR_INSUFFICIENT_BUFFER   122
#define ERROR_NO_MORE_ITEMS         259
#define ERROR_DEVICE_NOT_CONNECTED  1167
#define ERROR_INVALID_USER_BUFFER   1784

/* The two kinds of stand-in dongle, told apart by serial characters 2..4 (src/SpectrumAnalyzer/Model.cs). */
enum { DEV_NONE = 0, DEV_D2012 = 1, DEV_VSA2017 = 2 };

#define VID_STUB      0x0483
#define PID_D2012     0x5750   /* HID */
#define PID_VSA2017   0x5740   /* USB virtual COM port */

/* The signal every stand-in dongle sees at its input (changeable with DORMEVAN_STUB_TONE="Hz,dBm"). */
#define TONE_HZ_DEFAULT   1000200000.0
#define TONE_DBM_DEFAULT  (-30.0)
#define NOISE_FIGURE_DB   24.0

#define MAX_DEVICES 16
#define SERIAL_MAX  64

typedef struct vsa_state vsa_state;
typedef struct d2012_state d2012_state;

typedef struct {
    char serial[SERIAL_MAX];
    int kind;
    pthread_mutex_t lock;
    pthread_cond_t cond;
    vsa_state *vsa;
    d2012_state *d2012;
    unsigned long long rng;
} device;

/* devices.c */
int  ws_kind_of_serial(const char *serial);
int  ws_is_plugged(const char *serial);
device *ws_device(const char *serial);            /* state of a stand-in dongle (created on first use) */
device *ws_handle_device(intptr_t h, int kind);   /* the dongle behind an open handle, or NULL */
void ws_handle_timeouts(intptr_t h, DWORD *interval, DWORD *mult, DWORD *constant);
double ws_now(void);
void ws_wait_until(device *d, double deadline);   /* waits on d->cond (d->lock held) */
double ws_uniform(device *d);
double ws_gauss(device *d);
void ws_tone(double *hz, double *dbm);
void ws_record(const char *key, const char *fmt, ...);

/* entry points that the stand-ins also call themselves */
intptr_t CreateFile(const char *path, DWORD access, DWORD share, void *sa, DWORD disposition, DWORD flags, intptr_t templ);
void HidD_GetHidGuid(uint8_t *guid);
void *SetupDiGetClassDevs(const uint8_t *guid, const char *enumerator, void *hwnd, DWORD flags);
BOOL SetupDiEnumDeviceInterfaces(void *set, void *devinfo, const uint8_t *guid, DWORD index, uint8_t *data);
BOOL SetupDiGetDeviceInterfaceDetail(void *set, const uint8_t *data, uint8_t *detail, int32_t size, int32_t *required, void *devinfo);
BOOL SetupDiDestroyDeviceInfoList(void *set);

/* vsa2017.c */
void vsa_reset(device *d);
int  vsa_write(device *d, const uint8_t *buf, int len);
int  vsa_read(device *d, intptr_t h, uint8_t *buf, int len, int *got);
void vsa_purge(device *d, DWORD flags);

/* dormevan2012.c */
void d2012_reset(device *d);
void d2012_flush(device *d);

#endif
