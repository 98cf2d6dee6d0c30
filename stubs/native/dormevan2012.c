/*
 * Stand-in for the maker's DORMEVAN2012.dll (and the DORMEVAN2012 HID dongle behind it), for
 * running DORMEVAN under Mono on Linux; not part of the product. Entry points as declared in
 * src/Protocol/DORMEVAN2012API.cs. The dongle sweeps `points` frequencies centred on the centre
 * it was given, `step` apart, and reports the level in dBm of a noise floor and one tone through
 * a Gaussian filter of the selected RBW; a sweep is delivered in blocks of up to 61 points.
 */
#include "winstub.h"
#include <errno.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum { OK = 0, PORT_FAIL = 1, CAL_MISSING = 2, CAL_FORMAT = 3, FREQ_ERROR = 4, STEP_ERROR = 5, RBW_ERROR = 6,
       POINTS_ERROR = 7, AMP_ERROR = 8, SWEEP_ERROR = 9, EXATT_ERROR = 10, FREQ_OVER_BAND = 11, DETACHED = 16 };

struct d2012_state {
    int running, stops;
    double centre_hz, t0, rbw;
    uint32_t step;
    uint16_t points;
    uint8_t irbw, amp, sweep, exatt;
    long done;                  /* points delivered since the sweep timing began */
};

static d2012_state *st(device *d)
{
    if (!d->d2012) d->d2012 = calloc(1, sizeof *d->d2012);
    return d->d2012;
}

void d2012_reset(device *d)
{
    pthread_mutex_lock(&d->lock);
    memset(st(d), 0, sizeof(d2012_state));
    pthread_cond_broadcast(&d->cond);
    pthread_mutex_unlock(&d->lock);
}

void d2012_flush(device *d)
{
    (void)d;                    /* blocks are measured when asked for, so nothing is queued */
}

/* ---------------------------------------------------------------- calibration files */

/* The folder path comes as an ASCII C string: it names the folder holding amp_ofst.dat
 * (backslashes are tried as they are and as '/'). */
static int cal_folder(const uint8_t *p, char *out, size_t n)
{
    char text[1024], try_[1024];
    struct stat sb;
    size_t len = 0;
    if (!p) return 0;
    while (len < sizeof text - 1 && p[len]) { text[len] = (char)p[len]; len++; }
    for (int conv = 0; conv < 2; conv++) {
        for (size_t i = 0; i < len; i++) try_[i] = (conv && text[i] == '\\') ? '/' : text[i];
        try_[len] = 0;
        char f[1200];
        snprintf(f, sizeof f, "%s/amp_ofst.dat", try_);
        if (stat(f, &sb) == 0 && S_ISREG(sb.st_mode)) { snprintf(out, n, "%s", try_); return 1; }
    }
    return 0;
}

/* amp_ofst.dat: line 1 the serial (digits written as x y z { | } ~ DEL p q), lines 2-8 68 numbers,
 * line 9 40 numbers; freq_ofst.dat: one number (layout of src/CalibrationFile/CalibrationFile.cs).
 * Returns OK, CAL_MISSING or CAL_FORMAT; serial gets the 10 plain characters. */
static int read_cal(const char *folder, char serial[11])
{
    char path[1200], line[4096];
    snprintf(path, sizeof path, "%s/freq_ofst.dat", folder);
    FILE *f = fopen(path, "r");
    if (!f) return CAL_MISSING;
    double v;
    int ok = fgets(line, sizeof line, f) && sscanf(line, "%lf", &v) == 1;
    fclose(f);
    snprintf(path, sizeof path, "%s/amp_ofst.dat", folder);
    f = fopen(path, "r");
    if (!f) return CAL_MISSING;
    static const char cipher[] = "xyz{|}~\x7Fpq";
    int row = 0;
    while (ok && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (!*line) { ok = 0; break; }
        if (row == 0) {
            if (strlen(line) != 10) ok = 0;
            for (int i = 0; i < 10 && ok; i++) {
                const char *c = line[i] ? strchr(cipher, line[i]) : NULL;
                serial[i] = c ? (char)('0' + (c - cipher)) : line[i];
            }
            serial[10] = 0;
        } else {
            int commas = 0;
            for (char *c = line; *c; c++) commas += *c == ',';
            if (row > 8 || commas + 1 != (row == 8 ? 40 : 68)) ok = 0;
        }
        row++;
    }
    fclose(f);
    return ok && row == 9 ? OK : CAL_FORMAT;
}

