/*
 * Gameplay scenarios run end to end against the scene that the base class's Start builds,
 * advancing it frame by frame with a steering value held for each stretch. Play skips straight
 * into a run, RunUntil steps until a condition holds or a frame limit passes, and Output gathers
 * the text logged by the platform services. Saved values go into PlayerPrefs before Start so the
 * scene reads them when it loads. Checks read the static GameController state together with scene
 * components, so each test depends on the order its steps run in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game does, each through the start's scene driven frame by frame.
/// </summary>
public class GameplayTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithTheSavedBestFadingTextMusicAndSignIn()
    {
        // The best score is saved before Start so the menu reads it and shows it as "best: 42".
        PlayerPrefs.SetInt(Keys.HIGHSCORE, 42);
        Start();
        scene.Run(120, 1f);
        Assert.Equal(GameController.GameStatus.Menu, GameController.gameStatus);
        Assert.Equal(0f, Vector3.Distance(CarPosition, Vector3.zero));
        Assert.Equal("best: 42", scene.hud.txtHighscore.text);
        TextMesh touchText = scene.hud.txtTouchToStart.GetComponent<TextMesh>();
        // The alpha must fall below 0.05 and then climb back above 0.95, each within 90 frames,
        // which shows a repeating fade rather than a single one-way fade.
        RunUntil(() => touchText.color.a < 0.05f, 0f, 90);
        RunUntil(() => touchText.color.a > 0.95f, 0f, 90);
        Assert.Contains("Play Games: signed in", Output);
        Assert.True(scene.music.isPlaying);
        // Music must still be playing after many more frames, not only right after the scene
        // loads.
        scene.Run(51 * 60, 0f);
        Assert.True(scene.music.isPlaying);
    }

    [Fact]
    public void TouchShowsTheTutorialOnceThenStartsTheRun()
    {
        Start();
        // The first touch from the menu opens the tutorial instead of starting a run.
        scene.Touch();
        Assert.Equal(GameController.GameStatus.Tutorial, GameController.gameStatus);
        Assert.True(scene.hud.tutorialObj.activeSelf);
        scene.Touch();
        Assert.Equal(GameController.GameStatus.Play, GameController.gameStatus);
        Assert.False(scene.hud.txtTouchToStart.activeSelf);
        Assert.True(scene.hud.txtDistancePoints.gameObject.activeSelf);
        Assert.Contains("Ads: initialized", Output);
        // A touch during play must log a line containing "hidden".
        scene.Touch();
        Assert.Contains("hidden", Output);

        // A second Start in the same test goes straight to Play on its first touch, so the
        // tutorial is remembered as already seen.
        Start();
        scene.Touch();
        Assert.Equal(GameController.GameStatus.Play, GameController.gameStatus);
    }

    [Fact]
    public void TheCarSpeedsUpTurnsAndIsFollowedWhileItsModelBounces()
    {
        Play();
        // After 120 frames of straight driving the speed must sit between 14 and 16 and the car
        // must be past z = 15.
        scene.Run(120, 0f);
        float speed = scene.car.GetComponent<Rigidbody>().velocity.magnitude;
        Assert.InRange(speed, 14f, 16f);
        Assert.True(CarPosition.z > 15f);
        // The model's vertical scale is sampled here so the next check can show it changes while
        // staying between 0.8 and 1.
        float bounce = scene.player.carsModels.transform.localScale.y;
        scene.Run(6, 1f);
        // Six frames of steering at 1 must turn the heading to between 10 and 30 degrees.
        Assert.InRange(scene.car.transform.eulerAngles.y, 10f, 30f);
        Assert.NotEqual(bounce, scene.player.carsModels.transform.localScale.y);
        Assert.InRange(scene.player.carsModels.transform.localScale.y, 0.8f, 1f);
        // The camera trails the car at the scene's fixed offset, with up to 3 units of lag
        // allowed.
        Assert.True(Vector3.Distance(scene.cameraController.transform.position, CarPosition + GameScene.CameraOffset) < 3f);
    }

    [Fact]
    public void DriftingLaysMarksPlaysTheSkidAndFloatsPointsUntilItEnds()
    {
        Play();
        scene.Run(60, 0f);
        // A steady steering value of 1 turns the car until it starts drifting, within 30 frames.
        RunUntil(() => scene.car.isDrifting, 1f, 30);
        Transform wheels = scene.trails.transform;
        // While drifting, each of the four wheel anchors under the trails object holds exactly one
        // mark.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1, wheels.GetChild(i).childCount));
        Assert.True(scene.trails.GetComponent<AudioSource>().isPlaying);
        scene.Run(25, 0f);
        Assert.Single(Texts());
        // Steering back at -1 brings the heading under 5 degrees, which ends the drift.
        RunUntil(() => scene.car.transform.eulerAngles.y < 5f, -1f, 30);
        Assert.False(scene.car.isDrifting);
        // When the drift ends the four marks leave the wheel anchors and stay on the road, which
        // is why RoadMarks counts 4 here and 0 after another 150 frames.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(0, wheels.GetChild(i).childCount));
        Assert.Equal(4, scene.RoadMarks);
        Assert.False(scene.trails.GetComponent<AudioSource>().isPlaying);
        scene.Run(80, 0f);
        // The floating drift points text is gone 80 frames after the drift ends.
        Assert.Empty(Texts());
        scene.Run(70, 0f);
        Assert.Equal(0, scene.RoadMarks);
    }

    [Fact]
    public void AZombieHitScoresFloatsATextSquashesTheZombieAndShakesTheCamera()
    {
        Play();
        RunUntil(() => GameController.TotalZombiePoints > 0);
        Assert.Equal(1, GameController.TotalZombiePoints);
        PointPrefab text = Texts().Single();
        Assert.Equal("+1", TextOf(text));
        // The zombie that was hit is the only one with its trigger turned off, so it cannot be hit
        // a second time.
        CharacterControl zombie = Zombies().Single(z => !z.boxColliderTrigger.enabled);
        Assert.Equal("ZombieSquashContainer", zombie.transform.parent.name);
        // The squash container flattens the zombie to 0.1 of its height in world space, checked to
        // three decimal places.
        Assert.Equal(0.1f, zombie.transform.lossyScale.y, 3);
        Assert.True(zombie.bloodParticleSystem.gameObject.activeSelf);
        Assert.True(zombie.GetComponent<AudioSource>().isPlaying);
        float textHeight = text.transform.position.y;
        // Two frames later the "+1" text has risen and the camera is shaken away from its local
        // origin.
        scene.Run(2, 0f);
        Assert.True(text.transform.position.y > textHeight);
        Assert.NotEqual(0f, scene.cameraController.cameraObj.transform.localPosition.magnitude);
        // Both the shake and the floating text must end within 240 frames each.
        RunUntil(() => scene.cameraController.cameraObj.transform.localPosition.magnitude == 0f, 0f, 240);
        RunUntil(() => !Texts().Contains(text), 0f, 240);
    }

    [Fact]
    public void EnoughHitsInOneZonePayTheBonusOnceAndTheCinemaShotFreezesTimeThenEnds()
    {
        Play();
        // The zone is read before driving so its hit threshold can be compared later with the
        // total.
        ObstaclePoint zone = ShownObstacle(scene.streetController.streets[1]);
        RunUntil(() => GameController.TotalZombiePoints >= 10);
        // The bonus appears as its own yellow text with a sound, separate from the per-hit texts.
        TextMesh bonus = Texts().Select(t => t.GetComponent<TextMesh>()).Single(t => t.text == "+10 Bonus Points");
        Assert.Equal(Color.yellow, bonus.color);
        Assert.True(bonus.GetComponent<AudioSource>().isPlaying);
        RunUntil(() => CarPosition.z > 50f);
        // Once the car is past z = 50, the total must equal the zone's threshold plus a single
        // 10-point bonus, so the bonus was paid once.
        Assert.Equal(zone.zombieHitCountToPoints + 10, GameController.TotalZombiePoints);

        scene.cameraController.CinemaEffect();
        Vector3 frozen = CarPosition;
        // During the cinema shot the time scale is 0, so the car does not move for 90 frames.
        scene.Run(90, 0f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(frozen, CarPosition);
        // The camera leaves out layer 5 (Unity's built-in UI layer) during the shot and goes back
        // to -1, every layer, once it ends 185 frames after it started.
        Assert.Equal(~(1 << 5), scene.cameraController.GetComponent<Camera>().cullingMask);
        scene.Run(95, 0f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-1, scene.cameraController.GetComponent<Camera>().cullingMask);
        Assert.True(CarPosition.z > frozen.z);
    }

    [Fact]
    public void SlowMotionHalvesTimeForOneRealSecondWithSoundsAndVignette()
    {
        Play();
        // Slow motion is requested for one second, and one frame later the time scale is halved
        // with the start sound playing.
        scene.slowmotionEffect.AddSlowMotionTime(1f);
        scene.Run(1, 0f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(scene.slowmotionEffect.soundOn.isPlaying);
        scene.Run(40, 0f);
        // Forty frames in, the vignette has reached an intensity of 1.3.
        Assert.Equal(1.3f, scene.lensAberrations.vignette.intensity, 3);
        scene.Run(22, 0f);
        // By frame 63 the time scale is back to 1 and the end sound plays, and 60 frames after
        // that the vignette has faded to 0.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(scene.slowmotionEffect.soundOff.isPlaying);
        scene.Run(60, 0f);
        Assert.Equal(0f, scene.lensAberrations.vignette.intensity, 3);
    }

    [Fact]
    public void TheScoreIsDistanceAndZombiePointsYellowOnlyAboveTheBest()
    {
        // With a saved best of 5, the score text starts out white and turns yellow only once the
        // run's total goes above 5.
        PlayerPrefs.SetInt(Keys.HIGHSCORE, 5);
        Play();
        scene.Run(60, 0f);
        Assert.Equal(Color.white, scene.hud.txtDistancePoints.color);
        RunUntil(() => CarPosition.z > 60f);
        // Distance points are the car's z times 0.05, rounded to the nearest integer; for example
        // z = 61 gives 3.05, which rounds to 3.
        Assert.Equal(Mathf.RoundToInt(CarPosition.z * 0.05f), GameController.DistancePoints);
        Assert.True(GameController.TotalZombiePoints > 0);
        Assert.Equal(Points.ToString(), scene.hud.txtDistancePoints.text);
        Assert.Equal(Color.yellow, scene.hud.txtDistancePoints.color);
    }

    [Fact]
    public void TheBlockLeftBehindMovesAheadWithNewTreesAndRestoredZombiesAndFarObstaclesHide()
    {
        Play();
        Street[] blocks = scene.streetController.streets;
        RunUntil(() => blocks[0].transform.position.z > 0f);
        // Once block 0 is behind the car it jumps three block lengths ahead, from 0 to 120 with
        // the starting layout 0, 40, 80, while block 1 stays where it was.
        Assert.Equal(3 * GameScene.BlockLength, blocks[0].transform.position.z);
        Assert.Equal(GameScene.BlockLength, blocks[1].transform.position.z);
        RunUntil(() => blocks[1].transform.position.z > GameScene.BlockLength);
        Assert.Equal(4 * GameScene.BlockLength, blocks[1].transform.position.z);
        // A block that has moved ahead shows exactly one of its first two trees.
        Assert.Equal(1, Enumerable.Range(0, 2).Count(i => blocks[1].enviromentContainer.GetComponent<EnviromentController>().trees.transform.GetChild(i).gameObject.activeSelf));
        scene.Run(1, 0f);
        // For one frame after the move the block's obstacle is hidden, and it appears again as the
        // car approaches.
        Assert.Null(ShownObstacle(blocks[1]));
        RunUntil(() => ShownObstacle(blocks[1]) != null);
        // Every zombie in the moved block is whole again: its trigger is on and its world height
        // is 1.
        Assert.All(ActiveUnder<CharacterControl>(blocks[1]), z => Assert.True(z.boxColliderTrigger.enabled && z.transform.lossyScale.y == 1f));
    }

    [Fact]
    public void ABarrierEndsTheRunSavesTheBestAndShowsTheRetry()
    {
        Play();
        scene.Run(60, 0f);
        // Fifteen frames of steering at 1 after a straight start aim the car so that it crashes
        // within 300 frames.
        scene.Run(15, 1f);
        RunUntil(() => GameController.gameStatus == GameController.GameStatus.Dead, 0f, 300);
        int total = Points;
        Assert.True(scene.car.explosionObject.activeSelf);
        Vector3 stopped = CarPosition;
        scene.Run(30, 0f);
        // After death the car stays still, the skid sound stops and the wheel anchors are emptied.
        Assert.Equal(stopped, CarPosition);
        Assert.False(scene.trails.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, scene.trails.transform.GetChild(0).childCount);
        // The analytics line and the posted score both include the same totals that the HUD adds
        // up.
        Assert.Contains("Analytics: Dead totalZombiePoints = " + GameController.TotalZombiePoints + ", distancePoints = " + GameController.DistancePoints, Output);
        Assert.Contains("score " + total + " posted", Output);
        Assert.Equal("Touch To Retry", TextOf(scene.hud.txtTouchToStart.transform));
        Assert.Equal("best: " + total, scene.hud.txtHighscore.text);
        // A new best makes the best text pulse, so its scale no longer rests at 0.1.
        Assert.NotEqual(0.1f, scene.hud.txtHighscore.transform.localScale.x);
        scene.Run(60, 0f);
        Assert.Empty(Texts());
        GameController.gameStatus = GameController.GameStatus.Dead;
        // Splitting the output on the analytics marker and skipping the first piece leaves one
        // piece per occurrence, so Single means death was reported exactly once.
        Assert.Single(Output.Split("Analytics: Dead").Skip(1));

        Start();
        // Starting again reads the saved best and shows the score that was just reached.
        Assert.Equal("best: " + total, scene.hud.txtHighscore.text);
    }

    [Fact]
    public void ATouchAfterDeathPutsTheCarStreetAndZombiesBackAndPlaysAgain()
    {
        Play();
        RunUntil(() => CarPosition.z > 70f);
        // Steering at 1 after reaching z = 70 drives the car into something within 600 frames.
        RunUntil(() => GameController.gameStatus == GameController.GameStatus.Dead, 1f, 600);
        scene.Touch();
        Assert.Equal(GameController.GameStatus.Play, GameController.gameStatus);
        Assert.Equal(0, Points);
        Assert.Equal(0f, Vector3.Distance(CarPosition, Vector3.zero));
        // A retry puts the three street blocks back at z = 0, 40 and 80 whatever the order they
        // had moved into.
        Assert.Equal(new float[] { 0f, 40f, 80f }, scene.streetController.streets.Select(s => s.transform.position.z));
        scene.Run(1, 0f);
        // One frame after the retry, every zombie has its trigger back on and its full height.
        Assert.All(Zombies(), z => Assert.True(z.boxColliderTrigger.enabled && z.transform.lossyScale.y == 1f));
        scene.Run(120, 0f);
        Assert.True(CarPosition.z > 5f);
    }

    [Fact]
    public void TheSocialButtonsOpenTheLeaderboardAndAchievements()
    {
        Start();
        scene.hud.btnLeaderboard.onClick.Invoke();
        scene.btnAchievements.onClick.Invoke();
        Assert.Contains("Play Games leaderboards", Output);
        Assert.Contains("Play Games achievements", Output);
    }

    [Fact]
    public void ZombiesHopWearOneSkinAndACharacterPointShowsOneGroup()
    {
        Start();
        CharacterControl zombie = Zombies().First();
        // The zombie's height is sampled once per frame for 240 frames so the hops can be counted
        // as rises between samples bigger than 1e-4.
        float[] heights = Enumerable.Range(0, 240).Select(i => { scene.Run(1, 0f); return zombie.transform.position.y; }).ToArray();
        // One hop loop: at most ten hops in four seconds, one every 0.4 s.
        Assert.InRange(Enumerable.Range(1, 239).Count(i => heights[i] > heights[i - 1] + 1e-4f), 1, 10);
        // Each zombie's skin container has exactly one active mesh renderer.
        Assert.All(Zombies(), z => Assert.Single(ActiveUnder<MeshRenderer>(z.GetComponent<CharacterSkin>().skinContainer.transform)));

        // A CharacterPoint is built by hand from three inactive groups, each holding a
        // HittablePoint and one zombie.
        GameObject groups = GameScene.Make("CharacterPoint", null, Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            GameObject group = GameScene.Make("Group", groups.transform, Vector3.zero);
            group.SetActive(false);
            group.AddComponent<HittablePoint>();
            GameScene.Zombie(group.transform, Vector3.zero);
        }
        CharacterPoint characterPoint = groups.AddComponent<CharacterPoint>();
        // SetCharacters must leave exactly one group active, checked one frame later.
        characterPoint.SetCharacters();
        scene.Run(1, 0f);
        CharacterControl shown = ActiveUnder<CharacterControl>(groups.transform).Single();
        shown.characterMovement.canMove = false;
        // Calling SetCharacters again keeps the same single group and switches movement back on
        // for its zombie.
        characterPoint.SetCharacters();
        Assert.True(shown.characterMovement.canMove);
        Assert.Single(ActiveUnder<CharacterControl>(groups.transform));
    }
}
