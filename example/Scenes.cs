/*
 * Builds in code the assets and scene contents the game expects. Register runs once. It creates
 * the level data, sounds, gadgets and prefabs, keeps them in static fields, and registers a build
 * callback for each scene name. Menu and Level run on every load of their scene and reuse those
 * shared assets. Small helpers create game objects, attach colliders and UI, and fill each
 * component's fields before play, so every reference is set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;

/// <summary>
/// What the scene files and assets would hold: the level select ("Menu") and the level ("Level1";
/// "Level2" is built as the same level), with every field wired. Missing art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels are stored in play order. LevelButtons and the "load" command find them by sceneName.
    /// </summary>
    public static LevelData[] Levels;
    /// <summary>
    /// These are created once in Register and handed to every Level build, so each load reuses the
    /// same gadget assets.
    /// </summary>
    static Gadget nvg, banana, noise, drone;
    static CustomAudioClip startle, search, footstep, camo, hit;
    static GameObject sparkle;
    /// <summary>
    /// The three key card colours, given to every guard's EnemyKeycard.
    /// </summary>
    static readonly Material red = new Material { color = Color.red }, green = new Material { color = Color.green }, blue = new Material { color = Color.blue };

    public static void Register()
    {
        // A second call returns at once, so assets and scene callbacks are never made twice.
        if (Levels != null) return;

        // Level2 is built first so that Level1's nextLevel can point to it; Level2 has no next
        // level.
        LevelData level2 = Level(2, "Level2", null);
        Levels = new[] { Level(1, "Level1", level2), level2 };

        // The game plays these with range -1, so that no guard hears them.
        startle = Sound("Startle", 10, 1, 0.5f);
        // The parameters are name, range, priority and clip length in seconds.
        search = Sound("Search", 10, 1, 0.5f);
        footstep = Sound("Footstep", 10, 1, 0.2f);
        camo = Sound("Camo", 10, 1, 0.5f);
        hit = Sound("Hit", 10, 5, 0.3f);
        // The noise maker's sound reaches guards within 15 units at priority 10, above the other
        // sounds' 1 and 5. Under Distraction's rule, it can therefore replace a weaker
        // distraction.
        CustomAudioClip noiseSound = Sound("Noise", 15, 10, 5);

        nvg = Gadget("Night Vision", "NVG", false, null);
        nvg.onEquip = new UnityEvent<bool>();
        nvg.onEquip.AddListener(nvg.EQUIP_NVG);
        nvg.onUse = new UnityEvent<bool>();
        // The use listener drops its bool argument and calls USE_NVG, while the equip listener
        // passes its bool straight to EQUIP_NVG.
        nvg.onUse.AddListener(consumable => nvg.USE_NVG());

        banana = Gadget("Banana Peel", "BANANA", true, Engine.Prefab(() =>
        {
            GameObject g = new GameObject("BananaPeel");
            g.AddComponent<BananaPeel>();
            // The banana peel is a 1×0.5×1 trigger box.
            Box(g, new Vector3(1, 0.5f, 1), true);
            return g;
        }));

        noise = Gadget("Noise Maker", "NOISE", true, Engine.Prefab(() =>
        {
            NoiseMaker n = new GameObject("NoiseMaker").AddComponent<NoiseMaker>();
            // The noise maker plays the shared 15-unit, priority-10 sound.
            n.sound = noiseSound;
            n.lifeTime = 5;
            return n.gameObject;
        }));

        drone = Gadget("Drone Camera", "DRONE", true, Engine.Prefab(() =>
        {
            GameObject g = new GameObject("Drone");
            g.AddComponent<Rigidbody>();
            DroneCam d = g.AddComponent<DroneCam>();
            d.lifeTime = 10;
            d.model = Make("DroneModel", Vector3.zero, g.transform);
            // The drone carries its own model, virtual camera and post-processing volume as
            // children, and its camera starts at priority 0.
            d.vCam = Make("DroneCamera", Vector3.zero, g.transform).AddComponent<CinemachineVirtualCamera>();
            d.vCam.Priority = 0;
            d.ppv = Make("DroneVolume", Vector3.zero, g.transform).AddComponent<PostProcessVolume>();
            return g;
        }));
        drone.waitToExit = true;

        sparkle = Engine.Prefab(() => new GameObject("Sparkle"));

        // Level1 and Level2 share the Level builder and so get the same layout; only their
        // LevelData differs.
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Level1", Level);
        SceneManager.AddScene("Level2", Level);
    }

    static LevelData Level(int index, string sceneName, LevelData next)
    {
        LevelData l = ScriptableObject.CreateInstance<LevelData>();
        l.index = index;
        l.sceneName = sceneName;
        l.nextLevel = next;
        // With these limits, LevelManager.UIWin ranks a 25-second finish S if unseen and A if
        // seen, a 45-second finish B and a 61-second finish C.
        l.ATimeInSeconds = 30;
        l.BTimeInSeconds = 60;
        return l;
    }

    static CustomAudioClip Sound(string name, float range, int priority, float seconds)
    {
        CustomAudioClip s = ScriptableObject.CreateInstance<CustomAudioClip>();
        s.name = name;
        // The clip is silent, mono, 44100 Hz and not streamed, with 44100 × seconds samples,
        // truncated (0.2 s gives 8820). Its length therefore matches seconds, and
        // CustomAudioClip.Play destroys the sound object after that time.
        s.clip = AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        s.range = range;
        s.priority = priority;
        return s;
    }

    static Gadget Gadget(string name, string shortName, bool consumable, GameObject prefab)
    {
        Gadget g = ScriptableObject.CreateInstance<Gadget>();
        // The description is set to the full name.
        g.gadgetName = g.description = name;
        g.gadgetNameShort = shortName;
        g.consumable = consumable;
        g.prefab = prefab;
        g.startingAmount = 1;
        // A blank sprite stands in for the gadget icon.
        g.image = new Sprite();
        return g;
    }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        // With a null parent the object stays at the root, and its local position is also its
        // world position.
        g.transform.SetParent(parent);
        g.transform.localPosition = localPosition;
        return g;
    }

    static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    static GameObject Solid(string name, Vector3 position, Vector3 size, string layer)
    {
        GameObject g = Make(name, position);
        // Only objects on the "Wall" layer match the wall-hug mask built from
        // LayerMask.GetMask("Wall"). NorthWall can be hugged; LowBeam and the crate, on "Default",
        // cannot.
        g.layer = LayerMask.NameToLayer(layer);
        Box(g, size, false);
        return g;
    }

    static TMP_Text Text(string name, Transform parent, string text = "")
    {
        TMP_Text t = Make(name, Vector3.zero, parent).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    static Image Image(string name, Transform parent)
    {
        Image i = Make(name, Vector3.zero, parent).AddComponent<Image>();
        i.sprite = new Sprite();
        return i;
    }

    /// <summary>
    /// Builds a GadgetUI with image, name and quantity children named after the slot, for example
    /// "NVGSlotImage". A null gadget makes the empty slot that Show prints as "NONE".
    /// </summary>
    static GadgetUI Slot(string name, Transform parent, Gadget gadget)
    {
        GadgetUI s = Make(name, Vector3.zero, parent).AddComponent<GadgetUI>();
        s.gadget = gadget;
        s.gImage = Image(name + "Image", s.transform);
        s.gName = Text(name + "Name", s.transform);
        s.qty = Text(name + "Qty", s.transform);
        return s;
    }

    static void Menu()
    {
        GameObject center = Make("OrbitCenter", Vector3.zero);
        // The orbiter starts 3 units along x from the centre it rotates around.
        Make("Orbiter", new Vector3(3, 0, 0)).AddComponent<RotateAround>().target = center;

        foreach (LevelData level in Levels)
        {
            // Each level gets a button named after its scene, such as "Level1Button", which the
            // click and hover commands look up by name. The EventTrigger is what hover fires
            // PointerEnter entries on.
            GameObject g = Make(level.sceneName + "Button", Vector3.zero);
            g.AddComponent<Button>();
            g.AddComponent<EventTrigger>();
            LevelButton b = g.AddComponent<LevelButton>();
            b.level = level;
            b.bestTime = Text(g.name + "BestTime", g.transform);
            b.parTime = Text(g.name + "ParTime", g.transform);
            b.bestRank = Text(g.name + "BestRank", g.transform);
        }
    }

    static void Level()
    {
        new GameObject("junk");
        Solid("NorthWall", new Vector3(0, 1, 6), new Vector3(8, 2, 1), "Wall");
        // The beam is centred 1.75 up and 0.5 tall, so it spans heights 1.5 to 2.0.
        Solid("LowBeam", new Vector3(-4, 1.75f, 0), new Vector3(2, 0.5f, 2), "Default");
        // The crate is also Guard2's pathRoot, the object its PatrolObject routine uses.
        GameObject crate = Solid("Crate", new Vector3(-10, 0.5f, 10), new Vector3(2, 1, 2), "Default");
        GameObject door = Solid("Door", new Vector3(0, 1, -8), new Vector3(4, 2, 0.5f), "Default");

        // The door trigger sits at z -6, just in front of the door at z -8. It gives PlayAnimation
        // an Animation and the door as the object to destroy. The exit trigger lies beyond, at z
        // -12.
        GameObject doorTrigger = Make("DoorTrigger", new Vector3(0, 1, -6));
        Box(doorTrigger, new Vector3(4, 2, 1), true);
        PlayAnimation opener = doorTrigger.AddComponent<PlayAnimation>();
        opener.playedAnimation = doorTrigger.AddComponent<Animation>();
        opener.objectToDestroy = door;

        GameObject exit = Make("Exit", new Vector3(0, 1, -12));
        Box(exit, new Vector3(4, 2, 2), true);
        exit.AddComponent<LevelEnd>();

        // HUD
        Transform hud = Make("HUD", Vector3.zero).transform;
        GameObject camoUI = Make("CamoUI", Vector3.zero, hud);
        Image energyBar = Image("EnergyBar", camoUI.transform);
        // The prompt text becomes the KeycardGrabber's grabUI.
        GameObject grabPrompt = Text("GrabPrompt", hud, "E: TAKE CARD").gameObject;
        KeyCardUI keyUI = Make("Keycards", Vector3.zero, hud).AddComponent<KeyCardUI>();
        keyUI.red = Image("RedCard", keyUI.transform);
        keyUI.green = Image("GreenCard", keyUI.transform);
        keyUI.blue = Image("BlueCard", keyUI.transform);
        // An empty slot that the inventory uses as its selected item.
        GadgetUI selected = Slot("Selected", hud, null);

        GagdetInventory inventory = Make("Inventory", Vector3.zero, hud).AddComponent<GagdetInventory>();
        inventory.cg = inventory.gameObject.AddComponent<CanvasGroup>();
        // At alpha 0, Show's Visible check treats every inventory text and image as hidden until
        // the CanvasGroup's alpha is raised.
        inventory.cg.alpha = 0;
        inventory.gName = Text("InventoryName", inventory.transform);
        inventory.gDesc = Text("InventoryDescription", inventory.transform);
        inventory.selectedItem = selected;
        // listRoot is typed as a RectTransform, so the object is created with one and its
        // transform is cast.
        inventory.listRoot = (RectTransform)new GameObject("GadgetList", typeof(RectTransform)).transform;
        inventory.listRoot.SetParent(inventory.transform);
        // The empty slot comes first, then one slot per gadget in the order NVG, BANANA, NOISE,
        // DRONE; Show lists them in that order.
        Slot("NoneSlot", inventory.listRoot, null);
        foreach (Gadget g in new[] { nvg, banana, noise, drone }) Slot(g.gadgetNameShort + "Slot", inventory.listRoot, g);

        DroneUI droneUI = Make("DroneUI", Vector3.zero, hud).AddComponent<DroneUI>();
        droneUI.batteryBar = Image("DroneBattery", droneUI.transform);

        LevelManager manager = Make("LevelManager", Vector3.zero).AddComponent<LevelManager>();
        // LevelManager.Awake hides both the pause and win panels at start.
        manager.pausePanel = Text("PausePanel", hud, "PAUSED").gameObject;
        manager.winPanel = Make("WinPanel", Vector3.zero, hud);
        manager.winTime = Text("WinTime", manager.winPanel.transform);
        manager.winRank = Text("WinRank", manager.winPanel.transform);

        // Cameras and grading
        Make("PlayerCamera", Vector3.zero).AddComponent<CinemachineVirtualCamera>();
        CinemachineVirtualCamera wallCam = Make("WallCamera", Vector3.zero).AddComponent<CinemachineVirtualCamera>();
        // The player camera keeps Cinemachine's default priority of 10, so it outranks the wall
        // camera at 0.
        wallCam.Priority = 0;
        PostProcessVolume nvgVolume = Make("NightVisionVolume", Vector3.zero).AddComponent<PostProcessVolume>();

        // Player
        GameObject player = Make("Player", Vector3.zero);
        // The "Player" tag is what EnemyController's sight trigger checks with CompareTag.
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        PlayerMoveController pmc = player.AddComponent<PlayerMoveController>();
        pmc.playerRigidbody = player.AddComponent<Rigidbody>();
        pmc.col = player.AddComponent<CapsuleCollider>();
        pmc.col.center = new Vector3(0, 1, 0);
        pmc.anim = player.AddComponent<Animator>();
        pmc.basicMove = player.AddComponent<PlayerFreeMovement>();
        pmc.wallHug = player.AddComponent<PlayerWallHugMovement>();
        pmc.lose = player.AddComponent<DeathMoveState>();
        pmc.win = player.AddComponent<WinMoveState>();
        pmc.gadgetState = player.AddComponent<GadgetUseState>();
        pmc.keyUI = keyUI;
        pmc.NVG_PPV = nvgVolume;
        pmc.nvgObj = Make("NightVision", Vector3.zero, player.transform);
        pmc.nvgObj.SetActive(false);
        // Footsteps use the shared 0.2-second sound, which has a range of 10 and priority 1.
        player.AddComponent<PlaySFX>().footStep = footstep;

        PlayerWallHugMovement hug = pmc.wallHug;
        hug.raycastDist = 0.7f;
        // The mask matches the "Wall" layer set by Solid.
        hug.wall = LayerMask.GetMask("Wall");
        hug.walltarget = Make("WallTarget", Vector3.zero, player.transform).transform;
        hug.model = Make("Model", Vector3.zero, player.transform).transform;
        hug.camoSFX = camo;
        hug.vCam = wallCam;
        // Show prints this material's alpha.
        hug.playerMat = new Material();
        hug.camoAlpha = 0.3f;
        hug.camoTime = 4;
        hug.energyBar = energyBar;
        hug.camoUI = camoUI;

        HealthScript health = player.AddComponent<HealthScript>();
        health.maxHP = 10;
        // The player object is kept on death, and onDieEvent calls the death state's SetActive.
        health.destroyOnDeath = false;
        health.onDieEvent = new UnityEvent();
        health.onDieEvent.AddListener(pmc.lose.SetActive);
        Hurtbox hurtbox = player.AddComponent<Hurtbox>();
        // Show reaches the player's HP through healthBar.hb.healthRef, which is wired here and at
        // the HealthBar below.
        hurtbox.healthRef = health;
        hurtbox.onHitEvents = new UnityEvent();
        hurtbox.hitSFX = hit;

        HealthBar healthBar = Make("HealthBar", Vector3.zero, hud).AddComponent<HealthBar>();
        healthBar.hb = hurtbox;
        healthBar.hp1 = Image("HP", healthBar.transform);
        healthBar.hp2 = Image("HPTrail", healthBar.transform);
        pmc.healthBar = healthBar;

        // The grabber sits one unit in front of the player, as a 1×2×1 trigger centred 1 up.
        GameObject grabber = Make("CardGrabber", new Vector3(0, 0, 1), player.transform);
        pmc.keyGrabber = grabber.AddComponent<KeycardGrabber>();
        pmc.keyGrabber.col = Box(grabber, new Vector3(1, 2, 1), true);
        pmc.keyGrabber.col.center = new Vector3(0, 1, 0);
        pmc.keyGrabber.grabUI = grabPrompt;
        pmc.keyGrabber.pcm = pmc;

        // Guards
        GameObject path = Make("GuardPath", Vector3.zero);
        Make("Point1", new Vector3(10, 0, -6), path.transform);
        Make("Point2", new Vector3(10, 0, 6), path.transform);
        // Guard1 walks the two points at x 10, z ±6 and carries the red card; Guard2 uses
        // PatrolObject around the crate and carries no card.
        Guard("Guard1", Vector3.zero, false, path, Keycard.RED);
        Guard("Guard2", Vector3.zero, true, crate, Keycard.NONE);

        // Pickups
        ItemPickup gadgetPickup = Pickup("BananaPickup", new Vector3(-8, 0.5f, 0)).AddComponent<ItemPickup>();
        gadgetPickup.gadget = banana;
        ItemPickup mealworm = Pickup("Mealworm", new Vector3(-10, 0.5f, 0)).AddComponent<ItemPickup>();
        OnDestroyTrigger spawner = mealworm.gameObject.AddComponent<OnDestroyTrigger>();
        spawner.onDestroy = new UnityEvent();
        // When the mealworm is destroyed, it spawns the sparkle prefab and calls the noise
        // gadget's Add.
        spawner.onDestroy.AddListener(() => spawner.Spawn(sparkle));
        spawner.onDestroy.AddListener(noise.Add);
        foreach (ItemPickup p in new[] { gadgetPickup, mealworm })
        {
            // Each gadget pickup gets health-box and gadget-box children and its own AudioSource.
            p.hpBox = Make("HealthBox", Vector3.zero, p.transform);
            p.gBox = Make("GadgetBox", Vector3.zero, p.transform);
            p.audioSource = p.gameObject.AddComponent<AudioSource>();
            // includeInactive is true because Pickup deactivated the text; [0] is the one notif
            // Pickup created.
            p.notif = p.GetComponentsInChildren<WorldTextNotif>(true)[0];
        }
        KeyCardPickup card = Pickup("BlueCardPickup", new Vector3(-12, 0.5f, 0)).AddComponent<KeyCardPickup>();
        card.keycard = Keycard.BLUE;
        card.notif = card.GetComponentsInChildren<WorldTextNotif>(true)[0];
    }

    /// <summary>
    /// A pickup is a 1-unit trigger cube with an inactive WorldTextNotif 1.5 units above it.
    /// </summary>
    static GameObject Pickup(string name, Vector3 position)
    {
        GameObject g = Make(name, position);
        Box(g, Vector3.one, true);
        WorldTextNotif notif = Make(name + "Text", new Vector3(0, 1.5f, 0), g.transform).AddComponent<WorldTextNotif>();
        notif.text = notif.gameObject.AddComponent<TMP_Text>();
        notif.gameObject.SetActive(false);
        return g;
    }

    static void Guard(string name, Vector3 position, bool circle, GameObject pathRoot, Keycard card)
    {
        GameObject g = Make(name, position);
        // The sight box is 2×2×6, centred 3 ahead, so it reaches from the guard to 6 units in
        // front. EnemyController's trigger callbacks fire on this collider.
        BoxCollider sight = Box(g, new Vector3(2, 2, 6), true);
        sight.center = new Vector3(0, 1, 3);

        EnemyMovement movement = g.AddComponent<EnemyMovement>();
        movement.navAgent = g.AddComponent<NavMeshAgent>();
        // circle picks PatrolObject over Patrol; both go into a Patrol variable and get the same
        // pathRoot.
        Patrol routine = circle ? g.AddComponent<PatrolObject>() : g.AddComponent<Patrol>();
        routine.pathRoot = pathRoot;
        Investigate investigate = g.AddComponent<Investigate>();
        investigate.startleSFX = startle;
        investigate.searchSFX = search;

        EnemyController e = g.AddComponent<EnemyController>();
        e.anim = g.AddComponent<Animator>();
        e.movement = movement;
        e.normalRoutine = routine;
        e.investigate = investigate;
        e.tripState = g.AddComponent<TripState>();
        e.chase = g.AddComponent<Chase>();
        // The confused icon floats 2.5 above the guard, hidden until EnemyController.Confused
        // shows it.
        e.confusedIcon = Make("Confused", new Vector3(0, 2.5f, 0), g.transform);
        e.confusedIcon.SetActive(false);

        GameObject body = Make("Body", Vector3.zero, g.transform);
        // The Body child carries the "Enemy" tag and a capsule raised 1 unit.
        body.tag = "Enemy";
        body.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);

        // The fist is a 1×1×0.6 trigger 0.8 in front at chest height, dealing 1 damage with
        // Continuous behaviour and continousTime 1, and it hits hurtboxes only.
        HitBox fist = Make("Fist", new Vector3(0, 1, 0.8f), g.transform).AddComponent<HitBox>();
        fist.col = Box(fist.gameObject, new Vector3(1, 1, 0.6f), true);
        fist.damage = 1;
        fist.onHit = HitBox.OnHitBehaviour.Continuous;
        fist.continousTime = 1;
        fist.hitHurtboxOnly = true;

        // The keycard hangs 0.7 behind the guard. Its colour comes from setCard, using the three
        // shared materials, and its restricted list starts empty.
        EnemyKeycard key = Make("Keycard", new Vector3(0, 1, -0.7f), g.transform).AddComponent<EnemyKeycard>();
        key.col = Box(key.gameObject, new Vector3(0.8f, 1, 0.4f), true);
        key.lr = key.gameObject.AddComponent<TrailRenderer>();
        key.mesh = Make("CardMesh", Vector3.zero, key.transform).AddComponent<MeshRenderer>();
        key.red = red;
        key.green = green;
        key.blue = blue;
        key.restrictedCards = new List<Keycard>();
        key.setCard = card;
    }
}
