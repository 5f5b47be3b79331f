/*
 * Declares the dual COM interface through which the three operations are called, either through
 * the vtable or through IDispatch using the dispatch IDs given here. Its GUID is the one CoPiiCom
 * carries.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PIICOM10Lib
{
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("67C65AAE-E5D6-4AED-AC0F-8793D2C9C078")]
    [ComImport]
    public interface ICoPiiCom
    {
        /// <summary>
        /// nRetVal is the only argument marshaled both ways; every other argument is input only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SetConnection (
            [In] int nGate ,
            [MarshalAs(UnmanagedType.Struct), In] 
            object svIPAddress ,
             ref int nRetVal
        );

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendData (
            [In] short nValid ,
            [In] short nSound ,
            [In] short nLight ,
            [MarshalAs(UnmanagedType.Struct), In]
            object szText1 ,
            [MarshalAs(UnmanagedType.Struct), In]
            object szText2 ,
            [MarshalAs(UnmanagedType.Struct), In]
            object szText3 ,
            [In] short nTime
        );

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CloseConnection ();
    }
}
