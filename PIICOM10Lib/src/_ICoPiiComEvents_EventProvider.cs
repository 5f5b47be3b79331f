/*
 * Connects managed handlers for DataFromGate and DataFromGate2 to the COM object's connection
 * point. Every add creates its own _ICoPiiComEvents_SinkHelper, advises it on the connection point
 * and keeps it in one list shared by both events. Every remove finds the first helper holding an
 * equal delegate, unadvises it and drops it. The connection point is looked up on the first add
 * and released when the last helper goes, after which the next add looks it up again. Add and
 * remove lock on the provider itself, so they run one at a time.
 */
namespace PIICOM10Lib
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Collections;

    internal sealed partial class _ICoPiiComEvents_EventProvider : PIICOM10Lib._ICoPiiComEvents_Event ,  IDisposable
    {
        /// <summary>
        /// Set once by the constructor. Init asks it for the connection point each time the
        /// provider starts from empty.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one helper per successful add, across both events. It is null before the first add
        /// and after the last remove.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null in the same states as the helper list; the add methods test it to decide whether
        /// Init must run.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point by the GUID of _ICoPiiComEvents and starts an empty helper
        /// list, so both fields become non-null together.
        /// </summary>
        private void Init ()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;
            System.Guid eventsGuid;
            eventsGuid = typeof(PIICOM10Lib._ICoPiiComEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint( ref eventsGuid , out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        public void add_DataFromGate ( PIICOM10Lib._ICoPiiComEvents_DataFromGateEventHandler handler )
        {
            // The lock is the provider object, shared with the other add and remove methods, so
            // two of them cannot interleave while changing the list or the connection point.
            global::System.Threading.Monitor.Enter(this) ;
            try
            {
                if (m_ConnectionPoint  == null)
                {
                    Init () ;
                }

                PIICOM10Lib._ICoPiiComEvents_SinkHelper sinkHelper;
                sinkHelper = new PIICOM10Lib._ICoPiiComEvents_SinkHelper();
                
                int cookie;
                // Advise returns the cookie that Unadvise needs later. If Advise throws, the
                // helper is never added to the list, and the finally block still releases the
                // lock.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_DataFromGateDelegate  = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this) ;
            }
        }

        public void remove_DataFromGate ( PIICOM10Lib._ICoPiiComEvents_DataFromGateEventHandler handler )
        {
            global::System.Threading.Monitor.Enter(this) ;
            try
            {
                // A null list means nothing is advised, so the remove does nothing. A handler that
                // matches no helper is also ignored.
                if (m_aEventSinkHelpers  != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (index < count)
                    {
                        do
                        {
                            PIICOM10Lib._ICoPiiComEvents_SinkHelper sinkHelper;
                            sinkHelper = (PIICOM10Lib._ICoPiiComEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate.Equals matches on target and method. A handler added twice
                            // therefore has two helpers, and each remove takes off only the first
                            // one.
                            if (sinkHelper.m_DataFromGateDelegate  != null && sinkHelper.m_DataFromGateDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count was read before RemoveAt, so count <= 1 means the list is
                                // now empty. For example, with one helper count is 1; the helper
                                // is removed, the connection point is released, and both fields
                                // return to null so the next add runs Init again.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                // At most one helper is removed per call.
                                break;
                            }

                            index++;
                        }
                        while (index < count);
                    }

                }

            }
            finally
            {
                global::System.Threading.Monitor.Exit(this) ;
            }
        }

        /// <summary>
        /// Follows the same steps as add_DataFromGate, but the helper holds a DataFromGate2
        /// delegate. Both kinds of helper share the list and the connection point.
        /// </summary>
        public void add_DataFromGate2 ( PIICOM10Lib._ICoPiiComEvents_DataFromGate2EventHandler handler )
        {
            global::System.Threading.Monitor.Enter(this) ;
            try
            {
                if (m_ConnectionPoint  == null)
                {
                    Init () ;
                }

                PIICOM10Lib._ICoPiiComEvents_SinkHelper sinkHelper;
                sinkHelper = new PIICOM10Lib._ICoPiiComEvents_SinkHelper();
                
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_DataFromGate2Delegate  = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this) ;
            }
        }

        /// <summary>
        /// Mirrors remove_DataFromGate. Because count covers the helpers of both events, the
        /// connection point stays open while any DataFromGate handler remains.
        /// </summary>
        public void remove_DataFromGate2 ( PIICOM10Lib._ICoPiiComEvents_DataFromGate2EventHandler handler )
        {
            global::System.Threading.Monitor.Enter(this) ;
            try
            {
                if (m_aEventSinkHelpers  != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (index < count)
                    {
                        do
                        {
                            PIICOM10Lib._ICoPiiComEvents_SinkHelper sinkHelper;
                            sinkHelper = (PIICOM10Lib._ICoPiiComEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_DataFromGate2Delegate  != null && sinkHelper.m_DataFromGate2Delegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }

                            index++;
                        }
                        while (index < count);
                    }

                }

            }
            finally
            {
                global::System.Threading.Monitor.Exit(this) ;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container.
        /// No COM call is made until the first add.
        /// </summary>
        public _ICoPiiComEvents_EventProvider (System.Object connectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }

        public void Dispose ()
        {
            // Finalize is protected, so it is found with NonPublic binding and run through
            // reflection. SuppressFinalize then keeps the garbage collector from running it a
            // second time.
            typeof(global::System.Object).GetMethod("Finalize", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic).Invoke(this, null) ;
            global::System.GC.SuppressFinalize(this) ;
        }
    }

}
