/*
 * Describes the outgoing interface the COM object calls to report data, and the delegate types
 * that managed handlers use for its two methods. Both methods pass BSTR strings, which arrive as
 * .NET strings.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PIICOM10Lib
{
    /// <summary>
    /// The interface is dispatch-only, so the source makes these calls through IDispatch::Invoke
    /// using DispIds 1 and 2.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("C81CC9E8-09D5-4668-A87A-20BB2A8B541C")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICoPiiComEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void DataFromGate ([MarshalAs(UnmanagedType.BStr)]  string strCardInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void DataFromGate2 (
            [MarshalAs(UnmanagedType.BStr)]
            string strCardInfo ,
            [MarshalAs(UnmanagedType.BStr)]
            string strChipID
        );
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of what COM sees. Their parameters copy those of
    /// the matching event methods.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICoPiiComEvents_DataFromGateEventHandler (
        [System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string strCardInfo );

    [ComVisible(false)]
    public delegate void _ICoPiiComEvents_DataFromGate2EventHandler (
        [System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string strCardInfo ,
        [System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string strChipID );
}
