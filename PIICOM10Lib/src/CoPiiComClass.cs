/*
 * Binds a managed class to a creatable COM object: each method is an extern call that the runtime
 * forwards to that object, and the two events surface the calls the object makes on its outgoing
 * _ICoPiiComEvents interface.
 */
namespace PIICOM10Lib
{
    /// <summary>
    /// FCanCreate marks the coclass as creatable. ClassInterfaceType.None means callers reach it
    /// only through the interfaces it implements. The null-terminated string in ComSourceInterfaces
    /// names _ICoPiiComEvents as the source of its events.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("A4F6C2D8-5629-4E3D-939A-81148BC54F54")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("PIICOM10Lib._ICoPiiComEvents\0\0")]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CoPiiComClass : PIICOM10Lib.ICoPiiCom, PIICOM10Lib.CoPiiCom,  PIICOM10Lib._ICoPiiComEvents_Event
    {
        /// <summary>
        /// DispId 1 matches ICoPiiCom.SetConnection. svIPAddress goes out as a VARIANT, and nRetVal
        /// is passed by reference so the COM object can write a value back into the caller's
        /// variable.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(1)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual void SetConnection ( global::System.Int32 nGate ,
             [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
             global::System.Object svIPAddress ,
            ref global::System.Int32 nRetVal );

        /// <summary>
        /// The three object arguments are marshaled as VARIANTs and the rest as 16-bit integers, in
        /// the same order and with the same DispId as ICoPiiCom.SendData.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual void SendData ( global::System.Int16 nValid ,
             global::System.Int16 nSound ,
             global::System.Int16 nLight ,
             [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
             global::System.Object szText1 ,
             [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
             global::System.Object szText2 ,
             [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
             global::System.Object szText3 ,
             global::System.Int16 nTime );

        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual void CloseConnection ();

        /// <summary>
        /// Adding or removing a handler goes through the runtime's COM event support rather than a
        /// managed delegate field.
        /// </summary>
        public extern virtual event PIICOM10Lib._ICoPiiComEvents_DataFromGateEventHandler DataFromGate;

        public extern virtual event PIICOM10Lib._ICoPiiComEvents_DataFromGate2EventHandler DataFromGate2;
    }
}
