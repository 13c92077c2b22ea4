// The start's scene: builds in code every object that the game's scripts expect, joined as a scene
// file joins them, with blank placeholders for art, and drives the frame loop as the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CinematicEffects;

public class GameScene
{
    public const float BlockLength = 40f;
    public static readonly Vector3 CameraOffset = new Vector3(0f, 8f, -12f);

    public GameController gameController;
    public GameSocial gameSocial;
    public AudioSource music;
    public CarController car;
    public PlayerController player;
    public SlowmotionEffect slowmotionEffect;
    public TrailController trails;
    public CameraController cameraController;
    public LensAberrations lensAberrations;
    public HudsController hud;
    public Button btnAchievements;
    public StreetController streetController;

    public static GameScene Build(bool mobile)
    {
        Engine.NewScene();
        Application.isMobilePlatform = mobile;
        GameScene scene = new GameScene();

        GameObject controller = new GameObject("GameController");
        scene.gameController = controller.AddComponent<GameController>();
        controller.AddComponent<ADSController>();
        scene.gameSocial = controller.AddComponent<GameSocial>();
        controller.AddComponent<MusicController>().musicList = new AudioClip[] { new AudioClip("Track 1", 40f), new AudioClip("Track 2", 50f) };
        scene.music = controller.AddComponent<AudioSource>();

        GameObject point = new GameObject("Point");
        Text(point, "");
        Sound(point, "Bonus", 0.5f);
        point.AddComponent<PointPrefab>();
        point.MakePrefab();
        GameObject roadTrail = new GameObject("RoadTrail").MakePrefab();

        GameObject carObject = new GameObject("Car");
        carObject.tag = Keys.PLAYER_TAG;
        carObject.AddComponent<Rigidbody>().drag = 1f;
        Box<CapsuleCollider>(carObject, new Vector3(2f, 1f, 4f), false);
        scene.car = carObject.AddComponent<CarController>();
        scene.car.explosionObject = Make("Explosion", carObject.transform, Vector3.zero);
        scene.car.explosionObject.AddComponent<ParticleSystem>();
        scene.car.explosionObject.SetActive(false);
        scene.player = carObject.AddComponent<PlayerController>();
        scene.player.pointPrefab = point;
        scene.player.carsModels = Make("CarsModels", carObject.transform, Vector3.zero);
        scene.slowmotionEffect = carObject.AddComponent<SlowmotionEffect>();
        scene.slowmotionEffect.soundOn = Sound(carObject, "Slow On", 0.5f);
        scene.slowmotionEffect.soundOff = Sound(carObject, "Slow Off", 0.5f);
        GameObject wheels = Make("Wheels", carObject.transform, Vector3.zero);
        scene.trails = wheels.AddComponent<TrailController>();
        scene.trails.trailRoadPrefab = roadTrail;
        scene.trails.tireSmokeParticleSystem = wheels.AddComponent<ParticleSystem>();
        Sound(wheels, "Skid", 1f).loop = true;
        foreach (Vector3 wheel in new Vector3[] { new Vector3(-1f, 0f, 1.5f), new Vector3(1f, 0f, 1.5f), new Vector3(-1f, 0f, -1.5f), new Vector3(1f, 0f, -1.5f) })
        {
            Make("Wheel", wheels.transform, wheel);
        }

        GameObject cameraObject = Make("Camera", null, CameraOffset);
        cameraObject.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
        cameraObject.AddComponent<Camera>();
        scene.lensAberrations = cameraObject.AddComponent<LensAberrations>();
        scene.cameraController = cameraObject.AddComponent<CameraController>();
        scene.cameraController.player = carObject;
        scene.cameraController.cameraObj = Make("CameraObj", cameraObject.transform, Vector3.zero);
        scene.cameraController.offset = CameraOffset;

        GameObject hudObject = new GameObject("Hud");
        HudsController hud = scene.hud = hudObject.AddComponent<HudsController>();
        hud.txtTouchToStart = Text(Make("TxtTouchToStart", hudObject.transform, Vector3.zero), "touch to start").gameObject;
        hud.txtDistancePoints = Text(Make("TxtDistancePoints", hudObject.transform, Vector3.zero), "0");
        hud.txtDistancePoints.gameObject.SetActive(false);
        hud.txtHighscore = Text(Make("TxtHighscore", hudObject.transform, Vector3.zero), "best: 0");
        hud.txtHighscore.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        hud.btnScreen = Make("BtnScreen", hudObject.transform, Vector3.zero).AddComponent<Button>();
        hud.btnScreen.onClick.AddListener(hud.OnScreenTouched);
        hud.btnLeaderboard = Make("BtnLeaderboard", hudObject.transform, Vector3.zero).AddComponent<Button>();
        hud.btnLeaderboard.onClick.AddListener(scene.gameSocial.OpenLeaderboard);
        scene.btnAchievements = Make("BtnAchievements", hudObject.transform, Vector3.zero).AddComponent<Button>();
        scene.btnAchievements.onClick.AddListener(scene.gameSocial.OpenAchievements);
        hud.tutorialObj = Make("Tutorial", hudObject.transform, Vector3.zero);
        hud.tutorialObj.SetActive(false);

        GameObject street = new GameObject("Street");
        scene.streetController = street.AddComponent<StreetController>();
        scene.streetController.streets = new Street[3];
        for (int i = 0; i < scene.streetController.streets.Length; i++)
        {
            scene.streetController.streets[i] = Block(i, street.transform, carObject.transform);
        }

        Engine.SceneLoaded();
        return scene;
    }

