// The colour conversions and the event log are LedUsbDongle's.
global using ColorUtil = LedUsbDongle.ColorUtil;
global using LogFile = LedUsbDongle.LogFile;
