/*
 * Builds the whole game world in code. BuildWorld sets the layer collision matrix, then creates
 * the camera, walls, background, curves, player data, sound, managers, stage pieces and store
 * identifiers. It then calls BuildPools and BuildSubmarine, and finally wires the submarine into
 * the camera, GameManager and StageManager. BuildPools must run before BuildSubmarine, because it
 * sets hitFx, which Shot and several planes read. The helpers at the end build recurring shapes,
 * so every prefab of a kind shares one hierarchy that later code finds by child names such as
 * "Model" and "Model/FireTrans".
 */
using UnityEngine;
using UnityEngine.UI;
using EZObjectPools;

/// <summary>
/// Scene 0, the game world: camera, managers, stage, object pools and the submarine with its planes. Layers: 8 player,
/// 9 player weapons, 10 enemies and bosses, 11 enemy shots, 12 items, 13 walls and blocks; only player-enemy,
/// player-enemy shot, player-item, player-block and weapon-enemy pairs meet.
/// </summary>
public static partial class Scene0
{
    /// <summary>
    /// Layer numbers used by every helper below; the matrix loop in BuildWorld allows contact only
    /// between the pairs named in the class summary.
    /// </summary>
    const int LPlayer = 8, LWeapon = 9, LEnemy = 10, LEnemyShot = 11, LItem = 12, LBlock = 13;

    static Camera mainCamera;
    static CameraFollowTarget cameraFollow;
    static MyAnimationCurve curves;
    static PlayerInfo playerInfo;
    static AudioManager audioManager;
    static GameManager gameManager;
    static EnemySpawnManager enemySpawnManager;
    static StageManager stageManager;
    static IapManager iapManager;
    static SocialPlatformManager socialManager;
    static ADSManager adsManager;
    static ObjectPoolManager pools;
    static Submarine submarine;
    static DefaultCannon defaultCannon;

    /// <summary>
    /// Shared hit particle prefab, copied into every shot and into the drill, laser and thunder
    /// planes as blockCollisionParticleSrc; it stays null until BuildPools assigns it.
    /// </summary>
    static GameObject hitFx;

