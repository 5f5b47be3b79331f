/*
 * Receives the COM object's event calls and forwards each one to the single managed delegate it
 * holds. The provider advises one helper per handler, so every helper gets both calls and ignores
 * the one whose delegate is null.
 */
namespace PIICOM10Lib
{
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden )]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None )]
    public sealed class _ICoPiiComEvents_SinkHelper : PIICOM10Lib._ICoPiiComEvents
    {
        /// <summary>
        /// The provider sets only one of these two delegates on each helper.
        /// </summary>
        public PIICOM10Lib._ICoPiiComEvents_DataFromGateEventHandler m_DataFromGateDelegate;
        public PIICOM10Lib._ICoPiiComEvents_DataFromGate2EventHandler m_DataFromGate2Delegate;

        /// <summary>
        /// Holds the cookie from Advise, which is given back to Unadvise when the handler is
        /// removed.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// With no DataFromGate delegate set, the call returns without doing anything.
        /// </summary>
        public void DataFromGate ( global::System.String strCardInfo )
        {
            if (m_DataFromGateDelegate  != null)
            {
                m_DataFromGateDelegate (strCardInfo) ;
                return ;
            }

        }

        public void DataFromGate2 ( global::System.String strCardInfo , global::System.String strChipID )
        {
            if (m_DataFromGate2Delegate  != null)
            {
                m_DataFromGate2Delegate (strCardInfo , strChipID) ;
                return ;
            }

        }

        /// <summary>
        /// The constructor is internal, so only this assembly creates helpers; each one starts with
        /// a zero cookie and no delegates.
        /// </summary>
        internal _ICoPiiComEvents_SinkHelper ()
        {
            m_dwCookie = 0;
            m_DataFromGateDelegate  = null;
            m_DataFromGate2Delegate  = null;
        }
    }

}
