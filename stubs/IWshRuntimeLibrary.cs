// Stand-in for the COM interop that Visual Studio generates from the Windows Script Host
// Object Model (a COMReference, which can't build off Windows). It holds only what
// MainWindow.Canvas_Drop calls; on Windows it binds to the real WScript.Shell object.
namespace IWshRuntimeLibrary
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShell
    {
        [DispId(1002)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        /// <summary>
        /// Get-only here, though the real IWshShortcut.TargetPath can also be set.
        /// </summary>
        [DispId(1005)]
        string TargetPath { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), CoClass(typeof(WshShellClass))]
    public interface WshShell : IWshShell
    {
    }

    [ComImport, Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"), ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass
    {
    }
}
