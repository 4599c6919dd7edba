using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch : Game
{
    readonly ITestOutputHelper o; public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void S()
    {
        for (int seed = 1; seed < 15; seed++) {
        Level(seed);
        Stand(0, 39);
        Play("hold W 0.3");
        Quill q = Find<Quill>("Quill");
        string log = seed + ": " + q.inBattle + " ";
        int last = 0;
        for (int i = 0; i < 300; i++) { Host.Frame(); int s = q.anim.GetInteger("state"); if (s != last) { log += s + "@" + Time.time.ToString("F2") + " "; last = s; } }
        o.WriteLine(log + Health.currentPlayerHP + " " + q.transform.position);
        }
    }
}
