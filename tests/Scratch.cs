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
        Stand(-6.5f, 4.5f);
        Play("press E", "wait 0.8");
        Aim(new Vector3(-6.5f, 0, 2));
        o.WriteLine(Play("press Mouse0", "wait 1"));
        PlayerGlass shards = Find<PlayerGlass>("GlassShards");
        o.WriteLine(shards.transform.position + " " + Find("PlayerCam").transform.position + Find("PlayerCam").transform.forward);
        Aim(shards.transform.position);
        var cam = Find("PlayerCam").transform;
        var ok = Physics.Raycast(cam.position, cam.forward, out RaycastHit hit);
        o.WriteLine(cam.position + " " + cam.forward + " " + ok + " " + (ok ? hit.collider.name + hit.point : ""));
        o.WriteLine(Play("press E", "wait 0.8"));
    }
}
