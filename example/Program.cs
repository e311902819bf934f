using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// A row of Resources/items: the ID column is read by TabDataBase, the rest here.
/// </summary>
class ItemData : TabDataBase
{
    public string Name;
    public float Price;

    protected override bool _GetValue(TabFileImp tabFile, ushort nRow)
    {
        Name = tabFile.GetString(nRow, "Name");
        Price = tabFile.GetFloat(nRow, "Price");
        return true;
    }
}

/// <summary>
/// Does the engine's part, and a native caller's, to run each job on the files in Resources/.
/// </summary>
class Program
{
    static void Main()
    {
        // Hit point: the animation event on the hero's child reaches the listener with the hero.
        GameObject hero = new GameObject("Hero");
        GameObject weapon = new GameObject("Weapon");
        weapon.transform.parent = hero.transform;
        AnimationEventHandler handler = weapon.AddComponent<AnimationEventHandler>();
        Messenger<GameObject>.AddListener("OnHitPoint", OnHitPoint);
        handler.OnHitPoint();

        // INI settings.
        IniFile ini = new IniFile("config");
        foreach (string key in ini.GetKeys("Main"))
        {
            Console.WriteLine("Main." + key + " = " + ini.GetString("Main", key, ""));
        }

        // Typed table.
        TabFileData<ItemData> items = new TabFileData<ItemData>();
        items.Load("items");
        foreach (ItemData item in items.Data.Values)
        {
            Console.WriteLine("item " + item.ID + ": " + item.Name + ", " + item.Price);
        }

        // Native bytes, asked for as native code does, with an ANSI C string.
        IntPtr path = Marshal.StringToHGlobalAnsi("items");
        UInt32 size = 0;
        IntPtr data = NativeTextAsset.Load(ref size, path);
        Console.WriteLine("NativeTextAsset.Load: " + size + " bytes, first line: " + FirstLine(data, (int)size));
        NativeTextAsset.Unload();
        Marshal.FreeHGlobal(path);

        Console.WriteLine("TabFileImp.GetFileSize2C: " + TabFileImp.GetFileSize2C("items") + " bytes");
        int tabSize = 0;
        data = TabFileImp.GetGetTabFile2C("items", ref tabSize);
        Console.WriteLine("TabFileImp.GetGetTabFile2C: " + tabSize + " bytes, first line: " + FirstLine(data, tabSize));
    }

    static void OnHitPoint(GameObject target)
    {
        Console.WriteLine("OnHitPoint: " + target.name);
    }

    // Copies the bytes back from the pointer, as a native caller reads them, and reads their first line.
    static string FirstLine(IntPtr data, int size)
    {
        byte[] bytes = new byte[size];
        Marshal.Copy(data, bytes, 0, size);
        return new TabFileImp(bytes).ReadLine().Replace("\t", " | ");
    }
}
