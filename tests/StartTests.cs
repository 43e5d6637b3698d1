/*
 * Runs Program.Main with console input scripted as a show command followed by quit. The test
 * checks the exit code and that the output reports the menu scene load, the sign-in tracking line
 * and the menu page dump.
 */
using System;
using System.IO;
using Xunit;

[Collection("Game")]
public class StartTests : GameTest
{
    [Fact]
    public void MainShowsTheMenuAndQuits()
    {
        TextWriter stdout = Console.Out;
        TextReader stdin = Console.In;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("show\nquit\n"));
        try { Assert.Equal(0, Program.Main(new string[0])); }
        finally { Console.SetOut(stdout); Console.SetIn(stdin); }
        string s = output.ToString();
        Assert.Contains("Scene loaded: SceneMenu\n", s);
        Assert.Contains("track: Home/GPGS/LogIn\n", s);
        Assert.Contains("scene: SceneMenu\npages: Home (over: )\ntexts: PlayText: Play", s);
    }
}
