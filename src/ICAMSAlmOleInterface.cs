/*
 * Defines the COM dispatch contract that CAMSAlmOleInterface implements: setters for user,
 * project, station and options, file operations, window control and error retrieval. Every member
 * carries a fixed DispId, so late-bound callers reach it by number. PreserveSig keeps the declared
 * bool, short or void return instead of rewriting the signature around an HRESULT. Strings are
 * marshalled as BSTR, and the ref string parameters pass text back to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlmOLEInterface
{
    /// <summary>
    /// The Guid fixes the interface identity that COM clients bind to; changing it or any DispId
    /// breaks existing callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("495B988C-C573-4f35-8DBD-1C547947EB23")]
    public interface ICAMSAlmOleInterface
    {
        [DispId(1), PreserveSig]
        void O_SetUser([MarshalAs(UnmanagedType.BStr)] string pcszUserName);
        [DispId(2), PreserveSig]
        bool O_SetProjectName([MarshalAs(UnmanagedType.BStr)] string pcszProjectName);
        [DispId(3), PreserveSig]
        bool O_SetStationName([MarshalAs(UnmanagedType.BStr)] string pcszStationName);
        [DispId(4), PreserveSig]
        bool O_SetDrawName([MarshalAs(UnmanagedType.BStr)] string pcszDrawName);
        [DispId(5), PreserveSig]
        void O_SetRefer(bool bRefer);
        [DispId(6), PreserveSig]
        void O_SetUserDefPjt(bool bProject);
        [DispId(7), PreserveSig]
        void O_SetFromFunc(bool bFromFunc);
        [DispId(8), PreserveSig]
        void O_SetWndClass([MarshalAs(UnmanagedType.BStr)] string pcszUserName);
        /// <summary>
        /// DispIds jump from 8 to 33 here and again at 49, 54 and 64; dispatch callers use these
        /// numbers, not member order, so any new member needs an unused number.
        /// </summary>
        [DispId(33), PreserveSig]
        bool O_Open([MarshalAs(UnmanagedType.BStr)] string pcszFileName);
        [DispId(34), PreserveSig]
        bool O_SaveAs([MarshalAs(UnmanagedType.BStr)] string pcszFileName);
        [DispId(35), PreserveSig]
        bool O_Save();
        [DispId(36), PreserveSig]
        bool O_Import([MarshalAs(UnmanagedType.BStr)] string pcszFileName);
        [DispId(37), PreserveSig]
        bool O_Export([MarshalAs(UnmanagedType.BStr)] string pcszFileName);
        [DispId(38), PreserveSig]
        bool O_DownLoad();
        [DispId(39), PreserveSig]
        bool O_SaveOnly();
        [DispId(40), PreserveSig]
        void O_SetActMode(Int32 u32ActMode);
        [DispId(49), PreserveSig]
        void O_ShowWindow();
        [DispId(50), PreserveSig]
        void O_GetMsgWndText([MarshalAs(UnmanagedType.BStr)] ref string pbstrMsgText);
        [DispId(51), PreserveSig]
        short O_GetDownLoadStatus();
        /// <summary>
        /// Both strings are in/out BSTRs; the implementation leaves them unchanged when no builder
        /// is open.
        /// </summary>
        [DispId(52), PreserveSig]
        bool O_GetLastError(ref Int32 nErrorCode, [MarshalAs(UnmanagedType.BStr)] ref string pbstrErrorPosition, [MarshalAs(UnmanagedType.BStr)] ref string pbstrErrorComment);
        [DispId(54), PreserveSig]
        void O_CloseBuilder();
        [DispId(64), PreserveSig]
        void O_SetBlankAsDefaultOption(bool bImportOption);
        [DispId(65), PreserveSig]
        void O_SetForcePriorityValueOption(bool bImportOption);
        [DispId(66), PreserveSig]
        void O_SetADOImportOption(bool bADOImportOption);
    }
}
