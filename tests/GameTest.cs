using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the program does: the game's static fields and events as at program
/// start, the start's scene, and its own preferences file, which survives a Start as across a
/// restart.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameScene scene;
    readonly string prefsFile = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        PlayerPrefs.path = prefsFile;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    protected string Output { get { return output.ToString(); } }

    protected void Start(bool mobile = false)
    {
        foreach (Type type in typeof(GameController).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        PlayerPrefs.path = prefsFile;
        scene = GameScene.Build(mobile);
        scene.Run(1, 0f);
    }

    /// <summary>
    /// The first touch ever shows the tutorial; the next starts the run.
    /// </summary>
    protected void Play()
    {
        Start();
        scene.Touch();
        scene.Touch();
    }

    protected void RunUntil(Func<bool> done, float steer = 0f, int frames = 1200)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            scene.Run(1, steer);
        }
        Assert.True(done());
    }

    protected Vector3 CarPosition { get { return scene.car.transform.position; } }

    protected static PointPrefab[] Texts() { return UnityEngine.Object.FindObjectsOfType<PointPrefab>(); }

    protected static string TextOf(Component component) { return component.GetComponent<TextMesh>().text; }

    protected static CharacterControl[] Zombies() { return UnityEngine.Object.FindObjectsOfType<CharacterControl>(); }

    protected static T[] ActiveUnder<T>(Component root) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.transform.IsChildOf(root.transform)).ToArray();
    }

    /// <summary>
    /// The obstacle variant that a block shows, or null where it shows none.
    /// </summary>
    protected static ObstaclePoint ShownObstacle(Street block) { return ActiveUnder<ObstaclePoint>(block.obstaclesContainer.transform).SingleOrDefault(); }

    protected static int Points { get { return GameController.DistancePoints + GameController.TotalZombiePoints; } }

    /// <summary>
    /// Moves the held car onto a zombie, so that the next physics step runs it over.
    /// </summary>
    protected void HitZombie(CharacterControl zombie)
    {
        scene.car.transform.position = zombie.transform.position;
        scene.Run(2, 0f);
    }
}
