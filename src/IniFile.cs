/*
 * Parses INI-style bytes into a section-to-key-to-value dictionary, from a Resources path, a
 * TextAsset or a raw array. Each constructor stores the buffer and parses it all at once, with
 * ReadLine advancing a shared offset until no bytes remain. Later lookups only read the dictionary
 * and fall back to a default or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//	埜堆謂僅倥IniFile
public class IniFile
{
	public IniFile( string szPath )
	{
		TextAsset t = (TextAsset)Resources.Load(szPath);
		m_Buffer = t.bytes;
		CreateDataDict();
	}
	
	public IniFile( byte[] bytes )
	{
		m_Buffer = bytes;
		CreateDataDict();
	}
	
	public IniFile( TextAsset asset )
	{
		m_Buffer = asset.bytes;
		CreateDataDict();
	}
	
    // 恷鷼欴梓僅蜮牡杅擂
	private void CreateDataDict( )
	{
		// Lines before the first section header are ignored, because no section is set yet.
		string	szCurSec = null;
        while ( true )
        {
            string szLine = ReadLine();
            if ( szLine == null )
            {
                break;
            }
            // ReadLine never returns an empty string, so Substring is safe. A header drops its
            // first and last characters: "[Player]" gives "Player". A repeated header replaces
            // that section's earlier entries.
            if ( szLine.Substring( 0, 1 ) == "[" )
            {
                szCurSec = szLine.Substring( 1, szLine.Length - 2 );
                m_DicData[szCurSec] = new Dictionary<string, string>();
            }
            else if ( szCurSec != null )
            {
                // Splits only at the first '=', so "a=b=c" gives key "a" and value "b=c". A line
                // with no '=' gives one entry and is skipped.
                string[] szData = szLine.Split(s_Separator,2, System.StringSplitOptions.RemoveEmptyEntries);
                if ( 2 == szData.Length )
                {
                    string szKey = szData[0].Trim();
                    string szVal = szData[1].Trim();
                    m_DicData[szCurSec][szKey] = szVal;
                }
            }
        }
	}
	
	private string ReadLine( )
	{
		if ( m_Offset >= m_Buffer.Length )
		{
			return null;
		}

		// A line that starts with a newline byte comes back as that single character, not as an
		// empty string. Otherwise nCount equals nEnd minus nBegin.
		int nBegin = m_Offset;
		int nEnd = nBegin;
		if ( !Is_NewLine( m_Buffer[nBegin] ) )
		{
			++nEnd;
		}
        int nCount = 1;
		while ( nEnd < m_Buffer.Length
            && !Is_NewLine( m_Buffer[nEnd] ) )
		{
			++nEnd;
            ++nCount;
		}
		
		string ret = Encoding.UTF8.GetString( m_Buffer, nBegin, nCount );
		if ( nEnd >= m_Buffer.Length )
		{
			m_Offset = nEnd;
			return ret;
		}
		
        // 跹璃鍔恀\r\n
		if ( Is_NewLine( m_Buffer[nEnd] ) )
        {
			int nTmp = nEnd + 1;
			if ( nTmp < m_Buffer.Length &&
                 m_Buffer[nEnd] == '\r' && m_Buffer[nTmp] == '\n' )
			{
				nEnd = nEnd + 1;
			}
			++nEnd;
        }
        m_Offset = nEnd;
		return ret;
	}
	
    public bool canRead
    {
        get
        {
            return m_Buffer != null && m_Offset < m_Buffer.Length;
        }
    }
    
    private static bool Is_NewLine( byte ch )
    {
        return ch == '\r' || ch == '\n';
    }
    private static bool Is_T( byte ch )
    {
        return ch == '\t';
    }
    
	// 僅蜮憩諷秶
	public string GetString( string szSec, string szKey, string szDefault )
	{
        // Missing sections and missing keys both return szDefault.
        if ( m_DicData.ContainsKey( szSec ) && 
            m_DicData[szSec].ContainsKey( szKey ) )
        {
            return m_DicData[szSec][szKey];
        }
		return szDefault;
	}
	
	// 僅蜮氝樓珨跺諷秶橾唗何硉
	public List<string> GetKeys( string szSec )
	{
		List<string> list = new List<string>();
        if ( !m_DicData.ContainsKey( szSec ) )
        {
            return list;
        }
        foreach ( KeyValuePair<string, string> x in m_DicData[szSec] )
        {
            list.Add( x.Key );
        }
	    return list;
	}
	
	private byte[] m_Buffer;
	private int m_Offset;
	private static char[] s_Separator = {'='};
    private Dictionary<string,Dictionary<string,string>> m_DicData = new Dictionary<string, Dictionary<string, string>>();
}
