/*
 * Translates requests to change one lighting peripheral, or all of them at once, into calls on
 * InvkGvLedApi, which set a colour, speed, brightness or whole effect. Most branches edit the
 * shared curSetting record and then send it. DEVICE_ALL sends it through GvLedSet with nSync 1,
 * while single devices get GvLedSave with nSync 0. Keyboards of the K7/K9/K1 families use the
 * shared kcfg record instead, and several graphics-card families get a fresh per-call config for
 * their own native call. Because curSetting and kcfg live across calls, a speed or brightness
 * change sends the colour and times left there by earlier calls. Every public method returns
 * GV_LED_API_FAIL, and touches nothing, until bInitSucc is set.
 */
using System;
using System.Collections.Generic;

using LedLib2.LED_V4;


namespace LedLib2.JalmeVik
{
	public partial class FenleRio
	{
		/// <summary>
		/// Sets a single static colour on the device group that pph selects and returns the native
		/// result cast to GVLED_RESULT. Returns FAIL without any native call for an unlisted
		/// device. Exceptions are logged and turned into FAIL.
		/// </summary>
		public GVLED_RESULT SetPeriphsColor(GB_LED_PERIPHERALS pph, uint color)
		{
			GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
			if (!bInitSucc)
			{
				return GVLED_RESULT.GV_LED_API_FAIL;
			}

			try
			{
				switch (pph)
				{
					case GB_LED_PERIPHERALS.DEVICE_ALL:
						{
							// Masking keeps only the low 24 bits, so 0xFF123456 becomes 0x123456;
							// the top byte never reaches curSetting.
							curSetting.dwColor = color & 0xFFFFFF;
							curSetting.nSync = 1;
							// This branch passes -1 as the device index where the others pass
							// (int)pph, and nSync 1 marks the record as a broadcast.
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSet(-1, curSetting, 0);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA:
					case GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
					case GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE:
					case GB_LED_PERIPHERALS.DEVICE_VGA_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
						{
							// Only the colour and sync flag change; type, times and brightness
							// stay as the last call left them in curSetting.
							curSetting.dwColor = color & 0xFFFFFF;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N166:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N166_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N166_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N166_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_4:
						{
							// The N20-style families get a freshly built config, so shared state
							// is neither read nor changed; the colour is passed here without the
							// 24-bit mask.
							GVLED_VCFG_N20 cfg = new GVLED_VCFG_N20(1, 0, 100, 0, 1, color, 0, 0, 0);
							result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)pph, cfg);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_4:
						{
							GVLED_VCFG_N208SAX cfg = new GVLED_VCFG_N208SAX(1, 0, 100, 0, 1, 3, 0, color, 0, 0, 0);
							// The return value of this native call is not stored, so result stays
							// GV_LED_API_OK whatever the call reports.
							InvkGvLedApi.Gv208SAORUSXLedSet((int)pph, cfg);
						}
						break;
					//  N-30 
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_4:
						{
							// The colour goes into the first slot of lClrArr on the AllCfg part of
							// a freshly built record; as with the call above, the native result is
							// not stored.
							VCFG_N30_LED_CFG data = new VCFG_N30_LED_CFG(1);
							data.AllCfg = new GVLED_N30_CFG(1, 0, 100, 3, 0, 1);
							data.AllCfg.lClrArr[0] = color;
							InvkGvLedApi.GvVGAN30LedSet((int)pph, data);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_4:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_4:
						{
							// The water-cooled and WO N30 variants share one config shape, built
							// fresh from the raw colour; the native result is ignored.
							GVLED_N30WATER_CFG n30 = new GVLED_N30WATER_CFG(1, 0, 100, color, 1);
							InvkGvLedApi.GvN30WATERLedSet((int)pph, n30);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_4:
						{
							// Same config shape as the water-cooled N30 branch, but sent through
							// the Seltevia entry point.
							GVLED_N30WATER_CFG n30 = new GVLED_N30WATER_CFG(1, 0, 100, color, 1);
							InvkGvLedApi.GvN307SelteviaLedSet((int)pph, n30);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA_3RING:
					case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_3:
					case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_4:
						{
							// The same config is sent twice, first with nArea 1 and then with
							// nArea 4, so the colour is written to both areas.
							GVLED_N30WATER_CFG n30 = new GVLED_N30WATER_CFG(1, 0, 100, color, 1);
							n30.nArea = 1;
							InvkGvLedApi.GvN307SelteviaLedSet((int)pph, n30);
							// SpinUntil with a condition that is never true just blocks for the 50
							// ms timeout, so a gap always separates the two area writes.
							System.Threading.SpinWait.SpinUntil(() => false, 50);
							n30.nArea = 4;
							InvkGvLedApi.GvN307SelteviaLedSet((int)pph, n30);
						}
						break;

					case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_106K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_109K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_105K:
						{
							// Only slot 0 of clrArray is filled and nCount is set to 1, with
							// nGlobalClr 1, so one colour covers the whole keyboard; speed and
							// brightness already held in kcfg are sent again unchanged.
							kcfg.clrArray[0] = color & 0xFFFFFF;
							kcfg.nCount = 1;
							kcfg.nGlobalClr = 1;
							result = (GVLED_RESULT)InvkGvLedApi.GvKKBLedSet((int)pph, kcfg);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_XK700_104K:
					case GB_LED_PERIPHERALS.DEVICE_M_XM300:
					case GB_LED_PERIPHERALS.DEVICE_M_M3:
					case GB_LED_PERIPHERALS.DEVICE_M_M2:
					case GB_LED_PERIPHERALS.DEVICE_X_1070IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_1080IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_XTC700:
					case GB_LED_PERIPHERALS.DEVICE_X_XC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_XC700W:
					case GB_LED_PERIPHERALS.DEVICE_X_XH300:
					case GB_LED_PERIPHERALS.DEVICE_X_H5:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC700:
					case GB_LED_PERIPHERALS.DEVICE_X_P7:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC800:
					case GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX:
					case GB_LED_PERIPHERALS.DEVICE_X_AIO:
					case GB_LED_PERIPHERALS.DEVICE_X_208TIXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_AC700G:
					case GB_LED_PERIPHERALS.DEVICE_X_AIOV2:
					case GB_LED_PERIPHERALS.DEVICE_X_P1200W:
						{
							// These keyboards, mice and other peripherals take the same path as
							// the basic VGA group: edit curSetting and save it for this single
							// device.
							curSetting.dwColor = color & 0xFFFFFF;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_M_M5:
					case GB_LED_PERIPHERALS.DEVICE_M_M4:
						{
							// M5 and M4 mice get their own freshly built config holding the
							// unmasked colour, not curSetting.
							GVLED_M5CFG data = new GVLED_M5CFG(1, color, 10, 0, 1);
							result = (GVLED_RESULT)InvkGvLedApi.GvM5LedSet((int)pph, data);
						}
						break;

					default:
						return GVLED_RESULT.GV_LED_API_FAIL;
				}
			}
			catch (Exception ex)
			{
				LogFile.wrLog("[ex651]: SetPeriphsColor(), " + ex.Message, true);
				result = GVLED_RESULT.GV_LED_API_FAIL;
			}

			return result;
		}

		/// <summary>
		/// Changes animation speed for the selected device group. sp goes through GetSpeedTiming
		/// into three time values for the curSetting devices, or is stored as sp + 1 for the
		/// K7/K9/K1 keyboards. Devices without a case here, including every N20/N30 graphics
		/// family, get FAIL.
		/// </summary>
		public GVLED_RESULT SetPeriphsSpeed(GB_LED_PERIPHERALS pph, int sp)
		{
			GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
			uint T1 = 0;
			uint T2 = 0;
			uint T3 = 0;
			if (!bInitSucc)
			{
				return GVLED_RESULT.GV_LED_API_FAIL;
			}

			try
			{
				switch (pph)
				{
					case GB_LED_PERIPHERALS.DEVICE_ALL:
						{
							// GetSpeedTiming fills T1..T3 through ref parameters; they start at 0
							// only so they are definitely assigned before the call.
							GetSpeedTiming(sp, ref T1, ref T2, ref T3);
							curSetting.dwTime1 = T1;
							curSetting.dwTime2 = T2;
							curSetting.dwTime3 = T3;
							curSetting.nSync = 1;
							// Unlike SetPeriphsColor, this DEVICE_ALL call passes (int)pph as the
							// index and 0 as the last argument.
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSet((int)pph, curSetting, 0);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA:
					case GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
					case GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE:
					case GB_LED_PERIPHERALS.DEVICE_VGA_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
						{
							GetSpeedTiming(sp, ref T1, ref T2, ref T3);
							curSetting.dwTime1 = T1;
							curSetting.dwTime2 = T2;
							curSetting.dwTime3 = T3;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_106K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_109K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_105K:
						{
							// The keyboard speed is one-based relative to sp, so sp 0 is stored as
							// 1; the colour and brightness left in kcfg by earlier calls go along
							// with it.
							kcfg.nSpeed = sp + 1;
							result = (GVLED_RESULT)InvkGvLedApi.GvKKBLedSet((int)pph, kcfg);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_XK700_104K:
					case GB_LED_PERIPHERALS.DEVICE_M_XM300:
					case GB_LED_PERIPHERALS.DEVICE_M_M3:
					case GB_LED_PERIPHERALS.DEVICE_M_M5:
					case GB_LED_PERIPHERALS.DEVICE_M_M2:
					case GB_LED_PERIPHERALS.DEVICE_M_M4:
					case GB_LED_PERIPHERALS.DEVICE_X_1070IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_1080IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_XTC700:
					case GB_LED_PERIPHERALS.DEVICE_X_XC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_XC700W:
					case GB_LED_PERIPHERALS.DEVICE_X_XH300:
					case GB_LED_PERIPHERALS.DEVICE_X_H5:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC700:
					case GB_LED_PERIPHERALS.DEVICE_X_P7:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC800:
					case GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX:
						{
							// M5 and M4 are handled here through curSetting, not through the
							// GvM5LedSet path that SetPeriphsColor uses for them.
							GetSpeedTiming(sp, ref T1, ref T2, ref T3);
							curSetting.dwTime1 = T1;
							curSetting.dwTime2 = T2;
							curSetting.dwTime3 = T3;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					default:
						return GVLED_RESULT.GV_LED_API_FAIL;
				}
			}
			catch (Exception ex)
			{
				LogFile.wrLog("[ex652]: SetPeriphsSpeed(), " + ex.Message, true);
				result = GVLED_RESULT.GV_LED_API_FAIL;
			}

			return result;
		}

		/// <summary>
		/// Changes brightness for the selected device group with the same grouping as
		/// SetPeriphsSpeed. The value sent is always bright + 1, so bright 0 becomes 1 and bright 9
		/// becomes 10.
		/// </summary>
		public GVLED_RESULT SetPeriphsBright(GB_LED_PERIPHERALS pph, int bright)
		{
			GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
			if (!bInitSucc)
			{
				return GVLED_RESULT.GV_LED_API_FAIL;
			}

			try
			{
				switch (pph)
				{
					case GB_LED_PERIPHERALS.DEVICE_ALL:
						{
							// The DEVICE_ALL path edits only nMaxBright and the sync flag, so the
							// colour, type and times already in curSetting are broadcast again.
							curSetting.nMaxBright = bright + 1;
							curSetting.nSync = 1;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSet((int)pph, curSetting, 0);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA:
					case GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
					case GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE:
					case GB_LED_PERIPHERALS.DEVICE_VGA_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
						{
							curSetting.nMaxBright = bright + 1;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_106K:
					case GB_LED_PERIPHERALS.DEVICE_K_K7_109K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K9_105K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_104K:
					case GB_LED_PERIPHERALS.DEVICE_K_K1_105K:
						{
							// kcfg.nBright uses the same one-based shift as nMaxBright.
							kcfg.nBright = bright + 1;
							result = (GVLED_RESULT)InvkGvLedApi.GvKKBLedSet((int)pph, kcfg);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_XK700_104K:
					case GB_LED_PERIPHERALS.DEVICE_M_XM300:
					case GB_LED_PERIPHERALS.DEVICE_M_M3:
					case GB_LED_PERIPHERALS.DEVICE_M_M5:
					case GB_LED_PERIPHERALS.DEVICE_M_M2:
					case GB_LED_PERIPHERALS.DEVICE_M_M4:
					case GB_LED_PERIPHERALS.DEVICE_X_1070IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_1080IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_XTC700:
					case GB_LED_PERIPHERALS.DEVICE_X_XC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_XC700W:
					case GB_LED_PERIPHERALS.DEVICE_X_XH300:
					case GB_LED_PERIPHERALS.DEVICE_X_H5:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC700:
					case GB_LED_PERIPHERALS.DEVICE_X_P7:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC800:
					case GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX:
						{
							curSetting.nMaxBright = bright + 1;
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					default:
						return GVLED_RESULT.GV_LED_API_FAIL;
				}
			}
			catch (Exception ex)
			{
				LogFile.wrLog("[ex652]: SetPeriphsSpeed(), " + ex.Message, true);
				result = GVLED_RESULT.GV_LED_API_FAIL;
			}

			return result;
		}

		/// <summary>
		/// Builds a whole effect in curSetting (mode, colour, timing, brightness) and sends it to
		/// the selected device group. sp of -1 clears all three times instead of looking them up.
		/// curSetting is rewritten before the switch, so even an unsupported pph returning FAIL
		/// leaves the new values in the shared record for later calls.
		/// </summary>
		public GVLED_RESULT SetPphsEffect(GB_LED_PERIPHERALS pph, PERIPHERAL_LED_MODE mode, uint color, int sp, int bright, bool bPatchPulseTiming = true, int SyncN30Panel = 0)
		{
			GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
			uint T1 = 0;
			uint T2 = 0;
			uint T3 = 0;
			if (!bInitSucc)
			{
				return GVLED_RESULT.GV_LED_API_FAIL;
			}

			try
			{
				// The mode's numeric value is stored directly as nType; the DEVICE_ALL branch
				// tests this stored number, not the enum.
				curSetting.nType = (int)mode;
				curSetting.dwColor = color & 0xFFFFFF;
				if (sp != -1)
				{
					GetSpeedTiming(sp, ref T1, ref T2, ref T3);
					curSetting.dwTime1 = T1;
					curSetting.dwTime2 = T2;
					curSetting.dwTime3 = T3;
				}

				else
				{
					curSetting.dwTime1 = 0;
					curSetting.dwTime2 = 0;
					curSetting.dwTime3 = 0;
				}

				// Pulsing ignores the bright argument and always uses 10, the same value bright 9
				// gives in the else branch.
				if (mode == PERIPHERAL_LED_MODE.PULSING)
				{
					curSetting.nMaxBright = 10;
				}
				else
				{
					curSetting.nMaxBright = bright + 1;
				}

				switch (pph)
				{
					case GB_LED_PERIPHERALS.DEVICE_ALL:
						{
							// When patching is on and nType is 2, the call waits before the
							// broadcast for dwTime1 / 3 + sp + 100 ms. For example, dwTime1 300
							// and sp 2 give 100 + 102 = 202 ms, and sp -1 gives 0 + 99 = 99 ms
							// because the times were cleared. Passing false skips the wait.
							if (bPatchPulseTiming && curSetting.nType == 2)
							{
								System.Threading.Thread.Sleep((int)(curSetting.dwTime1 / 3 + (sp + 100)));
                            }

							curSetting.nSync = 1;
							// SyncN30Panel is passed through as the third native argument; the
							// other methods always pass 0 there.
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSet((int)pph, curSetting, SyncN30Panel);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_VGA:
					case GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
					case GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE:
					case GB_LED_PERIPHERALS.DEVICE_VGA_WO:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2:
					case GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_XK700_104K:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					// Only the 104K variants of the K7, K9 and K1 keyboards are accepted here, and
					// they are saved from curSetting rather than kcfg; the other keyboard variants
					// fall through to FAIL.
					case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_K_K1_104K:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					case GB_LED_PERIPHERALS.DEVICE_M_XM300:
					case GB_LED_PERIPHERALS.DEVICE_M_M3:
					case GB_LED_PERIPHERALS.DEVICE_M_M5:
					case GB_LED_PERIPHERALS.DEVICE_M_M2:
					case GB_LED_PERIPHERALS.DEVICE_M_M4:
					case GB_LED_PERIPHERALS.DEVICE_X_1070IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_1080IXEB:
					case GB_LED_PERIPHERALS.DEVICE_X_XTC700:
					case GB_LED_PERIPHERALS.DEVICE_X_XC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_XC700W:
					case GB_LED_PERIPHERALS.DEVICE_X_XH300:
					case GB_LED_PERIPHERALS.DEVICE_X_H5:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC700:
					case GB_LED_PERIPHERALS.DEVICE_X_P7:
					case GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE:
					case GB_LED_PERIPHERALS.DEVICE_X_ATC800:
					case GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX:
						{
							curSetting.nSync = 0;
							result = (GVLED_RESULT)InvkGvLedApi.GvLedSave((int)pph, curSetting);
						}
						break;
					default:
						return GVLED_RESULT.GV_LED_API_FAIL;
				}
			}
			catch (Exception ex)
			{
				LogFile.wrLog("[ex478]: SetPphsEffect(), " + ex.Message, true);
				result = GVLED_RESULT.GV_LED_API_FAIL;
			}

			return result;
		}

		/// <param name="select_card">
		/// Graphics card to configure.
		/// (0)	First card.
		/// (1)	Second card.
		/// (2)	Third card.
		/// (3)	Fourth card.
		/// </param>
		public GVLED_RESULT AdvancedSetN20Mode(int iDivision, N20_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
		{
			GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
			if (!bInitSucc)
			{
				return GVLED_RESULT.GV_LED_API_FAIL;
			}

			switch (select_card)
			{
				case 0:
					result = inner_AdvdSetN20Mode(GraphicsType, iDivision, mode, lstCSData, ref n20_config);
					break;
				case 1:
					result = inner_AdvdSetN20Mode(Graphics2Type, iDivision, mode, lstCSData, ref n20_config2);
					break;
				case 2:
					result = inner_AdvdSetN20Mode(Graphics3Type, iDivision, mode, lstCSData, ref n20_config3);
					break;
				case 3:
					result = inner_AdvdSetN20Mode(Graphics4Type, iDivision, mode, lstCSData, ref n20_config4);
					break;
				default:
					return GVLED_RESULT.GV_LED_API_FAIL;
			}
			return result;
		}
	}
}
