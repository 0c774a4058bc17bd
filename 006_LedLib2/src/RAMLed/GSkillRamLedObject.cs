/*
 * Detects memory modules from one vendor and drives their LEDs through native SDK exports. The
 * constructor checks the module list. On success it enumerates DIMM handles, reads the LED count
 * and sets each DIMM's light mode, keeping the handles, the count and a shared colour buffer in
 * fields. SetColor and TurnOff rely on that state and return ERROR_INVALID_OPERATION when
 * detection failed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LedLib2.RAMLed {
	class GSkillRamLedObject {
		private const string ModuleName = "GskillSdk.dll";
		public const uint ERROR_INVALID_OPERATION = 4317;
		public const uint ERROR_SUCCESS = 0;
		private bool bPlugFullDimm = true;
		byte pNull = 0;

		private bool bSkxCpu1;
		private uint DimmCount;
		private uint[] DimmLightControl;
		private uint LedCount;
		private byte[] color;
		#region Flag_bCanControl
		public bool bCanControl { get; private set; }
		#endregion

		/// <summary>
		/// bPlugFullDimm becomes false when fewer than 8 modules are listed on an SKX system, or
		/// fewer than 4 otherwise. bCanControl ends true only if both the module checks and the
		/// native setup succeed.
		/// </summary>
		public GSkillRamLedObject(List<RamModuleInfo> lstRamInfos, bool bIsSkx = false) {
			bCanControl = false;
			bSkxCpu1 = bIsSkx;
			if (bIsSkx) {
				if (lstRamInfos.Count < 8) { bPlugFullDimm = false; }
			}
			else {
				if (lstRamInfos.Count < 4) { bPlugFullDimm = false; }
			}
			bCanControl = IsGSkillLedRamModule(lstRamInfos);
		}
		#region EnumerateDram
		/// <param name="handles">uint[] handles = new uint[1]; DramCount = EnumerateGskillDram(handles, 1);</param>
		/// <returns>Numbers of dram device you got</returns>
		[DllImport("GskillSdk.dll", EntryPoint = "EnumerateGSkillDramControl", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint EnumerateGskillDram(uint[] handles, uint size);
		#endregion

		#region SetDramMode
		[DllImport("GskillSdk.dll", EntryPoint = "SetGSkillDramLightMode", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint SetGSkillDramMode(uint handle, uint mode);

		#endregion

		#region SetDramColor
		[DllImport("GskillSdk.dll", EntryPoint = "SetGSkillDramLightColor", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint SetGSkillDramColor(uint handle, byte[] color, uint size);
		#endregion

		#region GetDramColor
		[DllImport("GskillSdk.dll", EntryPoint = "GetGSkillDramLightColor", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint GetGSkillDramColor(uint handle, byte[] color, uint size);
		#endregion

		#region GetDramLedCount
		[DllImport("GskillSdk.dll", EntryPoint = "GetGSkillDramLightCount", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint GetGSkillDramLedCount(uint handle);
		#endregion

		#region ReleaseGSkillDramControl
		[DllImport("GskillSdk.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern uint ReleaseGSkillDramControl(uint handle);
		#endregion

		#region TurnOff
		/// <summary>
		/// Writes black (0, 0, 0) to every LED of every DIMM. When detection failed, it logs a
		/// warning and returns ERROR_INVALID_OPERATION instead.
		/// </summary>
		public uint TurnOff() {
			uint ret = 0;
			if (!bCanControl) {
				LogFile.wrLog("[warr_415]: GSkillRamLedObject.TurnOff() - bCanControl is false.", true);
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
			// Fills the buffer three bytes per LED in R, B, G order, so with LedCount 5 the 15
			// bytes repeat R, B, G five times. Convert.ToByte throws OverflowException for values
			// outside 0 to 255.
			for (uint i = 0; i < LedCount * 3; i += 3) {
				color[i] = Convert.ToByte(R);
				color[i + 1] = Convert.ToByte(B);
				color[i + 2] = Convert.ToByte(G);
			}
			// The same buffer and length go to every DIMM handle, so all DIMMs show one colour.
			for (uint i = 0; i < DimmCount; i++) {
				SetGSkillDramColor(DimmLightControl[i], color, LedCount * 3);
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
		private bool IsGSkillLedRamModule(List<RamModuleInfo> lstRam) {
			bool bRet = true;
			List<byte> lst = new List<byte>();
			lst.Add(0x40);
			lst.Add(0x42);
			lst.Add(0x44);
			lst.Add(0x46);
			// An empty list fails detection. Every module must carry an accepted manufacturer
			// string and a non-empty part number whose first three characters, lower-cased, match
			// the prefix. A part number shorter than three characters makes Substring throw, and
			// the catch turns that into false.
			if (lstRam.Count < 1) { return false; }
			try {
				foreach (var item in lstRam) {
					string manu = item.mManufacture.ToLower().Trim();
					if (manu != "g skill intl" && manu != "qidan") { return false; }
					if (String.IsNullOrEmpty(item.mPartNumber)) { return false; }
					if (item.mPartNumber.ToLower().Trim().Substring(0, 3) != "f4-") { return false; }
				}
				// The first call, with no buffer, returns the DIMM count. The array is sized to
				// that count, and the second call fills it with handles.
				DimmCount = EnumerateGskillDram(null, 0);
				if (DimmCount <= 0) { return false; }
				DimmLightControl = new uint[DimmCount];
				EnumerateGskillDram(DimmLightControl, DimmCount);
				// The LED count is read from the first handle only and used for every DIMM.
				LedCount = GetGSkillDramLedCount(DimmLightControl[0]);
				if (LedCount <= 0) { return false; }
				color = new byte[LedCount * 3];
				for (uint i = 0; i < DimmCount; i++) {
					SetGSkillDramMode(DimmLightControl[i], 1);
				}
			}
			catch (Exception) {
				bRet = false;
			}
			return bRet;
		}
		#endregion
	}
}
