using System.IO;
using Xunit;

public class DataFileTests
{
    [Fact]
    public void ReadGcReadsRowsOfStrings()
    {
        string path = Path.GetTempFileName();
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write(2);
            w.Write(2); w.Write("1"); w.Write("Alpha");
            w.Write(1); w.Write("2");
        }
        var rows = GenericHelper.ReadGc(path);
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "1", "Alpha" }, rows[0].data);
        Assert.Equal(new[] { "2" }, rows[1].data);
        Assert.Null(GenericHelper.ReadGc(path + ".missing"));
    }
}
