/*
 * Parses a tab-separated byte buffer into a table of cells addressed by 1-based row and column.
 * The buffer comes from a byte array, a TextAsset or a Resources path. CreateTabOffset scans the
 * buffer once, counting columns in the first line and rows overall, and records each cell's byte
 * offset and length. The getters therefore decode a cell as UTF-8 only when asked. Row 1 doubles
 * as the header: its cells become the names that the string-column getters resolve. ReadLine is a
 * separate cursor that yields raw lines in order, and the static members load a resource and pin
 * its bytes for a native caller.
 */
using System.Collections.Generic;

public class TabFileImp
{
    /// <summary>
    /// Locates one cell inside m_Buffer by byte offset and byte length, so no string is built until
    /// a getter decodes it.
    /// </summary>
    struct tagOffset
    {
        public int nOffset;
        public int nLength;
    };

    static bool Is_NewLine(byte ch)
    {
        // CR and LF each count as a break here; callers fold a CR LF pair into one.
        return ch == 0x0d || ch == 0x0a;
    }

    static bool Is_T(byte ch)
    {
        return ch == 0x09;
    }

    /// <summary>
    /// True while the ReadLine cursor has bytes left; the cell table does not affect it.
    /// </summary>
    public bool canRead
    {
        get
        {
            return m_Buffer != null && m_Offset < m_Buffer.Length;
        }
    }

    public int rows
    {
        get
        {
            return m_nHeight;
        }
    }

    public int columns
    {
        get
        {
            return m_nWidth;
        }
    }

    public TabFileImp(byte[] bytes)
    {
        // bytes must be non-null, because CreateTabOffset reads its length right away.
        m_Buffer = bytes;
        m_Offset = 0;
        CreateTabOffset();
    }

    public TabFileImp(UnityEngine.TextAsset asset)
    {
        m_Buffer = asset.bytes;
        m_Offset = 0;
        CreateTabOffset();
    }

    byte[] m_Buffer;
    int m_Offset;                           // 读取的位置
    tagOffset[,] m_OffsetTable;                  // m_OffsetTable[Rows+1][Columns+1]
    int m_nHeight, m_nWidth;                            // tab文件的行数和每一行的列数
    /// <summary>
    /// Maps each header name in row 1 to its column index; lookups are exact and case-sensitive.
    /// </summary>
    Dictionary<string, int> m_DictCol;

    public TabFileImp(string szPath)
    {
        Load(szPath);
    }

    /// <summary>
    /// Leaves the buffer unset; Load must succeed before ReadLine or any lookup by column name.
    /// </summary>
    public TabFileImp()
    {
    }

    /// <summary>
    /// On success it replaces the buffer and rebuilds the table and header map, but leaves m_Offset
    /// where it was. On a missing asset it logs an error, returns false and keeps the previous
    /// contents.
    /// </summary>
    public bool Load(string szPath)
    {
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load(szPath) as UnityEngine.TextAsset;
        if (null == asset)
        {
            UnityEngine.Debug.LogError("TabFile Load Error: " + szPath);
            return false;
        }
        m_Buffer = asset.bytes;
        CreateTabOffset();
        return true;
    }