/* ---------------------------------------------------------------- entry points */

WS_EXPORT intptr_t Get_Hid_Handle(void)
{
    /* The first plugged DORMEVAN2012, opened as the program's discovery would. */
    char path[256];
    uint8_t guid[16];
    HidD_GetHidGuid(guid);
    void *set = SetupDiGetClassDevs(guid, NULL, NULL, 0x12);
    intptr_t h = INVALID_HANDLE;
    uint8_t data[32] = { 32 };
    if (set != (void *)INVALID_HANDLE && SetupDiEnumDeviceInterfaces(set, NULL, guid, 0, data)) {
        uint8_t detail[4 + sizeof path] = { 8 };
        int32_t need = 0;
        if (SetupDiGetDeviceInterfaceDetail(set, data, detail, sizeof detail, &need, NULL))
            h = CreateFile((const char *)detail + 4, 0xC0000000u, 3, NULL, 3, 0, 0);
    }
    if (set != (void *)INVALID_HANDLE) SetupDiDestroyDeviceInfoList(set);
    return h;
}

WS_EXPORT uint8_t Output_Serial_Number(const uint8_t *folder_path, uint8_t *serial_number)
{
    char folder[1024], serial[11];
    if (!serial_number || !cal_folder(folder_path, folder, sizeof folder)) return 0;
    if (read_cal(folder, serial) != OK) return 0;
    memcpy(serial_number, serial, 10);
    return 1;
}

WS_EXPORT uint8_t Stop_Dongle(intptr_t h)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d) return errno == ERROR_DEVICE_NOT_CONNECTED ? DETACHED : PORT_FAIL;
    pthread_mutex_lock(&d->lock);
    d2012_state *s = st(d);
    s->running = 0;
    s->stops++;
    char key[96];
    snprintf(key, sizeof key, "%s/stop", d->serial);
    ws_record(key, "%d", s->stops);
    pthread_cond_broadcast(&d->cond);
    pthread_mutex_unlock(&d->lock);
    return OK;
}

static const double sweep_factor[7] = { 1, 1.5, 2, 4, 8, 16, 32 };
static const double rbw_hz[5] = { 0, 58035, 101563, 203125, 541666 };

static double band_max_hz(const char *serial)
{
    if (!strncmp(serial + 2, "518", 3)) return 5.35e9;
    if (!strncmp(serial + 2, "618", 3)) return 6.15e9;
    if (!strncmp(serial + 2, "818", 3)) return 8.15e9;
    if (!strncmp(serial + 2, "218", 3)) return 14.4e9;
    return 4.15e9;
}

WS_EXPORT uint8_t Start_Dongle(intptr_t h, double centre_mhz, uint32_t step, uint8_t irbw, uint16_t points,
                               uint8_t amp, uint8_t sweep, uint8_t exatt, const uint8_t *folder_path)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d) return errno == ERROR_DEVICE_NOT_CONNECTED ? DETACHED : PORT_FAIL;

    char folder[1024] = "", serial[11];
    int cal = cal_folder(folder_path, folder, sizeof folder) ? read_cal(folder, serial) : CAL_MISSING;
    char key[96];
    snprintf(key, sizeof key, "%s/start", d->serial);
    ws_record(key, "centre=%.6f;step=%u;rbw=%u;points=%u;amp=%u;sweep=%u;extatt=%u;folder=%s",
              centre_mhz, step, irbw, points, amp, sweep, exatt, folder);
    if (cal != OK) return (uint8_t)cal;
    if (points != 501 && points != 250) return POINTS_ERROR;
    if (irbw > 4) return RBW_ERROR;
    if (amp > 6) return AMP_ERROR;
    if (sweep > 6) return SWEEP_ERROR;
    if (exatt > 1) return EXATT_ERROR;
    if (step == 0 || step > 2000000) return STEP_ERROR;
    double centre = centre_mhz * 1e6, half = (double)step * (points / 2);
    if (!(centre >= 0) || centre - half < 0) return FREQ_ERROR;
    if (centre + half > band_max_hz(d->serial) + step) return FREQ_OVER_BAND;

    pthread_mutex_lock(&d->lock);
    d2012_state *s = st(d);
    s->centre_hz = centre;
    s->step = step;
    s->points = points;
    s->irbw = irbw ? irbw : (step <= 10000 ? 1 : step <= 20000 ? 2 : step <= 60000 ? 3 : 4);
    s->rbw = rbw_hz[s->irbw];
    s->amp = amp;
    s->sweep = sweep;
    s->exatt = exatt;
    s->running = 1;
    s->done = 0;
    s->t0 = ws_now();
    pthread_cond_broadcast(&d->cond);
    pthread_mutex_unlock(&d->lock);
    return OK;
}

