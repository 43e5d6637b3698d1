using System;
using System.IO;
using Xunit;

[Collection("Game")]
public class StartTests : GameTest
{
    [Fact]
    public void MainShowsTheMenuAndQuits()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("show\nquit\n"));
        Assert.Equal(0, Program.Main(new string[0]));
        string s = output.ToString();
        Assert.Contains("Scene loaded: SceneMenu\n", s);
        Assert.Contains("track: Home/GPGS/LogIn\n", s);
        Assert.Contains("scene: SceneMenu\npages: Home (over: )\ntexts: PlayText: Play", s);
    }
}
