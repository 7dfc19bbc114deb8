/*
 * Drives the boss stage frame by frame through Engine and checks the ginseng enemies and the boss
 * by their states, spawned clones, positions, sounds and the player's health. Each test calls
 * Host.Reset first, builds a level and its actors through Host, then feeds input through
 * Input.SetAxis and Input.SetKey and advances time with Engine.Run, Engine.Step or the Until
 * helper. Clones finds instantiated prefabs by their "(Clone)" suffix, and Spot reads the world
 * position of a named marker, so spawns can be compared with level markers. The health and score
 * assertions read static fields such as HealthManager.playerHealth and ScoreManager.score.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossJobsTests
{
    /// <summary>
    /// Steps the engine until done holds or the step count reaches seconds. t counts 1/60 s per
    /// step rather than reading Time.time. It returns done() once more, so a caller's Assert.True
    /// fails on timeout. done is checked before the first step, so a condition that already holds
    /// costs no frame; for 0.1 this allows about six steps.
    /// </summary>
    static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f / 60f) Engine.Step();
        return done();
    }

    static Transform[] Clones(string prefab)
    {
        // Instantiated copies carry the prefab name plus "(Clone)". FindObjectsOfType skips
        // inactive objects, so disabled copies are not counted, and the order follows
        // Engine.SceneObjects, which the ordered comparisons below rely on.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == prefab + "(Clone)").ToArray();
    }

    static Vector3 Spot(string name)
    {
        // If the marker is missing or inactive, GameObject.Find returns null and this throws.
        return GameObject.Find(name).transform.position;
    }

    static Ginseng_Behavior GinsengStage(Vector3 at)
    {
        // The level, with the player at the origin, and the boss-stage prefabs come before the
        // ginseng is spawned at the given spot.
        Host.Level(Vector3.zero);
        Host.RegisterBossStagePrefabs();
        return Host.Ginseng(at);
    }

    /// <summary>A second ginseng at a spot, partnered with the first both ways.</summary>
    static Ginseng_Behavior Partner(Ginseng_Behavior ginseng, Vector3 at)
    {
        Ginseng_Behavior partner = Host.Ginseng(at);
        // Each partner field points at the other's transform, the same two-way link the boss's own
        // summon is checked for later.
        ginseng.partner = partner.transform;
        partner.partner = ginseng.transform;
        return partner;
    }

    [Fact]
    public void J14_GinsengWithALivingPartnerGroundSmashesWithWarningAndCraterThenIdlesWhenThePlayerLeaves()
    {
        Host.Reset();
        Ginseng_Behavior ginseng = GinsengStage(new Vector3(8f, 0f, 0f));
        Ginseng_Behavior partner = Partner(ginseng, new Vector3(40f, 0f, 0f));
        Animator animator = ginseng.transform.GetChild(0).GetComponent<Animator>();
        GameObject crater = ginseng.transform.GetChild(2).gameObject;

        // With its partner alive, the ginseng must start its smash within 0.1 s. State 1 shows on
        // the first child's animator, which is slowed to a third of its speed, as is the
        // warning's.
        Assert.True(Until(() => animator.GetInteger("State") == 1, 0.1f));
        Assert.Equal(Ginseng_Behavior.State.GroundSmash, ginseng.state);
        Assert.Equal(0.333f, animator.speed);
        GameObject warning = GameObject.Find("GroundPoundWarning(Clone)");
        Assert.Equal(0.333f, warning.transform.GetChild(0).GetComponent<Animator>().speed);
        // A positive x scale here; the lone-chase test expects -1 once the player has passed to
        // the right.
        Assert.Equal(1f, ginseng.transform.localScale.x);

        // The warning lasts the smash's telegraph.
        Engine.Run(0.9f);
        Assert.True(warning);
        Engine.Run(0.15f);
        Assert.False(warning);
        Assert.Equal(Ginseng_Behavior.State.GroundSmashEnd, ginseng.state);
        Assert.True(crater.activeSelf);
        AudioSource audio = ginseng.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip == ginseng.ginsengSmashSound);

        // The player walks out of detectionDistance before the crater's cool-down ends.
        Input.SetAxis("Horizontal", -1f);
        Engine.Run(0.5f);
        Input.SetAxis("Horizontal", 0f);
        Engine.Run(0.6f);
        Assert.False(crater.activeSelf);
        Assert.Equal(Ginseng_Behavior.State.Idle, ginseng.state);

        // Walking into the ginseng hurts and knocks the player back.
        Input.SetAxis("Horizontal", 1f);
        // Walking in costs exactly 10 health, unlike the 20 a crater deals in the other tests.
        Assert.True(Until(() => HealthManager.playerHealth < 100f, 1f));
        Assert.Equal(90f, HealthManager.playerHealth);
        Assert.True(GameObject.Find("Player").GetComponent<PlayerController>().knockBack);
    }

    [Fact]
    public void J14_GinsengAloneChasesWithTrailAndSoundSmashesCloseAndIdlesWhenThePlayerRunsPast()
    {
        Host.Reset();
        Ginseng_Behavior ginseng = GinsengStage(new Vector3(10f, 0f, 0f));
        AudioSource audio = ginseng.GetComponent<AudioSource>();
        // After 0.1 s to settle, 0.5 s of chase toward the player at the origin must cover 0.5
        // times followSpeed, within 0.05 units.
        Engine.Run(0.1f);
        float x = ginseng.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(Ginseng_Behavior.State.Chase, ginseng.state);
        Assert.Equal(x - 0.5f * ginseng.followSpeed, ginseng.transform.position.x, 0.05f);
        // The trail's child particle system counts what Emit was given, and the chase must have
        // emitted at least nine particles by now.
        Assert.True(ginseng.transform.GetChild(1).GetComponent<ParticleSystem>().emitted >= 9);
        Assert.True(audio.isPlaying && audio.clip == ginseng.ginsengChaseSound);

        Assert.True(Until(() => ginseng.state == Ginseng_Behavior.State.ChaseSmash, 2f));
        Assert.True(ginseng.GetDistance() < ginseng.chaseAttackDistance);
        // One step lets the warning spawn. An animator speed of 1 sets this smash apart from the
        // partnered one at 0.333.
        Engine.Step();
        GameObject warning = GameObject.Find("GroundPoundWarning(Clone)");
        Assert.Equal(1f, ginseng.transform.GetChild(0).GetComponent<Animator>().speed);
        // The warning lasts this smash's telegraph too.
        Engine.Run(0.9f);
        Assert.True(warning);
        Engine.Run(0.15f);
        Assert.False(warning);
        Assert.Equal(Ginseng_Behavior.State.ChaseSmashEnd, ginseng.state);
        Assert.True(ginseng.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(audio.isPlaying && audio.clip == ginseng.ginsengSlowDown);
        // Its crater, out to the player, hurts them.
        Engine.Step();
        Assert.Equal(80f, HealthManager.playerHealth);

        // The player runs back and past it to the right, out of chaseDetectDistance.
        Input.SetAxis("Horizontal", 1f);
        Transform player = GameObject.Find("Player").transform;
        // The player holds right until they are past the ginseng and it idles. The ginseng then
        // faces the other way, with an x scale of -1.
        Assert.True(Until(() => player.position.x > ginseng.transform.position.x && ginseng.state == Ginseng_Behavior.State.Idle, 2.5f));
        Assert.Equal(-1f, ginseng.transform.localScale.x);
    }

    [Fact]
    public void J14_AfterItsSmashAGinsengWhosePartnerIsDyingChasesAsFromIdle()
    {
        Host.Reset();
        Ginseng_Behavior ginseng = GinsengStage(new Vector3(8f, 0f, 0f));
        // The partner sits at (0, 10) with 0.5 HP, so aiming at it and holding the right mouse
        // button drains it to death during the first ginseng's smash.
        Ginseng_Behavior partner = Partner(ginseng, new Vector3(0f, 10f, 0f));
        partner.Hp = 0.5f;
        Assert.True(Until(() => ginseng.state == Ginseng_Behavior.State.GroundSmash, 0.1f));

        // The player sucks the partner to death while the ginseng smashes.
        Host.AimAt(partner.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        Assert.True(Until(() => partner.state == Ginseng_Behavior.State.Death, 1.5f));
        Assert.True(Until(() => ginseng.state == Ginseng_Behavior.State.GroundSmashEnd, 1f));
        // Once its smash ends, a ginseng whose partner is dead must leave for Chase, not Idle.
        Assert.True(Until(() => ginseng.state != Ginseng_Behavior.State.GroundSmashEnd, 1.5f));
        Assert.Equal(Ginseng_Behavior.State.Chase, ginseng.state);
    }

    [Fact]
    public void J14_TheSuckDrainsAGinsengToDeathWhichGivesOneHeartAndOneGrantOfPoints()
    {
        Host.Reset();
        Ginseng_Behavior ginseng = GinsengStage(new Vector3(0f, 10f, 0f));
        ginseng.Hp = 2f;
        Host.AimAt(ginseng.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        // The first 0.6 s lets the drain start. The next 0.5 s must take 0.5 times the upgrade
        // manager's playerDMG, within 0.03.
        Engine.Run(0.6f);
        float hp = ginseng.Hp;
        Engine.Run(0.5f);
        Assert.Equal(hp - 0.5f * UnityEngine.Object.FindObjectOfType<_UpgradeManager>().playerDMG, ginseng.Hp, 0.03f);
        Assert.True(ginseng.slider.activeSelf);
        // While damaged, the slider is active and shows Hp scaled by 50.
        Assert.Equal(ginseng.Hp * 50f, ginseng.slider.GetComponent<Slider>().value, 0.01f);

        Assert.True(Until(() => ginseng.state == Ginseng_Behavior.State.Death, 2f));
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.Mouse1, false);
        AudioSource audio = ginseng.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip == ginseng.ginsengDieSound);
        // The dead ginseng lingers: it still exists and has given no points after 98 s. Within two
        // more seconds it is gone, leaving one health pickup and exactly pointsOnDeath points.
        Engine.Run(98f, 0.5f);
        Assert.True(ginseng);
        Assert.Equal(0, ScoreManager.score);
        Engine.Run(2f, 0.5f);
        Assert.False(ginseng);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<collectableHealth>());
        Assert.Equal(ginseng.pointsOnDeath, ScoreManager.score);
    }

    [Fact]
    public void J16_CocoonShootsThornsEveryAOEOfPuffingFlowersLastsAOETimeAndSummonedCactiChargeThePlayer()
    {
        Host.Reset();
        // The player stands out of summonTriggerRange, and out of reach of the flowers' poison.
        PlayerController player = Host.Level(new Vector3(-10f, 28f, 0f));
        BossBehavior boss = Host.Boss(new Vector3(0f, 14f, 0f));
        SpriteRenderer sprite = boss.transform.GetChild(0).GetComponent<SpriteRenderer>();
        Engine.Run(0.55f);
        // Within 0.55 s exactly one thorn has been fired from one of the three projectile spawns,
        // and the boss is unrotated.
        Vector3 thorn = Clones("FlowerThorns").Single().position;
        Assert.Contains(thorn, new[] { Spot("Proj Spawn1"), Spot("Proj Spawn2"), Spot("Proj Spawn3") });
        Assert.Equal(0f, boss.transform.localRotation.eulerAngles.y, 0.01f);

        // The suck: over 25 damage brings the AOE, each time for AOETime, its flowers puffing poison clouds.
        Host.AimAt(boss.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        // One second of suck must mark the web as damaged and keep its HP and the health bar in
        // step with bossHp. It also tints the sprite red by setting green to zero.
        Engine.Run(1f);
        Animator web = GameObject.Find("Boss_Web").GetComponent<Animator>();
        Assert.True(web.GetBool("Damaged"));
        Assert.Equal(boss.bossHp, web.GetFloat("HP"));
        Assert.Equal(boss.bossHp, boss.healthBar.value);
        Assert.Equal(0f, sprite.color.g);
        for (int aoe = 1; aoe <= 2; aoe++)
        {
            // Done twice: wait for an AOE, check one flower at each of the four spawns in order,
            // then time the AOE against AOETime within 0.05 s.
            Assert.True(Until(() => boss.state == BossBehavior.State.Cocoon_AOE, 6f));
            float start = Time.time;
            Engine.Step();
            Assert.Equal(new[] { 1, 2, 3, 4 }.Select(i => Spot("Flower_Spawn0" + i)), Clones("Poison_Flower").Select(t => t.position));
            Assert.True(Until(() => boss.state != BossBehavior.State.Cocoon_AOE, 2f));
            Assert.Equal(boss.AOETime, Time.time - start, 0.05f);
            Assert.NotEmpty(Clones("Poison_Cloud"));
        }

        // Each red tint lasts 0.2 s after the last hit, the first and a later one.
        for (int tint = 1; tint <= 2; tint++)
        {
            Input.SetKey(KeyCode.Mouse1, false);
            Engine.Run(0.15f);
            Assert.Equal(0f, sprite.color.g);
            Engine.Run(0.15f);
            Assert.Equal(255f, sprite.color.g);
            Input.SetKey(KeyCode.Mouse1, true);
            Engine.Run(0.1f);
        }
        Input.SetKey(KeyCode.Mouse1, false);
        // All poison clouds must fade within 3 s without having hurt the player.
        Assert.True(Until(() => Clones("Poison_Cloud").Length == 0, 3f));
        Assert.Equal(100f, HealthManager.playerHealth);

        // The player walks within summonTriggerRange, to the boss's right: smoke, then two cacti that charge them.
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", -1f);
        Engine.Run(0.4f);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        Assert.True(Until(() => boss.state == BossBehavior.State.Cocoon_Summon_Minions, 0.6f));
        Assert.Equal(180f, boss.transform.localRotation.eulerAngles.y, 0.01f);
        // Two smokes come first with no cactus yet, then two cacti exactly at Spawn2 and Spawn3,
        // in that order.
        Assert.True(Until(() => Clones("Summon_Smoke").Length == 2, 0.6f));
        Assert.Empty(Clones("Cactus"));
        Assert.True(Until(() => Clones("Cactus").Length == 2, 0.6f));
        Assert.Equal(new[] { Spot("Spawn2"), Spot("Spawn3") }, Clones("Cactus").Select(t => t.position));
        // The cacti must hurt the player within 2 s, and one must then be within 3 units of them.
        Assert.True(Until(() => HealthManager.playerHealth < 100f, 2f));
        Assert.Contains(Clones("Cactus"), t => (t.position - player.transform.position).magnitude < 3f);
    }

    [Fact]
    public void J16_UnderFiveHpTheBossGoesNakedFollowsDashesMeleesRetreatsSummonsGinsengAndJumpsOnThePlayer()
    {
        Host.Reset();
        PlayerController player = Host.Level(Vector3.zero);
        BossBehavior boss = Host.Boss(new Vector3(0f, 14f, 0f));
        // With 6 HP the suck soon drops the boss under five. The 4 by 1 wall at y -19.5 catches
        // drops below the player.
        boss.bossHp = 6f;
        CameraPlayer camera = GameObject.Find("Main Camera").GetComponent<CameraPlayer>();
        // Drops sucked past the player settle 0.5 s after they are sprayed, or vanish on this wall.
        Host.Wall(new Vector3(0f, -19.5f, 0f), new Vector2(4f, 1f));
        Host.AimAt(boss.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        Assert.True(Until(() => boss.state == BossBehavior.State.Cocoon_To_Naked, 0.5f));
        float hp = boss.bossHp;
        Engine.Run(0.3f);
        // HP stays frozen for 0.3 s of the change, while the boss leaps above y 50.
        Assert.Equal(hp, boss.bossHp);
        Assert.True(boss.transform.position.y > 50f);
        Assert.True(Until(() => Clones("Ginseng_Crater").Length == 1, 2f));
        // The boss lands on DefaultLandSpot within 0.05, with one crater that leaves the player at
        // 100 and shakes the camera for over 0.9 s.
        Assert.Equal(Spot("DefaultLandSpot").y, boss.transform.position.y, 0.05f);
        // The landing's crater, far from the player, does not hurt them.
        Engine.Run(0.1f);
        Assert.Equal(100f, HealthManager.playerHealth);
        Assert.True(camera.shakeDuration > 0.9f);
        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_Follow, 2f));
        // Naked, the boss starts over at 100 HP.
        Assert.Equal(100f, boss.bossHp);

        // Follow at followSpeed, then a dash from dashRange brings the melee, whose crater comes at 0.8 s.
        float y = boss.transform.position.y;
        Engine.Run(1f);
        // From y 14 toward the player at the origin, one second of follow covers followSpeed
        // within 0.2.
        Assert.Equal(y - boss.followSpeed, boss.transform.position.y, 0.2f);
        // The drops the boss sprays into the suck are pulled in with the gentle force, 900 rather than 2500.
        liquid_Behavior[] sprayed = UnityEngine.Object.FindObjectsOfType<liquid_Behavior>();
        // Eight to ten sprayed drops, some mirrored with an x scale of -1, at least one at speed
        // 18 and none faster.
        Assert.InRange(sprayed.Length, 8, 10);
        Assert.Contains(sprayed, d => d.transform.localScale.x == -1f);
        Assert.Contains(sprayed, d => Math.Abs(d.GetComponent<Rigidbody2D>().velocity.magnitude - 18f) < 0.01f);
        Assert.DoesNotContain(sprayed, d => d.GetComponent<Rigidbody2D>().velocity.magnitude > 18.01f);
        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_Melee, 2f));
        // Not yet over 20 damage since landing, but over it when the melee ends: the boss retreats straight from it.
        Assert.InRange(boss.thornWallDamageTrigger, 10f, 20f);
        float start = Time.time;
        Assert.True(Until(() => Clones("Ginseng_Crater").Length == 1, 1.3f));
        Assert.Equal(1.2f, Time.time - start, 0.05f);
        Assert.False(Clones("Ginseng_Crater")[0].GetComponent<SpriteRenderer>().enabled);
        // The melee's crater hurts and knocks back the player inside it.
        Assert.True(Until(() => HealthManager.playerHealth < 100f, 0.1f));
        Assert.Equal(80f, HealthManager.playerHealth);
        Assert.True(player.knockBack);
        // On leaving the melee, the boss must go straight to Naked_Jump_To_Stage.
        Assert.True(Until(() => boss.state != BossBehavior.State.Naked_Melee, 1f));
        Assert.Equal(BossBehavior.State.Naked_Jump_To_Stage, boss.state);
        Input.SetKey(KeyCode.Mouse1, false);

        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_Summon_Ginseng, 4f));
        // The boss stands exactly on SummonWallPos. Two smokes follow, then two ginseng that are
        // partnered with each other.
        Assert.Equal(Spot("SummonWallPos"), boss.transform.position);
        Assert.True(Until(() => Clones("Summon_Smoke").Length == 2, 1f));
        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_Jump_To_Player, 1f));
        Ginseng_Behavior[] pair = UnityEngine.Object.FindObjectsOfType<Ginseng_Behavior>();
        Assert.Equal(2, pair.Length);
        Assert.Equal(pair[1].transform, pair[0].partner);
        Assert.Equal(pair[0].transform, pair[1].partner);

        // The boss lands where it last saw the player while it rose, its warning following them.
        Input.SetAxis("Horizontal", -1f);
        Engine.Run(0.2f);
        Input.SetAxis("Horizontal", 0f);
        Assert.Equal(player.transform.position, Clones("BossGroundPoundWarning").Single().position);
        Assert.True(Until(() => Clones("Ginseng_Crater").Length == 1, 3f));
        Assert.Equal(player.transform.position.x, boss.transform.position.x, 0.05f);
        // Its crater hurts the player it lands on.
        Assert.True(Until(() => HealthManager.playerHealth < 80f, 0.1f));
        Assert.Equal(60f, HealthManager.playerHealth);
        Assert.True(player.knockBack);
        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_Follow, 3f));

        // After the jump every drop has settled: its collider is off, its velocity is zero, and it
        // sits above -18.5, so none has fallen to the wall.
        liquid_Behavior[] drops = UnityEngine.Object.FindObjectsOfType<liquid_Behavior>();
        Assert.NotEmpty(drops);
        Assert.All(drops, d => Assert.False(d.GetComponent<CircleCollider2D>().enabled));
        Assert.All(drops, d => Assert.Equal(Vector2.zero, d.GetComponent<Rigidbody2D>().velocity));
        Assert.All(drops, d => Assert.True(d.transform.position.y > -18.5f));
    }

    [Fact]
    public void J16_BelowZeroHpTheBossDiesAndGoalLoadsAfterDeadTimeWhileTheStageOneIntroRisesAway()
    {
        Host.Reset();
        Host.Level(Vector3.zero);
        BossBehavior boss = Host.Boss(new Vector3(0f, 14f, 0f));
        // Forcing Naked_Follow with 1 HP skips the cocoon phase, so the suck kills the boss within
        // 0.5 s.
        boss.state = BossBehavior.State.Naked_Follow;
        boss.bossHp = 1f;
        BossStageOne intro = Host.BossStageOne(new Vector3(30f, 0f, 0f));
        Animator introAnimator = intro.transform.GetChild(0).GetComponent<Animator>();
        Host.AimAt(boss.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        Assert.True(Until(() => boss.state == BossBehavior.State.Naked_To_Dead, 0.5f));
        Input.SetKey(KeyCode.Mouse1, false);
        Engine.Run(0.6f);
        // After 0.6 s the boss shows animator state 4 and plays its death sound.
        Assert.Equal(4, boss.transform.GetChild(0).GetComponent<Animator>().GetInteger("State"));
        AudioSource audio = boss.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip == boss.DeathSound);

        // Runs until Time.time reaches 3.4, rather than for 3.4 s. The intro is still at rest then
        // and has started rising by 0.2 s later.
        Engine.Run(3.4f - Time.time);
        Assert.Equal(0, introAnimator.GetInteger("State"));
        Assert.Equal(0f, intro.transform.position.y);
        Engine.Run(0.2f);
        Assert.Equal(1, introAnimator.GetInteger("State"));
        Assert.True(intro.transform.position.y > 0f);
        // The intro is destroyed within a second while the dead boss remains. The Goal scene then
        // loads within 1.5 s.
        Assert.True(Until(() => !intro, 1f));
        Assert.True(boss);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "Goal", 1.5f));
    }
}
