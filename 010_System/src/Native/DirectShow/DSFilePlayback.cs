namespace System.Native.DirectShow
{
    /// <summary>Represents the file of Source.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DSFilePlayback : DSFilterGraphBase, ISourceFileSupport
    {
        #region Properties
        /// <summary>Gets or sets the file name.</summary>
        /// <value>The file name.</value>
        public string FileName
        {
            get
            {
                return m_sFileName;
            }
            set
            {
                // Assigning a name also starts playback immediately, because it goes through Open
                // with start set to true.
                Open(value);
            }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Open file and Start.
        /// </summary>
        /// <returns></returns>
        public HRESULT Open()
        {
            return Open(true);
        }
        /// <summary>
        /// Open file and Start or Load
        /// </summary>
        /// <param name="bStart"></param>
        /// <returns></returns>
        public HRESULT Open(bool bStart)
        {
            // Reuses the stored name. Before any name is set it is empty, so this returns
            // E_POINTER.
            return Open(m_sFileName, bStart);
        }
        /// <summary>
        /// Open File and Start
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public HRESULT Open(string sFileName)
        {
            return Open(sFileName, true);
        }
        /// <summary>Opens the specified file name.</summary>
        /// <param name="sFileName">Name of the file.</param>
        /// <param name="bStart"></param>
        /// <returns></returns>
        public virtual HRESULT Open(string sFileName, bool bStart)
        {
            // A null or empty name returns E_POINTER and leaves the previously stored name in
            // place.
            if (null != sFileName && "" != sFileName)
            {
                m_sFileName = sFileName;
                if (bStart)
                {
                    return Start();
                }
                else return Load();
            }
            return COMHelper.E_POINTER;
        }
        #endregion Public Methods

        #region Base Override Methods
        protected override HRESULT OnInitInterfaces()
        {
            // Builds the whole graph from the file name. Negative HRESULTs throw; any other code,
            // including positive success codes, is passed back to the caller.
            int hr = m_GraphBuilder.RenderFile(m_sFileName, null);
            if (hr < 0)
            {
                Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
            }
            return (HRESULT)hr;
        }
        #endregion Base Override Methods

        #region Fields
        /// <summary>
        /// Starts empty so that Open without a name fails cleanly rather than rendering a null
        /// path.
        /// </summary>
        protected string m_sFileName = "";
        #endregion Fields
    }
}
