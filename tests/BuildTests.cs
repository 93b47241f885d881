using Xunit;

public class BuildTests
{
    [Fact]
    public void ExampleStarts()
    {
        Program.Main(new string[0]);
    }
}
