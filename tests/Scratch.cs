using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch : Game
{
    readonly ITestOutputHelper o; public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void S()
    {
        Level();
        Enemy slime = Find<Enemy>("SlimeSmall");
        Play("wait 0.5");
        o.WriteLine(slime.transform.position + "");
        o.WriteLine(Stand(-10, 21.5f));
        for (int i = 0; i < 10; i++) o.WriteLine(Play("wait 0.2") + slime.transform.position + slime.hasAttacked + slime.inSightRange + Find("Slime_Small").transform.position);
    }
}
