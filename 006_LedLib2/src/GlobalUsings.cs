// 007 holds the log, colour and calibration helpers that every LedLib2 file uses.
global using LedUsbDongle;
// The effect timing tables are the ones 005 holds.
global using LEDTiming = Norrano.ULightingEffects.Utilities.LEDTiming;
