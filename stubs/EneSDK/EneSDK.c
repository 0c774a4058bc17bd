/* Stand-in for the ENE lighting library EneSDK.dll, not the real library. It models the
 * ENE-controlled devices that the run or test attaches with ene_attach: memory modules (kind 0),
 * an M.2 SSD (1), a PCIe SSD (2), a capture add-on card (3) and a capture box (4). A detect call
 * (*_Fun, Check*Exist) answers the value given at attach time, or -1 when nothing of that kind is
 * attached; every *SetMode call is kept as the device's current state (mode, R, G, B, speed,
 * brightness) and counted, and a test reads it back with ene_state. */
#include <string.h>

#define KINDS 5

static int present[KINDS], answer[KINDS], calls[KINDS], state[KINDS][6];
static int dimms, leds;

void ene_reset(void) { memset(present, 0, sizeof present); memset(calls, 0, sizeof calls); memset(state, 0, sizeof state); dimms = leds = 0; }
void ene_attach(int kind, int detectAnswer, int dimmCount, int ledCount)
{
    present[kind] = 1; answer[kind] = detectAnswer;
    if (kind == 0) { dimms = dimmCount; leds = ledCount; }
}
int ene_state(int kind, int *out) { memcpy(out, state[kind], sizeof state[kind]); return calls[kind]; }

static int detect(int kind) { return present[kind] ? answer[kind] : -1; }
static int set(int kind, int mode, int r, int g, int b, int sp, int br)
{
    if (!present[kind]) return -1;
    int v[6] = { mode, r, g, b, sp, br };
    memcpy(state[kind], v, sizeof v);
    calls[kind]++;
    return 0;
}

int AACDDR_Fun(int sel) { return detect(0); }
int AACDDR_SetMode(int m, int r, int g, int b, int sp, int br) { return set(0, m, r, g, b, sp, br); }
int AACDDR_GetLedCapability(int *dimmCount, int *ledCount) { *dimmCount = dimms; *ledCount = leds; return present[0] ? 0 : -1; }
int AAC_SSD_Fun(int sel) { return detect(1); }
int AAC_SSD_SetMode(int m, int r, int g, int b, int sp, int br) { return set(1, m, r, g, b, sp, br); }
int AAC_PCIeSSD_Fun(int sel) { return detect(2); }
int AAC_PCIeSSD_SetMode(int m, int r, int g, int b, int sp, int br) { return set(2, m, r, g, b, sp, br); }
int CheckAddonCardExist(int index) { return detect(3); }
int AddonCardSetMode(int m, int r, int g, int b, int sp, int br) { return set(3, m, r, g, b, sp, br); }
int CheckVideoCaptureBoxExist(int index) { return detect(4); }
int VideoCaptureBoxSetMode(int m, int r, int g, int b, int sp, int br) { return set(4, m, r, g, b, sp, br); }
