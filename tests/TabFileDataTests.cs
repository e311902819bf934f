/*
 * Checks that TabFileData loads the items table into rows keyed by ID, and that a row can take its
 * ID from a column headed Id. The nested ItemData reads only the Name column.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

public class TabFileDataTests
{
    class ItemData : TabDataBase
    {
        public string Name;

        protected override bool _GetValue(TabFileImp tabFile, ushort nRow)
        {
            Name = tabFile.GetString(nRow, "Name");
            return true;
        }
    }

    [Fact]
    public void LoadsRowsKeyedById()
    {
        TabFileData<ItemData> items = new TabFileData<ItemData>();
        items.Load("items");

        // The row with no ID and the row repeating ID 1 are left out.
        Assert.Equal(3, items.GetDataCount());
        Assert.Equal("Sword", ((ItemData)items.GetData(1)).Name);
        Assert.Equal("Shield", ((ItemData)items.GetData((short)2)).Name);
        Assert.Null(items.GetData(4));
        List<object> keys = null;
        items.GetKeyList(ref keys);
        // Keys come back as boxed short values, so the expected list holds shorts; a boxed int 1
        // would not compare equal to them.
        Assert.Equal(new List<object> { (short)1, (short)2, (short)3 }, keys);
    }

    [Fact]
    public void TakesTheIdFromAnIdColumnToo()
    {
        TabFileImp tab = new TabFileImp(Encoding.UTF8.GetBytes("Id\tName\n5\tRing\n"));
        ItemData item = new ItemData();

        // Row 2 is the first data row, under the header in row 1.
        Assert.True(item.GetValue(tab, 2));
        Assert.Equal(5, item.ID);
        Assert.Equal("Ring", item.Name);
    }
}
