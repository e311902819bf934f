/*
 * Loads a Resources text asset from an ANSI path pointer and returns a pinned address of its bytes
 * along with their count. It returns IntPtr.Zero and 0 when the asset is missing or empty. One
 * static handle holds the pin, and the next Load or Unload releases it.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;


public static class NativeTextAsset
{
    public static IntPtr Load(ref UInt32 size, IntPtr path)
    {
        if (m_Data.IsAllocated)
        {
            Unload();
        }

        TextAsset asset = Resources.Load(Marshal.PtrToStringAnsi(path)) as TextAsset;
        if (asset && asset.bytes != null && asset.bytes.Length > 0)
        {
            size = (UInt32)asset.bytes.Length;
            // Pinning keeps the array from moving, so the address stays valid until the handle is
            // freed.
            m_Data = GCHandle.Alloc(asset.bytes, GCHandleType.Pinned);
            return m_Data.AddrOfPinnedObject();
        }

        size = 0;
        return IntPtr.Zero;
    }


    static GCHandle m_Data = new GCHandle();

    public static void Unload()
    {
        m_Data.Free();
    }
}
