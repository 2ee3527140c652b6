using System.ComponentModel;
using SoltaRia.AEM.Domain;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void NewBook()
    {
        var b = new Book();
        b.Title = "";
        var a = new Author { Name = "Smith, John" };
        b.Authors.Add(a);
        b.ISBN10 = "0306406152";
        System.Console.WriteLine(b.ISBN13 + " | " + ((IDataErrorInfo)b)["Title"] + " | " + b.Authors.Count);
        Assert.Equal("9780306406157", b.ISBN13);
    }
}
