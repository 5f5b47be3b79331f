/*
 * Implements the two events of _ICoPiiComEvents_Event by handing each add and remove to the
 * provider's add_ and remove_ methods, and tears down every sink when the provider is finalized.
 */
namespace PIICOM10Lib
{
    using global::System;
    using global::System.Runtime.InteropServices;

    internal sealed partial class _ICoPiiComEvents_EventProvider
    {
        /// <summary>
        /// Explicit interface members, so handlers can be attached only through an
        /// _ICoPiiComEvents_Event reference.
        /// </summary>
        event PIICOM10Lib._ICoPiiComEvents_DataFromGateEventHandler PIICOM10Lib._ICoPiiComEvents_Event.DataFromGate
        {
            add { add_DataFromGate(value); }
            remove { remove_DataFromGate(value); }
        }

        event PIICOM10Lib._ICoPiiComEvents_DataFromGate2EventHandler PIICOM10Lib._ICoPiiComEvents_Event.DataFromGate2
        {
            add { add_DataFromGate2(value); }
            remove { remove_DataFromGate2(value); }
        }

        /// <summary>
        /// Detaches every sink still listed and releases the connection point; as a finalizer it
        /// lets no exception out.
        /// </summary>
        ~_ICoPiiComEvents_EventProvider ()
        {
            // Holds the provider's monitor while the sink list and connection point are torn down.
            global::System.Threading.Monitor.Enter(this) ;
            try
            {
                if (m_ConnectionPoint  != null)
                {
                    foreach (PIICOM10Lib._ICoPiiComEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        // Each sink's cookie came from Advise; unadvising it stops the connection
                        // point calling that sink.
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }

                    // Clearing the list and nulling the connection point make any later run skip
                    // this block.
                    m_aEventSinkHelpers = null;
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this) ;
            }
        }
    }
}
