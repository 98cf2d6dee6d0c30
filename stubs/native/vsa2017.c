/*
 * Stand-in for the VSA2017 USB virtual-COM dongle, for running DORMEVAN under Mono on Linux; not
 * part of the product. It speaks the frame protocol of src/Protocol/VSA2017VirtualCOM.cs through
 * WriteFile/ReadFile: every host frame is answered with the 12-byte ack, and while ConfigDongle's
 * run bit (mode bit 15) is set the dongle streams data frames of 16 + 4*txPoints bytes, computed
 * from the last configuration:
 *   - PLL paths (mode low bits 0x102/0x162/0x182) with txPoints == points: stage 1, one u32 power
 *     per point at start + i*step, in counts such that 10*log10(v) - ReferenceValue = dBm minus
 *     the reference level;
 *   - otherwise: stage 0, txPoints I/Q pairs (i16) whose FFT (as the host computes it) shows the
 *     tone at its frequency and level, or, in the demodulation set-ups, the tone mixed down to the
 *     frequency the host tuned to.
 * The input signal is a noise floor and one tone (TONE_HZ_DEFAULT, TONE_DBM_DEFAULT), which the I/Q
 * frames carry with the modulation that DORMEVAN_STUB_MODULATION names (read at every frame).
 */
#include "winstub.h"
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define QMAX (1 << 18)
#define VSA_NOISE_FIGURE_DB 28.0
#define FFT_N 1024

/* The modulation of the tone (DORMEVAN_STUB_MODULATION): AM/FM/PM by a slow tone, or a repeating
 * symbol sequence (PRBS7) at the symbol rate of symbol_rate(). */
#define MOD_TONE_HZ     1000.0      /* the modulating tone of AM, FM and PM */
#define AM_DEPTH        0.5
#define FM_DEVIATION_HZ 5000.0
#define PM_DEVIATION    1.0         /* radians */
#define SYMBOL_RATE     101000.0    /* used where the host sends no symbol rate */
#define DEMOD_REF       107.0       /* demodulation set-ups: 20*log10|I + jQ| - DEMOD_REF = dBm at Ref 0 dBm */
enum { MOD_NONE, MOD_AM, MOD_FM, MOD_PM, MOD_BPSK, MOD_QPSK, MOD_8PSK, MOD_MSK };

struct vsa_state {
    /* configuration, as last sent (fields keep their value when a SubID bit leaves them out) */
    uint64_t start, step;
    uint16_t points, mode;
    uint32_t main_period;
    uint16_t adc_prescaler, adc_period, sample_buf, tx_points;
    uint8_t cic_loop, cic_delay, cic_shift, rbw_index, vbw_index, attn_pin, vgc;
    uint32_t dds_var, dds_inc;
    uint16_t dds_num;
    uint8_t xtal, lowpass, control;
    uint16_t pll_delay, sample_index;
    uint16_t cal[514];
    int cal_loaded;
    int stops;
    /* streaming */
    int running;
    double next_frame;
    uint8_t frame_no;
    /* host -> device bytes not yet forming a whole frame, device -> host queue */
    uint8_t in[4096];
    int in_len;
    uint8_t *q;
    int q_head, q_len;
};

enum { ACK_OK = 0, ERR_FORMAT = 1, ERR_ID = 2, ERR_LENGTH = 3, ERR_MODE = 5, ERR_START = 6, ERR_STEP = 7,
       ERR_POINTS = 8, ERR_ADC = 11, ERR_TXCOUNT = 23, ERR_CAL_LENGTH = 31, ERR_CAL_DATA = 32 };

static vsa_state *st(device *d)
{
    if (!d->vsa) {
        d->vsa = calloc(1, sizeof *d->vsa);
        d->vsa->q = malloc(QMAX);
    }
    return d->vsa;
}

void vsa_reset(device *d)
{
    pthread_mutex_lock(&d->lock);
    vsa_state *s = st(d);
    uint8_t *q = s->q;
    memset(s, 0, sizeof *s);
    s->q = q;
    pthread_mutex_unlock(&d->lock);
}

