using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scenes through the start program and plays its input lines.
/// </summary>
public abstract class Game
{
    protected static string Play(params string[] lines) => string.Join("\n", lines.Select(Program.Play));

    protected static GameObject Find(string name) => Host.Objects.First(g => g.name == name);

    protected static T Find<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// The level, once its opening camera pan has ended.
    /// </summary>
    protected static void Level(int seed = 1)
    {
        Scenes.Start(1, seed);
        Play("wait 0.5");
    }

    /// <summary>
    /// Puts the player at a place and lets it settle, as a setup.
    /// </summary>
    protected static string Stand(float x, float z, float y = 1)
    {
        Find<Rigidbody>("Player").MovePosition(new Vector3(x, y, z));
        return Play("wait 0.3");
    }

    /// <summary>
    /// Moves the mouse for one frame so that the camera looks at the target.
    /// </summary>
    protected static void Aim(Vector3 target)
    {
        PlayerCamera look = Find<PlayerCamera>("PlayerCam");
        Vector3 d = target - look.transform.position;
        float yaw = Mathf.DeltaAngle(look.yRotation, (float)System.Math.Atan2(d.x, d.z) * Mathf.Rad2Deg);
        float pitch = -(float)System.Math.Atan2(d.y, new Vector3(d.x, 0, d.z).magnitude) * Mathf.Rad2Deg - look.xRotation;
        FormattableString line = $"mouse {yaw / (Host.FrameTime * look.senX)} {-pitch / (Host.FrameTime * look.senY)} 0.02";
        Play(line.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static PlayerHealth Health => Find<PlayerHealth>("Player");
    protected static PickUp PickUp => Find<PickUp>("PlayerCam");
}
