using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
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
        GameManager.instance = null;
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
        // The room camera sits halfway between the player and the room that a trigger hands it.
        CameraTransition transition = go.AddComponent<CameraTransition>();
        transition.targetOne = player.transform;
        transition.transitionSpeed = 0.5f;
        transition.enabled = false;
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

        Counters();
        return health;
    }

    /// <summary>"ScoreCounter" and "CollectionCounter": a Text and a ScoreManager each.</summary>
    public static void Counters()
    {
        foreach (string counter in new[] { "ScoreCounter", "CollectionCounter" })
        {
            GameObject text = Make(counter, Vector3.zero);
            text.AddComponent<Text>();
            text.AddComponent<ScoreManager>();
            Audio(text, "scroll");
        }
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
        GameObject moneySign = Make("Money_Sign", Vector3.zero);
        Body(moneySign, true);
        Sprite(moneySign);
        moneySign.AddComponent<TitleBehavior>().destroyTimer = 1f;
        Resources.Register("Money_Sign", moneySign);
        GameObject thorn = Make("Torns", Vector3.zero, null, "Torns");
        Body(thorn, true);
        Circle(thorn, 0.5f);
        Sprite(thorn);
        thorn.AddComponent<ThornsBehavior>().damageToGive = 5;
        Resources.Register("Torns", thorn);
        GameObject cloud = Make("Poison_Cloud", Vector3.zero, null, "PoisonCloud");
        Body(cloud);
        Circle(cloud, 1.5f, true);
        Sprite(cloud, 3f, 3f);
        Audio(cloud, "poison", 0.5f);
        cloud.AddComponent<PoisonCloudBehavior>().lifeTime = 2f;
        cloud.AddComponent<HurtPlayerOnContact>().damageToGive = 10;
        Resources.Register("Poison_Cloud", cloud);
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

    /// <summary>
    /// An enemy's heavy body (dynamic, so that walls turn it as in Unity) that hurts the player on
    /// contact, with its sprite as child 0, its sight circle as child 1 and its hp bar as child 2.
    /// </summary>
    static GameObject Creature(string name, string tag, Vector3 position, float sightRadius)
    {
        GameObject go = Make(name, position, null, tag);
        go.layer = EnemyLayer;
        Body(go).mass = 100f;
        Circle(go, 2f);
        Sprite(Make("Sprite", position, go.transform), 4f, 4f);
        GameObject sight = Make("Sight", position, go.transform);
        sight.layer = SightLayer;
        Circle(sight, sightRadius, true);
        Make("HpBar", position + new Vector3(0f, 3f, 0f), go.transform).AddComponent<Slider>().maxValue = 100f;
        go.AddComponent<HurtPlayerOnContact>().damageToGive = 10;
        return go;
    }

    /// <summary>An infected plant: a creature with its particles.</summary>
    public static InfectedBehavior Infected(Vector3 position, float sightRadius = 15f)
    {
        GameObject go = Creature("Infected", "Enemy", position, sightRadius);
        InfectedBehavior infected = go.AddComponent<InfectedBehavior>();
        infected.slider = go.transform.GetChild(2).gameObject;
        infected.particles = Make("Particles", position, go.transform).AddComponent<ParticleSystem>();
        infected.speed = 2f;
        infected.patrolSpeed = 1;
        infected.pointsOnDeath = 100;
        infected.blockingMask = 1 << WallLayer;
        infected.playerMask = 1 << PlayerLayer;
        return infected;
    }

    /// <summary>A wall: tagged Wall, on the wall layer.</summary>
    public static GameObject Wall(Vector3 position, Vector2 size)
    {
        GameObject go = Make("Wall", position, null, "Wall");
        go.layer = WallLayer;
        Box(go, size);
        return go;
    }

    /// <summary>A pile of leaves from a spot, in rows of 20, as the level's leaves lie.</summary>
    public static void Leaves(Vector3 position, int count)
    {
        for (int i = 0; i < count; i++)
            Object.Instantiate(Resources.Load("Leaf"), position + new Vector3(i % 20 * 1.1f, i / 20 * 1.1f, 0f), Quaternion.identity);
    }

    /// <summary>The motherShip, which turns far piles of leaves into new infected.</summary>
    public static motherShip MotherShip(GameObject player)
    {
        motherShip ship = Make("MotherShip", Vector3.zero).AddComponent<motherShip>();
        ship.player = player;
        ship.Infected = Engine.Prefab(Infected(Vector3.zero).gameObject);
        return ship;
    }

    /// <summary>
    /// A campfire: the Fire (child 0), solid for leaves with a trigger around it for the player,
    /// and the keyboard and gamepad prompts (children 4 and 5).
    /// </summary>
    public static Fire Fire(Vector3 position)
    {
        GameObject campfire = Make("Campfire", position);
        GameObject go = Make("Fire", position, campfire.transform);
        Circle(go, 1.5f);
        Circle(go, 4f, true);
        Audio(go, "leafBurn");
        foreach (string child in new[] { "Logs", "Flames", "Glow", "KeyPrompt", "PadPrompt" })
            Sprite(Make(child, position, campfire.transform)).enabled = !child.EndsWith("Prompt");
        return go.AddComponent<Fire>();
    }

    /// <summary>A trash bin that scores the leaves blown into it and fills up.</summary>
    public static ThrashBin ThrashBin(Vector3 position)
    {
        GameObject go = Make("ThrashBin", position);
        Box(go, new Vector2(3f, 4f));
        Sprite(go, 3f, 4f);
        go.AddComponent<Animator>();
        Audio(go, null);
        ThrashBin bin = go.AddComponent<ThrashBin>();
        bin.pointsToAdd = 10;
        bin.risingSpeed = 3f;
        bin.scoreSound = new AudioClip("score", 0.5f);
        return bin;
    }

    /// <summary>An enemy with an EnemyHealthManager, hurt by contact, that leaves its death effect.</summary>
    public static EnemyHealthManager Enemy(Vector3 position, int health)
    {
        GameObject go = Make("Enemy", position, null, "Enemy");
        Body(go, true);
        Circle(go, 1f);
        Sprite(go);
        Audio(go, "enemyHurt");
        EnemyHealthManager enemy = go.AddComponent<EnemyHealthManager>();
        enemy.enemyHealth = health;
        enemy.deathEffect = Effect("EnemyDeathFX");
        enemy.pointsOnDeath = 50;
        return enemy;
    }

    /// <summary>A trigger under a body that hurts the enemies it touches and bounces the body.</summary>
    public static HurtEnemyOnContact Hurtbox(Transform body, int damage, float bounce)
    {
        GameObject go = Make("Hurtbox", body.position, body);
        Circle(go, 1f, true);
        HurtEnemyOnContact hurt = go.AddComponent<HurtEnemyOnContact>();
        hurt.damageToGive = damage;
        hurt.bounceOnEnemy = bounce;
        return hurt;
    }

    /// <summary>A leaf box: with an item it drops that item when broken, else one of the two NPCs.</summary>
    public static collectableBehavior LeafBox(Vector3 position, GameObject item, float hp)
    {
        GameObject go = Make("LeafBox", position);
        Body(go, true);
        Box(go, new Vector2(3f, 3f));
        Sprite(go, 3f, 3f);
        go.AddComponent<Animator>();
        collectableBehavior box = go.AddComponent<collectableBehavior>();
        box.hp = hp;
        box.Leaf = Resources.Load("Leaf") as GameObject;
        box.objectToSpawn = item;
        box.random = item == null;
        box.npc1 = Resources.Load("NPC_Evnetix") as GameObject;
        box.npc2 = Resources.Load("NPC_RalvaTo") as GameObject;
        box.pointsToAdd = 100;
        return box;
    }

    /// <summary>A cactus: a creature whose sprite is animated, with its chase and die clips.</summary>
    public static CactusBehavior Cactus(Vector3 position, float sightRadius = 15f)
    {
        GameObject go = Creature("Cactus", "Cactus", position, sightRadius);
        go.transform.GetChild(0).gameObject.AddComponent<Animator>();
        Audio(go, null);
        CactusBehavior cactus = go.AddComponent<CactusBehavior>();
        cactus.slider = go.transform.GetChild(2).gameObject;
        cactus.chargeSpeed = 30;
        cactus.escapeSpeed = 30f;
        cactus.pointsOnDeath = 200;
        cactus.cactusChaseSound = new AudioClip("cactusChase", 1f);
        cactus.cactusDieSound = new AudioClip("cactusDie", 1f);
        cactus.blockingMask = 1 << WallLayer;
        cactus.playerMask = 1 << PlayerLayer;
        return cactus;
    }

    /// <summary>A thorn that homes on the player, then shoots toward where it last saw them.</summary>
    public static Thorn_Tracking_Behavior TrackingThorn(Vector3 position, float followTime)
    {
        GameObject go = Make("TrackingThorn", position);
        Body(go, true);
        Sprite(go);
        Thorn_Tracking_Behavior thorn = go.AddComponent<Thorn_Tracking_Behavior>();
        thorn.followTime = followTime;
        thorn.trackingSpeed = 10f;
        return thorn;
    }

    /// <summary>An enemy bullet prefab: a trigger that flies diagonally toward the player's side.</summary>
    public static GameObject Bullet()
    {
        GameObject go = Make("EnemyBullet", Vector3.zero);
        Body(go, true);
        Circle(go, 0.5f, true);
        Sprite(go);
        EnemyBullet bullet = go.AddComponent<EnemyBullet>();
        bullet.Hspeed = 10f;
        bullet.Vspeed = 10f;
        bullet.damageToGive = 10;
        bullet.shotImpact = Effect("ShotImpact");
        return Engine.Prefab(go);
    }

    /// <summary>A shooter that fires one bullet a second after it starts.</summary>
    public static EnemyShoot Shooter(Vector3 position, GameObject player)
    {
        EnemyShoot shooter = Make("Shooter", position).AddComponent<EnemyShoot>();
        shooter.EnemyBulletGo = Bullet();
        shooter.Player = player;
        return shooter;
    }

    /// <summary>A turret that fires a bullet from each of its four shoot points every delay.</summary>
    public static EnemyShootInRange Turret(Vector3 position, float delay)
    {
        GameObject go = Make("Turret", position);
        EnemyShootInRange turret = go.AddComponent<EnemyShootInRange>();
        turret.delayBetweenShots = delay;
        turret.bulletR = turret.bulletL = turret.bulletUp = turret.bulletDown = Bullet();
        turret.shootPointR = Make("ShootPointR", position + Vector3.right * 2f, go.transform).transform;
        turret.shootPointL = Make("ShootPointL", position + Vector3.left * 2f, go.transform).transform;
        turret.shootPointUp = Make("ShootPointUp", position + Vector3.up * 2f, go.transform).transform;
        turret.shootPointDown = Make("ShootPointDown", position + Vector3.down * 2f, go.transform).transform;
        return turret;
    }

    /// <summary>A moving obstacle, sent right.</summary>
    public static obstacleBehavior Obstacle(Vector3 position)
    {
        GameObject go = Make("Obstacle", position);
        Body(go);
        Box(go, new Vector2(2f, 2f));
        Sprite(go, 2f, 2f);
        go.AddComponent<Animator>();
        obstacleBehavior obstacle = go.AddComponent<obstacleBehavior>();
        obstacle.MoveToverticalRight = true;
        return obstacle;
    }

    /// <summary>A poison flower that puffs clouds for its lifetime.</summary>
    public static FlowerBehavior Flower(Vector3 position, float lifeTime)
    {
        GameObject go = Make("Poison_Flower", position);
        Sprite(go);
        FlowerBehavior flower = go.AddComponent<FlowerBehavior>();
        flower.lifeTime = lifeTime;
        flower.cloudForce = 500f;
        return flower;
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

    /// <summary>A plate (a trigger box with its sounds) that slides its door, above it, along x.</summary>
    public static DoorTriggerBehavior DoorPlate(Vector3 position, int leaves)
    {
        GameObject plate = Make("DoorButton", position);
        Box(plate, new Vector2(4f, 4f), true);
        Sprite(plate, 4f, 2f);
        Audio(plate, null);
        DoorTriggerBehavior trigger = plate.AddComponent<DoorTriggerBehavior>();
        trigger.triggerQuantity = leaves;
        trigger.moveDistance = 6f;
        trigger.openLerpTime = 1f;
        trigger.onDoorOpen = new AudioClip("doorOpen", 1f);
        trigger.onDoorClose = new AudioClip("doorClose", 1f);
        trigger.doorInit = Make("Door", position + new Vector3(0f, 10f, 0f));
        Box(trigger.doorInit, new Vector2(2f, 8f));
        Sprite(trigger.doorInit, 2f, 8f);
        return trigger;
    }

    /// <summary>A trap: a trigger that turns on the hidden trap door (in its holder) and its release plate, which moves the holder to its release spot.</summary>
    public static TrapTrigger Trap(Vector3 position, int leaves)
    {
        GameObject go = Make("TrapTrigger", position);
        Box(go, new Vector2(4f, 4f), true);
        TrapTrigger trap = go.AddComponent<TrapTrigger>();
        GameObject doorPos = Make("TrapDoorPos", position + new Vector3(-10f, 0f, 0f));
        trap.trapDoor = Make("TrapDoor", doorPos.transform.position, doorPos.transform);
        Box(trap.trapDoor, new Vector2(2f, 8f));
        Sprite(trap.trapDoor, 2f, 8f);
        trap.trapRelease = Make("TrapButton", position + new Vector3(10f, 0f, 0f));
        Box(trap.trapRelease, new Vector2(4f, 4f), true);
        Audio(trap.trapRelease, null);
        TrapRelease release = trap.trapRelease.AddComponent<TrapRelease>();
        release.triggerQuantity = leaves;
        release.trapDoor = trap.trapDoor;
        release.trapDoorPos = doorPos;
        release.doorReleasePos = Make("DoorReleasePos", doorPos.transform.position + new Vector3(0f, 8f, 0f));
        release.onDoorOpen = new AudioClip("trapOpen", 1f);
        release.onDoorClose = new AudioClip("trapClose", 1f);
        trap.trapDoor.SetActive(false);
        trap.trapRelease.SetActive(false);
        return trap;
    }

    /// <summary>
    /// The prefabs that the boss stage's scripts load: the smash warnings (effects that last their
    /// telegraph, with an animated child 0 and a marker that WarningScript removes at once), the
    /// heart, thorns, smoke, cactus, poison flower, crater (which hurts the player in it), ginseng and
    /// the boss's liquid drop.
    /// </summary>
    public static void RegisterBossStagePrefabs()
    {
        // The ginseng's smashes wind up for its smashTimer and chaseSmashTimer, the boss's jump rises and lands in jumpTime + landTime.
        foreach (string name in new[] { "GroundPoundWarning", "BossGroundPoundWarning" })
        {
            GameObject warning = Effect(name, name == "GroundPoundWarning" ? 1f : 1.5f);
            Animated(warning.transform, 6f);
            Make("Marker", Vector3.zero, warning.transform).AddComponent<WarningScript>();
            Resources.Register(name, warning);
        }
        GameObject heart = Make("HeartGrp", Vector3.zero);
        Circle(heart, 1f, true);
        Sprite(heart);
        heart.AddComponent<collectableHealth>().hpToGive = 20;
        Resources.Register("HeartGrp", heart);
        Resources.Register("FlowerThorns", Thorn(Vector3.zero).gameObject);
        Resources.Register("Summon_Smoke", Effect("Summon_Smoke"));
        Resources.Register("Cactus", Cactus(Vector3.zero).gameObject);
        Resources.Register("Poison_Flower", Flower(Vector3.zero, 0.5f).gameObject);
        GameObject crater = Crater(Make("Ginseng_Crater", Vector3.zero));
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

    /// <summary>A crater, tagged GinsengCrater, whose radius-4 trigger hurts the player in it.</summary>
    static GameObject Crater(GameObject crater)
    {
        crater.tag = "GinsengCrater";
        Circle(crater, 4f, true);
        crater.AddComponent<HurtPlayerOnContact>().damageToGive = 20;
        return crater;
    }

    /// <summary>
    /// A ginseng, which hurts the player it touches: the animated sprite (child 0), burrow trail
    /// (child 1), hidden crater that hurts the player in it (child 2) and hp bar.
    /// </summary>
    public static Ginseng_Behavior Ginseng(Vector3 position)
    {
        GameObject go = Make("Ginseng", position, null, "Ginseng");
        go.layer = EnemyLayer;
        Body(go, true);
        Circle(go, 1.5f, true);
        Audio(go, null);
        Animated(go.transform, 3f);
        Make("BurrowTrail", position, go.transform).AddComponent<ParticleSystem>();
        Crater(Hidden("GinsengCrater", go.transform));
        go.AddComponent<HurtPlayerOnContact>().damageToGive = 10;
        GameObject slider = Make("HpBar", position + new Vector3(0f, 3f, 0f), go.transform);
        slider.AddComponent<Slider>().maxValue = 100f;
        Ginseng_Behavior ginseng = go.AddComponent<Ginseng_Behavior>();
        ginseng.slider = slider;
        ginseng.followSpeed = 4f;
        ginseng.detectionDistance = 12f;
        ginseng.chaseDetectDistance = 16f;
        ginseng.chaseAttackDistance = 4f;
        ginseng.smashTimer = ginseng.smashCooldownTimer = ginseng.chaseSmashTimer = 1f;
        ginseng.chaseSmashCooldownTimer = 0.5f;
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

    /// <summary>Presses a virtual button for one frame.</summary>
    public static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Step();
        Input.SetButton(button, false);
    }

    /// <summary>Presses a key for one frame.</summary>
    public static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    /// <summary>Points the mouse at a spot in the world, through the main camera's view.</summary>
    public static void AimAt(Vector3 world)
    {
        Camera camera = UnityEngine.Camera.main;
        float pixelsPerUnit = Screen.height / (camera.orthographicSize * 2f);
        Vector3 offset = (world - camera.transform.position) * pixelsPerUnit;
        Input.mousePosition = new Vector3(Screen.width / 2f + offset.x, Screen.height / 2f + offset.y, 0f);
    }

    /// <summary>Steps frames with the mouse kept on a target, as a player aiming the tool does.</summary>
    public static void Aim(Component target, float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds * 60) && target; i++)
        {
            AimAt(target.transform.position);
            Engine.Step();
        }
    }

    /// <summary>The intro scene: three logos, transparent until faded in, timed by _ScreenIntroduction.</summary>
    public static _ScreenIntroduction Intro()
    {
        _ScreenIntroduction intro = Make("Intro", Vector3.zero).AddComponent<_ScreenIntroduction>();
        intro.logos = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            intro.logos[i] = Make("Logo" + (i + 1), Vector3.zero);
            Sprite(intro.logos[i]).color = new Color(1f, 1f, 1f, 0f);
        }
        return intro;
    }

    /// <summary>Answers SceneManager.sceneLoaded: builds the menu, credits, play level or goal scene by its name.</summary>
    public static void Scene(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Main_Menu" || scene.name == "Main_LevelSelect") Menu();
        else if (scene.name == "Credits") Make("Back", Vector3.zero).AddComponent<LoadGameLevel>();
        else if (scene.name == "Goal") Goal();
        else
        {
            Level(Vector3.zero);
            LoadingScreen(PauseMenu());
        }
    }

    /// <summary>
    /// A menu canvas: MainMenu and Main_Menu, the "Start" button that keeps itself selected and "Quit", an
    /// EventSystem, and the hidden loading screen (tagged loadScreen, its loadingBehavior disabled)
    /// and its text as the two loading children.
    /// </summary>
    public static MainMenu Menu()
    {
        GameObject canvas = Make("MenuCanvas", Vector3.zero);
        canvas.AddComponent<Canvas>();
        Audio(canvas, "click");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        Main_Menu main = canvas.AddComponent<Main_Menu>();
        main.startLevel = "Beta_01";
        main.levelSelect = "Main_LevelSelect";
        foreach (string button in new[] { "Start", "Quit" })
            Make(button, Vector3.zero, canvas.transform).AddComponent<Button>();
        canvas.transform.GetChild(0).gameObject.AddComponent<SelectMeFirst>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject loading = Make("LoadingScreen", Vector3.zero, canvas.transform, "loadScreen");
        loading.AddComponent<loadingBehavior>().enabled = false;
        menu.loadingChild = new[] { Make("LoadingImage", Vector3.zero, loading.transform), Make("LoadingText", Vector3.zero, loading.transform) };
        foreach (GameObject child in menu.loadingChild) child.SetActive(false);
        return menu;
    }

    /// <summary>A play level's "pause" canvas with PauseMenu and its pausedUI (Resume, Restart).</summary>
    public static PauseMenu PauseMenu()
    {
        GameObject canvas = Make("PauseCanvas", Vector3.zero, null, "pause");
        canvas.AddComponent<Canvas>();
        PauseMenu pause = canvas.AddComponent<PauseMenu>();
        pause.pausedUI = Make("PausedUI", Vector3.zero, canvas.transform);
        foreach (string button in new[] { "Resume", "Restart" })
            Make(button, Vector3.zero, pause.pausedUI.transform).AddComponent<Button>();
        return pause;
    }

    /// <summary>
    /// A play level's start: the "HUD" canvas and, under the pause canvas, the loading screen that
    /// holds the level paused while it loads; the level's EventSystem gets SetFirstButton.
    /// Build after Level and PauseMenu.
    /// </summary>
    public static loadingBehavior LoadingScreen(PauseMenu pause)
    {
        GameObject hud = Make("HUD", Vector3.zero);
        hud.AddComponent<Canvas>();
        GameObject.Find("EventSystem").AddComponent<SetFirstButton>();
        loadingBehavior loading = Make("LoadingScreen", Vector3.zero, pause.transform, "loadScreen").AddComponent<loadingBehavior>();
        loading.playerHUD = hud;
        return loading;
    }

    /// <summary>A trigger zone with a level-flow script: GoalBehavior, LevelOneToTwo, LevelLoader or LevelSelector.</summary>
    public static T Zone<T>(Vector3 position) where T : MonoBehaviour
    {
        GameObject go = Make(typeof(T).Name, position);
        Box(go, new Vector2(4f, 4f), true);
        return go.AddComponent<T>();
    }

    /// <summary>The Goal scene: the counters, the rank text, and the "Trophy" that spawns scrolls flying to it.</summary>
    public static trophyBehavior Goal()
    {
        Counters();
        GameObject rank = Make("Rank", Vector3.zero);
        rank.AddComponent<Animator>();
        rank.AddComponent<rankText>();
        GameObject trophy = Make("Trophy", new Vector3(0f, 5f, 0f));
        Sprite(trophy, 4f, 4f);
        trophyBehavior behavior = trophy.AddComponent<trophyBehavior>();
        behavior.scrolls = Make("TrophyScroll", Vector3.zero);
        Sprite(behavior.scrolls);
        behavior.scrolls.AddComponent<toTrophy>();
        Engine.Prefab(behavior.scrolls);
        return behavior;
    }

    /// <summary>A leaf-weighted menu button: a trigger plate with its sound that loads a scene once four leaves lie on it.</summary>
    public static MenuButtons MenuButton(Vector3 position, string scene)
    {
        GameObject go = Make("MenuButton", position);
        Box(go, new Vector2(4f, 4f), true);
        Audio(go, null);
        MenuButtons button = go.AddComponent<MenuButtons>();
        button.triggerQuantity = 4;
        button.loadScene = scene;
        button.loadTime = 0.5f;
        button.onDoorOpen = new AudioClip("buttonDown", 0.5f);
        button.onDoorClose = new AudioClip("buttonUp", 0.5f);
        return button;
    }

    /// <summary>What a menu scene holds to keep the run's objects: a Loader with the GameManager prefab, and spawnMusic with the "Music" prefab.</summary>
    public static void Persistent()
    {
        GameObject manager = Make("Game", Vector3.zero);
        manager.AddComponent<GameManager>();
        manager.AddComponent<LevelManager>();
        Make("Loader", Vector3.zero).AddComponent<Loader>().gameManger = Engine.Prefab(manager);
        GameObject music = Make("Music", Vector3.zero, null, "music");
        Audio(music, "theme", 60f);
        music.AddComponent<DoNotDestroy>();
        Resources.Register("Music", music);
        Make("MusicSpawner", Vector3.zero).AddComponent<spawnMusic>();
    }
}
