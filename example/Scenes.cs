// The start program's scenes: the game's two scenes built in plain C#, each script placed and its
// fields set as the scene files would hold them. Clips and art are blank placeholders.
using System;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int PlayerLayer = 9, GroundLayer = 10, WallLayer = 11, HoldLayer = 12;

    /// <summary>
    /// Sets the game's settings, loads a scene of the build list and runs its first frame.
    /// </summary>
    public static void Start(int index, int seed = 1)
    {
        Host.SceneNames = new[] { "MainMenu", "Main" };
        Host.BuildScene = Build;
        Host.LayerNames["HoldLayer"] = HoldLayer;
        Host.QuitRequested = false;
        Host.Heard.Clear();
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(seed);
        Host.LoadScene(index);
        Host.Frame();
    }

    static GameObject Obj(string name, float x, float y, float z, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Solid(string name, float x, float y, float z, float sx, float sy, float sz, int layer = GroundLayer, Transform parent = null)
    {
        GameObject g = Obj(name, x, y, z, parent, layer: layer);
        g.AddComponent<BoxCollider>().size = new Vector3(sx, sy, sz);
        return g;
    }

    static GameObject Trigger(string name, float x, float y, float z, float sx, float sy, float sz, string tag = "Untagged", Transform parent = null)
    {
        GameObject g = Obj(name, x, y, z, parent, tag);
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = new Vector3(sx, sy, sz);
        c.isTrigger = true;
        return g;
    }

    static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static AudioClip[] Clips(params string[] names) => names.Select(n => Clip(n)).ToArray();

    static ParticleSystem Particles(string name, Transform parent) => Obj(name, 0, 0, 0, parent).AddComponent<ParticleSystem>();

    static Button Button(string name, Transform menu, Action onClick)
    {
        Button b = Obj(name, 0, 0, 0, menu).AddComponent<Button>();
        b.onClick = onClick;
        return b;
    }

    static AudioManager Sounds(params string[] names)
    {
        AudioManager m = Obj("AudioManager", 0, 0, 0).AddComponent<AudioManager>();
        m.sounds = names.Select(n => new Sound { name = n, clip = Clip(n, n.Contains("Loop") ? 2f : 0.5f), loop = n.Contains("Loop") }).ToArray();
        return m;
    }

    /// <summary>
    /// Builds a scene of the build list: 0 the main menu, 1 the level.
    /// </summary>
    static void Build(int index)
    {
        if (index == 0)
        {
            Sounds("MenuHover1", "MenuHover2", "MenuHover3", "MenuClick1", "TransitionWooshReverse");
            Transform menuCanvas = Obj("Canvas", 0, 0, 0).transform;
            MainMenu menu = Obj("MainMenu", 0, 0, 0, menuCanvas).AddComponent<MainMenu>();
            menu.anim = Obj("Transition", 0, 0, 0, menuCanvas).AddComponent<Animator>();
            Button("Start", menu.transform, menu.StartGame).gameObject.AddComponent<ButtonSounds>();
            Button("Quit", menu.transform, menu.QuitGame).gameObject.AddComponent<ButtonSounds>();
            return;
        }

        Sounds("TelekenesisStart", "TelekenesisHoldLoop", "TelekenesisThrow1", "TelekenesisThrow2", "TelekenesisThrow3", "TransitionWooshReverse");
        GameObject prefabs = Obj("Prefabs", 0, 0, 0);
        prefabs.SetActive(false);
        GameObject trail = Particles("TelekinesisTrail", prefabs.transform).gameObject;
        GameObject slimeDeath = Particles("SlimeDeathParticles", prefabs.transform).gameObject;
        GameObject cut = Particles("CutParticles", prefabs.transform).gameObject;
        GameObject hitVFX = Particles("QuillHitVFX", prefabs.transform).gameObject;

        // the level: floor, arena walls, a ramp up to a ledge
        Solid("Floor", 0, -0.5f, 30, 40, 1, 100);
        Solid("WallLeft", -9, 1.5f, 50, 2, 3, 18, WallLayer);
        Solid("WallRight", 9, 1.5f, 50, 2, 3, 18, WallLayer);
        Solid("WallBack", 0, 1.5f, 60, 20, 3, 2, WallLayer);
        Solid("Ramp", 10, 0.362f, 8.283f, 3, 1, 9).transform.rotation = Quaternion.Euler(-15, 0, 0);
        Solid("Ledge", 10, 1, 15.5f, 4, 2, 6);
        Solid("Rope_Tray", 5, -0.1f, 3, 2, 0.2f, 2);
        Solid("CauldronPotWater", -3, 0.5f, -3, 1, 1, 1, 0);

        // the canvas
        GameObject canvas = Obj("Canvas", 0, 0, 0);
        Transform ui = canvas.transform;
        UI menus = canvas.AddComponent<UI>();
        menus.anim = Obj("Transition", 0, 0, 0, ui).AddComponent<Animator>();
        Image healthBar = Obj("HealthBar", 0, 0, 0, ui).AddComponent<Image>();
        GameObject crosshair = Obj("Crosshair", 0, 0, 0, ui);
        GameObject hoverText = Obj("HoverText", 0, 0, 0, ui);
        GameObject pickedUpText = Obj("PickedUpText", 0, 0, 0, ui);
        Animator hurt = Obj("HurtVignette", 0, 0, 0, ui).AddComponent<Animator>();
        GameObject bossBar = Obj("BossBar", 0, 0, 0, ui);
        Image bossHP = Obj("BossHP", 0, 0, 0, bossBar.transform).AddComponent<Image>();
        menus.PauseMenu = Obj("PauseMenu", 0, 0, 0, ui);
        menus.GameoverMenu = Obj("GameoverMenu", 0, 0, 0, ui);
        menus.GameendMenu = Obj("GameendMenu", 0, 0, 0, ui);
        Button("Resume", menus.PauseMenu.transform, menus.Resume);
        Button("Restart", menus.PauseMenu.transform, menus.Restart);
        Button("Exit", menus.PauseMenu.transform, menus.Exit);
        Button("MainMenuButton", menus.PauseMenu.transform, menus.BacktoMainMenu);
        Button("Respawn", menus.GameoverMenu.transform, menus.RespawnGame);
        Button("MainMenuButton", menus.GameoverMenu.transform, menus.BacktoMainMenu);
        Button("Restart", menus.GameendMenu.transform, menus.Restart);
        Button("MainMenuButton", menus.GameendMenu.transform, menus.BacktoMainMenu);

        // the player, its camera and its wand
        GameObject player = Obj("Player", 0, 1, 0, tag: "Player");
        Rigidbody body = player.AddComponent<Rigidbody>();
        AudioSource playerAudio = player.AddComponent<AudioSource>();
        GameObject playerCollider = Obj("PlayerCollider", 0, 0, 0, player.transform, "Player", PlayerLayer);
        playerCollider.AddComponent<CapsuleCollider>().size = new Vector3(0.6f, 2, 0.6f);
        Transform cameraPos = Obj("CameraPos", 0, 0.6f, 0, player.transform).transform;
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.rb = body;
        movement.moveSpeed = 3;
        movement.groundDrag = 6;
        movement.jumpForce = 5;
        movement.airMultiplier = 0.4f;
        movement.maxSlopeAngle = 40;
        movement.footstepInterval = 0.4f;
        movement.groundCheck = Obj("GroundCheck", 0, -1.05f, 0, player.transform).transform;
        movement.groundLayer = 1 << GroundLayer;
        movement.orientation = Obj("Orientation", 0, 0, 0, player.transform).transform;
        movement.jumpSounds = Clips("Jump");
        movement.landingSounds = Clips("Land");
        movement.leftFootstepSounds = Clips("StepLeft");
        movement.rightFootstepSounds = Clips("StepRight");
        movement.gameEndMenu = menus.GameendMenu;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.playerHealth = healthBar;
        health.currentPlayerHP = 10;
        health.hurtAnim = hurt;
        health.gameoverMenu = menus.GameoverMenu;
        health.cameraPanning = true;
        health.crosshair = crosshair;
        health.playerPainVoice = Clips("PainVoice");
        health.playerHit = Clips("PlayerHit");
        menus.playerHealth = health;
        player.AddComponent<PlayerHurt>();
        PlayerTutorial tutorial = player.AddComponent<PlayerTutorial>();
        player.AddComponent<ChangeFriction>();

        GameObject holder = Obj("CameraHolder", 0, 1.6f, 0);
        holder.AddComponent<MoveCamera>().cameraPosition = cameraPos;
        holder.AddComponent<ShakeOnKeyPress>();
        GameObject cam = Obj("PlayerCam", 0, 0, 0, holder.transform, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<CameraShaker>();
        PlayerCamera look = cam.AddComponent<PlayerCamera>();
        look.senX = look.senY = 100;
        look.orientation = movement.orientation;
        look.playerHealth = health;
        health.playerCamera = look;
        health.cameraPanAnim = cam.AddComponent<Animator>();
        health.cameraPanAnim.AddEvent("CameraPan", null, 0.4f, "EndCameraPan");
        health.cameraPanAnim.Play("CameraPan");
        GameObject wand = Obj("Wand", 0.3f, -0.3f, 0.5f, cam.transform);
        movement.wandAnim = wand.AddComponent<Animator>();
        health.wand = wand;
        PickUp pickUp = cam.AddComponent<PickUp>();
        pickUp.player = playerCollider;
        pickUp.holdPos = Obj("HoldPos", 0, 0, 1.5f, cam.transform).transform;
        pickUp.rotatePosition = Obj("RotatePos", 0, 0, 1.2f, cam.transform).transform;
        pickUp.dropPosition = Obj("DropPos", 0, 0, 1.5f, cam.transform).transform;
        pickUp.throwForce = 30;
        pickUp.pickUpRange = 5;
        pickUp.pickUpSpeed = 0.3f;
        pickUp.rotationSens = 2;
        pickUp.anim = movement.wandAnim;
        pickUp.hoverText = hoverText;
        pickUp.afterPickedUpText = pickedUpText;
        pickUp.telekinesisThrowStreaks = Particles("ThrowStreaks", cam.transform);
        pickUp.telekinesisThrowRing = Particles("ThrowRing", cam.transform);
        pickUp.telekinesisStartFX = Particles("TelekinesisStartFX", null).gameObject;
        pickUp.telekinesisTrail = trail;

        // spawnpoints: the start and a checkpoint turned 10 degrees up
        health.firstSpawnpoint = Obj("Spawnpoint_Start", 0, 1, 0).transform;
        GameObject checkpoint = Trigger("Spawnpoint_1", 0, 1, 28, 2, 2, 2, "Spawnpoint");
        checkpoint.transform.rotation = Quaternion.Euler(-10, 30, 0);
        checkpoint.AddComponent<AudioSource>();
        CheckpointEffects effects = checkpoint.AddComponent<CheckpointEffects>();
        effects.auraSounds = new[] { Clip("CheckpointAura", 10) };
        effects.checkpointActivate = Clip("CheckpointActivate");
        effects.checkpointParticles = Particles("CheckpointParticles", checkpoint.transform);

        // things to pick up on a table, and a card holder in line with the card
        Solid("Table", -5, 0.65f, 6, 4, 1.3f, 1);
        GameObject shards = Pickable("GlassShards", -6.5f, 1.55f, 6, 0.5f);
        shards.AddComponent<PlayerGlass>().glassDrop = Clips("GlassDrop");
        GameObject card = Pickable("Card", -5, 1.55f, 6, 0.4f);
        Card(card);
        GameObject glass = Pickable("Glass", -3.5f, 1.55f, 6, 0.5f);
        GlassEffects glassEffects = glass.AddComponent<GlassEffects>();
        glassEffects.glassDrop = Clips("GlassDrop");
        glassEffects.hasCollided = false;
        Trigger("CardHolder", -5, 1.6f, 12, 1, 1, 1.5f, "CardHold");

        // the hanging shelf, each anchor with a peg under the shelf's end, and its strings
        GameObject shelf = Solid("Shelf", -11, 1.1f, 12, 3, 0.2f, 1);
        shelf.AddComponent<Rigidbody>();
        shelf.AddComponent<AudioSource>();
        HangingShelf hanging = shelf.AddComponent<HangingShelf>();
        hanging.cutSounds = Clips("StringCut");
        hanging.woodSound = Clips("WoodImpact");
        hanging.groundLayer = 1 << GroundLayer;
        hanging.leftAnchor = Obj("AnchorLeft", -12.2f, 1.1f, 12);
        hanging.rightAnchor = Obj("AnchorRight", -9.8f, 1.1f, 12);
        Solid("Peg", 0, -0.2f, 0, 0.3f, 0.2f, 1, GroundLayer, hanging.leftAnchor.transform);
        Solid("Peg", 0, -0.2f, 0, 0.3f, 0.2f, 1, GroundLayer, hanging.rightAnchor.transform);
        foreach (var (side, x) in new[] { ("left", -12.2f), ("right", -9.8f) })
        {
            ShelfStrings shelfString = Trigger("String_" + side, x, 1.75f, 12, 0.3f, 1, 0.3f).AddComponent<ShelfStrings>();
            shelfString.shelfScript = hanging;
            shelfString.side = side;
            shelfString.cutParticles = cut;
        }

        // water with a floating barrel
        Solid("PoolFloor", -25, -1.5f, 0, 10, 1, 10);
        GameObject water = Obj("Water", -25, 0, 0);
        GameObject barrel = Solid("Barrel", -25, -0.3f, 0, 1, 1, 1, 0);
        barrel.AddComponent<Rigidbody>().mass = 0.5f;
        barrel.AddComponent<AudioSource>();
        Particles("Splash", barrel.transform);
        Buoyancy buoyancy = barrel.AddComponent<Buoyancy>();
        buoyancy.waterbody = water.transform;
        buoyancy.splashSounds = Clips("Splash");

        // the scale beyond the floor's right edge, a cube on its left plate
        ScaleBalance scale = Obj("Scale", 23, 0.5f, 10).AddComponent<ScaleBalance>();
        scale.arm = Obj("Arm", 0, 0, 0, scale.transform).transform;
        scale.verticalOffset = 0.2f;
        scale.leftPlate = Solid("PlateLeft", 21, -0.1f, 10, 2, 0.2f, 2).AddComponent<ScalePlate>();
        scale.rightPlate = Solid("PlateRight", 25, -0.1f, 10, 2, 0.2f, 2).AddComponent<ScalePlate>();
        scale.leftPlateTransform = scale.leftPlate.transform;
        scale.rightPlateTransform = scale.rightPlate.transform;
        scale.leftPlate.player = scale.rightPlate.player = pickUp;
        Pickable("Cube", 21.5f, 0.25f, 10.5f, 0.5f);

        // slimes: a small one that carries a card, and a medium one
        Slime("Small", -10, 25, 2, pickUp, slimeDeath, player);
        Slime("Medium", 16, 30, 3, pickUp, slimeDeath, player);

        // tutorials and dialogues, with their trigger zones along the way
        tutorial.tutorialList = Obj("TutorialList", 0, 0, 0, ui).transform;
        foreach (string panel in new[] { "Tutorial_1", "Tutorial_2", "Tutorial_3", "Dialogue_3_1", "Dialogue_3_2", "Dialogue_3_3", "Tutorial_4", "Dialogue_4_1", "Dialogue_4_2", "Dialogue_4_3", "Tutorial_5" })
        {
            Animator fade = Obj(panel, 0, 0, 0, tutorial.tutorialList).AddComponent<Animator>();
            if (panel.StartsWith("Dialogue"))
            {
                fade.gameObject.AddComponent<Dialogue>().playerTutorial = tutorial;
                fade.AddEvent("DialogueFade", null, 2, "NextDialogue");
            }
        }
        for (int i = 0; i < 5; i++)
        {
            Trigger("TutorialZone_" + (i + 1), 0, 1, 3 + 5 * i, 4, 2, 1, "Tutorial");
        }

        // camera shakes: a zone and a shaker by distance
        Trigger("ShakeZone", -15, 1, 40, 4, 2, 4).AddComponent<ShakeOnTrigger>();
        Obj("Shaker", 15, 1, 40).AddComponent<ShakeByDistance>().Player = player;

        // the boss, its trigger and barrier
        GameObject bossTrigger = Trigger("BossTrigger", 0, 1, 40, 6, 2, 1, "BossTrigger");
        GameObject boss = Solid("Quill", 0, 1, 50, 1, 2, 1, 0);
        boss.tag = "Quill";
        boss.AddComponent<Rigidbody>().isKinematic = true;
        boss.AddComponent<AudioSource>();
        Quill quill = boss.AddComponent<Quill>();
        quill.player = player;
        quill.playerLayer = 1 << PlayerLayer;
        quill.groundLayer = 1 << GroundLayer;
        quill.barrier = Solid("Barrier", 0, 1.5f, 38.5f, 16, 3, 1, WallLayer);
        quill.attackCooldown = 3;
        quill.stabDamage = 1;
        quill.chargeDamage = 3;
        quill.sightRange = 12;
        quill.setMoveSpeed = 2;
        quill.attackRange = 1.5f;
        quill.maxHealth = quill.currentHealth = 5;
        quill.BossTrigger = bossTrigger;
        quill.bossHP = bossHP;
        quill.bossBar = bossBar;
        quill.hurtSounds = Clips("QuillHurt");
        quill.chargeAttackSound = Clip("QuillCharge");
        quill.stabSound = Clip("QuillStab");
        quill.deathSound = Clip("QuillDeath");
        quill.hitVFX = hitVFX;
        quill.deathVFX = Obj("DeathVFX", 0, 0, 0, boss.transform);
        quill.deathVFX.SetActive(false);
        quill.chargeVFX = Obj("ChargeVFX", 0, 0, 0, boss.transform);
        quill.chargeVFX.SetActive(false);
        GameObject model = Obj("QuillModel", 0, 0, 0, boss.transform);
        Animator bossAnim = model.AddComponent<Animator>();
        bossAnim.AddEvent("state", 1, 0.3f, "StabHit");
        bossAnim.AddEvent("state", 1, 0.8f, "ResetIdle");
        bossAnim.AddEvent("state", 2, 1, "ChargeAnim");
        bossAnim.AddEvent("state", 3, 1, "SlowDown");
        bossAnim.AddEvent("state", 3, 2, "ResetIdle");
        bossAnim.AddEvent("state", 4, 0.5f, "ResetIdle");
        bossAnim.AddEvent("state", 5, 1.5f, "EndGame");
        QuillAnimation quillAnimation = model.AddComponent<QuillAnimation>();
        quillAnimation.quill = boss;
        quillAnimation.player = player;
        quillAnimation.gameEndMenu = menus.GameendMenu;
        Trigger("QuillTip", 0, 0, 0.8f, 0.4f, 0.4f, 0.6f, parent: boss.transform).AddComponent<QuillTip>().quill = boss;
        movement.quill = menus.quill = quill;
    }

    static GameObject Pickable(string name, float x, float y, float z, float size)
    {
        GameObject g = Solid(name, x, y, z, size, size, size, 0);
        g.tag = "CanPickUp";
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        g.AddComponent<Light>().enabled = false;
        return g;
    }

    static void Card(GameObject card)
    {
        CardHold hold = card.AddComponent<CardHold>();
        hold.cardChuck = Clip("CardChuck");
        hold.cardClatter = Clips("CardClatter");
    }

    static void Slime(string size, float x, float z, int health, PickUp pickUp, GameObject deathParticles, GameObject player)
    {
        GameObject root = Obj("Slime" + size, x, 1, z);
        Transform waypoints = Obj("Waypoints" + size, 0, 0, 0).transform;
        Obj("Waypoint1", x - 3, 1, z - 3, waypoints);
        Obj("Waypoint2", x + 3, 1, z - 3, waypoints);
        Obj("Waypoint3", x, 1, z + 3, waypoints);
        GameObject model = Obj("Slime_" + size, 0, -0.6f, 0, root.transform, "Enemy");
        model.AddComponent<MeshCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        model.AddComponent<Rigidbody>().isKinematic = true;
        AudioSource audio = model.AddComponent<AudioSource>();
        Animator anim = model.AddComponent<Animator>();
        anim.AddEvent("isAttacking", true, 0.3f, "EnemyHit");
        anim.AddEvent("isHurt", true, 0.5f, "ContinueWalking");
        anim.AddEvent("isDead", true, 0.8f, "DestroyEnemy");
        Enemy enemy = root.AddComponent<Enemy>();
        enemy.player = player.transform;
        enemy.playerLayer = 1 << PlayerLayer;
        enemy.groundLayer = 1 << GroundLayer;
        enemy.moveSpeed = 1;
        enemy.health = health;
        enemy.waypointParent = waypoints;
        enemy.slimeDetect = Clip("SlimeDetect");
        enemy.audioSource = audio;
        enemy.attackRange = 1.2f;
        enemy.attackCooldown = 1.5f;
        enemy.sightRange = 4;
        enemy.anim = anim;
        EnemyAttack attack = model.AddComponent<EnemyAttack>();
        attack.enemy = root;
        attack.slimeHurt = Clips("SlimeHurt");
        attack.slimeDeath = Clips("SlimeDeath");
        attack.hitParticles = Particles("HitParticles", model.transform);
        attack.deathParticles = deathParticles;
        if (size == "Small")
        {
            GameObject card = Pickable("SlimeCard", x, 0.4f, z, 0.4f);
            card.transform.parent = root.transform;
            Card(card);
            attack.attachedCard = card;
        }
    }
}
