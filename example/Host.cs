using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the objects that the scripts look up (by name, tag, child index
/// and component), as the level's scene file would, with blank placeholder art and silent clips.
/// </summary>
public static class Host
{
    public const int WallLayer = 8;
    public const int EnemyLayer = 9;
    public const int CollectablesLayer = 10;
    public const int PlayerLayer = 11;
    public const int SightLayer = 12;
    public const int ToolLayer = 13;

    /// <summary>Empties the world and the game's static counters, as a fresh start of the game does.</summary>
    public static void Reset()
    {
        Engine.Reset();
        // The project's collision matrix: an enemy's sight circle only notices bodies, not the tools.
        Physics2D.IgnoreLayerCollision(SightLayer, ToolLayer);
        ScoreManager.score = 0;
        ScoreManager.totalScore = 0;
        ScoreManager.Collectables = 0;
        ScoreManager.CollectablesInScene = 0;
        ScoreManager.totalCollected = 0;
        ScoreManager.totalCollectables = 0;
        HealthManager.playerHealth = 0;
    }

    public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    public static SpriteRenderer Sprite(GameObject go, float width = 1f, float height = 1f)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(width, height);
        return renderer;
    }

    public static AudioSource Audio(GameObject go, string clip, float length = 0.5f)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip == null ? null : new AudioClip(clip, length);
        return source;
    }

    public static T Collider<T>(GameObject go, bool trigger) where T : Collider2D
    {
        T collider = go.AddComponent<T>();
        collider.isTrigger = trigger;
        return collider;
    }

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
    {
        CircleCollider2D circle = Collider<CircleCollider2D>(go, trigger);
        circle.radius = radius;
        return circle;
    }

    public static BoxCollider2D Box(GameObject go, Vector2 size, bool trigger = false)
    {
        BoxCollider2D box = Collider<BoxCollider2D>(go, trigger);
        box.size = size;
        return box;
    }

    public static Rigidbody2D Body(GameObject go, bool kinematic = false)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>An effect prefab: a particle system that removes itself when done.</summary>
    public static GameObject Effect(string name, float duration = 0.5f)
    {
        GameObject effect = Make(name, Vector3.zero);
        effect.AddComponent<ParticleSystem>().duration = duration;
        effect.AddComponent<Particle_SelfDestroy>();
        return Engine.Prefab(effect);
    }

    /// <summary>
    /// The player: PlayerController, PlayerOnDamage, a renderer, a trail, the tool and dash sources,
    /// the aiming arm (child 0), the animated body (child 2), and the separate "SBPivot" that holds
    /// the blow and suck objects and their trigger boxes.
    /// </summary>
    public static PlayerController Player(Vector3 position)
    {
        GameObject player = Make("Player", position, null, "Player");
        player.layer = PlayerLayer;
        Body(player);
        Circle(player, 1f);
        Sprite(player, 2f, 2f);
        player.AddComponent<TrailRenderer>();
        Audio(player, null);
        Audio(player, null);
        PlayerController controller = player.AddComponent<PlayerController>();
        player.AddComponent<PlayerOnDamage>();

        GameObject arm = Make("Arm", position, player.transform);
        Sprite(arm);
        arm.AddComponent<PlayerFollowMouse>();
        Make("Shadow", position, player.transform);
        GameObject animated = Make("Body", position, player.transform);
        Sprite(animated);
        animated.AddComponent<Animator>();
        animated.AddComponent<PlayerAnimation>();

        controller.boostTime = 1f;
        controller.suckDistance = 20f;
        controller.wallLayer = 1 << WallLayer;
        controller.enemyLayer = 1 << EnemyLayer;
        controller.collectablesLayer = 1 << CollectablesLayer;
        controller.onBlowStart = new AudioClip("blowStart", 0.5f);
        controller.onBlowMid = new AudioClip("blowMid", 1f);
        controller.onBlowEnd = new AudioClip("blowEnd", 0.5f);
        controller.onSuckStart = new AudioClip("suckStart", 0.5f);
        controller.onSuckMid = new AudioClip("suckMid", 1f);
        controller.onSuckEnd = new AudioClip("suckEnd", 0.5f);
        controller.dashSound = new AudioClip("dash", 0.3f);

        GameObject pivot = Make("SBPivot", position);
        pivot.AddComponent<FollowAndRotate>();
        controller.blow = Tool("Blow", pivot.transform, controller.suckDistance);
        controller.suck = Tool("Suck", pivot.transform, controller.suckDistance);
        controller.blowBox = Tool("BlowBox", pivot.transform, controller.suckDistance);
        Box(controller.blowBox, new Vector2(4f, controller.suckDistance), true);
        controller.blowBox.AddComponent<BlowEffect>();
        controller.suckBox = Tool("SuckBox", pivot.transform, controller.suckDistance);
        Box(controller.suckBox, new Vector2(4f, controller.suckDistance), true);
        controller.suckBox.AddComponent<SuckEffect>();
        return controller;
    }

    /// <summary>A tool object along the pivot's up axis, hidden until used.</summary>
    static GameObject Tool(string name, Transform pivot, float length)
    {
        GameObject tool = Make(name, pivot.position + new Vector3(0f, length / 2f, 0f), pivot);
        tool.layer = ToolLayer;
        if (name == "Blow" || name == "Suck") Sprite(tool, 4f, length);
        tool.SetActive(false);
        return tool;
    }

    /// <summary>"Main Camera": the follow camera, with the room transition camera disabled.</summary>
    public static Camera MainCamera(GameObject player)
    {
        GameObject go = Make("Main Camera", player.transform.position + new Vector3(0f, 0f, -10f), null, "MainCamera");
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = 36f;
        CameraPlayer follow = go.AddComponent<CameraPlayer>();
        follow.followTarget = player;
        follow.moveSpeed = 5f;
        follow.offSetY = 5f;
        go.AddComponent<CameraTransition>().enabled = false;
        return camera;
    }

    /// <summary>The HUD: the health bar "Slider", the boost bar, "ScoreCounter" and "CollectionCounter".</summary>
    public static HealthManager Hud(float maxHealth = 100f)
    {
        GameObject healthBar = Make("Slider", Vector3.zero);
        healthBar.AddComponent<Slider>().maxValue = maxHealth;
        HealthManager health = healthBar.AddComponent<HealthManager>();
        health.maxPlayerHealth = maxHealth;
        health.respawnDelay = 1f;
        Audio(healthBar, "heal");
        Audio(healthBar, "death", 1f);
        Audio(healthBar, "hurt");

        GameObject boostBar = Make("BoostBar", Vector3.zero);
        boostBar.AddComponent<Slider>();
        boostBar.AddComponent<BoostManager>();

        foreach (string counter in new[] { "ScoreCounter", "CollectionCounter" })
        {
            GameObject text = Make(counter, Vector3.zero);
            text.AddComponent<Text>();
            text.AddComponent<ScoreManager>();
            Audio(text, "scroll");
        }
        return health;
    }

    /// <summary>The _GameManager with its respawn effects, and the upgrade screen.</summary>
    public static _GameManager Managers(GameObject player, Camera camera, Vector3 startPoint)
    {
        GameObject go = Make("GameManager", Vector3.zero);
        _GameManager manager = go.AddComponent<_GameManager>();
        Audio(go, "respawn");
        manager.player = player;
        manager.mainCamera = camera;
        manager.currentCheckPoint = Make("StartPoint", startPoint);
        manager.pointPenaltyOnDeath = 50;
        manager.respawnDelay = 1f;
        manager.deathParticle = Effect("DeathParticle");
        manager.respawnParticle = Effect("RespawnParticle");
        UpgradeScreen();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return manager;
    }

    /// <summary>The upgrade screen: its canvas (child 0) holds Resume and the Dash, HP and Damage buttons.</summary>
    public static _UpgradeManager UpgradeScreen()
    {
        GameObject screen = Make("UpgradeScreen", Vector3.zero, null, "UpgradeScreen");
        _UpgradeManager upgrades = screen.AddComponent<_UpgradeManager>();
        GameObject canvas = Make("UpgradeCanvas", Vector3.zero, screen.transform);
        canvas.AddComponent<Canvas>();
        foreach (string button in new[] { "Resume", "Dash", "HP", "Damage" })
        {
            GameObject go = Make(button, Vector3.zero, canvas.transform);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
        }
        upgrades.dashText = Make("DashText", Vector3.zero, canvas.transform.GetChild(1)).AddComponent<Text>();
        upgrades.hpText = Make("HPText", Vector3.zero, canvas.transform.GetChild(2)).AddComponent<Text>();
        upgrades.dmgText = Make("DamageText", Vector3.zero, canvas.transform.GetChild(3)).AddComponent<Text>();
        upgrades.upgradeCanvas = canvas;
        canvas.SetActive(false);
        return upgrades;
    }

    /// <summary>The objects that every play level has: player, camera, HUD and managers.</summary>
    public static PlayerController Level(Vector3 playerPosition)
    {
        PlayerController player = Player(playerPosition);
        Camera camera = MainCamera(player.gameObject);
        Hud();
        Managers(player.gameObject, camera, playerPosition);
        RegisterPrefabs();
        return player;
    }

    /// <summary>The prefabs that the level's scripts load with Resources.Load.</summary>
    public static void RegisterPrefabs()
    {
        GameObject leaf = Make("Leaf", Vector3.zero, null, "Leaf");
        leaf.layer = CollectablesLayer;
        Body(leaf);
        Circle(leaf, 0.5f);
        Sprite(leaf);
        leaf.AddComponent<LeafBehavior>();
        Resources.Register("Leaf", leaf);
        foreach (string npc in new[] { "NPC_Evnetix", "NPC_RalvaTo" })
        {
            GameObject go = Make(npc, Vector3.zero);
            Body(go);
            Sprite(Make("Sprite", Vector3.zero, go.transform), 2f, 3f);
            go.AddComponent<NPCBehavior>();
            Resources.Register(npc, go);
        }
        Resources.Register("HeartFX", Effect("HeartFX"));
    }

    public static Checkpoint Checkpoint(Vector3 position)
    {
        GameObject go = Make("Checkpoint", position);
        Circle(go, 2f, true);
        Audio(go, "checkpoint");
        Checkpoint checkpoint = go.AddComponent<Checkpoint>();
        checkpoint.lampOn = Hidden("LampOn", go.transform);
        checkpoint.glowEnter = Hidden("GlowEnter", go.transform);
        checkpoint.glowEnter2 = Hidden("GlowEnter2", go.transform);
        checkpoint.glowStay = Hidden("GlowStay", go.transform);
        checkpoint.glowStay2 = Hidden("GlowStay2", go.transform);
        return checkpoint;
    }

    static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Make(name, parent.position, parent);
        Sprite(go);
        go.SetActive(false);
        return go;
    }

    /// <summary>A scroll: tagged Letters, counted by CollectionCounter.</summary>
    public static CoinBehavior Scroll(Vector3 position)
    {
        GameObject go = Make("Scroll", position, null, "Letters");
        go.layer = CollectablesLayer;
        Circle(go, 1f, true);
        Sprite(go);
        CoinBehavior coin = go.AddComponent<CoinBehavior>();
        coin.scrollFX = Effect("ScrollFX");
        return coin;
    }

    /// <summary>An infected plant: its body, its sight circle as child 1, its hp bar and particles.</summary>
    public static InfectedBehavior Infected(Vector3 position, float sightRadius = 15f)
    {
        GameObject go = Make("Infected", position, null, "Enemy");
        go.layer = EnemyLayer;
        Body(go, true);
        Circle(go, 2f);
        Sprite(Make("Sprite", position, go.transform), 4f, 4f);
        GameObject sight = Make("Sight", position, go.transform);
        sight.layer = SightLayer;
        Circle(sight, sightRadius, true);
        GameObject slider = Make("HpBar", position + new Vector3(0f, 3f, 0f), go.transform);
        slider.AddComponent<Slider>().maxValue = 100f;
        InfectedBehavior infected = go.AddComponent<InfectedBehavior>();
        infected.slider = slider;
        infected.particles = Make("Particles", position, go.transform).AddComponent<ParticleSystem>();
        infected.speed = 2f;
        infected.patrolSpeed = 1;
        infected.pointsOnDeath = 100;
        infected.blockingMask = 1 << WallLayer;
        infected.playerMask = 1 << PlayerLayer;
        return infected;
    }

    /// <summary>A flower's thorn, which stays until it hits the player.</summary>
    public static ThornsBehavior Thorn(Vector3 position, int damage = 10)
    {
        GameObject go = Make("FlowerThorns", position);
        Body(go, true);
        Circle(go, 1f);
        Sprite(go);
        ThornsBehavior thorn = go.AddComponent<ThornsBehavior>();
        thorn.damageToGive = damage;
        return thorn;
    }

    /// <summary>
    /// The prefabs that the boss stage's scripts load: the smash warnings (an animated child 0), the
    /// heart, thorns, smoke, cactus, poison flower, crater, ginseng and the boss's liquid drop.
    /// </summary>
    public static void RegisterBossStagePrefabs()
    {
        foreach (string name in new[] { "GroundPoundWarning", "BossGroundPoundWarning" })
        {
            GameObject warning = Make(name, Vector3.zero);
            Animated(warning.transform, 6f);
            warning.AddComponent<WarningScript>();
            Resources.Register(name, warning);
        }
        GameObject heart = Make("HeartGrp", Vector3.zero);
        Circle(heart, 1f, true);
        Sprite(heart);
        heart.AddComponent<collectableHealth>().hpToGive = 20;
        Resources.Register("HeartGrp", heart);
        Resources.Register("FlowerThorns", Thorn(Vector3.zero).gameObject);
        Resources.Register("Summon_Smoke", Effect("Summon_Smoke"));
        foreach (string name in new[] { "Cactus", "Poison_Flower" })
        {
            GameObject placeholder = Make(name, Vector3.zero, null, "Enemy");
            Sprite(placeholder, 3f, 3f);
            Resources.Register(name, placeholder);
        }
        GameObject crater = Make("Ginseng_Crater", Vector3.zero);
        Sprite(crater, 8f, 4f);
        crater.AddComponent<Crater_Behavior>().destroyTimer = 2f;
        Resources.Register("Ginseng_Crater", crater);
        Resources.Register("Ginseng", Ginseng(Vector3.zero).gameObject);
        GameObject liquid = Make("BossLiquid", Vector3.zero);
        Body(liquid);
        Circle(liquid, 0.5f);
        Sprite(liquid);
        liquid.AddComponent<liquid_Behavior>().colliderTimer = 0.5f;
        Resources.Register("BossLiquid", liquid);
    }

    /// <summary>A ginseng: the animated sprite (child 0), burrow trail (child 1), hidden crater (child 2) and hp bar.</summary>
    public static Ginseng_Behavior Ginseng(Vector3 position)
    {
        GameObject go = Make("Ginseng", position, null, "Enemy");
        go.layer = EnemyLayer;
        Body(go, true);
        Circle(go, 1.5f);
        Audio(go, null);
        Animated(go.transform, 3f);
        Make("BurrowTrail", position, go.transform).AddComponent<ParticleSystem>();
        Hidden("Crater", go.transform);
        GameObject slider = Make("HpBar", position + new Vector3(0f, 3f, 0f), go.transform);
        slider.AddComponent<Slider>().maxValue = 100f;
        Ginseng_Behavior ginseng = go.AddComponent<Ginseng_Behavior>();
        ginseng.slider = slider;
        ginseng.followSpeed = 4f;
        ginseng.detectionDistance = 12f;
        ginseng.chaseDetectDistance = 16f;
        ginseng.chaseAttackDistance = 4f;
        ginseng.smashTimer = ginseng.smashCooldownTimer = 1f;
        ginseng.chaseSmashTimer = ginseng.chaseSmashCooldownTimer = 0.5f;
        ginseng.pointsOnDeath = 300;
        ginseng.ginsengChaseSound = new AudioClip("ginsengChase", 1f);
        ginseng.ginsengDieSound = new AudioClip("ginsengDie", 2f);
        ginseng.ginsengSmashSound = new AudioClip("ginsengSmash", 0.5f);
        ginseng.ginsengSlowDown = new AudioClip("ginsengSlowDown", 0.5f);
        return ginseng;
    }

    /// <summary>
    /// The boss stage around the boss at a position: the boss (animated sprite as child 0), "Boss_Web",
    /// its health bar, the named spawn spots, landing spot (the boss's own place), "SummonWallPos"
    /// above it, the five ginseng spots, and the prefabs its scripts load.
    /// </summary>
    public static BossBehavior Boss(Vector3 position)
    {
        RegisterBossStagePrefabs();
        string[] names = { "Proj Spawn1", "Proj Spawn2", "Proj Spawn3", "Spawn1", "Spawn2", "Spawn3", "Spawn4",
            "Flower_Spawn01", "Flower_Spawn02", "Flower_Spawn03", "Flower_Spawn04", "DefaultLandSpot", "SummonWallPos" };
        float[] x = { -4f, 0f, 4f, -12f, -6f, 6f, 12f, -16f, -8f, 8f, 16f, 0f, 0f };
        float[] y = { -3f, -4f, -3f, -8f, -10f, -10f, -8f, -14f, -14f, -14f, -14f, 0f, 6f };
        for (int i = 0; i < names.Length; i++) Make(names[i], position + new Vector3(x[i], y[i], 0f));
        Make("Boss_Web", position).AddComponent<Animator>();

        GameObject go = Make("Boss", position, null, "Enemy");
        go.layer = EnemyLayer;
        Body(go, true);
        Circle(go, 2f);
        Audio(go, null);
        Animated(go.transform, 6f);
        BossBehavior boss = go.AddComponent<BossBehavior>();
        boss.healthBar = Make("BossHealthBar", Vector3.zero).AddComponent<Slider>();
        boss.healthBar.maxValue = 100f;
        boss.ginsengSpawnPos = new GameObject[5];
        for (int i = 0; i < 5; i++) boss.ginsengSpawnPos[i] = Make("GinsengSpawn" + i, position + new Vector3(i * 10f - 20f, -30f, 0f));
        boss.shootTime = boss.spawnSmokeTime = boss.summonTime = 0.5f;
        boss.summonTriggerRange = 10f;
        boss.AOETime = 1f;
        boss.jumpTime = 0.5f;
        boss.landTime = boss.landCoolDown = 1f;
        boss.followSpeed = 3f;
        boss.dashSpeed = 10f;
        boss.dashRange = 6f;
        boss.dashDuration = 0.5f;
        boss.meleeRange = 3f;
        boss.MeleeSound = new AudioClip("bossMelee", 0.5f);
        boss.JumpSound = new AudioClip("bossJump", 0.5f);
        boss.LandingSound = new AudioClip("bossLanding", 0.5f);
        boss.DeathSound = new AudioClip("bossDeath", 0.5f);
        boss.RetreatSound = new AudioClip("bossRetreat", 0.5f);
        boss.FollowSound = new AudioClip("bossFollow", 0.5f);
        boss.TauntSound = new AudioClip("bossTaunt", 0.5f);
        return boss;
    }

    /// <summary>An animated sprite child of a given size.</summary>
    static Animator Animated(Transform parent, float size)
    {
        GameObject sprite = Make("Sprite", parent.position, parent);
        Sprite(sprite, size, size);
        return sprite.AddComponent<Animator>();
    }

    /// <summary>The boss's first stage, seen at the stage's start: a body with its animated sprite as child 0.</summary>
    public static BossStageOne BossStageOne(Vector3 position)
    {
        GameObject go = Make("BossStageOne", position);
        Body(go);
        Animated(go.transform, 6f);
        return go.AddComponent<BossStageOne>();
    }

    /// <summary>Points the mouse at a spot in the world, through the main camera's view.</summary>
    public static void AimAt(Vector3 world)
    {
        Camera camera = UnityEngine.Camera.main;
        float pixelsPerUnit = Screen.height / (camera.orthographicSize * 2f);
        Vector3 offset = (world - camera.transform.position) * pixelsPerUnit;
        Input.mousePosition = new Vector3(Screen.width / 2f + offset.x, Screen.height / 2f + offset.y, 0f);
    }
}
