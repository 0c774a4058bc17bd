/*
 * Enumerates the HID device interfaces that are present through the SetupDi API and narrows them
 * down to the supported mouse. Paths are collected into the static list str and then filtered in
 * stages. The stages drop devices without a feature report and paths lacking an allowed vendor or
 * product ID. Next they split the rest by interface marker, and last they filter by version
 * number. GetDevice opens each path into the static OpenHIDHandle, and GetDeviceCapabilities and
 * the name readers in Functions all work on that handle. Results come back as eight parallel
 * ArrayLists, several of which are this class's own static lists.
 */
using System;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;

namespace LedLib2.ZalleRaLedDevice {
    public class HIDFunction
    {
        /// <summary>
        /// Use this function to find USB device
        /// </summary>
        /// <returns> arraylist[] </returns>
        /// //arraylist[0] : DeviceList
        //arraylist[1] : DeviceName
        //arraylist[2] : DeviceMName
        //arraylist[3] : DeviceVID
        //arraylist[4] : DevicePID
        //arraylist[5] : DeviceSN
        //arraylist[6] : DeviceUsage
        //arraylist[7] : KeyboardList

        public static ArrayList[] ListForHidDevice()
        {
           string DevicePath;

            bool MyDeviceDetected;
            
            IntPtr DeviceInfoSet = IntPtr.Zero;
            int MemberIndex = 0;
            NativeMethods.DeviceInterfaceData MyDeviceInterfaceData = new NativeMethods.DeviceInterfaceData();
            
            //_Start_To_List_For_Me_HID_Device_

            DevicePath = "";
            MyDeviceInterfaceData = new NativeMethods.DeviceInterfaceData();
            DeviceInfoSet = IntPtr.Zero;
            MemberIndex = 0;
            MyDeviceInterfaceData = new NativeMethods.DeviceInterfaceData();
            
            // Only devices that are currently present and expose an interface of the HID_GUID
            // class are included.
            DeviceInfoSet = NativeMethods.SetupDiGetClassDevs
                        (ref HID_GUID,                                     
                        null,
                        IntPtr.Zero,
                        (uint)(NativeMethods.DIGCF_PRESENT |
                        NativeMethods.DIGCF_DEVICEINTERFACE));
            
            // cbSize must match the native structure for the process bitness: 32 bytes in a 64-bit
            // process and 28 in a 32-bit one. Any other pointer size returns null to the caller.
            if (IntPtr.Size == 8) 
            {
                MyDeviceInterfaceData.Size = 32;//64 bits
            }
            else if (IntPtr.Size == 4)
            {
                MyDeviceInterfaceData.Size = 28;//32 bits
            }
            else
            {
                return null; //this is _____ing impossible (=口=" )
            }
            

            // MemberIndex counts up from 0, and the loop stops at the first index for which
            // enumeration fails, which includes running past the last device.
            MyDeviceDetected = NativeMethods.SetupDiEnumDeviceInterfaces
                (DeviceInfoSet,
                 0,
                 ref HID_GUID, 
                 (uint)MemberIndex,
                 ref MyDeviceInterfaceData); 

            // str is static, so it is emptied before new paths are added.
            str.Clear();

            while (MyDeviceDetected)
            {
                if (MyDeviceDetected)
                {
                    // The path is read while the info set is still open; the set is destroyed only
                    // after the loop.
                    DevicePath = GetDevicePath(
                    DeviceInfoSet,
                    ref MyDeviceInterfaceData);//match the device

                    str.Add(DevicePath);//add it in a list
                    MemberIndex = MemberIndex + 1;

                    MyDeviceDetected = NativeMethods.SetupDiEnumDeviceInterfaces
                                (DeviceInfoSet,
                                 0,
                                 ref HID_GUID,
                                 (uint)MemberIndex,
                                 ref MyDeviceInterfaceData); 
                    //next device

                }//_device_exist
            }//_while

            NativeMethods.SetupDiDestroyDeviceInfoList(DeviceInfoSet);//close
        //_End_To_List_For_Me_HID_Device_

            for (int i = 0; i < str.Count; i++)
            {
                // Opens the path in mode 2 only for its side effect of refreshing
                // OpenCapabilities. A device whose capabilities could not be read keeps the zeroed
                // HidCaps and is dropped here.
                CompareDevice = GetDevice(str[i], 2);//send the path to get capacity(size in bits) of device
                if (OpenCapabilities.FeatureReportByteLength == 0)
                {                
                    str.RemoveAt(i);
                    // Both branches step i back by one. After the loop's increment, the element
                    // that slid into slot i is checked next.
                    if (i != 0) { i--; } else { i = -1; }
                }
            }                      

            for (int i = 0; i < str.Count; i++) 
            {
                // A path is kept as soon as it contains any entry of ShareCode.VIDAry, and removed
                // only when the last entry also fails to match. With an empty VIDAry the inner
                // loop never runs, and every path is kept.
                for (int j = 0; (ShareCode.VIDAry.Length) > j; j++) 
                {
                    if (((str[i]).ToString()).Contains(ShareCode.VIDAry[j].ToString()))//auto break
                    {
                        break;
                    }
                    if (j + 1 == ShareCode.VIDAry.Length) 
                    {
                        str.RemoveAt(i);
                        i--;//back to the last one
                        break;
                    }
                }
            }//_Remove_None_Mine_VID

            // KBstr gets the same vendor filter as str.
            for (int i = 0; i < KBstr.Count; i++)
            {
                for (int j = 0; (ShareCode.VIDAry.Length) > j; j++)
                {
                    if (((KBstr[i]).ToString()).Contains(ShareCode.VIDAry[j].ToString()))//auto break
                    {
                        break;
                    }
                    if (j + 1 == ShareCode.VIDAry.Length)
                    {
                        KBstr.RemoveAt(i);
                        i--;//back to the last one
                        break;
                    }
                }
            }//_Remove_None_Mine_VID_for_NotMouseOnly

            // Uses the same keep-or-remove scheme as the vendor filter, with ShareCode.PIDAry.
            for (int i = 0; i < str.Count; i++)
            {
                for (int j = 0; (ShareCode.PIDAry.Length) > j; j++)
                {
                    if (((str[i]).ToString()).Contains(ShareCode.PIDAry[j].ToString()))//auto break
                    {
                        break;
                    }
                    if (j + 1 == ShareCode.PIDAry.Length)
                    {
                        str.RemoveAt(i);
                        i--;//back to the last one
                        break;
                    }
                }
            }//_Remove_None_Mine_PID


            // These static lists are cleared here and refilled below for the kept mouse paths.
            // Lists returned by an earlier call are therefore emptied too.
            DeviceVID.Clear();
            DevicePID.Clear();
            DeviceSN.Clear();
            DeviceName.Clear();
            DeviceMName.Clear();
            //Remove_Keyboard_Start
            ArrayList temp0 = new ArrayList();
            for (int i = 0; i < str.Count; i++)
            {
                // Case-sensitive match: a path containing "mi_00" moves to temp0, which is
                // returned as element 7.
                if (((str[i]).ToString()).Contains("mi_00"))
                {
                    temp0.Add(str[i]);//add it in a list
                    str.RemoveAt(i);
                    i--;//back to the last one
                }
            }
            //Remove_Keyboard_End

            //Device_Search_Start
            ArrayList temp1 = new ArrayList();
            for (int i = 0; i < str.Count; i++)
            {
                // Paths containing "mi_01&col03" move to temp1, which becomes element 0. Anything
                // still left in str after this loop is not returned.
                if (((str[i]).ToString()).Contains("mi_01&col03"))
                {
                    temp1.Add(str[i]);//add it in a list
                    str.RemoveAt(i);
                    i--;//back to the last one
                }
            }
            //Device_Search_End

            

            //Device_Vid_Pid_Start
            for (int i = 0; i < temp1.Count; i++)
            {        

                // Mode 1 also appends the product and manufacturer names to DeviceName and
                // DeviceMName, so all five lists stay index-aligned with temp1. The VersionNumber
                // from the attributes is what goes into DeviceSN.
                CompareDevice = GetDevice(temp1[i], 1);//Get vid pid sn        
                DeviceVID.Add(CompareDevice.VendorID);
                DevicePID.Add(CompareDevice.ProductID);
                DeviceSN.Add(CompareDevice.VersionNumber);
            }
            //Device_Vid_Pid_End
            //Remove_Out_Of_Range_Start
            for (int i = 0; i < temp1.Count; i++)
            {
                for (int j = 0; (ShareCode.SNAry.Length) > j; j++)
                {
                    // The entry is kept if its version number equals any value in ShareCode.SNAry.
                    // Otherwise the same index is removed from all six parallel lists, so they
                    // stay aligned.
                    if ((Convert.ToInt32(DeviceSN[i]) == ShareCode.SNAry[j]))//auto break
                    {
                        break;
                    }
                    if (j + 1 == ShareCode.SNAry.Length)//run the last one
                    {
                        DeviceName.RemoveAt(i);
                        DeviceMName.RemoveAt(i);
                        DeviceVID.RemoveAt(i);
                        DevicePID.RemoveAt(i);
                        DeviceSN.RemoveAt(i);
                        temp1.RemoveAt(i);
                        i--;//back to the last one
                        
                        break;
                    }
                }
            }
            //Remove_Out_Of_Range_End

            ArrayList[] Temp = new ArrayList[8];//one device 8 array-list
           
            // Adds one "Mouse" label per remaining entry, giving element 6 the same length as
            // element 0.
            ArrayList temp2 = new ArrayList();
            for (int i = 0; i < temp1.Count; i++)
            {
                temp2.Add("Mouse");
            }
            
            Temp[0] = temp1;            
            Temp[1] = DeviceName;
            Temp[2] = DeviceMName;
            Temp[3] = DeviceVID;
            Temp[4] = DevicePID;
            Temp[5] = DeviceSN;
            Temp[6] = temp2;
            Temp[7] = temp0;

            return Temp;
        }//_end_public_arraylist_ListForHidDevice

