/*
 * Briefly flashes one external RGB device as part of a random lighting sequence. The caller passes
 * a group number and a colour. The method finds the first entry in lstExtLedDev whose randomDivis
 * equals that group, lights it in the colour, waits 200 ms, and then writes colour 0 to it. The
 * entry's extLDev kind picks which driver member of LedObject receives the calls: monitor_led_obj,
 * aor_md2_obj, aor_pcie_ssd, fanboxObj, ram_led_obj, pdmDisk, pdmLedDevs, gb_led_periphs,
 * gsk_ldev_obj, cm_ldev_obj or pcie_md2_card_ldev_obj. Every branch, including default, ends in
 * return, so at most one device is touched per call. The calling thread is blocked for the sleep.
 */
using LedUsbDongle;
using Microsoft.Win32;
using System.Drawing;
using System.Management;
using System.Threading;
using Norrano.ULightingEffects.Devices;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Flashes the first entry of lstExtLedDev whose randomDivis equals iDiv in _color for
        /// about 200 ms, then turns it off. Example: if the entries have randomDivis 1, 3 and 3 and
        /// iDiv is 3, the first entry is skipped, the second is flashed and the method returns, so
        /// the third is never touched. If no entry matches, or the list is empty, the loop just
        /// ends and nothing is written.
        /// </summary>
        private void RandomExtLedDev3(int iDiv, Color _color)
        {
            // Only the ENE branch reads this variable, and it is overwritten there by
            // GetEneLedDevsIndex before use, so the initial 0 is never passed to a device.
            int EneLedDevsIndex = 0;

            // The list is walked in order, so when several entries share a group, list order alone
            // decides which one gets flashed.
            foreach (ExtLedDevInfo item in lstExtLedDev)
            {
                // The group number is compared exactly, so an iDiv that matches no entry makes the
                // whole call a no-op.
                if (iDiv != item.randomDivis)
                {
                    continue;
                }
                // The first matching entry decides the outcome even when its kind is not listed,
                // because every case returns. Later entries with the same randomDivis are never
                // reached.
                switch (item.extLDev)
                {
                    // The monitor kinds share monitor_led_obj. The on and off calls differ only in
                    // the colour argument (the ToArgb value versus 0), so the other arguments must
                    // stay identical in both calls when either one is edited.
                    case ExtLedDev.SELTEVIA_Monitor_Model_0:
                    case ExtLedDev.SELTEVIA_Monitor_25:
                    case ExtLedDev.SELTEVIA_CurvMonitor_27:
                    case ExtLedDev.SELTEVIA_Monitor_32:
                        // ToArgb packs the colour as 0xAARRGGBB in a signed int. For example,
                        // Color.Red gives 0xFFFF0000, which is -65536 as an int.
                        monitor_led_obj.SetLedEffect(LedLib2.IT8297.LMode_8297.Static, _color.ToArgb(), -1, 9, -1, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        // This writes the all-zero colour with the same Static mode, which ends
                        // the flash. The sleep above keeps the two writes at least 200 ms apart.
                        monitor_led_obj.SetLedEffect(LedLib2.IT8297.LMode_8297.Static, 0, -1, 9, -1, true);
                        return;

                    // This branch follows the same on, wait, off pattern through aor_md2_obj.
                    // Unlike the monitor call, the third argument here is 0 rather than -1, so the
                    // argument lists of these branches are not interchangeable.
                    case ExtLedDev.SELTEVIA_MDot2_SSD:
                        aor_md2_obj.SetLedEffect(LedLib2.LedDevsUseIT8232.IT8232_LedMode.Static, _color.ToArgb(), 0, 9, -1, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        aor_md2_obj.SetLedEffect(LedLib2.LedDevsUseIT8232.IT8232_LedMode.Static, 0, 0, 9, -1, true);
                        return;

                    case ExtLedDev.SELTEVIA_PCIe_SSD:
                        // Write_NCT5945 is called with 2 before the LED writes and with
                        // NCT5945_DEFAULT_VAL after them, so both SetLedEffect calls run while 2
                        // is in place. That order must be kept. bI2cReady is passed unchanged to
                        // both writes.
                        Write_NCT5945(2, bI2cReady);
                        // This SetLedEffect takes one argument fewer than the aor_md2_obj call
                        // (there is no -1), so the two call shapes must not be copied between
                        // branches.
                        aor_pcie_ssd.SetLedEffect(LedDevsUseIT8232.IT8232_LedMode.Static, _color.ToArgb(), 0, 9, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        aor_pcie_ssd.SetLedEffect(LedDevsUseIT8232.IT8232_LedMode.Static, 0, 0, 9, true);
                        // The default value is restored only after the off write, and this line is
                        // reached only when the calls above return normally.
                        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        return;

                    // First graphics group. All of these kinds go to gb_led_periphs with its
                    // GraphicsType property as the target, as do GB_VGACard, GB_VGACard2Fan and
                    // GB_VGACard_WO further down.
                    case ExtLedDev.VGA_N20_FAN:
                    case ExtLedDev.VGA_N20_FAN_NO_BK:
                    case ExtLedDev.VGA_N20_WO:
                    case ExtLedDev.VGA_N20_WC:
                    case ExtLedDev.VGA_N166:
                    case ExtLedDev.VGA_N208SAORUSX:
                    case ExtLedDev.VGA_N30:
                    case ExtLedDev.VGA_N30_GAMING:
                    case ExtLedDev.VGA_N30_WO:
                    case ExtLedDev.VGA_N30_WC:
                    case ExtLedDev.VGA_N307_SELTEVIA:
                    case ExtLedDev.VGA_3RING:
                        // SetPeriphsColor takes a uint, so the int from ToArgb is cast. Under the
                        // default unchecked conversion the bits are kept: Color.Red, for example,
                        // becomes 0xFFFF0000, which is 4294901760.
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.GraphicsType, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.GraphicsType, (uint)(0));
                        return;

                    // The numeric suffix alone picks the target. Kinds ending in _2 go to
                    // Graphics2Type, those ending in _3 and _4 go to Graphics3Type and
                    // Graphics4Type below, and GB_VGACard_2 and GB_VGACard2Fan_2 also map to
                    // Graphics2Type.
                    case ExtLedDev.VGA_N20_FAN_2:
                    case ExtLedDev.VGA_N20_FAN_NO_BK_2:
                    case ExtLedDev.VGA_N20_WO_2:
                    case ExtLedDev.VGA_N20_WC_2:
                    case ExtLedDev.VGA_N166_2:
                    case ExtLedDev.VGA_N208SAORUSX_2:
                    case ExtLedDev.VGA_N30_2:
                    case ExtLedDev.VGA_N30_GAMING_2:
                    case ExtLedDev.VGA_N30_WO_2:
                    case ExtLedDev.VGA_N30_WC_2:
                    case ExtLedDev.VGA_N307_SELTEVIA_2:
                    case ExtLedDev.VGA_3RING_2:
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics2Type, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics2Type, (uint)(0));
                        return;
                    // Third graphics group. The order of the case labels inside a group has no
                    // effect on dispatch.
                    case ExtLedDev.VGA_N20_FAN_3:
                    case ExtLedDev.VGA_N20_FAN_NO_BK_3:
                    case ExtLedDev.VGA_N20_WC_3:
                    case ExtLedDev.VGA_N20_WO_3:
                    case ExtLedDev.VGA_N166_3:
                    case ExtLedDev.VGA_N208SAORUSX_3:
                    case ExtLedDev.VGA_N30_3:
                    case ExtLedDev.VGA_N30_GAMING_3:
                    case ExtLedDev.VGA_N30_WO_3:
                    case ExtLedDev.VGA_N30_WC_3:
                    case ExtLedDev.VGA_N307_SELTEVIA_3:
                    case ExtLedDev.VGA_3RING_3:
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics3Type, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics3Type, (uint)(0));
                        return;
                    // Fourth graphics group. A new _4 kind must be listed here to be flashed.
                    // Otherwise it falls to default and the call ends with nothing written.
                    case ExtLedDev.VGA_N20_FAN_4:
                    case ExtLedDev.VGA_N20_FAN_NO_BK_4:
                    case ExtLedDev.VGA_N20_WC_4:
                    case ExtLedDev.VGA_N20_WO_4:
                    case ExtLedDev.VGA_N166_4:
                    case ExtLedDev.VGA_N208SAORUSX_4:
                    case ExtLedDev.VGA_N30_4:
                    case ExtLedDev.VGA_N30_GAMING_4:
                    case ExtLedDev.VGA_N30_WO_4:
                    case ExtLedDev.VGA_N30_WC_4:
                    case ExtLedDev.VGA_N307_SELTEVIA_4:
                    case ExtLedDev.VGA_3RING_4:
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics4Type, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics4Type, (uint)(0));
                        return;

                    // fanboxObj uses the same IT8297 mode enum as the monitor but a shorter
                    // argument list. Apart from the colour, its on and off calls pass identical
                    // arguments.
                    case ExtLedDev.GB_FanBox:
                        fanboxObj.SetLedEffect(LedLib2.IT8297.LMode_8297.Static, _color.ToArgb(), 0, 9, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        fanboxObj.SetLedEffect(LedLib2.IT8297.LMode_8297.Static, 0, 0, 9, true);
                        return;

                    // All of these memory-module kinds share ram_led_obj, so the kind named by the
                    // case label does not change the call made.
                    case ExtLedDev.Kingston_RAM:
                    case ExtLedDev.Corsair_RAM:
                    case ExtLedDev.Apacer_RAM:
                    case ExtLedDev.Micron_RAM:
                    case ExtLedDev.DDR_USE_IT8295:
                    case ExtLedDev.Patriot_RAM:
                    case ExtLedDev.Ballistix_RAM:
                    case ExtLedDev.SELTEVIA_DDR_USE_IT8295:
                    case ExtLedDev.Corsair_RAM_V2:
                    case ExtLedDev.Galax_RAM:
                    case ExtLedDev.Ene_Tech:
                    case ExtLedDev.SELTEVIA_DDR_V2:
                    case ExtLedDev.VCOLOR_RAM:
                    case ExtLedDev.Patriot_UH_RAM:
                    case ExtLedDev.SELTEVIA_RAM_MIXED:
                    case ExtLedDev.SELTEVIA_Ene_RAM:
                    case ExtLedDev.KINGSTOM_D5_RAM:
                    case ExtLedDev.NUVOTON_D5_RAM:
                        // SetLEDEffect2 receives the ToArgb int directly, with no uint cast,
                        // unlike the gb_led_periphs calls.
                        ram_led_obj.SetLEDEffect2(1, _color.ToArgb(), 0, 9, true, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        ram_led_obj.SetLEDEffect2(1, 0, 0, 9, true, true);
                        return;

                    // pdmDisk takes the same argument pattern as ram_led_obj but is a separate
                    // object, so this kind is flashed independently of the memory group.
                    case ExtLedDev.KLEVV_MDot2_SSD:
                        pdmDisk.SetLEDEffect2(1, _color.ToArgb(), 0, 9, true, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        pdmDisk.SetLEDEffect2(1, 0, 0, 9, true, true);
                        return;

                    // These kinds are addressed by an index into pdmLedDevs rather than by their
                    // own object, so the index has to be looked up first.
                    case ExtLedDev.Ene_Tech_PCIe_SSD:
                    case ExtLedDev.WD_AN1500:
                    case ExtLedDev.WD_D50:
                    case ExtLedDev.JMICRON:
                    case ExtLedDev.EC_MousePad:
                    case ExtLedDev.FLEXM:
                    case ExtLedDev.DATABYTE:
                    case ExtLedDev.SureFire:
                        EneLedDevsIndex = GetEneLedDevsIndex(item.extLDev);
                        // A lookup result of -1 ends the whole call with no LED write. Because
                        // this returns rather than continuing, no other entry in the group is
                        // tried.
                        if (EneLedDevsIndex == -1) return;
                        // The same index is used for the on write and the off write, so both reach
                        // the same device in pdmLedDevs.
                        this.pdmLedDevs.MiscENESingleDeviceLedEffect(EneLedDevsIndex, 1, _color.ToArgb(), 0, 9, true, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        this.pdmLedDevs.MiscENESingleDeviceLedEffect(EneLedDevsIndex, 1, 0, 0, 9, true, true);
                        return;

                    case ExtLedDev.GB_VGACard:
                    case ExtLedDev.GB_VGACard2Fan:
                    case ExtLedDev.GB_VGACard_WO:
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.GraphicsType, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.GraphicsType, (uint)(0));
                        return;
                    // These two card kinds join the second graphics target, matching the _2 suffix
                    // rule of the VGA groups above.
                    case ExtLedDev.GB_VGACard_2:
                    case ExtLedDev.GB_VGACard2Fan_2:
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics2Type, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(gb_led_periphs.Graphics2Type, (uint)(0));
                        return;

                    // From here on, each peripheral kind maps to its own constant in
                    // JalmeVik.GB_LED_PERIPHERALS, passed as the device argument to both writes.
                    // The constants in the on call and the off call must match, or the off write
                    // goes to a different device than the on write.
                    case ExtLedDev.Keyboard_XK700:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_XK700_104K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_XK700_104K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K1_104K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K1_104K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K1_104K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K1_105K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K1_105K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K1_105K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K7_104K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_104K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_104K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K7_105K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_105K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_105K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K7_106K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_106K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_106K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K7_109K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_109K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K7_109K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K9_104K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K9_104K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K9_104K, (uint)(0));
                        return;
                    case ExtLedDev.Keyboard_SELTEVIA_K9_105K:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K9_105K, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_K_K9_105K, (uint)(0));
                        return;

                    // The mouse kinds follow the same pattern with the DEVICE_M_ constants.
                    case ExtLedDev.Mouse_XM300:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_XM300, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_XM300, (uint)(0));
                        return;
                    case ExtLedDev.Mouse_SELTEVIA_M2:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M2, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M2, (uint)(0));
                        return;
                    case ExtLedDev.Mouse_SELTEVIA_M3:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M3, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M3, (uint)(0));
                        return;
                    case ExtLedDev.Mouse_SELTEVIA_M4:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M4, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M4, (uint)(0));
                        return;
                    case ExtLedDev.Mouse_SELTEVIA_M5:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M5, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_M_M5, (uint)(0));
                        return;

                    // The remaining peripherals use DEVICE_X_ constants. Case_AC300LITE maps to
                    // DEVICE_X_AC300W_LITE and GB_AIO_V2 maps to DEVICE_X_AIOV2, whose names
                    // differ from their case labels.
                    case ExtLedDev.GB_1070IXEB:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_1070IXEB, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_1070IXEB, (uint)(0));
                        return;
                    case ExtLedDev.GB_1080IXEB:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_1080IXEB, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_1080IXEB, (uint)(0));
                        return;
                    case ExtLedDev.GB_208TIXEB:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_208TIXEB, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_208TIXEB, (uint)(0));
                        return;
                    case ExtLedDev.GB_GamingBox:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX, (uint)(0));
                        return;
                    case ExtLedDev.Headphone_XH300:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XH300, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XH300, (uint)(0));
                        return;
                    case ExtLedDev.Headphone_SELTEVIA_H5:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_H5, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_H5, (uint)(0));
                        return;
                    case ExtLedDev.Case_AC300W:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC300W, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC300W, (uint)(0));
                        return;
                    case ExtLedDev.Case_XC300W:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XC300W, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XC300W, (uint)(0));
                        return;
                    case ExtLedDev.Case_XC700W:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XC700W, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XC700W, (uint)(0));
                        return;
                    case ExtLedDev.Case_AC700G:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC700G, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC700G, (uint)(0));
                        return;
                    case ExtLedDev.CpuCooler_XTC700:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XTC700, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_XTC700, (uint)(0));
                        return;
                    case ExtLedDev.CpuCooler_ATC700:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_ATC700, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_ATC700, (uint)(0));
                        return;
                    case ExtLedDev.LedPad_P7:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_P7, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_P7, (uint)(0));
                        return;
                    case ExtLedDev.Case_AC300LITE:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE, (uint)(0));
                        return;
                    case ExtLedDev.CpuCooler_ATC800:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_ATC800, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_ATC800, (uint)(0));
                        return;
                    case ExtLedDev.GB_AIO:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIO, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIO, (uint)(0));
                        return;
                    case ExtLedDev.GB_AIO_V2:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIOV2, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIOV2, (uint)(0));
                        return;
                    // The two bridge kinds use DEVICE_VGA_ constants rather than the GraphicsType
                    // properties used by the VGA groups above.
                    case ExtLedDev.VGA_NVLINK:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK, (uint)(0));
                        return;
                    case ExtLedDev.VGA_SLI_BRIDGE:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE, (uint)(0));
                        return;
                    case ExtLedDev.GB_P1200W:
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_P1200W, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_P1200W, (uint)(0));
                        return;

                    case ExtLedDev.GSK_KM780:
                        // For gsk_ldev_obj the mode is set to 0 before the colour is written. The
                        // off step only rewrites the colour and leaves the mode as set here.
                        gsk_ldev_obj.SetLedMode(GSKillLedDevice.GskDevice.Keyboard_KM780, (uint)(0));
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Keyboard_KM780, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        // The literal 0 needs no cast because a constant 0 converts to uint
                        // implicitly.
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Keyboard_KM780, 0);
                        return;
                    case ExtLedDev.GSK_MX780:
                        gsk_ldev_obj.SetLedMode(GSKillLedDevice.GskDevice.Mouse_MX780, (uint)(0));
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Mouse_MX780, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Mouse_MX780, 0);
                        return;

                    // For cm_ldev_obj, a single SetLedMode call sets both the Still mode and the
                    // colour. The off step is a separate call chosen by device family:
                    // TurnOff_Keyboard for the MKeys kinds and TurnOff_Mouse for MMouse, MM520 and
                    // MM530.
                    case ExtLedDev.CoolerMaster_DEV_MKeys_L:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        // TurnOff_Keyboard takes no device argument, so the device it addresses is
                        // not tied to DEV_MKeys_L by anything in this call.
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MKeys_S:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MKeys_L_White:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L_White, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MKeys_M_White:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M_White, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MMouse_L:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_L, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        // The off call must match the device family, so this mouse kind ends with
                        // TurnOff_Mouse rather than TurnOff_Keyboard.
                        cm_ldev_obj.TurnOff_Mouse();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MMouse_S:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_S, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Mouse();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MKeys_M:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MKeys_S_White:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S_White, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Keyboard();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MM520:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MM520, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Mouse();
                        return;
                    case ExtLedDev.CoolerMaster_DEV_MM530:
                        cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MM530, CoolerMasterLedDevice.CM_LED_Mode.Still, (uint)(_color.ToArgb()));
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        cm_ldev_obj.TurnOff_Mouse();
                        return;
                    case ExtLedDev.LiteOn_PCIeSSD:
                        // This driver takes separate R, G and B bytes, so the alpha channel that
                        // ToArgb would carry is not passed. For example, Color.Orange passes 255,
                        // 165, 0.
                        pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Static, _color.R, _color.G, _color.B, 9, 0, true);
                        Thread.Sleep(200); // A delay to wait for Apply function finish!
                        // This branch turns the device off with TurnOff rather than by writing
                        // colour 0 as the other branches do.
                        pcie_md2_card_ldev_obj.TurnOff();
                        return;
                    // Unlisted kinds end the call immediately with nothing written. Since the
                    // first matching entry returns here, a later supported entry in the same group
                    // is not flashed.
                    default:
                        return;
                }
            }
        }
    }
}