static void q_push(vsa_state *s, const uint8_t *b, int n)
{
    if (s->q_len + n > QMAX) return;                  /* overflow: the bytes are lost, as on a full port */
    for (int i = 0; i < n; i++) s->q[(s->q_head + s->q_len + i) % QMAX] = b[i];
    s->q_len += n;
}

/* DORMEVAN_STUB_ACK_BYTES (read at every ack, default 12) sends only the first n bytes of it: a
 * dongle that answers short, or not at all with 0. */
static void ack(vsa_state *s, uint8_t id, uint16_t status)
{
    uint8_t a[12] = { 0x10, (uint8_t)(id | 0x80), (uint8_t)status, (uint8_t)(status >> 8), 0, 0,
                      0xAA, 0xAA, 0xAA, 0xAA, 0x10, 0x03 };
    const char *env = getenv("DORMEVAN_STUB_ACK_BYTES");
    int n = env ? atoi(env) : 12;
    q_push(s, a, n < 0 ? 0 : n > 12 ? 12 : n);
}

static uint64_t le(const uint8_t *p, int n)
{
    uint64_t v = 0;
    for (int i = n - 1; i >= 0; i--) v = (v << 8) | p[i];
    return v;
}

static void hex(char *out, const uint8_t *p, int n)
{
    for (int i = 0; i < n; i++) sprintf(out + 2 * i, "%02X", p[i]);
    out[2 * n] = 0;
}

/* ---------------------------------------------------------------- model of the signal path */

static int path_of(uint16_t mode) { return mode & 0x1FF; }
static int is_pll_path(int p) { return p == 0x102 || p == 0x162 || p == 0x182; }

/* The level (dB relative to the reference level) that one count stands for: 10*log10(count) - ref
 * for power words, 20*log10|FFT| - ref for I/Q. These are the dongle's calibration per signal path
 * and equal the host's ReferenceValue table (src/DongleParameter/VSA2017.cs). */
static double path_ref(int p)
{
    switch (p) {
    case 0x102: case 0x182: return 59;
    case 0x162: return 83;
    case 0x088: return 107;
    case 0x0E8: return 93;
    case 0x078: return 89;
    case 0x070: return 129;
    default: return 87;        /* low band 0x0E4 / 0x0EC */
    }
}

/* Sum of the host's FFT window (Blackman-Harris times sinc^2, window parameter 5,
 * src/DSP/VSA2017.cs Make_FFT_FIR): the I/Q full scale is calibrated against it. */
static double window_sum(void)
{
    static double sum;
    if (sum == 0) {
        double t = 0;
        for (int i = 0; i < FFT_N; i++) {
            double n = 1e-12 + i;
            double h = 0.35875 - 0.48829 * cos(2 * M_PI * n / 1024) + 0.14128 * cos(4 * M_PI * n / 1024)
                       - 0.01168 * cos(6 * M_PI * n / 1024);
            double x = 5 * M_PI * (n - 512) / 1024;
            t += h * (sin(x) / x) * (sin(x) / x);
        }
        sum = t;
    }
    return sum;
}

/* The reference level the amplitude fields were set for (attn in 0.25 dB steps, the amplitude pin
 * and the VGC step, as src/DongleParameter/VSA2017.cs Set_Amplitude sets them). The gain before
 * the converter is minus this level: what the dongle sends is relative to it, and the host adds
 * it back. */
static double reference_level(const vsa_state *s)
{
    int pin = s->attn_pin >> 7, attn = s->attn_pin & 0x7F;
    if (pin) return (s->vgc == 201 || s->vgc == 0) ? attn / 4.0 : -s->vgc / 4.0;
    return -70 + (206 - (int)s->vgc) * 10 + attn / 4.0;
}

/* The input attenuation, and with it the noise floor, follows the reference level as on the
 * DORMEVAN2012. */
static double input_attenuation(const vsa_state *s)
{
    double a = reference_level(s) + 30;
    return a < 0 ? 0 : a > 40 ? 40 : a;
}

/* Interval between frames: the main period counts a 90 MHz clock; with the detector bits set (or
 * in PLL) one main period is spent per point. Kept between 50 ms and 1 s. */
