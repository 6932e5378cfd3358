/*
 * Gathers monitor data from WMI and the Win32 display configuration API. GetConnectedDevices walks
 * the instances of a WMI class, invokes a method on each to get a byte array, feeds it to a fresh
 * DisplaySerialReader and keys the decoded name by the id segment of the instance path.
 * QueryDisplayName asks DisplayConfigGetDeviceInfo for one target's device path and friendly name.
 * The nested structs and enums mirror Win32 layouts so they can be marshaled to user32.
 */
using App.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace DisplayDetection
{
    internal class DisplayInfo
    {
        /// <summary>
        /// Value DisplayConfigGetDeviceInfo returns on success; any other value is treated as a
        /// failure code.
        /// </summary>
        public const int NoError = 0;

        private static DisplayInfo instance;

        [DllImport("user32.dll", EntryPoint = "EnumDisplayDevices", CharSet = CharSet.Auto)]
        public static extern bool EnumDisplayDevices(string deviceName, uint deviceIndex, ref DisplayDeviceInfo displayDevice, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetDisplayConfigBufferSizes")]
        public static extern int GetDisplayConfigBufferSizes(QueryFlags flags, out uint pathCount, out uint modeCount);

        [DllImport("user32.dll", EntryPoint = "QueryDisplayConfig")]
        public static extern int QueryDisplayConfig(QueryFlags flags, ref uint pathCount, [Out] PathInfo[] paths, ref uint modeCount, [Out] ModeInfo[] modes, IntPtr topologyId);

        /// <summary>
        /// Reads one device-information request whose kind and size come from the struct's header;
        /// returns a Win32 error code, 0 for success.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DisplayConfigGetDeviceInfo")]
        public static extern int DisplayConfigGetDeviceInfo(ref TargetDeviceName deviceName);

        /// <summary>
        /// Creates the object on the first call and returns that same object on every later call.
        /// </summary>
        public static DisplayInfo GetInstance()
        {
            if (instance == null)
            {
                instance = new DisplayInfo();
            }

            return instance;
        }

        /// <summary>
        /// Returns a map from each monitor's instance-path id segment to the name decoded from its
        /// data. Exceptions in the scan are caught here: a failed method call still records that
        /// monitor, and any other failure ends the scan and returns what was collected, possibly an
        /// empty map.
        /// </summary>
        public static Dictionary<string, string> GetConnectedDevices()
        {
            var dictionary = new Dictionary<string, string>();

            try
            {
                // Formats the table string with the local machine name to get the WMI class path
                // whose instances are read.
                var monitorClass = new ManagementClass(string.Format(StringTable.GetString6(), Environment.MachineName));
                IEnumerable<ManagementObject> enumerable = monitorClass.GetInstances().OfType<ManagementObject>();

                foreach (ManagementObject managementObject in enumerable)
                {
                    if (managementObject == null)
                    {
                        continue;
                    }

                    // If this property is null, the Split below throws and the outer catch ends
                    // the whole scan.
                    string devicePath = (string)managementObject.GetPropertyValue(StringTable.GetString7());
                    // A new reader per monitor, because the reader appends every byte it is given
                    // and would otherwise mix one monitor's data into the next.
                    var reader = new DisplaySerialReader();

                    try
                    {
                        // The method name comes from the table; a lookup or invoke failure lands
                        // in the inner catch, and the monitor still gets an entry holding the
                        // reader's empty-result string.
                        ManagementBaseObject methodParameters = managementObject.GetMethodParameters(StringTable.GetString8());

                        if (methodParameters != null)
                        {
                            methodParameters[StringTable.GetString9()] = 0;

                            ManagementBaseObject managementBaseObject = managementObject.InvokeMethod(StringTable.GetString8(), methodParameters, null);

                            if (managementBaseObject != null)
                            {
                                byte[] bytes = (byte[])managementBaseObject[StringTable.GetString10()];

                                if (bytes != null)
                                {
                                    reader.AddBytes(bytes);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(StringTable.GetString11() + exception);
                    }

                    // Runs even after a failed method call; with no bytes added this yields the
                    // empty-result string from the table.
                    string text = reader.ExtractSerial();
                    // Example: an instance path of X\ABC1234\5&0 splits into three parts and
                    // ABC1234 becomes the key; a path without a backslash adds nothing.
                    string[] array = devicePath.Split('\\');

                    if (array.Length > 1)
                    {
                        // Monitors with the same id segment share one entry, and the scan goes on.
                        dictionary[array[1]] = text;
                    }
                }
            }
            catch (Exception exception)
            {
                // Reached when the class lookup or enumeration fails, or on a per-monitor error
                // outside the inner try, such as a null path; the map built so far is still
                // returned.
                Console.WriteLine(StringTable.GetString12() + exception);
            }

            return dictionary;
        }

        /// <summary>
        /// Returns the second '#'-separated segment of a target's monitor device path paired with
        /// its friendly name. Throws DisplayQueryException on a nonzero error code or on a path
        /// with no '#'.
        /// </summary>
        public static KeyValuePair<string, string> QueryDisplayName(AdapterLuid adapterId, uint targetId)
        {
            var deviceName = default(TargetDeviceName);
            // The call reads the header to learn which request it has and how large the buffer is,
            // so Size must be the whole marshaled struct and Type must be TargetName.
            deviceName.Header.Size = (uint)Marshal.SizeOf(typeof(TargetDeviceName));
            deviceName.Header.AdapterId = adapterId;
            deviceName.Header.Id = targetId;
            deviceName.Header.Type = DeviceInfoType.TargetName;

            int error = DisplayConfigGetDeviceInfo(ref deviceName);

            if (error != NoError)
            {
                throw new DisplayQueryException(StringTable.GetString13() + error);
            }

            // Example: a path \\?\DISPLAY#ABC1234#5&0 splits on '#' and ABC1234 is returned as the
            // key.
            string[] array = deviceName.MonitorDevicePath.Split('#');

            if (array.Length > 1)
            {
                return new KeyValuePair<string, string>(array[1], deviceName.MonitorFriendlyDeviceName);
            }

            // Paths without a '#' land here, with the path text appended to the message.
            throw new DisplayQueryException(StringTable.GetString13() + deviceName.MonitorDevicePath);
        }

        public enum QueryFlags : uint
        {
            AllPaths = 1u,

            OnlyActive = 2u,

            DatabaseCurrent = 4u
        }

        /// <summary>
        /// CharSet.Auto must match the EnumDisplayDevices import so the fixed-length strings use
        /// the same character width; Size must be set to the struct's marshaled size before a call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DisplayDeviceInfo
        {
            [MarshalAs(UnmanagedType.U4)]
            public int Size;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;

            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        public struct Dimensions
        {
            public uint Width;

            public uint Height;
        }

        /// <summary>
        /// Mirrors the Win32 display-configuration request header; field order fixes the offsets
        /// the API reads, so it must not change.
        /// </summary>
        public struct RequestHeader
        {
            public DeviceInfoType Type;

            public uint Size;

            public AdapterLuid AdapterId;

            public uint Id;
        }

        public enum DeviceInfoType : uint
        {
            SourceName = 1u,

            TargetName = 2u,

            TargetPreferredMode = 3u,

            AdapterName = 4u,

            SetTargetPersistence = 5u,

            TargetBaseType = 6u,

            ForceUint32 = uint.MaxValue
        }

        public struct ModeInfo
        {
            public ModeInfoType InfoType;

            public uint Id;

            public AdapterLuid AdapterId;

            public ModeInfoUnion Union;
        }

        public enum ModeInfoType : uint
        {
            Source = 1u,

            Target = 2u,

            ForceUint32 = uint.MaxValue
        }

        /// <summary>
        /// Both members start at offset 0, so they overlap like a C union; only the one the entry's
        /// InfoType names holds valid data.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ModeInfoUnion
        {
            [FieldOffset(0)]
            public TargetModeHolder Target;

            [FieldOffset(0)]
            public SourceMode Source;
        }

        public struct PathInfo
        {
            public PathSourceInfo SourceInfo;

            public PathTargetInfo TargetInfo;

            public uint Flags;
        }

        public struct PathSourceInfo
        {
            public AdapterLuid AdapterId;

            public uint Id;

            public uint ModeInfoIndex;

            public uint StatusFlags;
        }

        public struct PathTargetInfo
        {
            public AdapterLuid AdapterId;

            public uint Id;

            public uint ModeInfoIndex;

            /// <summary>
            /// Kept in this order, even though private, so TargetAvailable and StatusFlags sit at
            /// the offsets the native struct uses.
            /// </summary>
            private VideoOutputTechnology outputTechnology;

            private Rotation rotation;

            private Scaling scaling;

            private Frequency refreshRate;

            private ScanlineOrdering scanlineOrdering;

            public bool TargetAvailable;

            public uint StatusFlags;
        }

        public enum PixelFormat : uint
        {
            Bpp8 = 1u,

            Bpp16 = 2u,

            Bpp24 = 3u,

            Bpp32 = 4u,

            NonGdi = 5u,

            ForceUint32 = uint.MaxValue
        }

        public struct Frequency
        {
            public uint Numerator;

            public uint Denominator;
        }

        public enum Rotation : uint
        {
            Identity = 1u,

            Rotate90 = 2u,

            Rotate180 = 3u,

            Rotate270 = 4u,

            ForceUint32 = uint.MaxValue
        }

        public enum Scaling : uint
        {
            Identity = 1u,

            Centered = 2u,

            Stretched = 3u,

            AspectCenteredMax = 4u,

            Custom = 5u,

            Preferred = 128u,

            ForceUint32 = uint.MaxValue
        }

        public enum ScanlineOrdering : uint
        {
            Unspecified,

            Progressive,

            InterlacedUpperField,

            Interlaced = 2u,

            InterlacedLowerField = 3u,

            ForceUint32 = uint.MaxValue
        }

        public struct SourceMode
        {
            public uint Width;

            public uint Height;

            public PixelFormat PixelFormat;

            public Position Position;
        }

        /// <summary>
        /// Unicode charset makes the two inline strings 64 and 128 UTF-16 characters long, matching
        /// the native buffers; MonitorDevicePath is what QueryDisplayName splits on '#'.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TargetDeviceName
        {
            public RequestHeader Header;

            public TargetDeviceNameFlags Flags;

            public VideoOutputTechnology OutputTechnology;

            public ushort EdidManufactureId;

            public ushort EdidProductCodeId;

            public uint ConnectorInstance;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string MonitorFriendlyDeviceName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string MonitorDevicePath;
        }

        public struct TargetDeviceNameFlags
        {
            public uint Value;
        }

        public struct TargetModeHolder
        {
            public TargetMode TargetMode;
        }

        /// <summary>
        /// Other and ForceUint32 share uint.MaxValue and Internal sets only the top bit; the values
        /// in between count up from Hd15 = 0, skipping 7.
        /// </summary>
        public enum VideoOutputTechnology : uint
        {
            Other = uint.MaxValue,

            Hd15 = 0u,

            SVideo,

            CompositeVideo,

            ComponentVideo,

            Dvi,

            Hdmi,

            Lvds,

            DJpn = 8u,

            Sdi,

            DisplayPortExternal,

            DisplayPortEmbedded,

            UdiExternal,

            UdiEmbedded,

            SdtvDongle,

            Miracast,

            Internal = 2147483648u,

            ForceUint32 = uint.MaxValue
        }

        public struct TargetMode
        {
            public ulong PixelRate;

            public Frequency HSyncFrequency;

            public Frequency VSyncFrequency;

            public Dimensions ActiveSize;

            public Dimensions TotalSize;

            public uint VideoStandard;

            public ScanlineOrdering ScanlineOrdering;
        }

        [Flags]
        public enum DisplayDeviceStateFlags
        {
            Active = 1,

            AttachedToDesktop = 2,

            Primary = 4,

            MirroringDriver = 8,

            VgaCompatible = 0x10,

            Removable = 0x20,

            ModePruned = 0x8000000,

            Remote = 0x4000000,

            Disconnect = 0x2000000
        }

        public struct AdapterLuid
        {
            public uint LowPart;

            public int HighPart;
        }

        public struct Position
        {
            private int x;

            private int y;
        }
    }
}
