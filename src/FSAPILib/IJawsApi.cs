/*
 * Declares the two dispatch members used from the COM speech API, matched to the COM object by the
 * interface GUID and the DispId values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FSAPILib
{
    [ComImport]
    [TypeIdentifier]
    [Guid("123DEDB4-2CF6-429C-A2AB-CC809E5516CE")]
    public interface IJawsApi
    {
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SayString([MarshalAs(UnmanagedType.BStr), In] string StringToSpeak, [In] bool bFlush = true);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopSpeech();
    }
}
