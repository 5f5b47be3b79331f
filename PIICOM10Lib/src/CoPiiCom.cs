using System.Runtime.InteropServices;

namespace PIICOM10Lib
{
    /// <summary>
    /// Coclass interface: callers write new CoPiiCom(), which creates a CoPiiComClass, and reach
    /// its methods and events through this type.
    /// </summary>
    [Guid("67C65AAE-E5D6-4AED-AC0F-8793D2C9C078")]
    [CoClass(typeof(CoPiiComClass))]
    [ComImport]
    public interface CoPiiCom : ICoPiiCom, _ICoPiiComEvents_Event
    {
    }
}
