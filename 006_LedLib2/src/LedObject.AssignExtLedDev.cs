/*
 * Builds the list of external lighting devices in lstExtLedDev and places them on one shared index
 * line that begins right after the board's own zones. Two counters advance together: ledIdx moves
 * forward by the number of slots each device occupies, and divis_for_random moves forward by one
 * for each device entry. Each ExtLedDevInfo captures both counters at the moment its entry is
 * added. Devices are visited in a fixed order (RAM, input devices, storage, fan box, monitors,
 * dongles, the gb_led_periphs group, then up to four graphics cards), so moving a block changes
 * every later device's indices. Per-device start-index and block-width fields are filled along the
 * way, and iMaxDivis receives the final slot count.
 */
using Norrano.ULightingEffects.Devices;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Threading;

namespace LedLib2
{
	public partial class LedObject
	{
		/// <summary>
		/// Reads detection results that must already be stored in the device objects and flags it
		/// checks; the layout is computed from them. Calling it again rebuilds the list from
		/// nothing, because lstExtLedDev is cleared. Start-index fields other than FanBox_StartIdx
		/// are written only when their device is found, so for an absent device they keep whatever
		/// an earlier call left.
		/// </summary>
		private void AssignExtLedDev()
		{
			// ledIdx is the next free slot on the shared index line; the -1 is always replaced by
			// one of the branches that follow before it is used.
			int ledIdx = -1;
			// Reset so that FanBox_StartIdx reads -1 whenever the fan box check further down
			// fails; no other start-index field gets this reset.
			this.FanBox_StartIdx = -1;
			// Only the first true flag counts, in this order: bUseIT7236, then bUseIT8295, then
			// bUseIT8297 or bUseIT5702. A board with several flags set starts after the zone count
			// of the earliest one.
			if (this.bUseIT7236)
			{
				// The chained assignment starts both counters at the same zone count. If
				// it7236_max_divs were 5, the first external device would get slot 5 and ordinal
				// 5.
				ledIdx = (this.divis_for_random = this.it7236_max_divs);
			}
			else if (this.bUseIT8295)
			{
				ledIdx = (this.divis_for_random = this.it8295_max_divs);
			}
			else if (this.bUseIT8297 || this.bUseIT5702)
			{
				ledIdx = (this.divis_for_random = this.it8297_max_divs);
			}
			else
			{
				// Fallback when none of the board flags is set: ledIdx comes from monoPaltform. On
				// this path divis_for_random is not assigned and keeps the value it already holds.
				MonocPlatform monocPaltform = this.monoPaltform;
				// Unsigned range test. Subtracting MonocPlatform.IT7236 and casting to uint is
				// true only for the nine enum values IT7236 through IT7236 + 8. A value below
				// IT7236 wraps to a huge unsigned number and fails the test. For example, IT7236 +
				// 3 gives 3, which passes; IT7236 - 1 gives 0xFFFFFFFF, which fails.
				if ((uint)(monocPaltform - MonocPlatform.IT7236) <= 8U)
				{
					// Platforms in that range keep slots 0 and 1 for themselves, so external
					// devices start at slot 2.
					ledIdx = 2;
				}
				else
				{
					// Any other platform reserves nothing, and the first external device takes
					// slot 0.
					ledIdx = 0;
				}
			}
			// Clearing makes repeated calls rebuild the list instead of appending duplicate
			// entries with stale indices.
			if (this.lstExtLedDev.Count > 0)
			{
				this.lstExtLedDev.Clear();
			}
			// RAM is placed first and only when RAM sync is on and a RAM object exists. Without
			// either, the next device takes the starting slot.
			if (this.bSyncRAM && ram_led_obj != null)
			{
				// Most RAM kinds occupy one slot. The two cases that set EneLed_StartIdx widen
				// this to a per-module block. ramSupported records whether any case matched.
				int ramLedCount = 1;
				bool ramSupported = true;
				// Each recognised manufacturer maps to exactly one ExtLedDev value and adds one
				// entry at the current counters. The counters are advanced once after the switch
				// rather than in each case.
				switch ((LedLib2.RAMLed.RAM_Manufacturer)this.ram_led_obj.Manufacturer)
				{
				case LedLib2.RAMLed.RAM_Manufacturer.Kingston:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Kingston_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Corsair:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Corsair_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Corsair_V2:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Corsair_RAM_V2, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Apacer:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Apacer_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Micron:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Micron_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.DDR_Use_IT8295:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.DDR_USE_IT8295, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_DDR_USE_IT8295, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.SELTEVIA_DDR_Use_IT8295_V2:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_DDR_V2, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.ENE_TECH:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Ene_Tech, ExtLedDevCategory.Ram));
					// Records where this RAM block begins so individual LEDs can be addressed
					// later. The block width is modules times LEDs per module: with eneRams = 4
					// and eneLeds = 5, the RAM takes 20 slots.
					this.EneLed_StartIdx = ledIdx;
					ramLedCount = this.eneRams * this.eneLeds;
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Patriot:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Patriot_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Patriot_UH:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Patriot_UH_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Ballistix:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Ballistix_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Galax:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Galax_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.DDR_Use_IT8232:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VCOLOR_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.SELTEVIA_Mixed:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_RAM_MIXED, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.SELTEVIA_ENE:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_Ene_RAM, ExtLedDevCategory.Ram));
					// Same layout as the ENE_TECH case: the start index is recorded, and the width
					// is eneRams * eneLeds.
					this.EneLed_StartIdx = ledIdx;
					ramLedCount = this.eneRams * this.eneLeds;
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.Kingston_D5:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.KINGSTOM_D5_RAM, ExtLedDevCategory.Ram));
					break;
				case LedLib2.RAMLed.RAM_Manufacturer.NuvoTon:
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.NUVOTON_D5_RAM, ExtLedDevCategory.Ram));
					break;
				// An unrecognised manufacturer adds no entry and, through ramSupported, leaves
				// both counters untouched.
				default:
					ramSupported = false;
					break;
				}
				// Advances by the RAM block width and one ordinal. Starting at 8, a single-slot
				// RAM moves ledIdx to 9, while a 4 × 5 block moves it to 28; divis_for_random
				// rises by 1 in both cases.
				if (ramSupported)
				{
					ledIdx += ramLedCount;
					this.divis_for_random++;
				}
			}
			// Each capability flag on this object adds one single-slot entry, and both flags may
			// be true. The keyboard entry always comes before the mouse entry.
			if (this.gsk_ldev_obj != null)
			{
				if (this.gsk_ldev_obj.KM780_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GSK_KM780, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.gsk_ldev_obj.MX780_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GSK_MX780, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
			}
			else
			{
				// A missing object is only logged. Layout continues with the next device group,
				// and no slots are taken.
				LogFile.wrLog("[err_268]: gsk_ldev_obj is null", true);
			}
			// Each true capability flag adds one single-slot entry in the order written. Several
			// may be true at once, and each one shifts all later devices by one slot.
			if (this.cm_ldev_obj != null)
			{
				if (this.cm_ldev_obj.DEV_MKeys_L_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_L, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MKeys_S_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_S, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MKeys_L_White_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_L_White, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MKeys_M_White_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_M_White, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MKeys_M_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_M, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MKeys_S_White_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MKeys_S_White, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MMouse_L_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MMouse_L, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MMouse_S_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MMouse_S, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MMouse_520_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MM520, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cm_ldev_obj.DEV_MMouse_530_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CoolerMaster_DEV_MM530, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
			}
			// Same pattern: one slot per controllable device, with the keyboard placed before the
			// mouse.
			if (this.cr_ldev_obj != null)
			{
				if (this.cr_ldev_obj.DEV_K08_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Creative_K08, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				if (this.cr_ldev_obj.DEV_M04_CanControl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Creative_M04, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
			}
			// Needs both a non-null object and bCanControl. The && short-circuits, so bCanControl
			// is never read through a null reference.
			if (this.pcie_md2_card_ldev_obj != null && this.pcie_md2_card_ldev_obj.bCanControl)
			{
				this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.LiteOn_PCIeSSD, ExtLedDevCategory.Case));
				ledIdx++;
				this.divis_for_random++;
			}
			// One slot for this drive when its object exists and reports IsSupported.
			bool diskSupported = this.pdmDisk != null && this.pdmDisk.IsSupported;
			if (diskSupported)
			{
				this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.KLEVV_MDot2_SSD, ExtLedDevCategory.MDot2SSD));
				ledIdx++;
				this.divis_for_random++;
			}
			// The loop below runs only when pdmLedDevs exists and reports support. Otherwise
			// dicMiscDevs is not read here at all.
			bool miscDevsSupported = this.pdmLedDevs != null && this.pdmLedDevs.IsSupported;
			if (miscDevsSupported)
			{
				// Only each pair's key is used to pick the device type; the int value is not read
				// by this method. Each recognised key adds one single-slot entry.
				foreach (KeyValuePair<UleMiscDeviceVendor, int> item in this.dicMiscDevs)
				{
					switch (item.Key)
					{
					case UleMiscDeviceVendor.EneTechSSDCtrl:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Ene_Tech_PCIe_SSD, ExtLedDevCategory.PCIeSSD));
						break;
					case UleMiscDeviceVendor.WDSSDCtrl:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.WD_AN1500, ExtLedDevCategory.PCIeSSD));
						break;
					case UleMiscDeviceVendor.WDD50SSDCtrl:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.WD_D50, ExtLedDevCategory.PCIeSSD));
						break;
					case UleMiscDeviceVendor.JMICRONSSDCtrl:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.JMICRON, ExtLedDevCategory.PCIeSSD));
						break;
					case UleMiscDeviceVendor.FlexMPCIeSSD:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.FLEXM, ExtLedDevCategory.PCIeSSD));
						break;
					case UleMiscDeviceVendor.ECMousepad:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.EC_MousePad, ExtLedDevCategory.LedPad));
						break;
					case UleMiscDeviceVendor.Databyte:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.DATABYTE, ExtLedDevCategory.ExternalStorage));
						break;
					case UleMiscDeviceVendor.Surfire:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SureFire, ExtLedDevCategory.ExternalStorage));
						break;
					// continue skips the shared increments below, so an unrecognised vendor takes
					// neither a slot nor an ordinal.
					default:
						continue;
					}
					// Shared by every matched case above: each misc device takes exactly one slot
					// and one ordinal.
					ledIdx++;
					this.divis_for_random++;
				}
			}
			// The fan box counts as connected when uConnected equals zero. A non-zero value or a
			// null object leaves FanBox_StartIdx at -1.
			bool fanBoxConnected = this.fanboxObj != null && this.fanboxObj.uConnected == 0U;
			if (fanBoxConnected)
			{
				// The start slot is stored before ledIdx moves, so it points at the first of the
				// fan box's slots.
				this.FanBox_StartIdx = ledIdx;
				this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_FanBox, ExtLedDevCategory.FanBox));
				// The fan box takes a fixed 16-slot block. Starting at 28, its slots are 28 to 43,
				// and the next device begins at 44.
				ledIdx += 16;
				this.divis_for_random++;
			}
			// Monitors are placed back to back. AOR_Monitor_StartIdx marks where the first monitor
			// begins, and later monitors follow without gaps.
			bool hasMonitors = this.monitor_led_obj != null && this.monitor_led_obj.DevicesCount > 0;
			if (hasMonitors)
			{
				this.AOR_Monitor_StartIdx = ledIdx;
				for (int i = 0; i < this.monitor_led_obj.DevicesCount; i++)
				{
					// The nested checks act as a four-way match on the model. A model outside
					// these four adds no entry and takes no slots, so the next monitor takes its
					// place.
					LedDevsUseIT8295.MonitorModel mModel = this.monitor_led_obj.lstMonitor[i].mModel;
					if (mModel != LedDevsUseIT8295.MonitorModel.Inch_25)
					{
						if (mModel != LedDevsUseIT8295.MonitorModel.Inch_27)
						{
							if (mModel != LedDevsUseIT8295.MonitorModel.Curved_27)
							{
								if (mModel == LedDevsUseIT8295.MonitorModel.Inch_32)
								{
									this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_Monitor_32, ExtLedDevCategory.Monitor));
									// Each monitor's width comes from its own iMaxDivs. Starting
									// at 44, monitors with iMaxDivs 10 and 12 take slots 44 to 53
									// and 54 to 63.
									ledIdx += this.monitor_led_obj.lstMonitor[i].iMaxDivs;
									this.divis_for_random++;
								}
							}
							else
							{
								this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_CurvMonitor_27, ExtLedDevCategory.Monitor));
								ledIdx += this.monitor_led_obj.lstMonitor[i].iMaxDivs;
								this.divis_for_random++;
							}
						}
						else
						{
							this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_Monitor_Model_0, ExtLedDevCategory.Monitor));
							ledIdx += this.monitor_led_obj.lstMonitor[i].iMaxDivs;
							this.divis_for_random++;
						}
					}
					else
					{
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_Monitor_25, ExtLedDevCategory.Monitor));
						ledIdx += this.monitor_led_obj.lstMonitor[i].iMaxDivs;
						this.divis_for_random++;
					}
				}
			}
			// One single-slot entry when at least one such device is counted, however many there
			// are.
			bool hasMDot2 = this.aor_md2_obj.DevicesCount > 0;
			if (hasMDot2)
			{
				this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_MDot2_SSD, ExtLedDevCategory.MDot2SSD));
				ledIdx++;
				this.divis_for_random++;
			}
			// One slot when the object exists and reports bDevExist.
			bool hasPcieSsd = this.aor_pcie_ssd != null && this.aor_pcie_ssd.bDevExist;
			if (hasPcieSsd)
			{
				this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.SELTEVIA_PCIe_SSD, ExtLedDevCategory.PCIeSSD));
				ledIdx++;
				this.divis_for_random++;
			}
			// The guard tests iDevicesCount, but the loop runs iDongle times. Each pass adds one
			// single-slot dongle entry.
			bool hasDongles = this.gb_usb_dongle != null && this.gb_usb_dongle.iDevicesCount > 0;
			if (hasDongles)
			{
				for (int j = 0; j < this.iDongle; j++)
				{
					// iDongIdx captures the slot of the first dongle only while it is still -1.
					// This method never resets it, so a value set by an earlier call is kept.
					bool firstDongle = this.iDongIdx == -1;
					if (firstDongle)
					{
						this.iDongIdx = ledIdx;
					}
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_LedDongle, ExtLedDevCategory.UsbDongle));
					ledIdx++;
					this.divis_for_random++;
				}
			}
			// Every remaining entry depends on this object, including all graphics cards. When it
			// is null, the else branch logs and no graphics card entries are added, even if
			// bSyncVGA is set.
			bool hasPeriphs = this.gb_led_periphs != null;
			if (hasPeriphs)
			{
				// The flags that follow each add an entry in the order written. Most take one
				// slot; the ones that store a start index reserve a wider block.
				bool b1070IXEB_CanCtrl = this.gb_led_periphs.b1070IXEB_CanCtrl;
				if (b1070IXEB_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_1070IXEB, ExtLedDevCategory.GamingBox));
					ledIdx++;
					this.divis_for_random++;
				}
				bool b1080IXEB_CanCtrl = this.gb_led_periphs.b1080IXEB_CanCtrl;
				if (b1080IXEB_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_1080IXEB, ExtLedDevCategory.GamingBox));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bXC300W_CanCtrl = this.gb_led_periphs.bXC300W_CanCtrl;
				if (bXC300W_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Case_XC300W, ExtLedDevCategory.Case));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bXC700W_CanCtrl = this.gb_led_periphs.bXC700W_CanCtrl;
				if (bXC700W_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Case_XC700W, ExtLedDevCategory.Case));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bAC300W_CanCtrl = this.gb_led_periphs.bAC300W_CanCtrl;
				if (bAC300W_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Case_AC300W, ExtLedDevCategory.Case));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bATC700_CanCtrl = this.gb_led_periphs.bATC700_CanCtrl;
				if (bATC700_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CpuCooler_ATC700, ExtLedDevCategory.CpuCooler));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bXTC700_CanCtrl = this.gb_led_periphs.bXTC700_CanCtrl;
				if (bXTC700_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CpuCooler_XTC700, ExtLedDevCategory.CpuCooler));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bXH300_CanCtrl = this.gb_led_periphs.bXH300_CanCtrl;
				if (bXH300_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Headphone_XH300, ExtLedDevCategory.Headphone));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bH5_CanCtrl = this.gb_led_periphs.bH5_CanCtrl;
				if (bH5_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Headphone_SELTEVIA_H5, ExtLedDevCategory.Headphone));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bXK700_CanCtrl = this.gb_led_periphs.bXK700_CanCtrl;
				if (bXK700_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, ExtLedDev.Keyboard_XK700, ExtLedDevCategory.Keyboard));
					ledIdx++;
					this.divis_for_random++;
				}
				// Each SELTEVIA keyboard model reserves a fixed block of 132 indices and records its
				// start index for per-key access.
				bool bK1_104K_CanCtrl = this.gb_led_periphs.bK1_104K_CanCtrl;
				if (bK1_104K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K1_104K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K1_104K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK1_105K_CanCtrl = this.gb_led_periphs.bK1_105K_CanCtrl;
				if (bK1_105K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K1_105K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K1_105K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK7_104K_CanCtrl = this.gb_led_periphs.bK7_104K_CanCtrl;
				if (bK7_104K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K7_104K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K7_104K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK7_105K_CanCtrl = this.gb_led_periphs.bK7_105K_CanCtrl;
				if (bK7_105K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K7_105K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K7_105K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK7_106K_CanCtrl = this.gb_led_periphs.bK7_106K_CanCtrl;
				if (bK7_106K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K7_106K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K7_106K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK7_109K_CanCtrl = this.gb_led_periphs.bK7_109K_CanCtrl;
				if (bK7_109K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K7_109K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K7_109K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK9_104K_CanCtrl = this.gb_led_periphs.bK9_104K_CanCtrl;
				if (bK9_104K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K9_104K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K9_104K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bK9_105K_CanCtrl = this.gb_led_periphs.bK9_105K_CanCtrl;
				if (bK9_105K_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Keyboard_SELTEVIA_K9_105K, ExtLedDevCategory.Keyboard));
					this.AOR_K_K9_105K_StartIdx = ledIdx;
					ledIdx += 132;
					this.divis_for_random++;
				}
				bool bXM300_CanCtrl = this.gb_led_periphs.bXM300_CanCtrl;
				if (bXM300_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Mouse_XM300, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bM2_CanCtrl = this.gb_led_periphs.bM2_CanCtrl;
				if (bM2_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Mouse_SELTEVIA_M2, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bM3_CanCtrl = this.gb_led_periphs.bM3_CanCtrl;
				if (bM3_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Mouse_SELTEVIA_M3, ExtLedDevCategory.Mouse));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bLEDPAD_CanCtrl = this.gb_led_periphs.bLEDPAD_CanCtrl;
				if (bLEDPAD_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.LedPad_P7, ExtLedDevCategory.LedPad));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bVGA_NVLINK_CanCtrl = this.gb_led_periphs.bVGA_NVLINK_CanCtrl;
				if (bVGA_NVLINK_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_NVLINK, ExtLedDevCategory.VGA_Bridge));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bM4_CanCtrl = this.gb_led_periphs.bM4_CanCtrl;
				if (bM4_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Mouse_SELTEVIA_M4, ExtLedDevCategory.Mouse));
					// This mouse takes a 7-slot block, and its start slot is kept for per-LED
					// addressing.
					this.AOR_M_M4_StartIdx = ledIdx;
					ledIdx += 7;
					this.divis_for_random++;
				}
				bool bM5_CanCtrl = this.gb_led_periphs.bM5_CanCtrl;
				if (bM5_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Mouse_SELTEVIA_M5, ExtLedDevCategory.Mouse));
					// This mouse takes a 23-slot block, and its start slot is stored the same way.
					this.AOR_M_M5_StartIdx = ledIdx;
					ledIdx += 23;
					this.divis_for_random++;
				}
				bool bAC300W_LITE_CanCtrl = this.gb_led_periphs.bAC300W_LITE_CanCtrl;
				if (bAC300W_LITE_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Case_AC300LITE, ExtLedDevCategory.Case));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bATC800_CanCtrl = this.gb_led_periphs.bATC800_CanCtrl;
				if (bATC800_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.CpuCooler_ATC800, ExtLedDevCategory.CpuCooler));
					// This cooler reserves 9 slots starting at the stored index.
					this.AOR_X_ATC800_StartIdx = ledIdx;
					ledIdx += 9;
					this.divis_for_random++;
				}
				bool bGamingBox_CanCtrl = this.gb_led_periphs.bGamingBox_CanCtrl;
				if (bGamingBox_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_GamingBox, ExtLedDevCategory.GamingBox));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bAIO_CanCtrl = this.gb_led_periphs.bAIO_CanCtrl;
				if (bAIO_CanCtrl)
				{
					// 8-slot block whose first slot is stored in AOR_X_AIO_StartIdx.
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_AIO, ExtLedDevCategory.WaterCoolingFan));
					this.AOR_X_AIO_StartIdx = ledIdx;
					ledIdx += 8;
					this.divis_for_random++;
				}
				bool bAIO_NO_LED_CanCtrl = this.gb_led_periphs.bAIO_NO_LED_CanCtrl;
				if (bAIO_NO_LED_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_AIO_NO_LED, ExtLedDevCategory.WaterCoolingFan));
				}
				bool bAIOV2_CanCtrl = this.gb_led_periphs.bAIOV2_CanCtrl;
				if (bAIOV2_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_AIO_V2, ExtLedDevCategory.WaterCoolingFan));
					// 8-slot block, start kept in AOR_X_AIOV2_StartIdx.
					this.AOR_X_AIOV2_StartIdx = ledIdx;
					ledIdx += 8;
					this.divis_for_random++;
				}
				bool bAIOV2H_CanCtrl = this.gb_led_periphs.bAIOV2H_CanCtrl;
				if (bAIOV2H_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_AIO_V2H, ExtLedDevCategory.WaterCoolingFan));
					// 9-slot block, one more than the other two blocks with stored start indices
					// in this group.
					this.AOR_X_AIOV2H_StartIdx = ledIdx;
					ledIdx += 9;
					this.divis_for_random++;
				}
				bool bAIOV2EX_CanCtrl = this.gb_led_periphs.bAIOV2EX_CanCtrl;
				if (bAIOV2EX_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_AIO_V2EX, ExtLedDevCategory.WaterCoolingFan));
					// 8-slot block, start kept in AOR_X_AIOV2EX_StartIdx.
					this.AOR_X_AIOV2EX_StartIdx = ledIdx;
					ledIdx += 8;
					this.divis_for_random++;
				}
				bool bP1200W_CanCtrl = this.gb_led_periphs.bP1200W_CanCtrl;
				if (bP1200W_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_P1200W, ExtLedDevCategory.Power));
					// Two-slot block whose first slot is stored.
					this.AOR_X_P1200W_StartIdx = ledIdx;
					ledIdx += 2;
					this.divis_for_random++;
				}
				bool b208TIXEB_CanCtrl = this.gb_led_periphs.b208TIXEB_CanCtrl;
				if (b208TIXEB_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_208TIXEB, ExtLedDevCategory.GamingBox));
					// 8-slot block placed in the GamingBox category, with its start recorded.
					this.AOR_X_208TIXEB_StartIdx = ledIdx;
					ledIdx += 8;
					this.divis_for_random++;
				}
				bool bVGA_SLI_BRIDGE_CanCtrl = this.gb_led_periphs.bVGA_SLI_BRIDGE_CanCtrl;
				if (bVGA_SLI_BRIDGE_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_SLI_BRIDGE, ExtLedDevCategory.VGA_Bridge));
					ledIdx++;
					this.divis_for_random++;
				}
				bool bAC700G_CanCtrl = this.gb_led_periphs.bAC700G_CanCtrl;
				if (bAC700G_CanCtrl)
				{
					this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.Case_AC700G, ExtLedDevCategory.Case));
					ledIdx++;
					this.divis_for_random++;
				}
				// Graphics cards are laid out only when VGA sync is on. They are the last devices,
				// so their indices depend on everything placed before them.
				bool syncVga = this.bSyncVGA;
				if (syncVga)
				{
					// The start index is taken before the switch, so when a case matches it equals
					// that card's first slot. If the flag is set but no case matches, the field
					// holds the slot the next device would get.
					bool vga1Indexed = this.gb_led_periphs.bIsN20Vga || this.gb_led_periphs.bIsMdVga;
					if (vga1Indexed)
					{
						this.VGA1_StartIdx = ledIdx;
					}
					// The switch has no default: an unmatched GraphicsType adds no entry and
					// leaves both counters unchanged.
					switch (this.gb_led_periphs.GraphicsType)
					{
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						// N20_Max_Div stores the block width for the first card slot. It matches
						// the 26 slots just reserved.
						this.N20_Max_Div = 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_NO_BK, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						this.N20_Max_Div = 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WC, ExtLedDevCategory.VgaCard));
						ledIdx += 19;
						// Water-cooled variant of the same family: 19 slots, with the width stored
						// to match.
						this.N20_Max_Div = 19;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WO, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						// Two-slot variant; the width field is set to the same 2.
						this.N20_Max_Div = 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N166:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N166, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_2FAN:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard2Fan, ExtLedDevCategory.VgaCard2Fan));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N208SAORUSX, ExtLedDevCategory.VgaCard));
						ledIdx += 12;
						// N20x_Max_Div is a single field written by this model in any of the four
						// card slots. With several such cards, the last one placed sets it, and
						// every writer stores 12.
						this.N20x_Max_Div = 12;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_WO:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_WO, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30, ExtLedDevCategory.VgaCard));
						ledIdx += 9;
						// MdVga1_Max_Div holds the first card's block width for this family. Here
						// it is 9, equal to the slots just reserved.
						this.MdVga1_Max_Div = 9;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_GAMING, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WO, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.MdVga1_Max_Div = 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WC, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga1_Max_Div = 4;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N307_SELTEVIA, ExtLedDevCategory.VgaCard));
						ledIdx += 8;
						this.MdVga1_Max_Div = 8;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_3RING:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_3RING, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga1_Max_Div = 4;
						this.divis_for_random++;
						break;
					}
					// The second card follows directly after the first. VGA2_StartIdx is taken
					// before its switch, under the same rule as the first card.
					bool vga2Indexed = this.gb_led_periphs.bIsN20Vga2 || this.gb_led_periphs.bIsMdVga2;
					if (vga2Indexed)
					{
						this.VGA2_StartIdx = ledIdx;
					}
					// Same pattern as the first card. These cases store widths only in
					// MdVga2_Max_Div and the shared N20x_Max_Div, and an unmatched Graphics2Type
					// adds nothing.
					switch (this.gb_led_periphs.Graphics2Type)
					{
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_2, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_2, ExtLedDevCategory.VgaCard));
						// 26-slot block, the same width as the first card's matching type.
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_NO_BK_2, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WC_2, ExtLedDevCategory.VgaCard));
						ledIdx += 19;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WO_2, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N166_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N166_2, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard2Fan_2, ExtLedDevCategory.VgaCard2Fan));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N208SAORUSX_2, ExtLedDevCategory.VgaCard));
						ledIdx += 12;
						this.N20x_Max_Div = 12;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_WO_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_WO_2, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_2, ExtLedDevCategory.VgaCard));
						// Width 9 is stored in the second card's own field, so it never overwrites
						// the first card's value.
						ledIdx += 9;
						this.MdVga2_Max_Div = 9;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_GAMING_2, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WO_2, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.MdVga2_Max_Div = 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WC_2, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga2_Max_Div = 4;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N307_SELTEVIA_2, ExtLedDevCategory.VgaCard));
						this.VGA2_StartIdx = ledIdx;
						ledIdx += 8;
						this.MdVga2_Max_Div = 8;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_3RING_2:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_3RING_2, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga2_Max_Div = 4;
						this.divis_for_random++;
						break;
					}
					// The third card starts where the second one ended. If the second slot matched
					// no case, that is where the first card ended.
					bool vga3Indexed = this.gb_led_periphs.bIsN20Vga3 || this.gb_led_periphs.bIsMdVga3;
					if (vga3Indexed)
					{
						this.VGA3_StartIdx = ledIdx;
					}
					// Same mapping as for the second card. The widths go to MdVga3_Max_Div, and
					// N208SAORUSX writes the shared N20x_Max_Div.
					switch (this.gb_led_periphs.Graphics3Type)
					{
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_3, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_3, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_NO_BK_3, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WC_3, ExtLedDevCategory.VgaCard));
						ledIdx += 19;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WO_3, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N166_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N166_3, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard2Fan_3, ExtLedDevCategory.VgaCard2Fan));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N208SAORUSX_3, ExtLedDevCategory.VgaCard));
						ledIdx += 12;
						this.N20x_Max_Div = 12;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_WO_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_WO_3, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_3, ExtLedDevCategory.VgaCard));
						ledIdx += 9;
						this.MdVga3_Max_Div = 9;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_GAMING_3, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WO_3, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.MdVga3_Max_Div = 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WC_3, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga3_Max_Div = 4;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N307_SELTEVIA_3, ExtLedDevCategory.VgaCard));
						ledIdx += 8;
						this.MdVga3_Max_Div = 8;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_3RING_3:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_3RING_3, ExtLedDevCategory.VgaCard));
						ledIdx += 4;
						this.MdVga3_Max_Div = 4;
						this.divis_for_random++;
						break;
					}
					// The fourth card's start index is taken the same way. Several cases below
					// also assign it again at the same ledIdx, which gives the same value.
					bool vga4Indexed = this.gb_led_periphs.bIsN20Vga4 || this.gb_led_periphs.bIsMdVga4;
					if (vga4Indexed)
					{
						this.VGA4_StartIdx = ledIdx;
					}
					// The last switch. Whatever it reserves sets the final ledIdx that becomes
					// iMaxDivis.
					switch (this.gb_led_periphs.Graphics4Type)
					{
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_4, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_FAN_NO_BK_4, ExtLedDevCategory.VgaCard));
						ledIdx += 26;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WC_4, ExtLedDevCategory.VgaCard));
						ledIdx += 19;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N20_WO_4, ExtLedDevCategory.VgaCard));
						ledIdx += 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N166_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N166_4, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_2FAN_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard2Fan_4, ExtLedDevCategory.VgaCard2Fan));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N208SAORUSX_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N208SAORUSX_4, ExtLedDevCategory.VgaCard));
						ledIdx += 12;
						this.N20x_Max_Div = 12;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_WO_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.GB_VGACard_WO_4, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 9;
						// MdVga4_Max_Div receives the 9-slot width for the fourth card.
						this.MdVga4_Max_Div = 9;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_GAMING_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_GAMING_4, ExtLedDevCategory.VgaCard));
						ledIdx++;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WO_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 2;
						this.MdVga4_Max_Div = 2;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N30_WC_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 4;
						this.MdVga4_Max_Div = 4;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_N307_SELTEVIA_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 8;
						this.MdVga4_Max_Div = 8;
						this.divis_for_random++;
						break;
					case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_3RING_4:
						this.lstExtLedDev.Add(new ExtLedDevInfo(ledIdx, this.divis_for_random, ExtLedDev.VGA_3RING_4, ExtLedDevCategory.VgaCard));
						this.VGA4_StartIdx = ledIdx;
						ledIdx += 4;
						this.MdVga4_Max_Div = 4;
						this.divis_for_random++;
						break;
					}
				}
			}
			else
			{
				// Logged only. Every gb_led_periphs device and graphics card is skipped, and
				// iMaxDivis then reflects only the earlier groups.
				LogFile.wrLog("[err_258]: gb_led_periphs is null", true);
			}
			// The total slot count, one past the last reserved slot. With board zones 0 to 7, a
			// one-slot RAM, a fan box and nothing else, ledIdx goes 8, then 9, then 25, and
			// iMaxDivis becomes 25.
			this.iMaxDivis = ledIdx;
		}
	}
}
