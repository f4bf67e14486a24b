// The modeling host's interop interfaces (namespace AspenCustomModelerLibrary), moved here from
// src/Interfaces/Interfaces.cs so that the host stand-in (AspenUtilities.cs) can implement them. As with
// embedded interop types, the two VARIANT members that the project calls late-bound (Flowsheet.Blocks,
// FullName as a string) are dynamic; the others stay object. They carry no TypeIdentifier (an embedded
// local type), since the compiler imports no such type from a referenced assembly.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AspenCustomModelerLibrary
{
    /// <summary>
    /// Late-bound COM view of the modeling application; calls dispatch by DispId, so each DispId
    /// must match the server's type library and renaming a member changes nothing at run time.
    /// </summary>
    [ComImport]
    [Guid("20D4E8E2-0EC4-11D3-82C4-00104B468DE2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Application")]
    public interface IAspenModeler
    {
        /// <summary>
        /// DispId 0 is the default member, so the COM object itself evaluates to Application when
        /// used without a member name.
        /// </summary>
        [DispId(0)]
        object Application { [DispId(0)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(0)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(65541)]
        object Visible { [DispId(65541)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65541)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(65547)]
        object Simulation { [DispId(65547)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65547)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        /// <summary>
        /// Typed as object because the dispatch call returns a VARIANT; callers must convert it to
        /// a number themselves.
        /// </summary>
        [DispId(65553)]
        object processId { [DispId(65553)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65553)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(65556)]
        object ActiveDocument { [DispId(65556)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65556)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(65557)]
        object WorkingFolder { [DispId(65557)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65557)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        /// <summary>
        /// PreserveSig means a failing HRESULT is not turned into an exception here; callers get no
        /// error signal from Quit.
        /// </summary>
        [DispId(67585)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Quit();

        /// <summary>
        /// Argument and result are marshalled as VARIANT, so any COM-compatible value can pass in
        /// either direction.
        /// </summary>
        [DispId(67602)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        object AOLConfigure([MarshalAs(UnmanagedType.Struct)] object vInputString);
    }

    /// <summary>
    /// Document-level COM view; DispId 0 makes Problem the default member, and DispIds 1 and 2 sit
    /// below the 65538 range used for FullName.
    /// </summary>
    [ComImport]
    [Guid("BD643FF1-1C54-11D0-94D0-00C0DF499899")]
    [DefaultMember("Problem")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAspenModelerDocument
    {
        [DispId(0)]
        object Problem { [DispId(0)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(0)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(1)]
        dynamic Flowsheet { [DispId(1)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(1)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(2)]
        object Application { [DispId(2)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(2)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }

        [DispId(65538)]
        dynamic FullName { [DispId(65538)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; [DispId(65538)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]set; }
    }
}