static double frame_interval(const vsa_state *s)
{
    double t = s->main_period / 90e6;
    if (is_pll_path(path_of(s->mode)) || (s->mode & 0x7000)) t *= s->tx_points;
    if (t < 0.05) t = 0.05;
    if (t > 1.0) t = 1.0;
    return t;
}

static void power_frame(device *d, vsa_state *s, uint8_t *out)
{
    double tone_hz, tone_dbm;
    ws_tone(&tone_hz, &tone_dbm);
    int p = path_of(s->mode);
    double ref = path_ref(p);
    /* the RBW filter the path, sample buffer and RBW table index select */
    double rbw;
    if (p == 0x182) rbw = 10e6;
    else if (p == 0x102) rbw = 1e6;
    else switch (s->sample_buf) {
        case 160: rbw = 500e3; break;
        case 320: rbw = s->rbw_index == 4 ? 300e3 : 200e3; break;
        case 640: rbw = 100e3; break;
        case 1280: rbw = 50e3; break;
        case 2560: rbw = s->rbw_index == 0 ? 10e3 : s->rbw_index == 1 ? 20e3 : 30e3; break;
        default: rbw = 8e7 / (s->sample_buf ? s->sample_buf : 80); break;
    }
    double noise_mw = pow(10, (-174 + 10 * log10(rbw) + VSA_NOISE_FIGURE_DB + input_attenuation(s)) / 10);
    double tone_mw = pow(10, tone_dbm / 10);
    for (int i = 0; i < s->tx_points; i++) {
        double f = (double)s->start + (double)s->step * i;
        double df = (f - tone_hz) / rbw;
        double mw = noise_mw * exp(0.25 * ws_gauss(d)) + tone_mw * exp(-4 * M_LN2 * df * df);
        /* a few counts of converter noise: the smallest level a power word can show is ref dB
         * below the reference level */
        double v = mw * pow(10, (ref - reference_level(s)) / 10) + 1 + 3 * ws_uniform(d);
        uint32_t w = v >= 4294967295.0 ? 0xFFFFFFFFu : (uint32_t)llround(v);
        out[4 * i] = (uint8_t)w; out[4 * i + 1] = (uint8_t)(w >> 8);
        out[4 * i + 2] = (uint8_t)(w >> 16); out[4 * i + 3] = (uint8_t)(w >> 24);
    }
}

static int modulation(void)
{
    static const char *names[] = { "none", "AM", "FM", "PM", "BPSK", "QPSK", "8PSK", "MSK" };
    const char *env = getenv("DORMEVAN_STUB_MODULATION");
    for (int i = 0; env && i < (int)(sizeof names / sizeof *names); i++)
        if (!strcasecmp(env, names[i])) return i;
    return MOD_NONE;
}

/* Bit j (mod 127) of the PRBS7 sequence x^7 + x^6 + 1 that the symbols repeat. */
static int prbs7(long j)
{
    static int bits[127], made;
    if (!made) {
        unsigned r = 0x7F;
        for (int i = 0; i < 127; i++) {
            int b = ((r >> 6) ^ (r >> 5)) & 1;
            r = ((r << 1) | b) & 0x7F;
            bits[i] = b;
        }
        made = 1;
    }
    return bits[((j % 127) + 127) % 127];
}

/* Symbol k: the next bits of the sequence, bps at a time. */
static int symbol(double k, int bps)
{
    long kk = (long)fmod(k, 127.0);                   /* 127 is prime: the symbols repeat every 127 */
    int v = 0;
    for (int b = 0; b < bps; b++) v = (v << 1) | prbs7(kk * bps + b);
    return v;
}

/* Phase (rad) that the modulation adds at time t, and its amplitude factor. The PSK symbols sit at
 * 0/180 (BPSK), 45 + 90*v (QPSK) or 45*v (8PSK) degrees; MSK moves the phase by +-90 degrees over
 * each symbol, linearly, starting from 45 degrees. */
