/*
 * Drives LED effects on one vendor's memory modules through a native SMBus library. The
 * constructor accepts the modules only if every manufacturer string matches, the SPD XML file
 * passes byte checks and SMBus initialisation succeeds; the finalizer shuts SMBus down in that
 * case. SetLedEffect sends OFF and static colours at once and runs breathing, flash and rainbow
 * effects on a background thread that loops forever. It stops any earlier thread first, so at most
 * one effect thread is alive per object. The thread reads galMode, galColor and galSp, which
 * SetLedEffect writes before starting it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Xml;
using System.IO;

namespace LedLib2.RAMLed {
	public class GalaxRamLedObject {
		private const string ModuleName = "MsIo32_Galax.dll";
		/// <summary>
		/// Indexed by speed_Lv for breathing, so levels above 5 throw ArgumentOutOfRangeException;
		/// each value is split into 25 sleep steps per dimming or brightening pass.
		/// </summary>
		private List<ushort> BreathTiming = new List<ushort>() { 1200, 1000, 800, 600, 400, 200 };
		private List<ushort> RainbowTiming = new List<ushort>() { 60, 50, 40, 30, 20, 10 };
		public const uint ERROR_INVALID_OPERATION = 4317;
		public const uint ERROR_NOT_SUPPORTED = 50;
		public const uint ERROR_SUCCESS = 0;
		private string CurrentPath4 = "";
		private string spdXml = "";
		private ushort galSp = 0;
		private uint galColor = 0;
		private bool bPollingLED = false;
		private GalaxLedMode galMode = GalaxLedMode.Static;

		private GalaxLedMode curMode = GalaxLedMode.Static;
		private Thread galLedEffThd;
		#region Flag_bCanControl
		public bool bCanControl { get; private set; }
		#endregion
		public GalaxRamLedObject(string _spdxml, List<RamModuleInfo> lstRamInfos) {
			bCanControl = false;
			spdXml = _spdxml;
			bCanControl = CheckRamModule(lstRamInfos);
		}
		/// <summary>
		/// Shuts the native SMBus access down when the object is collected, but only if this
		/// object initialised it.
		/// </summary>
		~GalaxRamLedObject() {
			if (bCanControl) {
				ShutdownSMB();
			}
		}
		#region InitializeSMB
		[DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern bool InitializeSMB(IntPtr hwnd);
		#endregion

		#region SetGAEffect
		[DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern void SetGAEffect(Byte Reserve0, Byte LedMode, Byte MaxBrightness, Byte MinBrightness, UInt32 dwColor, UInt16 wTime0, UInt16 wTime1, UInt16 wTime2, Byte CtrlVal0, Byte CtrlVal1);
		#endregion

		#region RGBSMBCMD
		[DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern void RGBSMBCMD(Byte para_1, Byte para_2, Byte para_3, Byte para_4);
		#endregion

		#region SetGalaxEffect
		[DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern void SetGalaxEffect(Byte LedMode, UInt16 Speed, Byte ColorIndex, UInt32 dwColor);
		#endregion

		#region ShutdownSMB
		[DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern void ShutdownSMB();
		#endregion
		#region public_method
		public uint SetLedEffect(byte R, byte G, byte B, GalaxLedMode mode, byte speed_Lv) {
			uint ret = 0;
			// Packs an opaque ARGB value; for example R 255, G 128, B 0 gives 0xFFFF8000.
			UInt32 uiColor = 0xff000000 | ((UInt32)R << 16) | ((UInt32)G << 8) | B;
			// Stopping first keeps a running effect thread from overwriting the new setting.
			StopLedEffectThread();
			switch (mode) {
				case GalaxLedMode.OFF:
				case GalaxLedMode.Static:
					// OFF and Static pass the enum value straight through as the native mode byte,
					// with speed and colour index 0.
					SetGalaxEffect((byte)mode, 0, 0, uiColor);
					break;
				case GalaxLedMode.Breathing:
					galMode = mode;
					this.galColor = uiColor;
					// Breathing turns the level into a period through BreathTiming. Flash and
					// rainbow keep the raw level, which the thread uses as a row index into timing
					// tables.
					galSp = BreathTiming[speed_Lv];
					galLedEffThd = new Thread(GalaxLedEffThread);
					galLedEffThd.IsBackground = true;
					galLedEffThd.Start();
					break;
				case GalaxLedMode.Flash:
				case GalaxLedMode.DoubleFlash:
					galMode = mode;
					this.galColor = uiColor;
					galSp = speed_Lv;
					galLedEffThd = new Thread(GalaxLedEffThread);
					galLedEffThd.IsBackground = true;
					galLedEffThd.Start();
					break;
				case GalaxLedMode.Rainbow:
					galMode = mode;
					this.galColor = uiColor;
					galSp = speed_Lv;
					galLedEffThd = new Thread(GalaxLedEffThread);
					galLedEffThd.IsBackground = true;
					galLedEffThd.Start();
					break;
				case GalaxLedMode.Aurora:
				case GalaxLedMode.Marquee:
				case GalaxLedMode.Twinkling:
				case GalaxLedMode.ColorCycle:
					// These modes only stop any running effect and send nothing.
					break;
				default:
					// Any other mode shows uiColor with mode byte 1, the same mode the effect
					// thread uses for every colour it writes.
					SetGalaxEffect(1, 0, 0, uiColor);
					break;
			}
			return ret;
		}
		#endregion
		public uint DarkOff() {
			return SetLedEffect(0, 0, 0, GalaxLedMode.OFF, 0);
		}
		#region private_method
		private bool CheckRamModule(List<RamModuleInfo> lstRam) {
			bool bRet = true;
			// An empty list fails. Any module with another manufacturer string fails the whole
			// check, and an exception such as a null manufacturer also yields false. SMBus is
			// initialised with a zero window handle, and only after the SPD check passes.
			if (lstRam.Count < 1) { return false; }
			try {
				foreach (var item in lstRam) {
					string manu = item.mManufacture.ToLower().Trim();
					if (manu != "galaxy microsystems" && manu != "ht micron") { return false; }
				}
				bRet = ChkCondition2();
				if (bRet) {
					bRet = InitializeSMB((IntPtr)0);
				}
			}
			catch (Exception) {
				bRet = false;
			}
			return bRet;
		}
		private bool ChkCondition2() {
			bool bRet = true;
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops loading from fetching external resources referenced by the
			// document.
			xmlDoc.XmlResolver = null;
			try {
				if (!File.Exists(spdXml)) {
					return false;
				}
				xmlDoc.Load(spdXml);
				// The number of children under the root sets how many modules are checked, and
				// zero children pass. A missing root throws NullReferenceException, which gives
				// false. For index i, the loop reads the i-th occurrence of each tag, so fewer
				// tags than children also throws and gives false. Values are compared as exact
				// text.
				int count = xmlDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count;
				for (int i = 0; i < count; i++) {
					string byte_240 = xmlDoc.SelectNodes("//X140")[i].InnerText;
					string byte_241 = xmlDoc.SelectNodes("//X141")[i].InnerText;
					string byte_321 = xmlDoc.SelectNodes("//X161")[i].InnerText;
					string byte_322 = xmlDoc.SelectNodes("//X162")[i].InnerText;
					string byte_328 = xmlDoc.SelectNodes("//X168")[i].InnerText;
					if (byte_240 != "136" || byte_241 != "146") { return false; }
					if (byte_321 != "77" || byte_322 != "73") { return false; }
					if (byte_328 != "69" && byte_328 != "70") { return false; }
				}
			}
			catch (Exception) {
				bRet = false;
			}
			return bRet;
		}
		private bool GetSpdXmlPath() {
			bool bRet = true;
			RegistryKey pRegistryKey = Registry.LocalMachine;
			string keyPath = "SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\EasyTuneEngineService";
			try {
				pRegistryKey = pRegistryKey.OpenSubKey(keyPath, true);
				if (pRegistryKey != null) {
					string pathString = pRegistryKey.GetValue("Path", "").ToString();
					int lastSlash = pathString.LastIndexOf('\\');
					if (lastSlash != -1) {
						string path = pathString.Substring(0, lastSlash + 1);
						spdXml = spdXml.Insert(0, path);
					}
					else { bRet = false; }
				}
				else { bRet = false; }
			}
			catch (Exception) {
				bRet = false;
			}
			finally {
				if (pRegistryKey != null) {
					pRegistryKey.Close();
				}
			}
			return bRet;
		}
		#endregion
		#region private_thread
		private void GalaxLedEffThread() {
			int steps = 25;
			int dimming = 1;
			int pauseMs = 100;
			int colorUInt = 0;
			double hue = 0.0;
			double sat = 0.0;
			double lum = 0.0;
			double curLum = 0.5;
			double lumStep = 0.02;
			Color color = Color.FromArgb((int)galColor);
			if (galMode == GalaxLedMode.Breathing) {
				// Keeps the colour's hue and saturation while lightness starts at 0.5. It moves by
				// 0.02 twenty-five times down to about 0 and back, pausing 100 ms at each end. At
				// level 0, 1200 / 25 gives 48 ms per step, or about 1.2 s per pass.
				ColorUtil.RGB2HSL(color, out hue, out sat, out lum);
				int stepDelay = galSp / steps;
				SetGalaxEffect(1, 0, 0, galColor);
				if (pauseMs > 0) {
					Thread.Sleep(pauseMs);
				}
				while (true) {
					if (dimming == 1) {
						int i = steps - 1;
						while (i > -1) {
							curLum -= lumStep;
							color = ColorUtil.HSL2RGB(hue, sat, curLum);
							colorUInt = color.ToArgb();
							SetGalaxEffect(1, 0, 0, (uint)colorUInt);
							Thread.Sleep(stepDelay);
							i--;
						}
						dimming = 0;
						if (pauseMs > 0) {
							Thread.Sleep(pauseMs);
						}
					}
					else {
						int i = 1;
						while (i < steps + 1) {
							curLum += lumStep;
							color = ColorUtil.HSL2RGB(hue, sat, curLum);
							colorUInt = color.ToArgb();
							SetGalaxEffect(1, 0, 0, (uint)colorUInt);
							Thread.Sleep(stepDelay);
							i++;
						}
						dimming = 1;
						if (pauseMs > 0) {
							Thread.Sleep(pauseMs);
						}
					}
				}
			}
			else if (galMode == GalaxLedMode.Flash || galMode == GalaxLedMode.DoubleFlash) {
				int MsTimer, MsTimer_2, MsTimer_3;
				int offMs = 0;
				int restMs = 0;
				int flashCount = 1;
				if (galMode == GalaxLedMode.Flash) {
					flashCount = 1;
					MsTimer = LEDTiming.DDR_FlashTiming[galSp, 0];
					MsTimer_2 = LEDTiming.DDR_FlashTiming[galSp, 1];
					MsTimer_3 = LEDTiming.DDR_FlashTiming[galSp, 2];
				}
				else {
					flashCount = 2;
					MsTimer = LEDTiming.DDR_DFlashTiming[galSp, 0];
					MsTimer_2 = LEDTiming.DDR_DFlashTiming[galSp, 1];
					MsTimer_3 = LEDTiming.DDR_DFlashTiming[galSp, 2];
				}
				// The subtractions treat the table row as cumulative times: on until MsTimer, off
				// until MsTimer_2, and the cycle ends at MsTimer_3. For a double flash with a row
				// of 100, 300, 1000, the LEDs go on 100 and off 200 twice, then rest 1000 - 600 =
				// 400. Off is opaque black 0xff000000.
				offMs = MsTimer_2 - MsTimer;
				restMs = MsTimer_3 - MsTimer_2 * flashCount;
				while (true) {
					for (int i = 0; i < flashCount; i++) {
						SetGalaxEffect(1, 0, 0, galColor);
						Thread.Sleep(MsTimer);
						SetGalaxEffect(1, 0, 0, 0xff000000);
						Thread.Sleep(offMs);
					}
					if (restMs > 0) {
						Thread.Sleep(restMs);
					}
				}
			}
			else if (galMode == GalaxLedMode.Rainbow) {
				int MsTimer_ch = 0;
				int hueDeg = 0;
				steps = 3;
				// The hue counter advances 3 per step, giving 10 steps per 30-degree segment. Each
				// step sleeps a tenth of column 1, but at multiples of 30, including the start, it
				// sleeps column 0 minus column 1. Since 3 divides 360, hueDeg hits 360 exactly and
				// wraps to 0.
				int stepsPer30 = 30 / steps;
				MsTimer_ch = IT8297.MCU_8297.CycleTiming[galSp, 1] / stepsPer30;
				pauseMs = IT8297.MCU_8297.CycleTiming[galSp, 0] - IT8297.MCU_8297.CycleTiming[galSp, 1];
				HSLObject hsl = new HSLObject();
				hsl.Init_Obj(0.0, 9, steps);
				while (true) {
					int argb = hsl.GetColor().ToArgb();
					SetGalaxEffect(1, 0, 0, (uint)argb);
					if ((hueDeg % 30) != 0) {
						Thread.Sleep(MsTimer_ch);
					}
					else {
						Thread.Sleep(pauseMs);
					}
					hueDeg += steps;
					if (hueDeg == 360) {
						hueDeg = 0;
					}
				}
			}
		}
		private void StopLedEffectThread() {
			// Abort ends the endless effect loop, and clearing the field lets the next
			// SetLedEffect start a fresh thread.
			if (galLedEffThd != null && galLedEffThd.IsAlive) {
				galLedEffThd.Abort();
				galLedEffThd = null;
			}
		}
		#endregion
	}
}
