/* Stand-in for the native GHidApi.dll (USB HID feature-report access), not the real driver.
 * It models the HID devices that the run or test attaches with ghid_add (vendor/product id,
 * usage page, device type, report length); ConnectDevice opens those of a usage page, and the
 * device numbers of the other calls count the open ones. Every feature report written is kept per report id
 * and in a log that a test reads back; a read answers with the device's current report of the
 * id asked for in Data[1]. Writing report 51 (calibration) or 52 (strip LED counts) updates the
 * matching fields of the info report 96 (offsets 44..55 and 8), as the MCU's firmware does. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

#define MAX_DEVS 16
#define REP_LEN 64

typedef struct { uint16_t vid, pid, up; uint8_t type; uint16_t len; int open; uint8_t rep[256][REP_LEN]; } dev_t_;
typedef struct { int dev; uint8_t data[REP_LEN]; } log_t_;

typedef struct { int32_t devNum; uint8_t device; } Connected_Devices;
typedef struct { uint16_t FeatureLength, InputReportLength, OutputReportLength; } HID_ReportByteLengt;

static dev_t_ devs[MAX_DEVS];
static int ndevs;
static log_t_ *wlog;
static int nlog, caplog;
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;

/* The n-th attached device with this vendor/product id, or -1. */
static int find(uint16_t vid, uint16_t pid, int n)
{
    for (int i = 0; i < ndevs; i++)
        if (devs[i].vid == vid && devs[i].pid == pid && devs[i].open && n-- == 0) return i;
    return -1;
}

/* ---- setup and read-back for the run or test ---- */
void ghid_reset(void)
{
    pthread_mutex_lock(&mtx);
    ndevs = 0; nlog = 0;
    pthread_mutex_unlock(&mtx);
}

int ghid_add(uint16_t vid, uint16_t pid, uint16_t usage_page, uint8_t type, uint16_t report_len)
{
    if (ndevs == MAX_DEVS) return -1;
    dev_t_ *d = &devs[ndevs];
    memset(d, 0, sizeof *d);
    d->vid = vid; d->pid = pid; d->up = usage_page; d->type = type; d->len = report_len;
    return ndevs++;
}

/* Seeds report id of device dev, e.g. the info report 96 that a read of id 96 answers. */
void ghid_set_report(int dev, uint8_t id, const uint8_t *data, int len)
{
    memcpy(devs[dev].rep[id], data, len < REP_LEN ? len : REP_LEN);
}

int ghid_log_count(void) { return nlog; }

/* Copies log entry i (64 bytes) to out and returns the device it went to. */
int ghid_log_get(int i, uint8_t *out)
{
    pthread_mutex_lock(&mtx);
    int dev = -1;
    if (i >= 0 && i < nlog) { memcpy(out, wlog[i].data, REP_LEN); dev = wlog[i].dev; }
    pthread_mutex_unlock(&mtx);
    return dev;
}

/* ---- the library's exports ---- */
int dllexp_ConnectDevice(uint16_t vid, uint16_t pid, uint16_t up, uint16_t rid, HID_ReportByteLengt *info)
{
    int n = 0;
    for (int i = 0; i < ndevs; i++)
        if (devs[i].vid == vid && devs[i].pid == pid && (devs[i].open = devs[i].up == up))
        {
            info[n].FeatureLength = devs[i].len;
            info[n].InputReportLength = info[n].OutputReportLength = 0;
            n++;
        }
    return n;
}

int dllexp_GetConnectedList(uint16_t vid, uint16_t pid, Connected_Devices *list)
{
    int n = 0;
    for (int i = 0; i < ndevs; i++)
        if (devs[i].vid == vid && devs[i].pid == pid && devs[i].open)
        {
            list[n].devNum = n;
            list[n].device = devs[i].type;
            n++;
        }
    return n;
}

int dllexp_DisconnectDevice(uint16_t vid, uint16_t pid, uint8_t num)
{
    int i = find(vid, pid, num);
    if (i < 0) return 0;
    devs[i].open = 0;
    return 1;
}

int dllexp_WriteDataToDevice(uint16_t vid, uint16_t pid, uint8_t num, const uint8_t *data, uint8_t size)
{
    pthread_mutex_lock(&mtx);
    int i = find(vid, pid, num);
    if (i >= 0)
    {
        dev_t_ *d = &devs[i];
        int len = size < REP_LEN ? size : REP_LEN;
        memcpy(d->rep[data[1]], data, len);
        if (data[1] == 51) memcpy(d->rep[96] + 44, data + 2, 12);
        if (data[1] == 52) d->rep[96][8] = data[2];
        if (nlog == caplog) wlog = realloc(wlog, (caplog = caplog ? caplog * 2 : 256) * sizeof *wlog);
        wlog[nlog].dev = i;
        memset(wlog[nlog].data, 0, REP_LEN);
        memcpy(wlog[nlog++].data, data, len);
    }
    pthread_mutex_unlock(&mtx);
    return i < 0 ? 0 : 1;
}

int dllexp_ReadDataFromDevice(uint16_t vid, uint16_t pid, uint8_t num, uint8_t *data, uint8_t size)
{
    pthread_mutex_lock(&mtx);
    int i = find(vid, pid, num);
    if (i >= 0) memcpy(data, devs[i].rep[data[1]], size < REP_LEN ? size : REP_LEN);
    pthread_mutex_unlock(&mtx);
    return i < 0 ? 0 : 1;
}