static double modulate(int mod, double t, double rs, double *gain)
{
    *gain = 1;
    double k = floor(t * rs), frac = t * rs - k;
    switch (mod) {
    case MOD_AM: *gain = 1 + AM_DEPTH * cos(2 * M_PI * MOD_TONE_HZ * t); return 0;
    case MOD_FM: return FM_DEVIATION_HZ / MOD_TONE_HZ * sin(2 * M_PI * MOD_TONE_HZ * t);
    case MOD_PM: return PM_DEVIATION * sin(2 * M_PI * MOD_TONE_HZ * t);
    case MOD_BPSK: return M_PI * symbol(k, 1);
    case MOD_QPSK: return M_PI / 4 + M_PI / 2 * symbol(k, 2);
    case MOD_8PSK: return M_PI / 4 * symbol(k, 3);
    case MOD_MSK: {
        /* the phase at symbol k: +-90 degrees for each earlier symbol (one period of 127 adds up to
         * +90 degrees: 64 ones, 63 zeros) */
        double period = floor(k / 127), quarter = period;
        long kk = (long)(k - 127 * period);
        for (long j = 0; j < kk; j++) quarter += prbs7(j) ? 1 : -1;
        quarter += (prbs7(kk) ? 1 : -1) * frac;
        return M_PI / 4 + M_PI / 2 * fmod(quarter, 4);
    }
    default: return 0;
    }
}

/* Symbols per second: sent by the host on the DDS path (DDS increment = 2^29 + 1173450 per 10000
 * symbols/s, src/DongleParameter/VSA2017.cs Set_Digital_Demodulation_RBW), else SYMBOL_RATE. */
static double symbol_rate(const vsa_state *s, int demod)
{
    if (demod && path_of(s->mode) == 0x078 && s->dds_inc > 536870912u)
        return (s->dds_inc - 536870912u) * 10000.0 / 1173450.0;
    return SYMBOL_RATE;
}

