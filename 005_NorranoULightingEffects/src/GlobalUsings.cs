// The colour conversions and the event log are LedUsbDongle's.
global using ColorUtil = LedUsbDongle.ColorUtil;
global using LogFile = LedUsbDongle.LogFile;
// The RAM vendors' mode numbers are LedLib2's (006_LedLib2/src/RAMLed/enums.cs, compiled into this library).
global using CorsairLedMode = LedLib2.RAMLed.CorsairLedMode;
global using ApacerLedMode = LedLib2.RAMLed.ApacerLedMode;