    static void BuildWorld()
    {
        // Visits each unordered layer pair once, because b starts at a and a layer collision
        // setting applies to both orders. Every pair not listed is switched off, including a layer
        // with itself: two enemies (10, 10) never collide, and player weapons (9) pass through
        // enemy shots (11) and blocks (13).
        for (int a = 0; a < 32; a++)
        {
            for (int b = a; b < 32; b++)
            {
                // Example: (8, 11) gives meet = true, so ignore is false and enemy shots can hit
                // the player; (9, 12) gives false, so weapons ignore items.
                bool meet = (a == LPlayer && (b == LEnemy || b == LEnemyShot || b == LItem || b == LBlock)) || (a == LWeapon && b == LEnemy);
                Physics2D.IgnoreLayerCollision(a, b, !meet);
            }
        }

        // Camera, with the side walls and the scrolling background that move with it
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits at z -10; the wall box and background are its children at local z 10,
        // which puts them at world z 0 and makes them follow every camera move.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        mainCamera = cam.AddComponent<Camera>();
        mainCamera.orthographicSize = 5f;
        cameraFollow = cam.AddComponent<CameraFollowTarget>();

        GameObject walls = Child("WallBox", cam.transform, 0f, 0f, 10f);
        WallBoxPosition wbp = walls.AddComponent<WallBoxPosition>();
        // Both walls are solid 1 by 14 boxes on the block layer and both start at the wall box
        // origin; nothing here offsets them left or right.
        wbp.rightWallTrans = Block("RightWall", walls.transform, 0f, 0f, new Vector2(1f, 14f)).transform;
        wbp.leftWallTrans = Block("LeftWall", walls.transform, 0f, 0f, new Vector2(1f, 14f)).transform;

        GameObject bg = Child("Background", cam.transform, 0f, 0f, 10f);
        MapObjectLoop loop = bg.AddComponent<MapObjectLoop>();
        loop.cft = cameraFollow;
        loop.objTransList = new System.Collections.Generic.List<Transform>();
        // Two background pieces are stacked 6.5 units apart; moveRange 13 equals their combined
        // span (2 × 6.5), and cutDownPos is minus one piece length.
        for (int i = 0; i < 2; i++)
        {
            GameObject piece = Child("BG" + i, bg.transform, 0f, 6.5f * i);
            Sprite(piece);
            loop.objTransList.Add(piece.transform);
        }
        loop.speedRatio = 0.5f;
        loop.moveRange = 13f;
        loop.cutDownPos = -6.5f;

        // Curves
        curves = Make("MyAnimationCurve").AddComponent<MyAnimationCurve>();
        // The tangents give the quadratic shapes: outQuad starts with slope 2 and flattens to
        // slope 0, and inQuad does the reverse.
        curves.outQuad = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
        curves.inQuad = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
        // The back curves overshoot: outBack passes 1.1 at t 0.7 before settling at 1, and inBack
        // dips to -0.1 at t 0.3 before rising to 1.
        curves.outBack = new AnimationCurve(new Keyframe(0f, 0f, 4f, 4f), new Keyframe(0.7f, 1.1f), new Keyframe(1f, 1f));
        curves.inBack = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, -0.1f), new Keyframe(1f, 1f, 4f, 4f));
        curves.test = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        // Player data, with one placeholder sprite per plane icon
        playerInfo = Make("PlayerInfo").AddComponent<PlayerInfo>();
        foreach (string s in new[] { "Normal", "Splash", "Guide", "Rotate", "Straight", "Rush", "V", "Shield", "Barrier", "Drill", "Satellite", "Laser", "Thunder" })
        {
            // Field names are built from the list, e.g. "Shield" gives subShieldSprite, so each
            // entry must match a PlayerInfo field name.
            Set(playerInfo, "sub" + s + "Sprite", new Sprite { name = "sub" + s });
        }

        // Sound
        GameObject audio = Make("AudioManager");
        // Index order matters: sources 0 and 1 become the two effect sources and index 2 the music
        // source, the only one set to loop. None plays on wake, so nothing sounds until the
        // AudioManager starts it.
        AudioSource[] sources = new AudioSource[3];
        string[] sourceNames = { "_SFXSource", "_SFXSource2", "_BGMSource" };
        for (int i = 0; i < 3; i++)
        {
            sources[i] = Make(sourceNames[i], audio.transform).AddComponent<AudioSource>();
            sources[i].playOnAwake = false;
        }
        sources[2].loop = true;
        audioManager = audio.AddComponent<AudioManager>();
        audioManager.sfxSource = sources[0];
        audioManager.sfxSource2 = sources[1];
        audioManager.bgmSource = sources[2];

        gameManager = Make("GameManager").AddComponent<GameManager>();
        enemySpawnManager = Make("EnemySpawnManager").AddComponent<EnemySpawnManager>();
        // The spawner gets the same camera transform that carries CameraFollowTarget.
        Set(enemySpawnManager, "cameraTrans", cam.transform);

        // Stage: index 0 of each array is never spawned (StageManager rolls 0 as "nothing"); blocks keep the centre free
        stageManager = Make("StageManager").AddComponent<StageManager>();
        Set(stageManager, "cameraTrans", cam.transform);
        stageManager.spawnMiddleSrcs = new GameObject[3];
        stageManager.spawnSideObjSrcs = new GameObject[3];
        // Three variants per array. Each middle piece has a left block 0.5 wide, whose height
        // grows 0.5, 0.8, 1.1 with i, and a fixed 0.5 square on the right raised by 0.5. Each side
        // piece has one block at x 2.1 with heights 1, 1.5 and 2.
        for (int i = 0; i < 3; i++)
        {
            GameObject mid = MakePrefab("MapMiddle" + i);
            mid.AddComponent<Map>().mapType = EMAPTYPE.MIDDLE;
            Block("BlockL", mid.transform, -2.3f, 0f, new Vector2(0.5f, 0.5f + 0.3f * i));
            Block("BlockR", mid.transform, 2.3f, 0.5f, new Vector2(0.5f, 0.5f));
            stageManager.spawnMiddleSrcs[i] = mid;

            GameObject side = MakePrefab("MapSide" + i);
            side.AddComponent<Map>().mapType = EMAPTYPE.SIDE;
            Block("Block", side.transform, 2.1f, 0f, new Vector2(0.9f, 1f + 0.5f * i));
            stageManager.spawnSideObjSrcs[i] = side;
        }

        // Services
        iapManager = Make("IapManager").AddComponent<IapManager>();
        // Each identifier equals its field name; ProcessPurchase compares these values with the
        // bought product's definition id, so they must match the store's product ids exactly.
        iapManager.inapp_coinx2 = "inapp_coinx2";
        iapManager.inapp_no_ads = "inapp_no_ads";
        iapManager.inapp_slot_unlock = "inapp_slot_unlock";
        iapManager.inapp_get_splash = "inapp_get_splash";
        iapManager.inapp_get_shield = "inapp_get_shield";
        iapManager.inapp_get_guide = "inapp_get_guide";
        iapManager.inapp_get_dash = "inapp_get_dash";
        iapManager.inapp_get_barrier = "inapp_get_barrier";
        iapManager.inapp_get_satellite = "inapp_get_satellite";
        iapManager.inapp_get_straight = "inapp_get_straight";
        iapManager.inapp_get_lightning = "inapp_get_lightning";
        iapManager.inapp_package_01 = "inapp_package_01";
        iapManager.inapp_package_02 = "inapp_package_02";
        socialManager = Make("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        adsManager = Make("ADSManager").AddComponent<ADSManager>();

        // BuildPools runs first because it creates hitFx, which the drill, laser and thunder
        // planes copy in BuildSubmarine; called the other way round they would receive null.
        BuildPools();
        BuildSubmarine();

        // The wiring comes last because submarine is only assigned inside BuildSubmarine.
        cameraFollow.target = submarine.transform;
        gameManager.cameraFollow = cameraFollow;
        gameManager.cameraTrans = cam.transform;
        gameManager.player = submarine;
        gameManager.enemySpawnManager = enemySpawnManager;
        Set(stageManager, "player", submarine);
    }

    static void BuildPools()
    {
        // Created before any Shot call, since each shot copies this reference when it is built.
        hitFx = Effect("HitParticle", 0.5f);

        GameObject poolRoot = Make("ObjectPoolManager");

        // Player shots
        Pool(poolRoot, Shot<Projectile>("Projectile", 0.08f), 30);
        GameObject guide = Shot<GuideMissile>("ProjectileGuide", 0.1f);
        GuideMissile gm = guide.GetComponent<GuideMissile>();
        // The guide missile carries two circles: the 0.1 trigger from Shot and a smaller 0.06
        // solid circle, and the component keeps a reference to each.
        gm.trigger = guide.GetComponent<CircleCollider2D>();
        gm.nonTrigger = Circle(guide, 0.06f, false);
        Pool(poolRoot, guide, 15);
        Pool(poolRoot, Shot<StraightMissile>("ProjectileStraight", 0.15f), 5);
        GameObject splash = Shot<SplashMissile>("ProjectileSplash", 0.12f);
        // The splash area is a weapon-layer trigger of radius 0.8 that removes itself after one
        // second; it is not pooled, only referenced by the splash missile.
        GameObject splashArea = Weapon("SplashObject", 0.8f);
        splashArea.AddComponent<SplashObject>();
        splashArea.AddComponent<AutoDestroy>().duration = 1f;
        splash.GetComponent<SplashMissile>().splashObjSrc = splashArea;
        Pool(poolRoot, splash, 10);
        Pool(poolRoot, Shot<FlameMissile>("ProjectileFlame", 0.3f), 10);
        Pool(poolRoot, Shot<Projectile>("ProjectileV", 0.1f), 15);

        // Enemy shots
        GameObject enemyShot = Shot<Projectile>("EnemyProjectile", 0.1f, LEnemyShot, "EnemyProjectile");
        enemyShot.GetComponent<Projectile>().spriteColorInit = true;
        // Passing true also searches inactive children; the only SpriteRenderer here is on the
        // Model child, which is tinted red.
        enemyShot.GetComponentInChildren<SpriteRenderer>(true).color = new Color(1f, 0.3f, 0.3f);
        Pool(poolRoot, enemyShot, 40);

        // Enemies of the waves
        Pool(poolRoot, Enemy<EnemyDefaultMove>("Enemy", EENEMYTYPE.NORMAL, false), 80);
        Pool(poolRoot, Enemy<EnemyDefaultMove>("EnemyBar", EENEMYTYPE.NORMAL, true), 80);
        GameObject follow = Enemy<EnemyFollow>("EnemyFollow", EENEMYTYPE.FOLLOW, false);
        follow.GetComponent<EnemyFollow>().movePerSec = 1.5f;
        Pool(poolRoot, follow, 10);
        Pool(poolRoot, Enemy<EnemyDefaultMove>("EnemyWorm", EENEMYTYPE.WORM, true), 6);
        Pool(poolRoot, Enemy<EnemyDefaultMove>("EnemyScale", EENEMYTYPE.SCALE, false), 6);
        Pool(poolRoot, Enemy<EnemyDefaultMove>("EnemyShoot", EENEMYTYPE.SHOOT, false), 6);

        // Fuel sits on the item layer with a 0.3 trigger, so only the player touches it; the blink
        // component is handed to FuelItem through its bcs field.
        GameObject fuel = MakePrefab("FuelItem");
        fuel.layer = LItem;
        Circle(fuel, 0.3f, true);
        Model(fuel.transform);
        BlinkColorSprite blink = fuel.AddComponent<BlinkColorSprite>();
        FuelItem fuelItem = fuel.AddComponent<FuelItem>();
        Set(fuelItem, "bcs", blink);
        fuelItem.particleSrc = Effect("FuelGetParticle", 1f);
        Pool(poolRoot, fuel, 5);

        // What the bosses spawn
        GameObject cross = MakePrefab("EnemyCross");
        // The cross is four EnemyDirect arms under one root; each arm is built like the pooled
        // EnemyDirect, with its own collider and timer.
        for (int i = 0; i < 4; i++)
        {
            Direct("Arm" + i, cross.transform);
        }
        cross.AddComponent<EnemyCross>();
        Pool(poolRoot, cross, 4);
        Pool(poolRoot, Direct("EnemyDirect", null), 15);
        Pool(poolRoot, Direct("EnemyDirectHex", null), 10);

        // The explosion object carries no collider; the harmful part is the separate blast prefab,
        // a radius 1 trigger on the enemy-shot layer with the EnemyProjectile tag.
        GameObject explosion = MakePrefab("EnemyExplosion");
        Model(explosion.transform).AddComponent<RotateZ>();
        GameObject blast = MakePrefab("EnemyExplosionBlast");
        blast.tag = "EnemyProjectile";
        blast.layer = LEnemyShot;
        Circle(blast, 1f, true);
        Model(blast.transform);
        blast.AddComponent<Animator>().clipLength = 0.5f;
        blast.AddComponent<AutoSyncDestroy>();
        explosion.AddComponent<EnemyExplosion>().explosionObj = blast;
        Pool(poolRoot, explosion, 10);

        GameObject laser = MakePrefab("EnemyLaser");
        Model(laser.transform).AddComponent<RotateZ>();
        laser.AddComponent<EnemyObjColor>();
        laser.AddComponent<EnemyLaser>();
        Pool(poolRoot, laser, 5);

        GameObject laserObj = MakePrefab("EnemyLaserObj");
        GameObject beam = Child("Beam", laserObj.transform);
        beam.tag = "EnemyProjectile";
        beam.layer = LEnemyShot;
        Sprite(beam);
        BoxCollider2D beamBox = beam.AddComponent<BoxCollider2D>();
        beamBox.size = new Vector2(1f, 1f);
        // Offsetting the unit box by 0.5 puts its bottom edge at the beam's pivot, so it spans
        // local y 0 to 1 and scaling the beam along y lengthens it upward from the pivot.
        beamBox.offset = new Vector2(0f, 0.5f);
        beamBox.isTrigger = true;
        Set(laserObj.AddComponent<EnemyLaserObj>(), "laserTrans", beam.transform);
        Pool(poolRoot, laserObj, 5);

        GameObject down = MakePrefab("EnemyDown");
        down.tag = "EnemyProjectile";
        down.layer = LEnemyShot;
        Circle(down, 0.3f, true);
        Model(down.transform);
        down.AddComponent<EnemyObjColor>();
        down.AddComponent<EnemyDownWave>();
        // Down-wave enemies switch themselves inactive after 10 seconds.
        down.AddComponent<AutoInActive>().duration = 10f;
        Pool(poolRoot, down, 10);

        // Bosses: one pool each, one skill each
        GameObject bossDie = MakePrefab("BossDieParticle");
        bossDie.AddComponent<ParticleSystem>();
        bossDie.AddComponent<Animator>().clipLength = 1.5f;
        bossDie.AddComponent<AutoSyncDestroy>();
        GameObject downFx = Effect("DownSpawnEffect", 0.5f);
        // Each boss pool holds a single copy; the bosses differ only in the skill component passed
        // as the type argument.
        Pool(poolRoot, Boss<BossSkillRadialShapeRotateType01>("BossRadial01", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillRadialShapeRotateType02>("BossRadial02", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillRadialShapeRotateType03>("BossRadial03", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillSpawnAndCross>("BossCross", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillSpawnAndDiagonal>("BossDiagonal", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillSpawnAndDirectShot>("BossDirectShot", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillSpawnAndExplosion>("BossExplosion", bossDie), 1);
        Pool(poolRoot, Boss<BossSkillSpawnAndLaser>("BossLaser", bossDie), 1);
        GameObject downBoss = Boss<BossSkillSpawnDownEnemy>("BossDownEnemy", bossDie);
        downBoss.GetComponent<BossSkillSpawnDownEnemy>().spawnEffect = downFx;
        Pool(poolRoot, downBoss, 1);
        Pool(poolRoot, Boss<BossSkillSpawnMeteorEnemy>("BossMeteor", bossDie), 1);

        // Added only after every EZObjectPool child exists under the root.
        pools = poolRoot.AddComponent<ObjectPoolManager>();
    }

    static void BuildSubmarine()
    {
        GameObject sub = Make("Submarine");
        sub.tag = "Player";
        sub.layer = LPlayer;
        sub.transform.position = new Vector3(0f, 1f, 0f);
        // The player body is dynamic with gravity off and has a solid 0.3 circle, so the solid
        // block and wall boxes physically stop it. Enemies carry no rigidbody, so this body is the
        // one that lets player–enemy trigger contacts register.
        Rigidbody2D rb = sub.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.mass = 1f;
        Circle(sub, 0.3f, false);
        sub.AddComponent<AudioSource>().playOnAwake = false;
        GameObject model = Model(sub.transform);
        // Rotating FireTrans by 90 degrees turns its local right axis upward, the same convention
        // Plane uses.
        Child("FireTrans", model.transform, 0f, 0.35f).transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        GameObject die = Child("DieParticle", sub.transform);
        die.AddComponent<ParticleSystem>();
        die.SetActive(false);
        GameObject explo = Child("ExploParticle", sub.transform);

        submarine = sub.AddComponent<Submarine>();
        sub.AddComponent<SubmarineCollision>();
        defaultCannon = sub.AddComponent<DefaultCannon>();
        Set(defaultCannon, "fireIntervalTime", 0.1f);

        Set(submarine, "modelTrans", model.transform);
        Set(submarine, "dieParticle", die);
        submarine.exploParticleSystem = explo.AddComponent<ParticleSystem>();
        submarine.spriteRenderers = new[] { model.GetComponent<SpriteRenderer>() };

        // Each plane slot gets its own prefab; the second argument is the fire interval in
        // seconds, e.g. splash fires every 0.6 and straight only every 1.8.
        submarine.subNormalObj = Plane<NormalCannon>("PlaneNormal", 0.12f);
        submarine.subSplashObj = Plane<SplashCannon>("PlaneSplash", 0.6f);
        submarine.subGuideObj = Plane<GuideCannon>("PlaneGuide", 0.3f);
        submarine.subVObj = Plane<VCannon>("PlaneV", 0.25f);

        submarine.subStraightObj = Plane<StraightCannon>("PlaneStraight", 1.8f);
        StraightCannon straight = submarine.subStraightObj.GetComponent<StraightCannon>();
        straight.topImage = Gauge(submarine.subStraightObj.transform);
        straight.chargingEffect = Child("ChargingEffect", submarine.subStraightObj.transform);
        straight.chargingEffect.AddComponent<ParticleSystem>();

        submarine.subRotateObj = Plane<RotateCannon>("PlaneRotate", 0.05f);
        // 180 degrees per second is one full turn every two seconds.
        submarine.subRotateObj.GetComponent<RotateCannon>().rotatePerSec = 180f;

        GameObject rushObj = submarine.subRushObj = Plane<RushCannon>("PlaneRush", 0.15f);
        RushCannon rush = rushObj.GetComponent<RushCannon>();
        rush.particleSystemss = new[] { Child("RushParticle", rushObj.transform).AddComponent<ParticleSystem>() };
        rush.particleTrails = new[] { Child("RushTrail", rushObj.transform).AddComponent<TrailRenderer>() };
        rush.dashBarrier = Child("DashBarrier", rushObj.transform);
        Sprite(rush.dashBarrier);
        rush.topImage = Gauge(rushObj.transform);
        rush.topImage.gameObject.AddComponent<ColorRainbow>().images = new[] { rush.topImage };
        // Plane always names the model child "Model", so Find succeeds; the two fire points are
        // turned +90 and -90 degrees, so their right axes point opposite ways.
        Transform rushModel = rushObj.transform.Find("Model");
        rush.fireTranss = new[] { Child("FireRight", rushModel).transform, Child("FireLeft", rushModel).transform };
        rush.fireTranss[0].localRotation = Quaternion.Euler(0f, 0f, 90f);
        rush.fireTranss[1].localRotation = Quaternion.Euler(0f, 0f, -90f);

        GameObject shieldObj = submarine.subShieldObj = Plane<ShieldCannon>("PlaneShield", 1f);
        ShieldCannon shield = shieldObj.GetComponent<ShieldCannon>();
        // coreSrc and subSrc are standalone prefabs, because a null parent makes Child call
        // MakePrefab; the three children below are the cores the plane starts with.
        shield.coreSrc = ShieldCore("ShieldCore", null, 0f, 0f, true);
        shield.subSrc = ShieldCore("ShieldSubCore", null, 0f, 0f, false);
        // Core at (0, 1) and sub cores at (±0.87, -0.5) lie on a unit circle 120 degrees apart,
        // since cos 30° ≈ 0.87 and sin 30° = 0.5.
        ShieldCore("Core", shieldObj.transform, 0f, 1f, true);
        ShieldCore("SubCore0", shieldObj.transform, 0.87f, -0.5f, false);
        ShieldCore("SubCore1", shieldObj.transform, -0.87f, -0.5f, false);

        GameObject barrierObj = submarine.subBarrierObj = Plane<BarrierCannon>("PlaneBarrier", 2f);
        BarrierCannon barrier = barrierObj.GetComponent<BarrierCannon>();
        barrier.topImage = Gauge(barrierObj.transform);
        // The barrier blast is a weapon-layer trigger of radius 0.5, referenced rather than
        // pooled.
        GameObject barrierBlast = Weapon("BarrierExplosion", 0.5f);
        barrierBlast.AddComponent<BarrierExplosion>();
        barrier.explosionSrcObj = barrierBlast;

        GameObject drillObj = submarine.subDrillObj = Plane<DrillCannon>("PlaneDrill", 1f);
        // The drill, laser and thunder planes hit with their own trigger, so each takes a
        // kinematic body like the shots; the drill box, 0.4 by 1 with offset 0.5, spans local y 0
        // to 1.
        Kinematic(drillObj);
        BoxCollider2D drillBox = drillObj.AddComponent<BoxCollider2D>();
        drillBox.size = new Vector2(0.4f, 1f);
        drillBox.offset = new Vector2(0f, 0.5f);
        drillBox.isTrigger = true;
        drillObj.GetComponent<DrillCannon>().blockCollisionParticleSrc = hitFx;

        GameObject satObj = submarine.subSatelliteObj = Plane<SatelliteCannon>("PlaneSatellite", 0.2f);
        // 120 degrees per second is one turn every three seconds; the fire point moves from the
        // 0.2 that Plane gives it to 0.8 above the model.
        satObj.GetComponent<SatelliteCannon>().rotatePerSec = 120f;
        satObj.transform.Find("Model/FireTrans").localPosition = new Vector3(0f, 0.8f, 0f);

        GameObject laserObj = submarine.subLaserObj = Plane<LaserCannon>("PlaneLaser", 1f);
        LaserCannon laser = laserObj.GetComponent<LaserCannon>();
        laser.topImage = Gauge(laserObj.transform);
        laser.blockCollisionParticleSrc = hitFx;
        Kinematic(laserObj);
        // A 4 tall box centred at 2.2 spans local y 0.2 to 4.2; the beam sprite is centred at the
        // same 2.2.
        BoxCollider2D beam = laserObj.AddComponent<BoxCollider2D>();
        beam.size = new Vector2(0.2f, 4f);
        beam.offset = new Vector2(0f, 2.2f);
        beam.isTrigger = true;
        Sprite(Child("Beam", laserObj.transform, 0f, 2.2f));

        GameObject thunderObj = submarine.subThunderObj = Plane<ThunderCannon>("PlaneThunder", 1f);
        ThunderCannon thunder = thunderObj.GetComponent<ThunderCannon>();
        thunder.blockCollisionParticleSrc = hitFx;
        Kinematic(thunderObj);
        // Thunder reaches with a 2.5 radius trigger; each lightning line prefab removes itself
        // after 0.6 seconds.
        Circle(thunderObj, 2.5f, true);
        GameObject bolt = MakePrefab("LightningLine");
        bolt.AddComponent<LineRenderer>();
        bolt.AddComponent<LightningObj>();
        bolt.AddComponent<AutoDestroy>().duration = 0.6f;
        thunder.lineRendObj = bolt;

        // Cannons no plane slot uses; kept as prefabs, as in the project
        Plane<FlameThrowerCannon>("PlaneFlame", 0.1f);
        GameObject radial = Plane<RadialShapeCannon>("PlaneRadial", 1f);
        radial.GetComponent<RadialShapeCannon>().chargingEffect = Child("ChargingEffect", radial.transform);
    }

    // ---- pieces ----

    static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        // A null parent makes a root prefab through MakePrefab, and any other parent makes a
        // child; both are then placed by local position.
        GameObject go = parent != null ? Make(name, parent) : MakePrefab(name);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static SpriteRenderer Sprite(GameObject go)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        // The sprite takes the object's name, so each placeholder can be told apart by the object
        // it belongs to.
        sr.sprite = new Sprite { name = go.name };
        return sr;
    }

    static GameObject Model(Transform parent, float y = 0f)
    {
        // The name "Model" is relied on by Find("Model") and the path "Model/FireTrans" in
        // BuildSubmarine.
        GameObject model = Child("Model", parent, 0f, y);
        Sprite(model);
        return model;
    }

    static Rigidbody2D Kinematic(GameObject go)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        // A kinematic body is moved only by script and ignores forces; gravity is zeroed as well.
        rb.isKinematic = true;
        rb.gravityScale = 0f;
        return rb;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static GameObject Block(string name, Transform parent, float x, float y, Vector2 size)
    {
        GameObject go = Child(name, parent, x, y);
        // Block boxes are solid, not triggers, so they physically stop the dynamic submarine.
        go.layer = LBlock;
        Sprite(go);
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    /// <summary>A particle effect prefab that destroys itself after life seconds.</summary>
    static GameObject Effect(string name, float life)
    {
        GameObject go = MakePrefab(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<AutoDestroy>().duration = life;
        return go;
    }

    /// <summary>A player weapon area prefab: trigger circle on its own kinematic body.</summary>
    static GameObject Weapon(string name, float radius)
    {
        GameObject go = MakePrefab(name);
        go.layer = LWeapon;
        Kinematic(go);
        Circle(go, radius, true);
        Model(go.transform);
        return go;
    }

    static void Pool(GameObject poolRoot, GameObject template, int size)
    {
        // The pool object and its PoolName both take the template's name, so two templates with
        // the same name would give two pools with the same name.
        EZObjectPool pool = Make(template.name, poolRoot.transform).AddComponent<EZObjectPool>();
        pool.PoolName = template.name;
        pool.Template = template;
        pool.PoolSize = size;
    }

    /// <summary>
    /// The defaults make a player shot; enemy shots pass LEnemyShot and a tag, which is applied
    /// only when given. Every shot copies hitFx, so hitFx must be set first.
    /// </summary>
    static GameObject Shot<T>(string name, float radius, int layer = LWeapon, string tag = null) where T : Projectile
    {
        GameObject go = MakePrefab(name);
        go.layer = layer;
        if (tag != null)
        {
            go.tag = tag;
        }
        Kinematic(go);
        Circle(go, radius, true);
        Model(go.transform);
        go.AddComponent<T>().blockCollisionParticleSrc = hitFx;
        return go;
    }

    /// <summary>An HP bar: a world canvas that stays upright, with the bar image EnemyCanvas fills.</summary>
    static Image HpBar(Transform parent, float y, out GameObject canvas)
    {
        // The canvas is also returned through the out parameter, so callers can hand it to
        // EnemyHealth and decorate it.
        canvas = Child("Canvas", parent, 0f, y);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<BillboardZ>();
        Child("HpBack", canvas.transform).AddComponent<Image>().color = Color.black;
        Image top = Child("HpTop", canvas.transform).AddComponent<Image>();
        canvas.AddComponent<EnemyCanvas>().hpTopImage = top;
        return top;
    }

    static GameObject Enemy<TMove>(string name, EENEMYTYPE type, bool bar) where TMove : EnemyMove
    {
        GameObject go = MakePrefab(name);
        go.tag = "Enemy";
        go.layer = LEnemy;
        Collider2D col;
        if (bar)
        {
            // Bar enemies use a wide, flat 1 by 0.35 box; all others use a 0.4 circle.
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1f, 0.35f);
            box.isTrigger = true;
            col = box;
        }
        else
        {
            col = Circle(go, 0.4f, true);
        }
        Model(go.transform);
        // The bar's height of 0.6 matches the canvasOffset given to EnemyHealth below.
        HpBar(go.transform, 0.6f, out GameObject canvas);
        GameObject die = Child("DieEffect", go.transform);
        die.AddComponent<ParticleSystem>();
        die.AddComponent<Animator>().clipLength = 0.5f;
        die.AddComponent<AutoSyncInActive>();
        // The death effect starts inactive.
        die.SetActive(false);

        Enemy enemy = go.AddComponent<Enemy>();
        enemy.myEnemyType = type;
        enemy.myCollider2D = col;
        enemy.dieDirectionObj = die;
        EnemyHealth health = go.AddComponent<EnemyHealth>();
        // Ordinary enemies get 7 maximum HP; bosses get 30.
        health.myHpMax = 7f;
        health.canvasOffset = new Vector3(0f, 0.6f, 0f);
        health.enemyHpCanvasObj = canvas;
        go.AddComponent<TMove>();
        return go;
    }

    /// <summary>A straight-flying enemy shot (EnemyDirect), pooled or as an arm of EnemyCross.</summary>
    static GameObject Direct(string name, Transform parent)
    {
        // Called with a null parent for the pooled root prefabs and with the cross transform for
        // its arms.
        GameObject go = Child(name, parent);
        go.tag = "EnemyProjectile";
        go.layer = LEnemyShot;
        Circle(go, 0.25f, true);
        Model(go.transform).AddComponent<RotateZ>();
        Child("Particle", go.transform).AddComponent<ParticleSystem>();
        go.AddComponent<EnemyObjColor>();
        go.AddComponent<EnemyDirect>();
        // Each direct shot switches itself inactive after 6 seconds.
        go.AddComponent<AutoInActive>().duration = 6f;
        return go;
    }

    static GameObject Boss<TSkill>(string name, GameObject dieParticle) where TSkill : BossSkill
    {
        GameObject go = MakePrefab(name);
        go.tag = "EnemyBoss";
        go.layer = LEnemy;
        CircleCollider2D col = Circle(go, 0.9f, true);
        Model(go.transform);
        Child("FireTrans", go.transform);
        Image hp = HpBar(go.transform, 1.3f, out GameObject canvas);
        // Only the boss HP bar gets ColorRainbow; ordinary enemy bars keep a fixed colour.
        canvas.AddComponent<ColorRainbow>().images = new[] { hp };

        Enemy enemy = go.AddComponent<Enemy>();
        enemy.myCollider2D = col;
        EnemyHealth health = go.AddComponent<EnemyHealth>();
        health.myHpMax = 30f;
        health.canvasOffset = new Vector3(0f, 1.3f, 0f);
        health.enemyHpCanvasObj = canvas;
        // Bosses reuse the default movement and add EnemyBoss and their skill on top.
        go.AddComponent<EnemyDefaultMove>();
        go.AddComponent<EnemyBoss>().bossDieParticle = dieParticle;
        go.AddComponent<TSkill>();
        return go;
    }

    /// <summary>A plane prefab: the cannon on the root, Model/FireTrans facing up (its right is the model's up).</summary>
    static GameObject Plane<T>(string name, float fireInterval) where T : Cannon
    {
        GameObject go = MakePrefab(name);
        go.layer = LWeapon;
        // The model is lowered by 0.45 and FireTrans sits 0.2 above it, ending at -0.25 relative
        // to the plane root.
        GameObject model = Model(go.transform, -0.45f);
        Child("FireTrans", model.transform, 0f, 0.2f).transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        // The fire interval is assigned by field name through Set.
        Set(go.AddComponent<T>(), "fireIntervalTime", fireInterval);
        return go;
    }

    /// <summary>A charge gauge over a plane: an upright canvas with one filled image.</summary>
    static Image Gauge(Transform plane)
    {
        GameObject canvas = Child("Canvas", plane, 0f, -0.8f);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<BillboardZ>();
        Image img = Child("Gauge", canvas.transform).AddComponent<Image>();
        // The gauge starts empty, with fillAmount 0.
        img.fillAmount = 0f;
        return img;
    }

    static GameObject ShieldCore(string name, Transform parent, float x, float y, bool main)
    {
        GameObject go = Child(name, parent, x, y);
        go.layer = LWeapon;
        Kinematic(go);
        Circle(go, 0.3f, true);
        Model(go.transform);
        ShieldCoreObject core = go.AddComponent<ShieldCoreObject>();
        core.isMainCore = main;
        // Main cores deal 1 damage and sub cores 3.
        core.damage = main ? 1f : 3f;
        return go;
    }
}