static void iq_frame(device *d, vsa_state *s, uint8_t *out)
{
    double tone_hz, tone_dbm;
    ws_tone(&tone_hz, &tone_dbm);
    int p = path_of(s->mode);
    double ref = path_ref(p);
    double f_sent = (double)s->start;

    /* The span the host set up, recovered from the main period (FFT formulas of
     * src/DongleParameter/VSA2017.cs); it is confirmed by the ADC trigger period. */
    double span_mp = 0, span_adc = 0, clock = 0;
    switch (p) {
    case 0x088: span_mp = 405e9; span_adc = 80.5e6;  clock = 180e6; break;
    case 0x0E8: span_mp = 405e9; span_adc = 40.5e6;  clock = 90e6;  break;
    case 0x078: span_mp = 202.5e9; span_adc = 20.25e6; clock = 45e6; break;
    case 0x070: span_mp = 40.5e6; span_adc = 0;      clock = 0;     break;
    case 0x0EC: span_mp = 1458e9; span_adc = 60.75e6; clock = 0;    break;
    case 0x0E4: span_mp = 2916e9; span_adc = 121.5e6; clock = 0;    break;
    default: break;
    }
    span_mp = s->main_period ? span_mp / s->main_period : 0;
    span_adc = s->adc_period ? span_adc / s->adc_period : 0;
    int spectrum = span_mp > 0 && (span_adc == 0 || fabs(span_mp / span_adc - 1) < 0.05);

    double fs, start;                 /* sample rate, and the RF frequency of FFT display point 0 */
    int n = s->tx_points;
    if (spectrum) {
        /* FFT analysis: the host shows display point i (of 461) at start + i*span/460 */
        fs = FFT_N * span_mp / 460.0;
        start = f_sent;
        if (p == 0x078) start = f_sent + floor(span_mp * 10 / 9) * 2;               /* DDS shift */
        else if (p == 0x070) {
            long span = lround(1500000.0 / (s->dds_num ? s->dds_num : 1));
            start = f_sent - ((span == 100 || span == 300) ? 23333 : (span == 200 || span == 400) ? 23111 : 0);
        } else if (p == 0x0EC || p == 0x0E4) start = 0;                              /* low band: direct */
    } else {
        /* demodulation: the ADC runs at clock / trigger period, and the frequency the host tunes
         * to is mixed down to 0 Hz: the frequency sent on the direct paths, the middle of the band
         * sent (one sample rate wide from it) on the DDS path 0x078 */
        fs = (clock && s->adc_period) ? clock / s->adc_period : 1e6;
        start = p == 0x078 ? f_sent + fs / 2 : f_sent;
    }

    double bin = fs / FFT_N;
    double k = (tone_hz - start) / bin;               /* the tone's FFT bin above `start` */
    int present = spectrum ? (k > -8 && k < 468) : fabs(k) < FFT_N / 2;
    int reverse = spectrum && s->start < 3100000000ull;   /* the host reads bin N-1-i for point i below 3.1 GHz */
    double m = reverse ? -(k + 1) : k;                /* host FFT bin of the tone */

    /* In the spectrum set-ups the host's FFT window (sum S1) is calibrated out; in the demodulation
     * set-ups the samples themselves carry the level. Both are relative to the reference level. */
    double S1 = spectrum ? window_sum() : 1, level_ref = (spectrum ? ref : DEMOD_REF) - reference_level(s);
    double amp = present ? pow(10, (tone_dbm + level_ref) / 20) / S1 : 0;
    /* thermal noise over fs plus converter noise of 0.7 LSB (rms, per component) */
    double sig_th = sqrt(pow(10, (-174 + VSA_NOISE_FIGURE_DB + input_attenuation(s) + 10 * log10(fs) + level_ref) / 10) / 2) / S1;
    double sigma = sqrt(sig_th * sig_th + 0.49);

    /* The tone runs on the stand-in's clock: at 0 Hz after mixing its phase stays put from frame
     * to frame; in the spectrum set-ups any phase will do. */
    double t0 = ws_now();
    double phase0 = spectrum ? 2 * M_PI * ws_uniform(d) : fmod(2 * M_PI * (tone_hz - start) * t0, 2 * M_PI);
    int mod = modulation();
    double rs = symbol_rate(s, !spectrum);

    for (int i = 0; i < n; i++) {
        double gain, psi = modulate(mod, t0 + i / fs, rs, &gain);
        double ph = phase0 + 2 * M_PI * m * i / FFT_N + (reverse ? -psi : psi);
        double re = amp * gain * cos(ph) + sigma * ws_gauss(d);
        double im = amp * gain * sin(ph) + sigma * ws_gauss(d);
        /* the host's complex sample: x = Q + jI for the FFT, I + jQ when it demodulates */
        long qv = lround(spectrum ? re : im), iv = lround(spectrum ? im : re);
        qv = qv > 32767 ? 32767 : qv < -32768 ? -32768 : qv;
        iv = iv > 32767 ? 32767 : iv < -32768 ? -32768 : iv;
        out[4 * i] = (uint8_t)iv; out[4 * i + 1] = (uint8_t)(iv >> 8);
        out[4 * i + 2] = (uint8_t)qv; out[4 * i + 3] = (uint8_t)(qv >> 8);
    }
}

static void produce_frame(device *d, vsa_state *s)
{
    int n = s->tx_points;
    int len = 16 + 4 * n;
    uint8_t *f = calloc(1, len);
    int stage = (is_pll_path(path_of(s->mode)) && s->tx_points == s->points) ? 1 : 0;
    f[12] = s->frame_no++;
    f[13] = (uint8_t)stage;
    f[14] = (uint8_t)(4 * n);
    f[15] = (uint8_t)((4 * n) >> 8);
    if (stage == 1) power_frame(d, s, f + 16); else iq_frame(d, s, f + 16);
    q_push(s, f, len);
    free(f);
}

/* ---------------------------------------------------------------- host frames */