        /// <summary>
        /// Uses the usual two-call pattern. The first call passes no buffer and is expected to fail
        /// while reporting the needed size, and the second fills oDetail, whose Size is 5 in a
        /// 32-bit process and 8 in a 64-bit one. Returns null if the first call succeeds or the
        /// second one fails.
        /// </summary>
        internal static string GetDevicePath(IntPtr hInfoSet, ref NativeMethods.DeviceInterfaceData oInterface)
        {
            uint nRequiredSize = 0;
            NativeMethods.DeviceInterfaceDetailData oDetail = new NativeMethods.DeviceInterfaceDetailData();

            if (IntPtr.Size == 4)
            {
                oDetail.Size = 5;//32 bits
            }
            else if (IntPtr.Size == 8)
            {
                oDetail.Size = 8;//64 bits
            }

            if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref nRequiredSize, IntPtr.Zero))
            {
                if (NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, nRequiredSize, ref nRequiredSize, IntPtr.Zero))
                {
                    return oDetail.DevicePath;
                }
            }//_end_if GetDevicePath
            return null;
        }

        /// <summary>
        /// An empty path returns default attributes without opening anything. Otherwise the path is
        /// opened into the static OpenHIDHandle. Modes 1 and 2 read the attributes and capabilities
        /// and then close the handle, and mode 1 also reads the name strings while it is still
        /// open.
        /// </summary>
        internal static NativeMethods.HIDD_ATTRIBUTES GetDevice(object DevicePath, int FunctionNum)
        {
            //_Start_To_Get_HID_Device_(Device_INFO)_

            if (DevicePath.ToString().Length > 0)
            {
                OpenHIDHandle = NativeMethods.CreateFile(DevicePath.ToString(),
                          0,
                          (uint)NativeMethods.FILE_SHARE_READ | NativeMethods.FILE_SHARE_WRITE,
                          IntPtr.Zero, 
                          NativeMethods.OPEN_EXISTING,
                          (uint)NativeMethods.FILE_FLAG_OVERLAPPED | NativeMethods.GENERIC_READ | NativeMethods.GENERIC_WRITE, IntPtr.Zero);

                switch (FunctionNum)
                {
                    case 1://Get Device_info
                        Attributes = new NativeMethods.HIDD_ATTRIBUTES();

                        // Size must be set before HidD_GetAttributes, which uses it to check the
                        // structure size.
                        Attributes.Size = (ushort)Marshal.SizeOf(Attributes);

                        NativeMethods.HidD_GetAttributes(OpenHIDHandle, out Attributes);

                        OpenCapabilities = new NativeMethods.HidCaps();

                        GetDeviceCapabilities(OpenHIDHandle);
                     
                        // Must run before the CloseHandle below, because both readers use
                        // OpenHIDHandle.
                        DeviceName.Add(Functions.GetPName());
                        DeviceMName.Add(Functions.GetMName());
                        Functions.CloseHandle(OpenHIDHandle);
                        break;

                    case 2://Get Device_capacity
                        Attributes = new NativeMethods.HIDD_ATTRIBUTES();

                        Attributes.Size = (ushort)Marshal.SizeOf(Attributes);

                        NativeMethods.HidD_GetAttributes(OpenHIDHandle, out Attributes);

                        OpenCapabilities = new NativeMethods.HidCaps();

                        GetDeviceCapabilities(OpenHIDHandle);
                        Functions.CloseHandle(OpenHIDHandle);
                        break;

                    case 0://don't do any
                        break;
                }//_end_switch

                return Attributes;
            }//_end_if

            //_End_To_Get_HID_Device_(Device_INFO)_
            
            return new NativeMethods.HIDD_ATTRIBUTES();
        }//_end_public_NativeMethods.HIDD_ATTRIBUTES_GetDevice_

        /// <summary>
        /// Works on OpenHIDHandle as GetDevice left it and skips the query when the handle is -1,
        /// the invalid-handle value. Otherwise the preparsed data is fetched, turned into HidCaps
        /// and then freed. An AccessViolationException is swallowed, leaving OpenCapabilities as
        /// the caller last set it.
        /// </summary>
        internal static void GetDeviceCapabilities(IntPtr DeviceHandle)
        {
            PreparsedData2 = IntPtr.Zero;

            try
            {
                if (OpenHIDHandle.ToInt32() != -1)
                {
                    NativeMethods.HidD_GetPreparsedData(OpenHIDHandle,
                          ref PreparsedData2);

                    NativeMethods.HidP_GetCaps(PreparsedData2, ref OpenCapabilities);

                    NativeMethods.HidD_FreePreparsedData(ref PreparsedData2);
                }
            }
            catch (AccessViolationException) { }
        }//_end_public_NativeMethods.HidCaps_GetDeviceCapabilities_

        //_VARIABLE_
        private static System.Guid HID_GUID = new System.Guid("{0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30}}");
        
        /// <summary>
        /// Static working lists shared across calls. ListForHidDevice clears str and the Device
        /// lists before refilling them.
        /// </summary>
        internal static ArrayList str = new ArrayList();
        internal static ArrayList KBstr = new ArrayList();
        internal static IntPtr OpenHIDHandle = IntPtr.Zero;
        internal static NativeMethods.HidCaps OpenCapabilities;
        internal static NativeMethods.HIDD_ATTRIBUTES Attributes;
        internal static ArrayList DeviceVID = new ArrayList();
        internal static ArrayList DevicePID = new ArrayList();
        internal static ArrayList DeviceSN = new ArrayList();
        internal static ArrayList DeviceName = new ArrayList();
        internal static ArrayList DeviceMName = new ArrayList();
        private static IntPtr PreparsedData2 = IntPtr.Zero;
        private static NativeMethods.HIDD_ATTRIBUTES CompareDevice = new NativeMethods.HIDD_ATTRIBUTES();
    }
}
