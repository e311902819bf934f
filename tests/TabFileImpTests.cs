using System.Text;
using Xunit;

public class TabFileImpTests
{
    [Fact]
    public void ReadsCellsByNumberAndHeaderName()
    {
        TabFileImp tab = new TabFileImp("items");

        Assert.Equal(6, tab.GetHeight());
        Assert.Equal(3, tab.GetWidth());
        Assert.Equal("Sword", tab.GetString(2, 2));
        Assert.Equal("Sword", tab.GetString(2, "Name"));
        Assert.Equal(1, tab.GetInteger(2, "ID"));
        Assert.Equal(25f, tab.GetFloat(2, 3));
        Assert.Equal(25f, tab.GetFloat(2, "Price"));
        // A short row's missing cell reads empty; an unknown header gives the default.
        Assert.Equal("", tab.GetString(3, "Price"));
        Assert.Equal(7, tab.GetInteger(2, "Weight", 7));
        Assert.Equal("?", tab.GetString(2, "Weight", "?"));
        // The last row has no trailing newline.
        Assert.Equal("Bow", tab.GetString(6, "Name"));
    }

    [Fact]
    public void ReadsLinesOneByOne()
    {
        TabFileImp tab = new TabFileImp(Encoding.UTF8.GetBytes("a\tb\r\nc"));

        // CR LF is one line break.
        Assert.Equal("a\tb", tab.ReadLine());
        Assert.True(tab.canRead);
        Assert.Equal("c", tab.ReadLine());
        Assert.False(tab.canRead);
        Assert.Null(tab.ReadLine());
    }
}