static uint16_t config_dongle(device *d, vsa_state *s, uint16_t sub, const uint8_t *p, int len)
{
    static const int field_len[13] = { 8, 10, 18, 1, 2, 4, 4, 2, 1, 1, 1, 2, 2 };
    int need = 0;
    for (int b = 0; b < 13; b++) if (sub & (1 << b)) need += field_len[b];
    if (need != len) return ERR_LENGTH;

    vsa_state t = *s;
    const uint8_t *q = p;
    if (sub & 0x0001) { t.start = le(q, 8); q += 8; }
    if (sub & 0x0002) { t.step = le(q, 8); t.points = (uint16_t)le(q + 8, 2); q += 10; }
    if (sub & 0x0004) {
        t.mode = (uint16_t)le(q, 2); t.main_period = (uint32_t)le(q + 2, 4); t.adc_prescaler = (uint16_t)le(q + 6, 2);
        t.adc_period = (uint16_t)le(q + 8, 2); t.sample_buf = (uint16_t)le(q + 10, 2); t.tx_points = (uint16_t)le(q + 12, 2);
        t.cic_loop = q[14]; t.cic_delay = q[15]; t.cic_shift = q[16]; t.rbw_index = q[17]; q += 18;
    }
    if (sub & 0x0008) { t.vbw_index = *q++; }
    if (sub & 0x0010) { t.attn_pin = q[0]; t.vgc = q[1]; q += 2; }
    if (sub & 0x0020) { t.dds_var = (uint32_t)le(q, 4); q += 4; }
    if (sub & 0x0040) { t.dds_inc = (uint32_t)le(q, 4); q += 4; }
    if (sub & 0x0080) { t.dds_num = (uint16_t)le(q, 2); q += 2; }
    if (sub & 0x0100) { t.xtal = *q++; }
    if (sub & 0x0200) { t.lowpass = *q++; }
    if (sub & 0x0400) { t.control = *q++; }
    if (sub & 0x0800) { t.pll_delay = (uint16_t)le(q, 2); q += 2; }
    if (sub & 0x1000) { t.sample_index = (uint16_t)le(q, 2); q += 2; }

    if (t.start > 6200000000ull) return ERR_START;
    if (t.step > 4000000ull) return ERR_STEP;
    if (t.points < 1 || t.points > 1551) return ERR_POINTS;
    if (t.tx_points < 1 || t.tx_points > 1551) return ERR_TXCOUNT;
    if ((t.mode & 0x8000) && !is_pll_path(path_of(t.mode)) && t.tx_points != FFT_N) return ERR_TXCOUNT;

    int was_running = s->running;
    *s = t;
    s->running = (t.mode & 0x8000) != 0;
    if (s->running && !was_running) s->next_frame = ws_now() + frame_interval(s);
    if (!s->running) s->stops++;

    char raw[2 * 64 + 1];
    hex(raw, p, len < 64 ? len : 64);
    {
        char key[96];
        snprintf(key, sizeof key, "%s/config", d->serial);
        ws_record(key,
                  "subid=0x%04X;start=%llu;step=%llu;points=%u;mode=0x%04X;run=%d;mainPeriod=%u;adcPrescaler=%u;"
                  "adcPeriod=%u;sampleBuffer=%u;txPoints=%u;cicLoop=%u;cicDelay=%u;cicShift=%u;rbwIndex=%u;"
                  "vbwIndex=%u;attn=%u;ampPin=%u;vgc=%u;ddsVariable=%u;ddsIncrement=%u;ddsNumber=%u;xtal=%u;"
                  "lowpass=%u;control=%u;pllDelay=%u;sampleIndex=%u;payload=%s",
                  sub, (unsigned long long)t.start, (unsigned long long)t.step, t.points, t.mode, s->running,
                  t.main_period, t.adc_prescaler, t.adc_period, t.sample_buf, t.tx_points, t.cic_loop, t.cic_delay,
                  t.cic_shift, t.rbw_index, t.vbw_index, t.attn_pin & 0x7F, t.attn_pin >> 7, t.vgc, t.dds_var,
                  t.dds_inc, t.dds_num, t.xtal, t.lowpass, t.control, t.pll_delay, t.sample_index, raw);
        snprintf(key, sizeof key, "%s/stop", d->serial);
        ws_record(key, "%d", s->stops);
    }
    return ACK_OK;
}

static uint16_t calibration_table(device *d, vsa_state *s, const uint8_t *p, int len)
{
    if (len != 1028) return ERR_CAL_LENGTH;
    for (int i = 0; i < 514; i++)
        if (le(p + 2 * i, 2) > 4095) return ERR_CAL_DATA;
    for (int i = 0; i < 514; i++) s->cal[i] = (uint16_t)le(p + 2 * i, 2);
    s->cal_loaded = 1;
    char *text = malloc(2 * 1028 + 1), key[96];
    hex(text, p, 1028);
    snprintf(key, sizeof key, "%s/caltable", d->serial);
    ws_record(key, "%s", text);
    free(text);
    return ACK_OK;
}