    void CreateTabOffset()
    {
        // Width is one more than the number of tabs in the first line, so "id\tname\thp" gives 3.
        int nNewColumn = 1;
        int nNewRow = 0;
        int pTmpOffset = 0;
        m_DictCol = new Dictionary<string, int>();

        // 从第一行中查找Column个数

        for (int i = 0; i < m_Buffer.Length; ++i)
        {
            if (Is_NewLine(m_Buffer[i]))
            {
                break;
            }
            if (Is_T(m_Buffer[i]))
            {
                ++nNewColumn;
            }
        }

        // 查找新字行数Row
        for (int i = 0; i < m_Buffer.Length; ++i)
        {
            if (Is_NewLine(m_Buffer[i]))
            {
                int pT = i + 1;
                // A CR followed directly by LF is one break. "a\r\nb\r\n" counts 2 rows, while
                // "a\n\nb" counts 3 because the blank line is a row.
                if (pT < m_Buffer.Length && m_Buffer[i] == 0x0D && m_Buffer[pT] == 0x0A)
                {
                    ++i;
                }
                ++nNewRow;
            }
        }
        // A last line without a trailing newline is a row too; with "a\nb" the height is 2.
        if (m_Buffer.Length > 0 && !Is_NewLine(m_Buffer[m_Buffer.Length - 1]))
        {
            ++nNewRow;
        }

        m_nWidth = nNewColumn;
        m_nHeight = nNewRow;

        m_OffsetTable = new tagOffset[m_nHeight + 1, m_nWidth + 1];

        pTmpOffset = 0;
        for (int nR = 1; nR <= nNewRow; ++nR)
        {
            for (int nC = 1; nC <= nNewColumn; ++nC)
            {
                // The first cell starts where the row does; each later cell starts on the byte
                // after the previous tab.
                m_OffsetTable[nR, nC].nOffset = pTmpOffset;        // Offset

                // 取长度
                int nLength = 0;
                // Length counts bytes up to the next tab, line break or end of the buffer, so an
                // empty cell between two tabs has length 0.
                while (pTmpOffset < m_Buffer.Length && !Is_T(m_Buffer[pTmpOffset]) && !Is_NewLine(m_Buffer[pTmpOffset]))
                {
                    ++pTmpOffset;
                    ++nLength;
                }

                m_OffsetTable[nR, nC].nLength = nLength;
                // 设定下一个偏移地址
                if (pTmpOffset >= m_Buffer.Length || Is_NewLine(m_Buffer[pTmpOffset]))
                {
                    // A row with fewer cells than the width stops here; its remaining columns keep
                    // offset 0 and length 0 and read as empty strings.
                    break;
                }
                else
                {

                    ++pTmpOffset; //跳过Tab符
                }
            }

            if (pTmpOffset >= m_Buffer.Length)
            {
                // Reached when the final row ends the buffer without a line break.
                break;
            }

            if (Is_NewLine(m_Buffer[pTmpOffset])) // 跳过回车换行符
            {
                int pT = pTmpOffset + 1;
                // Folding CR LF keeps rows in step with the count above; otherwise the LF would
                // begin an extra empty row.
                if (pT < m_Buffer.Length && m_Buffer[pTmpOffset] == 0x0D && m_Buffer[pT] == 0x0A)
                {
                    ++pTmpOffset;
                }
                ++pTmpOffset;
            }
        }

        // Header names come from row 1. A repeated name maps to its rightmost column, because each
        // assignment overwrites the earlier one.
        for (int i = 1; i <= m_nWidth; ++i)
        {
            string szCol = GetString(1, i, "");
            m_DictCol[szCol] = i;
        }
    }

    static string ReadLine(byte[] buffer, int start, int count)
    {
        return System.Text.Encoding.UTF8.GetString(buffer, start, count);
    }

    /// <summary>
    /// Sequential line reader driven by m_Offset, separate from the cell table; a CR LF pair is one
    /// line break.
    /// </summary>
    public string ReadLine()
    {
        int length = m_Buffer.Length;
        int offset = m_Offset;
        if (offset < length)
        {
            // Read up to the end of the line.
            while (offset < length)
            {
                int ch = m_Buffer[offset++];
                if (ch == 10 || ch == 13)
                {
                    // offset has already moved past the terminator, hence the minus one in the
                    // count; an empty line yields "".
                    string text = ReadLine(m_Buffer, m_Offset, offset - m_Offset - 1);
                    if (ch == 13 && offset < length && m_Buffer[offset] == 10)
                    {
                        ++offset;
                    }
                    m_Offset = offset;
                    return text;
                }
            }

            // Assumes that the end of the file contains an incomplete line
            // at the end. This mirrors the behavior in StreamReader.
            ++offset;
            // With no terminator, offset was bumped past the end so the same minus-one count still
            // covers the last byte. For "ab\r\ncd" the first call returns "ab" and sets m_Offset
            // to 4, and the second returns "cd" and sets it to 7.
            string lastLine = ReadLine(m_Buffer, m_Offset, offset - m_Offset - 1);
            m_Offset = offset;
            return lastLine;
        }
        else
        {
            // Pulls the cursor back to the buffer length after that overshoot; every later call
            // returns null.
            m_Offset = length;
            return null;
        }
    }

    //****************************************************
    // 
    // 参  数: row: 第row行 (从1开始)
    //         col：第col列 (从1开始)
    // 返回值: row行col列的值(如果不存在则返回)
    // 
    public string GetString(int nRow, int nCol)
    {
        return GetString(nRow, nCol, "");
    }

    public string GetString(int nRow, int nCol, string strDefault)
    {
        // Only the upper bounds are checked. Row or column 0 reads the unused zero entries and
        // gives "", and a negative index throws. A cell that exists but is empty returns "", not
        // strDefault.
        if (nRow <= m_nHeight && nCol <= m_nWidth)
        {
            tagOffset address = m_OffsetTable[nRow, nCol];
            return System.Text.Encoding.UTF8.GetString(m_Buffer, address.nOffset, address.nLength);
        }
        return strDefault;
    }

    public string GetString(int nRow, string strCol)
    {
        return GetString(nRow, strCol, "");
    }

    public string GetString(int nRow, string strCol, string strDefault)
    {
        // An unknown name makes FindColumn return -1, so the call falls back to strDefault.
        int col = FindColumn(strCol);

        if (col > 0)
        {
            return GetString(nRow, col, strDefault);
        }

        return strDefault;
    }

