/*
 * Exposes a COM-visible wrapper that a COM client uses to drive the alarm builder,
 * CAMSAlarmOLEInterface. Setter calls store the user, project, station and mode in fields. O_Open
 * then builds an argument array from those fields, creates the builder, and later calls forward to
 * it. Open, save, import, export, show and close go through the builder's Invoke method, and each
 * wrapper returns false or does nothing while no builder exists. Settings must be made before
 * O_Open, but the three import options are read at each Import call.
 */
using System;
using System.Runtime.InteropServices;

using Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlm;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlmOLEInterface
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("307745E7-9E12-4e74-B64E-D36DE1B4372A")]
    public class CAMSAlmOleInterface : ICAMSAlmOleInterface
    {
        /// <summary>
        /// Builder created by RunBuilder and cleared by CloseBuilder; null means nothing is open,
        /// and every public operation checks it before use.
        /// </summary>
        CAMSAlarmOLEInterface camOleAlm = null;
        private string m_projectName = "";
		private string m_stationName = "";
        private string m_userName = "";
        private string m_strFilePath = "";
        /// <summary>
        /// Set through O_SetUserDefPjt; true, the default, makes RunBuilder put "-N" before the
        /// file path.
        /// </summary>
        private bool m_bCurrent = true;

        private bool m_bBlankAsDefaultOption = false;
        private bool m_bForcePriorityValueOption = false;
        // input flag to judge whether is import operation or save-and-load operation
        private bool m_bADOImportOption = false;

        public CAMSAlmOleInterface()
        {
        }

        /// <summary>
        /// An existing builder is closed first, so each wrapper holds at most one. With project P,
        /// station S, user U and file f, and m_bCurrent true, the builder receives {"", "-j", P,
        /// "-s", S, "-u", U, "-N", f}; with m_bCurrent false the "-N" entry is left out.
        /// </summary>
        public void RunBuilder(string strFileName)
        {
            m_strFilePath = strFileName;

            String[] arrayArg;
            if (camOleAlm != null)
            {
                // cam alarm server is running now, this function is invoked wrong.
                CloseBuilder();
            }
            
            if (!m_bCurrent)
            {
                arrayArg = new String[] { "", "-j", m_projectName, "-s", m_stationName, "-u", m_userName, m_strFilePath};
                camOleAlm = new CAMSAlarmOLEInterface(arrayArg);

            }
            else
            {
                arrayArg = new String[] { "", "-j", m_projectName, "-s", m_stationName, "-u", m_userName, "-N", m_strFilePath};
                camOleAlm = new CAMSAlarmOLEInterface(arrayArg);
            }

        }

    #region Function Function
        public bool OpenFile()
        {
            if (camOleAlm != null)
            {
                // Invoke hands the delegate's result back as object, which is cast to bool, so
                // open must return bool.
                return (bool)this.camOleAlm.Invoke(new fileOperationDelegate(open));
            }
            return false;
        }
        bool open() 
        {
            return this.camOleAlm.Open();
        }

        public bool SaveFile()
        {
            if (camOleAlm != null)
            {
                return (bool)this.camOleAlm.Invoke(new fileOperationDelegate(save));
            }
            return false;
        }
        bool save()
        {
            return this.camOleAlm.Save();
        }

        public void ShowWindow()
        {
            if (camOleAlm != null)
            {
                this.camOleAlm.Invoke(new windowOperationDelegate(show));
            }
        }

        /// <summary>
        /// ShowWindow is called on the builder before Show, both inside the single Invoke call.
        /// </summary>
        void show()
        {
            this.camOleAlm.ShowWindow();
            this.camOleAlm.Show();
        }

        public void CloseBuilder()
        {
            if (camOleAlm != null)
            {
                this.camOleAlm.Invoke(new windowOperationDelegate(close));
                // The reference is cleared only after close has run through Invoke, because close
                // itself reads camOleAlm.
                camOleAlm = null;
            }

        }
        void close()
        {
            this.camOleAlm.destory();
            this.camOleAlm.Close();
        }

        public bool Import(string name)
        {
            if (camOleAlm != null)
            {
                // Option bits: 1 = blank as default, 2 = force priority value, 4 = import rather
                // than save-and-load; for example, blank-as-default plus import gives 1 | 4 = 5.
                // input flag to judge whether is import operation or save-and-load operation
                int importOption = 0;
                if (true == m_bBlankAsDefaultOption)
                {
                    importOption = importOption | 1;
                }
                if (true == m_bForcePriorityValueOption)
                {
                    importOption = importOption | 2;
                }
                if (true == m_bADOImportOption)
                {
                    importOption = importOption | 4;
                }

                // The object array must match importDelegate's parameter order, name first and
                // then the combined option bits.
                return (bool)this.camOleAlm.Invoke(new importDelegate(this.import), new object[] { name, importOption });
            }
            return false;
        }
        private bool import(string name, int option)
        {
            return camOleAlm.Import(name, option);
        }

        public bool Export(string name)
        {
            if (camOleAlm != null)
            {
                return (bool)this.camOleAlm.Invoke(new exportDelegate(this.export), new object[] { name });
            }
            return false;

        }
        private bool export(string name)
        {
            return camOleAlm.Export(name);
        }
        /// <summary>
        /// Message text and the last error are read from the builder directly rather than through
        /// Invoke; with no builder the ref arguments keep the caller's values.
        /// </summary>
        public void GetMsgWndText(ref string msg)
        {
            if (camOleAlm != null)
            {
                camOleAlm.GetMsgWndText(ref msg);
            }
        }

        public void GetLastError(ref Int32 nErrorCode, ref string pbstrErrorPosition, ref string msg)
        {
            if (camOleAlm != null)
            {
                camOleAlm.GetLastError(ref nErrorCode, ref pbstrErrorPosition, ref msg);
            }
        }		

        void Destory(Object sender, EventArgs e)
        {
            if (camOleAlm != null)
            {
                camOleAlm.Invoke(new windowOperationDelegate(close));
            }
        }

        /// <summary>
        /// Signatures matching the private helpers passed to camOleAlm.Invoke.
        /// </summary>
        private delegate bool fileOperationDelegate();
        private delegate bool exportDelegate(string FileName);
        private delegate void getMsgDelegate(ref string msg);
        private delegate bool importDelegate(string FileName, int option);
        private delegate void windowOperationDelegate();

    #endregion


    #region ICAMSAlmOleInterface 成员


    void ICAMSAlmOleInterface.O_SetUser(string strUser)
    {

        this.m_userName = strUser;

    }

    bool ICAMSAlmOleInterface.O_SetProjectName(string strPrjName)
    {
        this.m_projectName = strPrjName;
        return true;
    }

    /// <summary>
    /// Always replaces any open builder with one built from the current settings, then returns
    /// OpenFile's result.
    /// </summary>
    bool ICAMSAlmOleInterface.O_Open(string strFileName)
    {
        RunBuilder(strFileName);
        return OpenFile();
    }

    bool ICAMSAlmOleInterface.O_Save()
    {
        return this.SaveFile();
    }

    bool ICAMSAlmOleInterface.O_Import(string strFileName)
    {
        return this.Import(strFileName);
    }

    bool ICAMSAlmOleInterface.O_Export(string strFileName)
    {
        return this.Export(strFileName);
    }

    void ICAMSAlmOleInterface.O_ShowWindow()
    {
        this.ShowWindow();
    }

    /// <summary>
    /// Reports a constant 1 whatever the builder's state.
    /// </summary>
    short ICAMSAlmOleInterface.O_GetDownLoadStatus()
    {
        return 1;
    }

    void ICAMSAlmOleInterface.O_CloseBuilder()
    {
        CloseBuilder();
        // force memory recycle after closing a project
        System.GC.Collect();
        // Blocks until the finalizers queued by the preceding collection have finished, then
        // returns to the COM caller.
        System.GC.WaitForPendingFinalizers();
    }

    void ICAMSAlmOleInterface.O_SetUserDefPjt(bool bPrjStatus)
    {
        this.m_bCurrent = bPrjStatus ;
    }

    void ICAMSAlmOleInterface.O_GetMsgWndText(ref string strMsg)
    {
        GetMsgWndText(ref strMsg);
    }

    /// <summary>
    /// Always reports true; the outputs are whatever the builder filled in, or the caller's own
    /// values when no builder is open.
    /// </summary>
    bool ICAMSAlmOleInterface.O_GetLastError(ref Int32 nErrorCode, ref string pbstrErrorPosition, ref string pbstrErrorComment)
    {
        this.GetLastError(ref nErrorCode, ref pbstrErrorPosition, ref pbstrErrorComment);
        return true;
    }

    void ICAMSAlmOleInterface.O_SetBlankAsDefaultOption(bool bBlankAsDefaultOption)
    {
        m_bBlankAsDefaultOption = bBlankAsDefaultOption;
    }

    void ICAMSAlmOleInterface.O_SetForcePriorityValueOption(bool bForcePriorityValueOption)
    {
        m_bForcePriorityValueOption = bForcePriorityValueOption;
    }

    // input flag to judge whether is import operation or save-and-load operation
    void ICAMSAlmOleInterface.O_SetADOImportOption(bool bADOImportOption)
    {
        m_bADOImportOption = bADOImportOption;
    }

    #endregion

    #region ICAMSAlmOleInterface 成员


    /// <summary>
    /// Stored for the next RunBuilder call only; a builder that is already running keeps its old
    /// station.
    /// </summary>
    bool ICAMSAlmOleInterface.O_SetStationName(string strStnName)
    {
        this.m_stationName = strStnName;
        return true;
    }

    /// <summary>
    /// O_DownLoad, O_SaveOnly, O_SetDrawName and O_SaveAs return false without reaching camOleAlm,
    /// and the void setters below ignore their arguments.
    /// </summary>
    bool ICAMSAlmOleInterface.O_DownLoad()
    {
        return false;
    }

    bool ICAMSAlmOleInterface.O_SaveOnly()
    {
        return false;
    }

    void ICAMSAlmOleInterface.O_SetActMode(int u32ActMode)
    {
        return;
    }

    bool ICAMSAlmOleInterface.O_SetDrawName(string pcszDrawName)
    {
        return false;
    }

    bool ICAMSAlmOleInterface.O_SaveAs(string strFileName)
    {
        return false;
    }

    void ICAMSAlmOleInterface.O_SetRefer(bool bRefer)
    {
        return;
    }

    void ICAMSAlmOleInterface.O_SetFromFunc(bool bFromFunc)
    {
        return;
    }

    void ICAMSAlmOleInterface.O_SetWndClass(string pcszUserName)
    {
        return;
    }



    #endregion
}
}