/* Takes whole frames out of the input bytes: 10 ID SubID(2) len(2) payload CRC(4) 10 03. */
int vsa_write(device *d, const uint8_t *buf, int len)
{
    pthread_mutex_lock(&d->lock);
    vsa_state *s = st(d);
    for (int i = 0; i < len; i++) if (s->in_len < (int)sizeof s->in) s->in[s->in_len++] = buf[i];
    for (;;) {
        while (s->in_len && s->in[0] != 0x10) { memmove(s->in, s->in + 1, --s->in_len); }
        if (s->in_len < 6) break;
        int plen = (int)le(s->in + 4, 2), flen = plen + 12;
        if (flen > (int)sizeof s->in) { ack(s, s->in[1], ERR_LENGTH); s->in_len = 0; break; }
        if (s->in_len < flen) break;
        uint8_t id = s->in[1];
        uint16_t sub = (uint16_t)le(s->in + 2, 2), status;
        if (s->in[flen - 2] != 0x10 || s->in[flen - 1] != 0x03) status = ERR_FORMAT;
        else if (id == 0x10) status = config_dongle(d, s, sub, s->in + 6, plen);
        else if (id == 0x14) status = calibration_table(d, s, s->in + 6, plen);
        else status = ERR_ID;
        ack(s, id, status);
        memmove(s->in, s->in + flen, s->in_len - flen);
        s->in_len -= flen;
    }
    pthread_cond_broadcast(&d->cond);
    pthread_mutex_unlock(&d->lock);
    return len;
}

/* Windows COMMTIMEOUTS semantics: wait until n bytes are there or the total timeout has passed
 * (interval = MAXDWORD with zero totals: return at once); all zero: wait for n bytes. */
int vsa_read(device *d, intptr_t h, uint8_t *buf, int n, int *got)
{
    DWORD interval, mult, constant;
    ws_handle_timeouts(h, &interval, &mult, &constant);
    double now = ws_now();
    double deadline = (interval == 0xFFFFFFFFu && !mult && !constant) ? now
                    : (mult || constant) ? now + (mult * (double)n + constant) / 1000.0 : 1e300;
    *got = 0;
    pthread_mutex_lock(&d->lock);
    vsa_state *s = st(d);
    for (;;) {
        now = ws_now();
        if (s->running && s->q_len < n && now >= s->next_frame) {
            produce_frame(d, s);
            s->next_frame += frame_interval(s);
            if (s->next_frame < now) s->next_frame = now + frame_interval(s);
        }
        if (s->q_len >= n || now >= deadline) break;
        if (!ws_is_plugged(d->serial) || !ws_handle_device(h, DEV_VSA2017)) {
            pthread_mutex_unlock(&d->lock);
            return 0;
        }
        double until = deadline;
        if (s->running && s->next_frame < until) until = s->next_frame;
        if (until > now + 0.2) until = now + 0.2;       /* look at the plug state now and then */
        ws_wait_until(d, until);
    }
    int k = s->q_len < n ? s->q_len : n;
    for (int i = 0; i < k; i++) buf[i] = s->q[(s->q_head + i) % QMAX];
    s->q_head = (s->q_head + k) % QMAX;
    s->q_len -= k;
    *got = k;
    pthread_mutex_unlock(&d->lock);
    return 1;
}

void vsa_purge(device *d, DWORD flags)
{
    pthread_mutex_lock(&d->lock);
    vsa_state *s = st(d);
    if (flags & 0x000A) { s->q_head = 0; s->q_len = 0; }     /* PURGE_RXABORT | PURGE_RXCLEAR */
    if (flags & 0x0005) s->in_len = 0;                        /* PURGE_TXABORT | PURGE_TXCLEAR */
    pthread_cond_broadcast(&d->cond);
    pthread_mutex_unlock(&d->lock);
}