    /// <summary>
    /// A street block with its trigger, a barrier on each side, one obstacle point with two
    /// variants of zombies in the car's lane, and two sets of trees.
    /// </summary>
    static Street Block(int index, Transform parent, Transform carTransform)
    {
        GameObject block = Make("Block " + index, parent, new Vector3(0f, 0f, index * BlockLength));
        Box<BoxCollider>(block, new Vector3(12f, 4f, BlockLength), true);
        foreach (float side in new float[] { -6.5f, 6.5f })
        {
            GameObject barrier = Make("Barrier", block.transform, new Vector3(side, 0f, 0f));
            barrier.layer = 8;
            Box<BoxCollider>(barrier, new Vector3(1f, 4f, BlockLength), false);
        }
        Street street = block.AddComponent<Street>();
        street.canLaunchObstacle = index > 0;
        street.obstaclesContainer = Make("Obstacles", block.transform, Vector3.zero);
        GameObject obstaclePoint = Make("ObstaclePointController", street.obstaclesContainer.transform, Vector3.zero);
        obstaclePoint.AddComponent<ObstaclePointController>().carTransform = carTransform;
        Variant(obstaclePoint.transform, new float[] { -3f, 3f });
        Variant(obstaclePoint.transform, new float[] { -4f, 0f, 4f });
        street.enviromentContainer = Make("Enviroment", block.transform, Vector3.zero);
        EnviromentController enviroment = street.enviromentContainer.AddComponent<EnviromentController>();
        enviroment.trees = Make("Trees", street.enviromentContainer.transform, Vector3.zero);
        Make("Trees A", enviroment.trees.transform, Vector3.zero).SetActive(false);
        Make("Trees B", enviroment.trees.transform, Vector3.zero).SetActive(false);
        street.behindBlock = Make("BehindBlock", block.transform, new Vector3(0f, 0f, -BlockLength / 2f));
        return street;
    }

    static void Variant(Transform parent, float[] zombiesAlong)
    {
        GameObject variant = Make("Variant " + zombiesAlong.Length, parent, Vector3.zero);
        variant.SetActive(false);
        Box<BoxCollider>(variant, new Vector3(12f, 4f, 12f), true);
        ObstaclePoint obstacle = variant.AddComponent<ObstaclePoint>();
        obstacle.zombieHitCountToPoints = zombiesAlong.Length;
        obstacle.hittablePoint = Make("HittablePoint", variant.transform, Vector3.zero).AddComponent<HittablePoint>();
        foreach (float z in zombiesAlong)
        {
            Zombie(obstacle.hittablePoint.transform, new Vector3(0f, 0f, z));
        }
    }

