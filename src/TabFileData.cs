/*
 * Turns the rows of a tab-separated resource into typed records keyed by ID. TabFileData<T>.Load
 * parses the file with a TabFileImp and builds one T per data row. TabDataBase.GetValue then fills
 * the record, reading the ID first and the subclass columns through _GetValue. Rows without a
 * positive ID are skipped. Each kept record is stored under its Key(), and when keys repeat the
 * first one is kept.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class TabDataBase
{
    public short ID;

    /// <summary>
    /// The return value of GetBaseValue is ignored. Only ID decides: a missing ID column leaves ID
    /// at its prior value, which is 0 for a fresh record, so the row is rejected before _GetValue
    /// runs.
    /// </summary>
    public bool GetValue(TabFileImp tabFile, ushort nRow)
    {
        GetBaseValue(tabFile, nRow);

        if (ID <= 0)
        {
            return false;
        }

        return _GetValue(tabFile, nRow);
    }

    /// <summary>
    /// Subclasses override this to read their own columns; returning true keeps the row.
    /// </summary>
    protected virtual bool _GetValue(TabFileImp tabFile, ushort nRow)
    {
        return true;
    }

    protected virtual bool GetBaseValue(TabFileImp tabFile, ushort nRow)
    {
        // Tries "ID" and then "Id", because column names match case-sensitively. A cell holding -1
        // counts as missing as well.
        int id = tabFile.GetInteger(nRow, "ID", -1);
        if (-1 == id)
        {
            id = tabFile.GetInteger(nRow, "Id", -1);
        }

        if (-1 == id)
        {
            UnityEngine.Debug.LogError("DataBase GetValue Error:" + nRow);
            return false;
        }

        // The cast keeps only the low 16 bits, so an ID of 40000 becomes -25536 and GetValue then
        // rejects the row.
        ID = (short)id;

        return true;
    }

    public virtual short Key()
    {
        return ID;
    }
}
//
// '  T: 数据类型,必须派生 DataBase
//
public class TabFileData<T> where T : TabDataBase
{
    /// <summary>
    /// Returns the live dictionary itself, keyed by boxed short IDs.
    /// </summary>
    public Dictionary<object, T> Data
    {
        get { return _data; }
    }
    //-----------------------------------
    // 加载数据文件
    //-----------------------------------
    public void Load(string dataFile)
    {
        if (_tabFile.Load(dataFile))
        {
            //
            // 从第2行读取数据
            // 数据文件中的第1行是专用于策划备注文字
            // 
            for (ushort i = 2; i <= _tabFile.GetHeight(); i++)
            {
                // T needs a parameterless instance constructor, public or not; a fresh instance is
                // built for every row.
                ConstructorInfo constructor = typeof(T).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], new ParameterModifier[0]);
                T obj = (T)constructor.Invoke(new System.Object[0]);

                bool ret = obj.GetValue(_tabFile, i);
                if (ret)
                {
                    // The first row with a given key wins; later ones are logged and dropped. Load
                    // never clears _data, so a second Load adds to the existing entries.
                    if (_data.ContainsKey(obj.Key()))
                    {
                        UnityEngine.Debug.LogError("Same key (" + obj.Key() + ") already existed in file: " + dataFile + ":" + i);
                    }
                    else
                    {
                        _data.Add(obj.Key(), obj);
                    }
                }
            }
        }
    }
    //-------------------------------------
    //   查找数据
    //   key: 行号  对于NPC 是 ID
    //-------------------------------------
    public TabDataBase GetData(int key)
    {
        return GetData((short)key);
    }

    public TabDataBase GetData(short key)
    {
        // key boxes to a short, matching the boxed shorts that Key() produces; a boxed int would
        // never equal them.
        if (_data.ContainsKey(key))
        {
            return _data[key];
        }

        return null;
    }

    public void GetKeyList(ref List<object> keyList)
    {
        // Only fills a list that is null; a non-null list passed in is left unchanged.
        if (null == keyList)
            keyList = new List<object>(_data.Keys);
    }
    //
    // 数据条数
    //
    public int GetDataCount()
    {
        return _data.Count;
    }
    // 所有字符数据
    Dictionary<object, T> _data = new Dictionary<object, T>();
    /// <summary>
    /// Reused by every Load, which replaces its buffer and cell table.
    /// </summary>
    TabFileImp _tabFile = new TabFileImp();
}
