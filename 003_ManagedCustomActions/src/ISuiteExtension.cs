/*
 * COM dual interface through which the installer suite gives custom actions attribute lookup,
 * logging, property access and string formatting.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedCustomActions
{
    [Guid("BAFAEAED-08C6-4679-B94E-487A4D89DE63")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ISuiteExtension
    {
        [DispId(1)]
        string get_Attribute(string bstrName);
        [DispId(2)]
        void LogInfo(string bstr);
        [DispId(3)]
        string get_Property(string bstrName);
        /// <summary>
        /// Shares dispatch id 3 with get_Property, so the pair reads and writes the same named
        /// property.
        /// </summary>
        [DispId(3)]
        void set_Property(string bstrName, string bstrValue);
        [DispId(4)]
        string FormatProperty(string bstrValue);
        [DispId(5)]
        string ResolveString(string bstrStringId); 
    }
}
