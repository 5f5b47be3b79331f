using System.Runtime.InteropServices;

namespace PIICOM10Lib
{
    /// <summary>
    /// Managed face of _ICoPiiComEvents; the runtime hands adding and removing handlers to the
    /// EventProvider, which connects a sink to the COM object for each handler.
    /// </summary>
    [ComEventInterface(typeof(_ICoPiiComEvents), typeof(_ICoPiiComEvents_EventProvider))]
    [ComVisible(false)]
    public interface _ICoPiiComEvents_Event
    {
        event _ICoPiiComEvents_DataFromGateEventHandler DataFromGate;

        event _ICoPiiComEvents_DataFromGate2EventHandler DataFromGate2;
    }
}