    public static CharacterControl Zombie(Transform parent, Vector3 localPosition)
    {
        GameObject zombie = Make("Zombie", parent, localPosition);
        zombie.tag = Keys.ZOMBIE_TAG;
        Box<CapsuleCollider>(zombie, new Vector3(1f, 2f, 1f), false);
        CharacterControl control = zombie.AddComponent<CharacterControl>();
        control.boxColliderTrigger = Box<BoxCollider>(zombie, new Vector3(1f, 2f, 1f), true);
        control.bloodParticleSystem = Make("Blood", zombie.transform, Vector3.zero).AddComponent<ParticleSystem>();
        zombie.AddComponent<CharacterMovement>();
        CharacterSkin skin = zombie.AddComponent<CharacterSkin>();
        skin.skinContainer = Make("Skins", zombie.transform, Vector3.zero);
        Make("Skin A", skin.skinContainer.transform, Vector3.zero).AddComponent<MeshRenderer>();
        Make("Skin B", skin.skinContainer.transform, Vector3.zero).AddComponent<MeshRenderer>().gameObject.SetActive(false);
        Sound(zombie, "Squash", 0.5f);
        return control;
    }

    public static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = localPosition;
        return made;
    }

    /// <summary>
    /// A box standing on the object's origin.
    /// </summary>
    static T Box<T>(GameObject owner, Vector3 size, bool isTrigger) where T : Collider, new()
    {
        T box = owner.AddComponent<T>();
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// A text with the child copy that the scripts expect under it.
    /// </summary>
    static TextMesh Text(GameObject owner, string text)
    {
        TextMesh mesh = owner.AddComponent<TextMesh>();
        mesh.text = text;
        Make(owner.name + " Shadow", owner.transform, Vector3.zero).AddComponent<TextMesh>().text = text;
        return mesh;
    }

    static AudioSource Sound(GameObject owner, string clip, float length)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }

    /// <summary>
    /// Runs frames with the steering held: -1 left, 1 right, 0 let go. On a phone the steering is a
    /// touch on that half of the screen.
    /// </summary>
    public void Run(int frames, float steer)
    {
        Input.horizontal = Application.isMobilePlatform ? 0f : steer;
        Input.touches.Clear();
        if (Application.isMobilePlatform && steer != 0f)
        {
            Input.touches.Add(new Touch { position = new Vector2(Screen.width * (steer < 0f ? 0.25f : 0.75f), 0f) });
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        Input.horizontal = 0f;
        Input.touches.Clear();
    }

    /// <summary>
    /// A touch on the screen button, where the HUD shows it.
    /// </summary>
    public void Touch()
    {
        if (hud.btnScreen.gameObject.activeInHierarchy)
        {
            hud.btnScreen.onClick.Invoke();
        }
        else
        {
            Console.WriteLine("The screen button is hidden: the touch does nothing.");
        }
    }

    /// <summary>
    /// The tyre marks alive, on the wheels or left on the road.
    /// </summary>
    public int RoadMarks { get { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "RoadTrail(Clone)"); } }

    public string Status()
    {
        List<string> parts = new List<string> { GameController.gameStatus.ToString() };
        if (hud.txtDistancePoints.gameObject.activeInHierarchy)
        {
            parts.Add("score " + hud.txtDistancePoints.text + (hud.txtDistancePoints.color.Equals(Color.yellow) ? " (yellow)" : " (white)"));
        }
        if (hud.txtHighscore.gameObject.activeInHierarchy)
        {
            parts.Add(string.Format("\"{0}\" scale {1:0.00}", hud.txtHighscore.text, hud.txtHighscore.transform.localScale.x));
        }
        TextMesh touchText = hud.txtTouchToStart.GetComponent<TextMesh>();
        if (touchText.gameObject.activeInHierarchy)
        {
            parts.Add(string.Format("\"{0}\" alpha {1:0.00}", touchText.text, touchText.color.a));
        }
        parts.Add("tutorial " + (hud.tutorialObj.activeInHierarchy ? "shown" : "hidden"));
        parts.Add(string.Format("car {0} heading {1:0}", car.transform.position, car.transform.eulerAngles.y));
        parts.Add(car.isDrifting ? "drifting" : "not drifting");
        parts.Add("road marks " + RoadMarks + (trails.GetComponent<AudioSource>().isPlaying ? ", skid sound" : ""));
        parts.Add("time scale " + Time.timeScale);
        parts.Add(string.Format("vignette {0:0.00}", lensAberrations.vignette.intensity));
        parts.Add("floating texts " + UnityEngine.Object.FindObjectsOfType<PointPrefab>().Length);
        parts.Add("music " + music.clip.name);
        return string.Join(" | ", parts);
    }
}