    int FindColumn(string strCol)
    {
        if (m_DictCol.ContainsKey(strCol))
        {
            return m_DictCol[strCol];
        }
        else
        {
            return -1;
        }
    }

    //****************************************************
    // 
    // 参  数: row: 第row行 (从1开始)
    //         col：第col列 (从1开始)
    // 返回值: row行col列的值:(如果不存在则返回)
    // 
    public int GetInteger(int nRow, int nCol)
    {
        return GetInteger(nRow, nCol, 0);
    }

    public int GetInteger(int nRow, int nCol, int nDefault)
    {
        // An empty cell or an out-of-range position gives nDefault. Non-numeric text such as "12a"
        // makes Int32.Parse throw a FormatException.
        if (nRow <= m_nHeight && nCol <= m_nWidth)
        {
            tagOffset address = m_OffsetTable[nRow, nCol];

            string szValue = System.Text.Encoding.UTF8.GetString(m_Buffer, address.nOffset, address.nLength);
            if (szValue.Length > 0)
            {
                return System.Int32.Parse(szValue);
            }
            else
            {
                return nDefault;
            }
        }

        return nDefault;
    }


    public int GetInteger(int nRow, string strCol)
    {
        return GetInteger(nRow, strCol, 0);
    }

    public int GetInteger(int nRow, string strCol, int nDefault)
    {
        // TabDataBase looks up "ID" through this and retries "Id" when the result is -1.
        int col = FindColumn(strCol);

        if (col > 0)
        {
            return GetInteger(nRow, col, nDefault);
        }

        return nDefault;
    }



    //****************************************************
    // 
    // 参  数: row: 第row行 (从1开始)
    //         col：第col列 (从1开始)
    // 返回值: row行col列的值:(如果不存在则返回)
    // 
    public float GetFloat(int nRow, int nCol)
    {
        return GetFloat(nRow, nCol, 0);
    }

    public float GetFloat(int nRow, int nCol, float fDefault)
    {
        // Goes through GetString with an empty default, so an out-of-range position and an empty
        // cell both end as fDefault. Text that cannot be parsed makes Single.Parse throw.
        string szValue = GetString(nRow, nCol);

        if (szValue.Length > 0)
        {
            return System.Single.Parse(szValue);
        }
        else
        {
            return fDefault;
        }
    }

    public float GetFloat(int nRow, string strCol)
    {
        return GetFloat(nRow, strCol, 0);
    }

    public float GetFloat(int nRow, string strCol, float fDefault)
    {
        int col = FindColumn(strCol);

        if (col > 0)
        {
            return GetFloat(nRow, col, fDefault);
        }

        return fDefault;
    }


    // 返回文件的行数和每一行的列数
    public int GetHeight()
    {
        // Includes the header row and any blank lines; TabFileData reads data rows 2 through this
        // value.
        return m_nHeight;
    }
    public int GetWidth()
    {
        return m_nWidth;
    }



    /// <summary>
    /// These static members are shared by all instances: one loaded asset and one pinned handle
    /// serve native callers.
    /// </summary>
    static UnityEngine.TextAsset TextAsset2C;
    static System.Runtime.InteropServices.GCHandle m_hTextAssetObject;
    static System.IntPtr m_pTextAssetObject;

    public static int GetFileSize2C(string szPath)
    {
        // Loads the asset only to report its byte length, or 0 when it is missing; GetGetTabFile2C
        // loads it again to hand out the bytes.
        TextAsset2C = UnityEngine.Resources.Load(szPath) as UnityEngine.TextAsset;
        if (null == TextAsset2C)
        {
            UnityEngine.Debug.LogError("TabFile Load Error: " + szPath);
            return 0;
        }

        return TextAsset2C.bytes.Length;
    }

    public static System.IntPtr GetGetTabFile2C(string szPath, ref int size)
    {
        // Frees the previous pin first, so only the latest buffer stays pinned and a pointer from
        // an earlier call must not be used after this one.
        if (m_hTextAssetObject.IsAllocated)
        {
            m_hTextAssetObject.Free();
        }

        TextAsset2C = UnityEngine.Resources.Load(szPath) as UnityEngine.TextAsset;
        if (null == TextAsset2C)
        {
            // On a missing asset the caller receives size 0 and IntPtr.Zero.
            size = 0;
            UnityEngine.Debug.LogError("TabFile Load Error: " + szPath);
            return System.IntPtr.Zero;
        }

        size = TextAsset2C.bytes.Length;
        // Pinning holds the array in place, so the returned address stays valid until the next
        // call frees the handle.
        m_hTextAssetObject = System.Runtime.InteropServices.GCHandle.Alloc(TextAsset2C.bytes, System.Runtime.InteropServices.GCHandleType.Pinned);
        m_pTextAssetObject = m_hTextAssetObject.AddrOfPinnedObject();
        return m_pTextAssetObject;
    }
}
