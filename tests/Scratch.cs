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
        Stand(10, 11, 2.7f);
        o.WriteLine(Play("hold Space 0.02", "wait 1"));
        for (int i = 0; i < 5; i++) o.WriteLine(Play("wait 0.2") + Find<Rigidbody>("Player").velocity + Find<PlayerMovement>("Player").isGrounded);
    }
}
