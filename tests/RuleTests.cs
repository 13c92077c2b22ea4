/*
 * Rule checks for steering, drift bands, scoring, bonus visits, street recycling, slow motion,
 * saved best and interstitial counting, driven through the same base scene as the gameplay
 * scenarios. Private helpers crash the car, move it to a given z, or list the active zombies of a
 * block's shown obstacle, and most tests combine them with direct calls such as HitZombie and
 * Reset to reach each branch quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that gameplay rests on.
/// </summary>
public class RuleTests : GameTest
{
    void Die()
    {
        // Steering at 1 for up to 600 frames turns the car until it crashes.
        RunUntil(() => GameController.gameStatus == GameController.GameStatus.Dead, 1f, 600);
    }

    void Teleport(float z)
    {
        // The car is placed on the center line at the given z, and two frames let the street and
        // zone logic respond to where it now is.
        scene.car.transform.position = new Vector3(0f, 0f, z);
        scene.Run(2, 0f);
    }

    CharacterControl[] ZombiesOfBlock(int index)
    {
        // Only active zombies under the shown obstacle are returned, so the result depends on
        // which group that obstacle shows.
        return ActiveUnder<CharacterControl>(ShownObstacle(scene.streetController.streets[index]).hittablePoint);
    }

    [Fact]
    public void OnlyHeadingsInTheTwoBandsDrift()
    {
        Play();
        foreach (float heading in new float[] { 35f, 45f, 135f, 145f, 215f, 225f, 315f, 325f })
        {
            scene.car.transform.rotation = Quaternion.Euler(0f, heading, 0f);
            scene.Run(2, 0f);
            // A heading drifts exactly when heading % 90 equals 45: 135 % 90 is 45 and drifts,
            // while 145 % 90 is 55 and does not.
            Assert.Equal(heading % 90f == 45f, scene.car.isDrifting);
        }
    }

    [Fact]
    public void OnAPhoneATouchOnTheLeftOrRightHalfSteersThatWay()
    {
        Start(true);
        // Two touches go through the tutorial and start the run.
        scene.Touch();
        scene.Touch();
        // A steering value of -1 turns left, so the heading wraps to between 300 and 359 degrees.
        scene.Run(10, -1f);
        float left = scene.car.transform.eulerAngles.y;
        Assert.InRange(left, 300f, 359f);
        scene.Run(2, 0f);
        // With no input the heading stays where it is rather than drifting back to straight.
        Assert.Equal(left, scene.car.transform.eulerAngles.y);
        scene.car.transform.rotation = Quaternion.identity;
        scene.Run(10, 1f);
        Assert.InRange(scene.car.transform.eulerAngles.y, 1f, 60f);
    }

    [Fact]
    public void AHitOutsidePlayGivesNothingAndADriftingHitGivesTwoAndSlowMotion()
    {
        Start();
        CharacterControl[] zombies = ZombiesOfBlock(1);
        // A hit before the run starts gives no points and leaves the zombie's trigger on.
        HitZombie(zombies[0]);
        Assert.Equal(0, GameController.TotalZombiePoints);
        Assert.True(zombies[0].boxColliderTrigger.enabled);

        scene.Touch();
        scene.Touch();
        scene.car.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
        HitZombie(zombies[1]);
        // A hit while heading at 45 degrees counts as a drift and gives 2 points, shown in a size
        // 50 font, and halves the time scale.
        Assert.Equal(2, GameController.TotalZombiePoints);
        Assert.Equal(50, Texts().Single(t => TextOf(t) == "+2 Drift Point").GetComponent<TextMesh>().fontSize);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void TheBonusCountsHitsOfOneVisitAndPaysOncePerVisit()
    {
        Play();
        ObstaclePoint zone = ShownObstacle(scene.streetController.streets[1]);
        CharacterControl[] zombies = ZombiesOfBlock(1);
        int needed = zone.zombieHitCountToPoints;
        for (int i = 0; i < needed - 1; i++)
        {
            HitZombie(zombies[i]);
        }
        // Moving back to z = 0 ends the visit partway, so the last hit is counted toward a new
        // visit.
        Teleport(0f);
        HitZombie(zombies[needed - 1]);
        Assert.Equal(needed, GameController.TotalZombiePoints);

        zone.hittablePoint.Reset();
        for (int i = 0; i < needed - 1; i++)
        {
            HitZombie(zombies[i]);
        }
        // With a threshold of 10, the totals are 10 after the first pass and 19 plus a 10-point
        // bonus after the second pass, and one more hit adds only 1.
        Assert.Equal(2 * needed - 1 + 10, GameController.TotalZombiePoints);
        RunUntil(() => Time.timeScale == 1f, 0f, 240);
        HitZombie(zombies[needed - 1]);
        Assert.Equal(2 * needed + 10, GameController.TotalZombiePoints);
    }

    [Fact]
    public void OnlyTheBackBlockLeftGoingAheadMovesAndResetRestoresTheOrder()
    {
        Start();
        Street[] blocks = scene.streetController.streets;
        Teleport(-30f);
        Teleport(0f);
        Teleport(40f);
        Teleport(130f);
        Teleport(200f);
        // Only some moves shift blocks: reaching 40 moves block 0 from 0 to 120, reaching 130
        // moves block 1 from 40 to 160, and block 2 stays at 80 after the jump to 200.
        Assert.Equal(new float[] { 120f, 160f, 80f }, blocks.Select(b => b.transform.position.z));

        // Reset brings back the starting layout, and the same drive from 0 to 40 again moves only
        // block 0.
        scene.streetController.Reset();
        Assert.Equal(new float[] { 0f, 40f, 80f }, blocks.Select(b => b.transform.position.z));
        Teleport(0f);
        Teleport(40f);
        Assert.Equal(new float[] { 120f, 40f, 80f }, blocks.Select(b => b.transform.position.z));
    }

    [Fact]
    public void HittablePointResetPutsASquashedZombieBackWhole()
    {
        Play();
        HittablePoint hittablePoint = ShownObstacle(scene.streetController.streets[1]).hittablePoint;
        int zombies = hittablePoint.transform.childCount;
        CharacterControl zombie = ZombiesOfBlock(1)[0];
        HitZombie(zombie);
        Teleport(0f);
        // Resetting after the car has left puts the squashed zombie back under the HittablePoint,
        // upright, at full height, able to move and with its blood hidden.
        hittablePoint.Reset();
        scene.Run(1, 0f);
        Assert.Equal(zombies, hittablePoint.transform.childCount);
        Assert.Same(hittablePoint.transform, zombie.transform.parent);
        Assert.Equal(1f, zombie.transform.lossyScale.y, 4);
        Assert.Equal(1f, zombie.transform.up.y, 4);
        Assert.True(zombie.boxColliderTrigger.enabled && zombie.characterMovement.canMove);
        Assert.False(zombie.bloodParticleSystem.gameObject.activeSelf);
    }

    [Fact]
    public void SlowMotionTimeIsReplacedNotAddedAndWaitsOutTheCinemaShot()
    {
        Play();
        scene.slowmotionEffect.AddSlowMotionTime(1f);
        scene.Run(30, 0f);
        // The second request replaces the remaining time instead of adding to it, so the time
        // scale is back to 1 within 95 frames of the first request.
        scene.slowmotionEffect.AddSlowMotionTime(1f);
        scene.Run(40, 0f);
        Assert.Equal(0.5f, Time.timeScale);
        scene.Run(25, 0f);
        Assert.Equal(1f, Time.timeScale);

        scene.cameraController.CinemaEffect();
        // Slow motion requested during the cinema shot waits: the time scale stays 0 for the shot
        // and only drops to 0.5 once the shot ends.
        scene.slowmotionEffect.AddSlowMotionTime(1f);
        scene.Run(90, 0f);
        Assert.Equal(0f, Time.timeScale);
        scene.Run(95, 0f);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void AScoreUnderTheBestKeepsItPostsNothingAndDoesNotPulse()
    {
        PlayerPrefs.SetInt(Keys.HIGHSCORE, 1000);
        Play();
        Die();
        scene.Run(30, 0f);
        Assert.Equal(1000, PlayerPrefs.GetInt(Keys.HIGHSCORE));
        Assert.Equal("best: 1000", scene.hud.txtHighscore.text);
        // A score below the saved best leaves the best text at its resting scale of 0.1 and posts
        // nothing.
        Assert.Equal(0.1f, scene.hud.txtHighscore.transform.localScale.x);
        Assert.DoesNotContain("posted", Output);
    }

    [Fact]
    public void EveryFourthRetryShowsAnInterstitialAndClearsTheCount()
    {
        // Starting from 2, the first retry raises the count to 3, and the next retry reaches the
        // fourth, shows the interstitial and sets the count back to 0.
        PlayerPrefs.SetInt(Keys.DEAD_COUNT, 2);
        Play();
        Die();
        scene.Touch();
        Assert.Equal(3, PlayerPrefs.GetInt(Keys.DEAD_COUNT));
        Assert.DoesNotContain("interstitial shown", Output);
        Die();
        scene.Touch();
        Assert.Equal(0, PlayerPrefs.GetInt(Keys.DEAD_COUNT));
        Assert.Contains("interstitial shown", Output);
    }
}
