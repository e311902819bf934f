using System.Collections.Generic;
using Xunit;

public class IniFileTests
{
    [Fact]
    public void ReadsSectionsAndKeysFromAResource()
    {
        IniFile ini = new IniFile("config");

        Assert.Equal("Hero", ini.GetString("Main", "name", "-"));
        // Split at the first '=' only.
        Assert.Equal("b=c", ini.GetString("Main", "a", "-"));
        // [Other] follows a blank line with LF line ends.
        Assert.Equal("2", ini.GetString("Other", "b", "-"));
        Assert.Equal("-", ini.GetString("Main", "missing", "-"));
        Assert.Equal("-", ini.GetString("Missing", "name", "-"));
        // The line before the first section belongs to none.
        Assert.Equal(new List<string> { "name", "a" }, ini.GetKeys("Main"));
        Assert.Empty(ini.GetKeys("Missing"));
    }
}
