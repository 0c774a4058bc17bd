/*
 * Detects modules from one memory vendor and drives their LEDs through native StdCall exports. The
 * constructor checks manufacturer strings and SPD bytes from the XML file, then enumerates DIMM
 * handles, reads the LED count and sets each DIMM's mode, logging the outcome. SetColor and
 * TurnOff use the stored handles, count and colour buffer, and return ERROR_INVALID_OPERATION when
 * detection failed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LedLib2.RAMLed {
	class GeilRamLedObject_ENE {
		private const string ModuleName = "DramTest_geil.dll";
		public const uint ERROR_INVALID_OPERATION = 4317;
		public const uint ERROR_SUCCESS = 0;
		private bool bPlugFullDimm = true;

		byte pNull = 0;

		private bool bSkxCpu1;
		private string spdXml2 = "";
		private uint DimmCount;
		private uint[] DimmLightControl;
		private uint LedCount;
		private byte[] color;
		#region Flag_bCanControl
		public bool bCanControl { get; private set; }
		#endregion
		/// <summary>
		/// bPlugFullDimm becomes false when fewer than 8 modules are listed on an SKX system, or
		/// fewer than 4 otherwise. bCanControl is true only if every check and the native setup
		/// succeed.
		/// </summary>
		public GeilRamLedObject_ENE(string _spdxml, List<RamModuleInfo> lstRamInfos, bool bIsSkx = false) {
			bCanControl = false;
			bSkxCpu1 = bIsSkx;
			spdXml2 = _spdxml;
			if (bIsSkx) {
				if (lstRamInfos.Count < 8) { bPlugFullDimm = false; }
			}
			else {
				if (lstRamInfos.Count < 4) { bPlugFullDimm = false; }
			}
			bCanControl = IsGeilLedRamModule(lstRamInfos);
			if (bCanControl) {
				LogFile.wrLog("[dbg_846]: IsGeilLedRamModule.bCanControl is true.", false);
			}
			else {
				LogFile.wrLog("[dbg_847]: IsGeilLedRamModule.bCanControl is false.", false);
			}
		}
		#region EnumerateDram
		/// <param name="handles">uint[] handles = new uint[1]; DramCount = EnumerateDram(handles, 1);</param>
		/// <returns>Numbers of dram device you got</returns>
		[DllImport("DramTest_geil.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern uint EnumerateDram(uint[] handles, uint size);
		#endregion

		#region SetDramMode
		[DllImport("DramTest_geil.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern uint SetDramMode(uint handle, uint mode);

		#endregion

		#region SetDramColor
		[DllImport("DramTest_geil.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern uint SetDramColor(uint handle, byte[] color, uint size);
		#endregion

		#region GetDramColor
		[DllImport("DramTest_geil.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern uint GetDramColor(uint handle, byte[] color, uint size);
		#endregion

		#region GetDramLedCount
		[DllImport("DramTest_geil.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern uint GetDramLedCount(uint handle);
		#endregion

		#region TurnOff
		/// <summary>
		/// Writes black to every LED of every DIMM. When detection failed, it logs a warning and
		/// returns ERROR_INVALID_OPERATION instead.
		/// </summary>
		public uint TurnOff() {
			uint ret = 0;
			if (!bCanControl) {
				LogFile.wrLog("[warr_417]: IsGeilLedRamModule.TurnOff() - bCanControl is false.", true);
				return ERROR_INVALID_OPERATION;
			}
			SetColor(0, 0, 0);
			return ret;
		}
		#endregion

		#region SetColor
		public uint SetColor(int R, int G, int B) {
			uint ret = 0;
			if (!bCanControl) { return ERROR_INVALID_OPERATION; }
			// Fills three bytes per LED in R, B, G order; with LedCount 4, the 12 bytes repeat R,
			// B, G four times. Convert.ToByte throws OverflowException outside 0 to 255.
			for (uint i = 0; i < LedCount * 3; i += 3) {
				color[i] = Convert.ToByte(R);
				color[i + 1] = Convert.ToByte(B);
				color[i + 2] = Convert.ToByte(G);
			}
			// Every DIMM handle receives the same buffer, so all DIMMs show one colour.
			for (uint i = 0; i < DimmCount; i++) {
				SetDramColor(DimmLightControl[i], color, LedCount * 3);
			}
			return ret;
		}
		#endregion

		#region SetPattern
		public uint SetPattern(int iPattn) {
			return 0;
		}
		#endregion
		#region private_method
		private bool IsGeilLedRamModule(List<RamModuleInfo> lstRam) {
			bool bRet = true;
			// An empty list fails. A single module with another manufacturer string fails the
			// whole list, and each failing step is logged before returning false.
			if (lstRam.Count < 1) { return false; }
			try {
				foreach (var item in lstRam) {
					string manu = item.mManufacture.ToLower().Trim();
					if (manu != "golden empire") {
						LogFile.wrLog("[msg_116]: Identify Geil manufacture fail.", true);
						return false;
					}
				}
				if (!ChkCondition2()) {
					LogFile.wrLog("[msg_117]: Identify Geil ram module ChkCondition2 reutrn false.", true);
					return false;
				}
				// The first call, with no buffer, returns the DIMM count, and a count of 0 fails.
				// The array is then sized to that count, and the second call fills it with
				// handles.
				DimmCount = EnumerateDram(null, 0);
				LogFile.wrLog(string.Format("[dbg_232]: GeilRamLedObject_ENE, DimmCount = {0}", DimmCount), false);
				if (DimmCount <= 0) { return false; }
				DimmLightControl = new uint[DimmCount];
				EnumerateDram(DimmLightControl, DimmCount);
				// The LED count comes from the first handle only and sizes the shared buffer for
				// every DIMM; a count of 0 fails detection.
				LedCount = GetDramLedCount(DimmLightControl[0]);
				LogFile.wrLog(string.Format("[dbg_452]: GeilRamLedObject_ENE, LedCount = {0}", LedCount), false);
				if (LedCount <= 0) { return false; }
				color = new byte[LedCount * 3];
				for (uint j = 0; j < DimmCount; j++) {
					SetDramMode(DimmLightControl[j], 1);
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
			xmlDoc.XmlResolver = null;
			try {
				// There is no existence check, so a missing or malformed file makes Load throw,
				// which is logged and returns false. The number of root children sets how many
				// modules are checked. For each index, the i-th occurrence of each of the three
				// tags must match its expected text exactly.
				xmlDoc.Load(spdXml2);
				int count = xmlDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count;
				for (int i = 0; i < count; i++) {
					string byte_496 = xmlDoc.SelectNodes("//X1F0")[i].InnerText;
					string byte_497 = xmlDoc.SelectNodes("//X1F1")[i].InnerText;
					string byte_498 = xmlDoc.SelectNodes("//X1F2")[i].InnerText;
					if (byte_496 != "3" || byte_497 != "1" || byte_498 != "1") {
						return false;
					}
				}
			}
			catch (Exception ex) {
				LogFile.wrLog("[ex202]: ChkCondition2(), " + ex.Message, true);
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
						spdXml2 = spdXml2.Insert(0, path);
					}
					else { bRet = false; }
				}
				else { bRet = false; }
			}
			catch (Exception ex) {
				bRet = false;
				LogFile.wrLog("[ex736]: GetSpdXmlPath(), " + ex.Message, true);
			}
			finally {
				if (pRegistryKey != null) {
					pRegistryKey.Close();
				}
			}
			return bRet;
		}
		#endregion
	}
}
