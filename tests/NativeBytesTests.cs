/*
 * Checks that a file under Resources comes back byte for byte through the pointer-and-size calls a
 * native caller would use. It also checks that a missing file gives a zero pointer, a zero size or
 * a zero length.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public class NativeBytesTests
{
    [Fact]
    public void PinsAResourcesBytesForANativeCaller()
    {
        byte[] file = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "items.txt"));

        // The path goes over as an ANSI C string in unmanaged memory, and it is freed only after
        // Unload.
        IntPtr path = Marshal.StringToHGlobalAnsi("items");
        UInt32 size = 0;
        IntPtr data = NativeTextAsset.Load(ref size, path);
        Assert.Equal(file, Copy(data, (int)size));
        NativeTextAsset.Unload();
        Marshal.FreeHGlobal(path);

        path = Marshal.StringToHGlobalAnsi("missing");
        Assert.Equal(IntPtr.Zero, NativeTextAsset.Load(ref size, path));
        Assert.Equal(0u, size);
        Marshal.FreeHGlobal(path);

        Assert.Equal(file.Length, TabFileImp.GetFileSize2C("items"));
        int tabSize = 0;
        data = TabFileImp.GetGetTabFile2C("items", ref tabSize);
        Assert.Equal(file, Copy(data, tabSize));
        Assert.Equal(0, TabFileImp.GetFileSize2C("missing"));
    }

    static byte[] Copy(IntPtr data, int size)
    {
        byte[] bytes = new byte[size];
        Marshal.Copy(data, bytes, 0, size);
        return bytes;
    }
}
