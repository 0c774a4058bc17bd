/*
 * Finds Corsair RGB devices through CUESDK and exposes them as a read-only list on a shared
 * singleton. Initialize connects to the SDK, waits for the Connected session state and stores the
 * session details. LoadDevices then takes control of each reported device and splits its LEDs into
 * a device of its own plus one memory device for each DRAM sub-device on its channels. Errors go
 * through Throw, which raises the Exception event and may rethrow them wrapped. Dispose
 * disconnects the SDK, and ReleaseInstance disposes the singleton and clears it so the next
 * Instance access builds a fresh, uninitialized provider.
 */
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using global::Norrano.ULightingEffects;
    using global::Norrano.ULightingEffects.Devices.CorsairV4.Native;
    using global::Norrano.ULightingEffects.Utilities;

    /// <summary>
    /// Represents a provider to provide a list of all corsair RGB-devices via the Corsair-SDK.
    /// </summary>
    public class CorsairV4DeviceProvider : ICorsairV4DeviceProvider, IDisposable
    {
        #region Properties & Fields

        /// <summary>
        /// Backing field for Instance; it is null until first access and null again after
        /// ReleaseInstance.
        /// </summary>
        private static CorsairV4DeviceProvider m_instance;

        /// <summary>
        /// Backing field for SessionDetails. The constructor fills it with an empty details object
        /// so the getter's later SDK query has something to replace.
        /// </summary>
        private CorsairV4SessionDetails m_sessionDetails;

        #region Properties & Fields
        /// <summary>
        /// Gets or sets the max time to wait until connection to the SDK is established.
        /// </summary>
        public static TimeSpan ConnectionTimeout { get; set; } = TimeSpan.FromMilliseconds(500.0);

        /// <summary>
        /// Gets or sets a value that indicates whether exclusive control of the devices is requested or not.
        /// </summary>
        public static bool ExclusiveAccess { get; set; } = false;
        /// <summary>
        /// Gets a read only list of all avaiable corsair RGB-devices.
        /// </summary>
        public virtual IEnumerable<ICorsairV4RGBDevice> Devices { get; protected set; } = Enumerable.Empty<ICorsairV4RGBDevice>();
        #endregion

        /// <summary>
        /// Starts uninitialized with empty session details and makes no SDK call until Initialize
        /// runs or the SessionDetails getter is read.
        /// </summary>
        public CorsairV4DeviceProvider()
        {
            this.m_sessionDetails = null;
            this.SessionDetails = new CorsairV4SessionDetails();
            this.IsInitialized = false;
            this.ThrowsExceptions = false;
        }
        #endregion

        #region Constructors

        #region INSTANCE
        /// <summary>
        /// Gets the singleton instance of <see cref="CorsairV4DeviceProvider"/> class.
        /// </summary>
        public static CorsairV4DeviceProvider Instance
        {
            // Creates the provider on first access; the same instance is shared until
            // ReleaseInstance clears it.
            get { return m_instance ?? (m_instance = new CorsairV4DeviceProvider()); }
        }
        /// <summary>
        /// Disposes the current instance and clears the field, so the next Instance access builds a
        /// new provider that needs Initialize again. With no instance it does nothing.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (m_instance != null)
            {
                m_instance.Dispose();
                m_instance = null;
            }
        }
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// 異常事件通知
        /// Occurs when an exception is thrown by an executed action.
        /// </summary>
        public event EventHandler<UleExceptionEventArgs> Exception;

        #endregion

        #region Properties & Fields

        /// <summary>
        /// 獲取Corsair-SDK連線詳細訊息
        /// Gets session details (loaded lazily for performance reasons).
        /// </summary>
        public CorsairV4SessionDetails SessionDetails
        {
            // Returns null only while the field is null. Otherwise, as long as ServerHostVersion
            // is empty it asks the SDK again and replaces the stored object on success. When the
            // query fails, the existing, still-empty object is returned.
            get
            {
                if (this.m_sessionDetails == null)
                {
                    return null;
                }

                if (String.IsNullOrEmpty(this.m_sessionDetails.ServerHostVersion) || String.IsNullOrEmpty(this.m_sessionDetails.ServerHostVersion))
                {
                    NmCorsairSessionDetails tempNmSessionDetail = null;
                    if (CUESDK.CorsairGetSessionDetails(out tempNmSessionDetail) == CorsairError.CE_Success)
                    {
                        this.m_sessionDetails = new CorsairV4SessionDetails(tempNmSessionDetail);
                    }
                }

                return this.m_sessionDetails;
            }
            private set
            {
                this.m_sessionDetails = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether Corsair-SDK already initialized or not.
        /// </summary>
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Gets a value that indicates whether executed actions throws exceptions or not.
        /// </summary>
        public bool ThrowsExceptions { get; protected set; }

        /// <summary>
        /// Gets a value that indicates whether this instance is disposed or not.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        #endregion
        #region Methods
        #region INITIALIZE
        /// <summary>
        /// Initializes the <see cref="CorsairV4DeviceProvider"/> class.
        /// </summary>
        /// <param name="deviceTypeMask">A mask for the supported device-types.</param>
        /// <param name="throwExceptions">Throws exceptions that was thrown by executed action.</param>
        /// <returns><code>true</code> if initialize the SDK and at least one device; otherwise, <code>false</code>.</returns>
        public bool Initialize(CorsairDeviceType deviceTypeMask = CorsairDeviceType.All, bool throwExceptions = false)
        {
            bool result = false;
            this.ThrowsExceptions = throwExceptions;

            // A zero mask returns false before any SDK call, but ThrowsExceptions has already been
            // updated by then.
            if (deviceTypeMask == 0)
            {
                return result;
            }

            try
            {
                // InitializeSDK has to run first because LoadDevices queries and takes control of
                // devices through the session it opens. The result is true even when no device was
                // found.
                this.InitializeSDK();
                this.Devices = new ReadOnlyCollection<ICorsairV4RGBDevice>(this.LoadDevices(deviceTypeMask).ToList());
                LogFile.wrLog("CorsairV4DeviceProvider Initialize OK.", true);

                this.IsInitialized = true;
                result = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and passed to Throw as critical. If Throw does not
                // rethrow, the method returns false and leaves IsInitialized and Devices as they
                // were.
                LogFile.wrLog("CorsairV4DeviceProvider Initialize Exception: " + ex.Message, true);
                this.Throw(ex, true);
                result = false;
            }

            return result;
        }
        #endregion INITIALIZE

        #region DISPOSE
        /// <summary>
        /// Disposes the <see cref="CorsairV4DeviceProvider"/> class.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. The SDK disconnect is tried on the first call only, and IsDisposed is set
        /// afterwards even if the disconnect failed, unless Throw rethrows the critical error.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                try
                {
                    CUESDK.CorsairDisconnect();
                    this.IsInitialized = false;
                }
                catch (Exception ex)
                {
                    this.Throw(ex, true);
                }

                this.IsDisposed = true;
            }
        }
        #endregion DISPOSE

        #region INIT & LOAD
        /// <summary>
        /// Initializes the Corsair-SDK.
        /// </summary>
        protected virtual void InitializeSDK()
        {
            CorsairError error = CorsairError.CE_Success;
            ManualResetEventSlim waitEvent = new ManualResetEventSlim(false);
            NmCorsairSessionDetails tempNmSessionDetail = null;

            // The handler releases the wait only when the state reaches Connected; all other state
            // changes are ignored.
            EventHandler<CorsairSessionState> connectHandler = (sender, state) =>
            {
                if (state == CorsairSessionState.Connected)
                {
                    waitEvent.Set();
                }
            };

            string errorText = string.Empty;
            try
            {
                // The handler is subscribed before CorsairConnect so that a Connected notification
                // raised right after the call is not missed.
                CUESDK.SessionStateChanged += connectHandler;
                error = CUESDK.CorsairConnect();

                if (error != CorsairError.CE_Success)
                {
                    errorText = string.Format("Failed to initialized Corsair-SDK. (ErrorCode: {0})", error);
                    throw new InvalidOperationException(errorText);
                }

                //Wait for established a connection with icue
                if (!waitEvent.Wait(ConnectionTimeout))
                {
                    // On timeout the message reports the session state at that moment, and the
                    // TimeoutException goes to the catch below.
                    errorText = string.Format("Failed to initialized Corsair-SDK. (Timeout - Current connection state: {0})", CUESDK.SesionState);
                    throw new TimeoutException(errorText);
                }

                // A failed details query is reported as non-critical. If Throw does not rethrow,
                // the details are still built from whatever the out parameter holds.
                error = CUESDK.CorsairGetSessionDetails(out tempNmSessionDetail);
                if (error != CorsairError.CE_Success)
                {
                    errorText = string.Format("Failed to get session details. (ErrorCode: {0})", error);
                    this.Throw(new InvalidOperationException(errorText));
                }

                this.SessionDetails = new CorsairV4SessionDetails(tempNmSessionDetail);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("InitializeSDK Exception: " + ex.Message, true);
                // Errors inside are passed to Throw again as non-critical and then always reach
                // Initialize.
                this.Throw(ex, false);
                throw;
            }
            finally
            {
                // The handler is removed on success and on failure, so repeated Initialize calls
                // do not stack handlers on the SDK event.
                CUESDK.SessionStateChanged -= connectHandler;
            }
        }

        /// <summary>
        /// Loads a list of available Corsair-Device by mask.
        /// </summary>
        /// <seealso cref="ICorsairV4RGBDevice"/>
        /// <param name="deviceTypeMask">A mask for the supported device-types.</param>
        /// <returns>IEnumerable of ICorsairV4RGBDevice.</returns>
        protected virtual IEnumerable<ICorsairV4RGBDevice> LoadDevices(CorsairDeviceType deviceTypeMask)
        {
            CorsairError error = CorsairError.CE_Success;
            List<ICorsairV4RGBDevice> foundDevices = new List<ICorsairV4RGBDevice>();

            // Returns an empty list for a zero mask without asking the SDK.
            if (deviceTypeMask == 0)
            {
                return foundDevices;
            }

            List<NmCorsairDeviceInfo> nmDeviceInfo = new List<NmCorsairDeviceInfo>();
            NmCorsairDeviceFilter devFilter = new NmCorsairDeviceFilter(deviceTypeMask);

            // If the query fails and Throw does not rethrow, the loop runs over whatever the list
            // holds, which may be nothing.
            error = CUESDK.CorsairGetDevices(devFilter, ref nmDeviceInfo);
            if (error != CorsairError.CE_Success)
            {
                string errorText = string.Format("Failed to load devices. (ErrorCode: {0})", error);
                LogFile.wrLog("LoadDevices : " + errorText, true);
                this.Throw(new InvalidOperationException(errorText));
            }

            CorsairAccessLevel tmpAccessLevel = CorsairAccessLevel.Shared;

            int nMemLedCount = 0;
            int channelLedCount = 0;

            string errorText2 = string.Empty;
            foreach (var deviceInfo in nmDeviceInfo)
            {
                // Devices with an empty or whitespace id are skipped, because every later SDK call
                // addresses the device by id.
                if (string.IsNullOrEmpty(deviceInfo.id) || string.IsNullOrWhiteSpace(deviceInfo.id))
                {
                    continue;
                }

                // Headsets are set to two LEDs on one channel before anything reads these counts.
                // FindDevice is then told one LED belongs to the channel, which leaves a one-LED
                // headset device (2 - 1 = 1).
                if (deviceInfo.type == CorsairDeviceType.Headset)
                {
                    deviceInfo.ledCount = 2;
                    deviceInfo.channelCount = 1;
                }

                tmpAccessLevel = ExclusiveAccess ? CorsairAccessLevel.Exclusive : CorsairAccessLevel.Shared;
                // Control is requested for each listed device, even types FindDevice will not turn
                // into a device. A refusal goes to Throw, and if that does not rethrow, the device
                // is still added.
                error = CUESDK.CorsairRequestControl(deviceInfo.id, tmpAccessLevel);
                if (error != CorsairError.CE_Success)
                {
                    errorText2 = string.Format("Failed to take control of device '{0}'. (ErrorCode: {1})", deviceInfo.id, error);
                    this.Throw(new InvalidOperationException(errorText2));
                }

                if (deviceInfo.type == CorsairDeviceType.Headset)
                {
                    FindDevice(deviceInfo, 1, ref foundDevices, false);
                }
                else
                {
                    nMemLedCount = 0;

                    // nMemLedCount receives the LED total of all channels. FindDevice subtracts it
                    // from the device total, so the device gets only its own LEDs, starting at
                    // offset 0.
                    ReadChannelLedCount(deviceInfo, out nMemLedCount);

                    FindDevice(deviceInfo, nMemLedCount, ref foundDevices, false);

                    // DRAM LED amendment part
                    channelLedCount = 0;
                    // What remains is the device's own LED count, which becomes the offset where
                    // channel LEDs start. For example, 30 LEDs with 20 on channels gives a 10-LED
                    // device, and channel devices start at index 10.
                    channelLedCount = deviceInfo.ledCount - nMemLedCount;

                    FindChannelDevice(deviceInfo, channelLedCount, ref foundDevices, false);
                }
            }

            return foundDevices;
        }
        #endregion INIT & LOAD
        #endregion
        #region HELPER
        #region EVENT
        /// <summary>
        /// Raises Exception synchronously on the calling thread, before Throw reads the args' Throw
        /// flag.
        /// </summary>
        protected virtual void OnException(UleExceptionEventArgs args)
        {
            if (this.Exception != null)
            {
                this.Exception.Invoke(this, args);
            }
        }
        #endregion EVENT

        #region EXCEPTION HANDLING
        /// <summary>
        /// Each reported error is wrapped in args built from the exception, its criticality and
        /// ThrowsExceptions. Exceptions from handlers are swallowed. A UleDeviceProviderException
        /// is thrown only when the args' Throw flag is set after the handlers have run.
        /// </summary>
        protected virtual void Throw(Exception ex, bool isCritical = false)
        {
            UleExceptionEventArgs eventArgs = null;

            try
            {
                eventArgs = new UleExceptionEventArgs(ex, isCritical, this.ThrowsExceptions);
                this.OnException(eventArgs);
            }
            catch
            {

            }

            if (eventArgs.Throw)
            {
                throw new UleDeviceProviderException(ex, isCritical);
            }
        }
        #endregion EXCEPTION HANDLING

        #region FIND
        /// <summary>
        /// Try to find device from device-information.
        /// </summary>
        /// <seealso cref="ICorsairV4RGBDevice"/>
        /// <param name="deviceInfo">Struct of CorsairDeviceInfo from Corsair dll.</param>
        /// <param name="channelLedCount">Number of LEDs that belong to the channels.</param>
        /// <param name="foundDevices">List of all found ICorsairRGBDevice.</param>
        /// <param name="bClearFoundDevice">Clear FoundDevice List or not.</param>
        private void FindDevice(NmCorsairDeviceInfo deviceInfo, int channelLedCount, ref List<ICorsairV4RGBDevice> foundDevices, bool bClearFoundDevice = false)
        {
            int ledCount = 0;

            if (deviceInfo == null)
            {
                return;
            }

            if (foundDevices == null)
            {
                return;
            }

            // Every call in this class passes false here, so results build up across devices.
            if (bClearFoundDevice && foundDevices.Count > 0)
            {
                foundDevices.Clear();
            }

            // Subtracting the channel LEDs leaves the device's own LEDs. When that is zero or
            // less, as for a device whose LEDs all sit on channels, nothing is added.
            ledCount = deviceInfo.ledCount - channelLedCount;

            if (ledCount > 0)
            {
                // Memory modules become CorsairMemoryRGBDevice and the listed types become
                // CorsairGenericRGBDevice, both at LED offset 0. Any other type is reported as
                // non-critical and skipped if Throw does not rethrow.
                switch (deviceInfo.type)
                {
                    case CorsairDeviceType.MemoryModule:
                        CorsairMemoryRGBDevice memoryDevice = new CorsairMemoryRGBDevice(new CorsairV4MemoryRGBDeviceInfo(deviceInfo, ledCount, 0));
                        foundDevices.Add(memoryDevice);
                        break;
                    case CorsairDeviceType.Keyboard:
                    case CorsairDeviceType.Mouse:
                    case CorsairDeviceType.Mousemat:
                    case CorsairDeviceType.Headset:
                    case CorsairDeviceType.HeadsetStand:
                    case CorsairDeviceType.FanLedController:
                    case CorsairDeviceType.LedController:
                    case CorsairDeviceType.Cooler:
                    case CorsairDeviceType.Touchbar:
                        CorsairGenericRGBDevice genericDevice = new CorsairGenericRGBDevice(new CorsairV4GenericRGBDeviceInfo(deviceInfo, ledCount, 0));
                        foundDevices.Add(genericDevice);
                        break;
                    default:
                        this.Throw(new InvalidOperationException("Unknown Device-Type"));
                        break;
                }
            }

            return;
        }

        /// <summary>
        /// Finds the DRAM devices attached to the channels of a device.
        /// </summary>
        /// <param name="deviceInfo">Struct of CorsairDeviceInfo from Corsair dll.</param>
        /// <param name="deviceLedCount">LED offset at which the channel LEDs start.</param>
        /// <param name="foundDevices">List of all found ICorsairRGBDevice.</param>
        /// <param name="bClearFoundDevice">Clear FoundDevice List or not.</param>

        private void FindChannelDevice(NmCorsairDeviceInfo deviceInfo, int deviceLedCount, ref List<ICorsairV4RGBDevice> foundDevices, bool bClearFoundDevice = false)
        {
            int deviceCount = 0;
            int ledCount = 0;
            int basicLedCount = 0;

            if (deviceInfo == null)
            {
                return;
            }

            if (foundDevices == null)
            {
                return;
            }

            if (bClearFoundDevice && foundDevices.Count > 0)
            {
                foundDevices.Clear();
            }

            // basicLedCount is the running LED offset; it starts right after the device's own
            // LEDs.
            basicLedCount = deviceLedCount;

            for (int ch = 0; ch < deviceInfo.channelCount; ch++)
            {
                deviceCount = 0;
                // Channels with no attached devices are skipped and add nothing to the offset.
                deviceCount = CUESDK.ReadDevicePropertySimpleInt32(deviceInfo.id, CorsairDevicePropertyId.ChannelDeviceCount, (uint)ch);

                if (deviceCount > 0)
                {
                    // Both arrays are indexed by sub-device, so each needs at least deviceCount
                    // entries.
                    int[] deviceLedCountArray = CUESDK.ReadDevicePropertySimpleInt32Array(deviceInfo.id, CorsairDevicePropertyId.ChannelDeviceLedCountArray, (uint)ch);
                    int[] deviceTypeArray = CUESDK.ReadDevicePropertySimpleInt32Array(deviceInfo.id, CorsairDevicePropertyId.ChannelDeviceTypeArray, (uint)ch);

                    for (int subDevId = 0; subDevId < deviceCount; subDevId++)
                    {
                        ledCount = 0;

                        int subDeviceType = deviceTypeArray[subDevId];
                        ledCount = deviceLedCountArray[subDevId];

                        switch (subDeviceType)
                        {
                            // Only sub-devices of type 10 become memory devices, named DRAM, at
                            // the current offset.
                            case 10:
                                CorsairMemoryRGBDevice CorsairDevice = new CorsairMemoryRGBDevice(new CorsairV4MemoryRGBDeviceInfo(deviceInfo, ledCount, basicLedCount, "DRAM"));
                                foundDevices.Add(CorsairDevice);
                                break;
                            default:
                                break;
                        }

                        // The offset advances for every sub-device, kept or not, so each DRAM
                        // device points at its own LEDs. For example, with offset 10, an 8-LED
                        // sub-device of another type followed by a 12-LED type-10 sub-device puts
                        // the DRAM device at offset 18.
                        basicLedCount += ledCount;
                    }
                }
            }
        }

        /// <summary>
        /// Sums the ChannelLedCount property over every channel; a null info or zero channels gives
        /// 0.
        /// </summary>
        private void ReadChannelLedCount(NmCorsairDeviceInfo deviceInfo, out int channelLedCount)
        {
            channelLedCount = 0;

            if (deviceInfo == null)
            {
                return;
            }

            for (int ch = 0; ch < deviceInfo.channelCount; ch++)
            {
                channelLedCount += CUESDK.ReadDevicePropertySimpleInt32(deviceInfo.id, CorsairDevicePropertyId.ChannelLedCount, (uint)ch);
            }
        }
        #endregion FIND
        #endregion
    }
}