/* Level in dBm at one frequency: noise floor of the RBW (raised by the input attenuation that the
 * reference level needs, and by the external attenuator the DLL compensates for) plus the tone. */
static double level_dbm(device *d, const d2012_state *s, double f)
{
    double tone_hz, tone_dbm;
    ws_tone(&tone_hz, &tone_dbm);
    double ref_level = -60 + 10.0 * s->amp;
    double atten = ref_level + 30;
    if (atten < 0) atten = 0;
    if (atten > 40) atten = 40;
    double noise = -174 + 10 * log10(s->rbw) + NOISE_FIGURE_DB + atten + 30.0 * s->exatt + 1.2 * ws_gauss(d);
    double df = (f - tone_hz) / s->rbw;
    return 10 * log10(pow(10, noise / 10) + pow(10, tone_dbm / 10) * exp(-4 * M_LN2 * df * df));
}

/* One block: waits until at least one point of the running sweep has been measured (a sweep of
 * 501 points takes 0.3 s times the sweep-time factor), then returns the points measured so far,
 * at most 61 and not past the end of the sweep. Returns 1 with a block; 0 when the dongle is not
 * (or no longer) running; 16 (Dongle_Detached_Error) when it was unplugged; 21 for a bad handle. */
WS_EXPORT uint8_t Receive_Data_From_Dongle(intptr_t h, int32_t *id, double *data, int32_t *len)
{
    device *d = ws_handle_device(h, DEV_D2012);
    if (!d) return errno == ERROR_DEVICE_NOT_CONNECTED ? DETACHED : 21 /* System_Busy: not a block */;
    if (!id || !data || !len) return 0;

    pthread_mutex_lock(&d->lock);
    d2012_state *s = st(d);
    uint8_t r = 0;
    for (;;) {
        if (!s->running) break;
        if (!ws_is_plugged(d->serial)) { r = DETACHED; break; }
        double sweep_s = 0.3 * sweep_factor[s->sweep] * s->points / 501.0;
        double per_point = sweep_s / s->points;
        double now = ws_now();
        long measured = (long)((now - s->t0) / per_point);
        if (measured - s->done > 2L * s->points) {          /* nobody read for a while: start afresh */
            s->done = (measured / s->points) * s->points;
        }
        long in_sweep = s->done % s->points;
        long block_end = s->done + (61 < s->points - in_sweep ? 61 : s->points - in_sweep);
        if (measured >= block_end || (measured > s->done && now - s->t0 - s->done * per_point > 0.2)) {
            long n = (measured < block_end ? measured : block_end) - s->done;
            double start = s->centre_hz - (double)s->step * (s->points / 2);
            *id = (int32_t)in_sweep;
            *len = (int32_t)n;
            for (long i = 0; i < n; i++) data[i] = level_dbm(d, s, start + (double)s->step * (in_sweep + i));
            s->done += n;
            r = 1;
            break;
        }
        double wake = s->t0 + block_end * per_point;
        if (wake > now + 0.2) wake = now + 0.2;
        if (measured <= s->done) {
            double first = s->t0 + (s->done + 1) * per_point;
            if (wake < first) wake = first;
        }
        ws_wait_until(d, wake);
        if (!ws_handle_device(h, DEV_D2012)) { r = errno == ERROR_DEVICE_NOT_CONNECTED ? DETACHED : 0; break; }
    }
    pthread_mutex_unlock(&d->lock);
    return r;
}
