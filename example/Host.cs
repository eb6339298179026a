// The host's part of the game and no more: what the scene files would hold, built at launch and on
// each scene load, and a loop that plays frames from typed input. Art and clips are blank named
// placeholders.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Prefabs made once in Launch and handed to the spawner each time the Drive scene is built.
    /// They are marked as prefabs, so no scene load removes them and Build can reuse them.
    /// </summary>
    static GameObject rock, tree, special;

    /// <summary>
    /// Sets the game up, then runs each console line as one command. When input ends, ReadLine
    /// gives null and the program returns.
    /// </summary>
    public static void Main()
    {
        Launch();
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            Run(line);
        }
    }

    /// <summary>
    /// The persistent game object with its four cars, the engine sound, the prefabs, then the start scene.
    /// </summary>
    public static void Launch()
    {
        // Clears the objects, pending invokes, axes, clock and sceneLoaded subscribers, so a
        // second Launch does not build each scene twice. It must come before the subscription
        // below, or that handler would be cleared as well.
        Engine.Reset();
        // A fixed seed makes the random event choice and the spawns repeat from run to run.
        Random.InitState(1);
        // Build runs after every scene load. Loads happen only at the end of Engine.Frame, so a
        // scene's objects appear after the frame that asked for it.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);

        // DriveGameManager's Awake keeps this object across scene loads, and with it the four cars
        // parented below.
        GameObject game = new GameObject("Game");
        DriveGameManager manager = game.AddComponent<DriveGameManager>();
        game.AddComponent<ScrollManager>();
        // MapManager starts the drive to poitsus[point + 1], where point is round(progress ×
        // (Count − 1)). With these five points and a progress of 0.25, point is round(0.25 × 4) =
        // 1, so the next drive is the one of distance 400.
        game.AddComponent<MapManager>().mapData = new MapData
        {
            poitsus =
            {
                new DriveLevelData(),
                new DriveLevelData { distance = 300 },
                new DriveLevelData { distance = 400, forestDensity = .3f },
                new DriveLevelData { distance = 500, forestDensity = .6f, snow = true },
                new DriveLevelData { distance = 600, snow = true },
            }
        };
        // StartDriveLevel picks one of these at random for each drive. The second sets no music,
        // so its music stays null.
        manager.events = new List<EventData>
        {
            new EventData
            {
                title = "Stranded bus", question = "A bus is stuck in the mud.", answer1 = "Tow it", answer2 = "Drive on",
                feedback1 = "The driver gives you his plow and horn.", feedback2 = "A saw lies by the road.",
                prize1 = "plow superhorn", prize2 = "circceli", backgroundSprite = new Sprite("bus"), music = new AudioClip("bus song", 30),
            },
            new EventData
            {
                title = "Market", question = "A market by the road.", answer1 = "Shop", answer2 = "Haggle",
                feedback1 = "A lamp and a propeller!", feedback2 = "A pillow, a toolkit and a dent.",
                prize1 = "headlamp propeller", prize2 = "tyyny korjaussarja damage", backgroundSprite = new Sprite("market"),
            },
        };

        // The cars sit at x = 1.5n − 2.25, that is −2.25, −0.75, 0.75 and 2.25, spaced evenly
        // about 0 at y −5.
        for (int n = 0; n < 4; n++)
        {
            GameObject car = Make("Car" + n, 1.5f * n - 2.25f, -5, game.transform);
            CarController controller = car.AddComponent<CarController>();
            // CarController reads the axes "Vertical", "Horizontal" and "Honk" with this number
            // appended, for example "Honk2". Those are the names typed as commands.
            controller.playerNumber = n;
            // In this engine, a drag of 5 at 1/60 s keeps 1 − 5/60 ≈ 0.917 of the velocity each
            // frame.
            car.AddComponent<Rigidbody2D>().drag = 5;
            car.AddComponent<CircleCollider2D>();
            AttachmentOwner owner = car.AddComponent<AttachmentOwner>();
            owner.honkHorn = new AudioClip("horn", .3f);
            owner.honkSuperHorn = new AudioClip("super horn", .6f);
            // AttachmentSounds finds this source through GetComponentInParent, so attachment
            // sounds on the car play through it.
            car.AddComponent<AudioSource>();
            // ChangeColor writes the first two SpriteRenderers it finds, so both are needed; with
            // only one, painting would index past the end of the array.
            car.AddComponent<SpriteRenderer>();
            car.AddComponent<SpriteRenderer>();
            // GetCarCount and SetActiveCarsAndReset walk this list.
            manager.cars.Add(controller);
        }

        StartupKolonel kolonel = new GameObject("Engine").AddComponent<StartupKolonel>();
        kolonel.carStart = new AudioClip("car start", 1.5f);
        kolonel.carNoise = new AudioClip("engine", 10);

        // DriveGameManager instantiates this once, at the MaxLine, when the goal distance is
        // reached. The radius of 10 means a collider of the default radius 0.5 meets it once their
        // centres are less than 10.5 apart.
        manager.endStuffPrefab = Item("End");
        manager.endStuffPrefab.GetComponent<Stuff>().endStuff = true;
        manager.endStuffPrefab.AddComponent<CircleCollider2D>().radius = 10;
        // The saw and the plow are the same two kinds that Pickup gives a BumperAttachment.
        rock = ObstacleItem("Rock", AttachmentKind.CircularSaw, AttachmentKind.Plow);
        tree = ObstacleItem("Tree", AttachmentKind.CircularSaw);
        special = Pickup(Item("Special"), AttachmentKind.Horn);

        // This only records the name. The Start scene is built at the end of the first frame, so
        // nothing of it exists until a first "wait".
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// One typed command: AXIS VALUE, wait SECONDS (frames of 1/60 s), look, or arrow.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, so a blank line yields no words and falls to the
        // empty case.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "wait":
                // Seconds become whole frames: "wait 0.5" plays 30 frames, and anything under
                // 1/120 s rounds to none. The wait and axis commands need a second word, or
                // words[1] throws.
                for (int frame = (int)System.Math.Round(Number(words[1]) * 60); frame > 0; frame--)
                {
                    Engine.Frame(1 / 60f);
                }
                break;
            case "look":
                foreach (GameObject seen in Object.FindObjectsOfType<GameObject>())
                {
                    Debug.Log(seen.name + " " + seen.transform.position);
                }
                break;
            case "arrow":
                foreach (PrizeMaster prizes in Object.FindObjectsOfType<PrizeMaster>())
                {
                    prizes.Arrow();
                }
                break;
            default:
                // Any other first word is taken as an axis name. The value stays set until it is
                // typed again, so "Vertical0 1" keeps pushing car 0 up on every frame. A honk axis
                // has to go back to 0 before CarController honks again.
                Input.SetAxis(words[0], Number(words[1]));
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes the dot the decimal mark whatever the machine's locale. Text that is
    /// not a number throws FormatException.
    /// </summary>
    static float Number(string word) => float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);

    static void Build(string scene)
    {
        // By now the previous scene's root objects are gone, except those kept by
        // DontDestroyOnLoad or marked as prefabs.
        Debug.Log("== " + scene + " scene ==");
        // Every scene gets its own camera, made fresh on each load.
        StartMenuCamera camera = Make("Camera", 0, 0).AddComponent<StartMenuCamera>();
        switch (scene)
        {
            case "Start":
                GameObject box = Make("Start box", 0, 5);
                StartBox startBox = box.AddComponent<StartBox>();
                startBox.textMesh = Label("Start box label", box);
                startBox.menuCamera = camera;
                // A trigger gets both enter and exit messages. A car's 0.5 collider touches it
                // while their centres are less than 3.5 apart.
                Trigger(box, 3);
                box.AddComponent<Pulse>();
                GameObject shop = Make("Paint shop", 7, -5);
                PainShop painShop = shop.AddComponent<PainShop>();
                painShop.paintShops.AddRange(new[] { new Sprite("red"), new Sprite("white"), new Sprite("blue") });
                painShop.soundEffect = new AudioClip("spray", .5f);
                painShop.audioSource = shop.AddComponent<AudioSource>();
                // This collider is not a trigger, so in this engine the shop gets only
                // OnCollisionEnter2D, when a car first comes within 2 units, and never an exit.
                shop.AddComponent<CircleCollider2D>().radius = 1.5f;
                Make("Star", -7, 5).AddComponent<Spin>();
                break;
            case "Drive":
                // Each line registers itself in BlackBoard when it wakes. The max line at y 15 is
                // where the end piece appears.
                Make("Kill line", 0, -15).AddComponent<KillLine>();
                Make("Speed line", 0, 5).AddComponent<SpeedLine>();
                Make("Max line", 0, 15).AddComponent<MaxLine>();
                Make("Min line", 0, -10).AddComponent<MinLine>();
                StuffSpawner spawner = Make("Spawner", -6, 15).AddComponent<StuffSpawner>();
                spawner.randomPos = new Vector3(12, 0);
                // The spawner gets the prefabs made at launch, which outlive every scene load.
                spawner.rockPrefab = new[] { rock };
                spawner.treePrefab = new[] { tree };
                spawner.specialPrefab = new[] { special };
                GameObject map = Make("Minimap", 10, 0);
                Minimap minimap = map.AddComponent<Minimap>();
                // The map markers are children of the minimap: start at local y −4, end at 4. The
                // water and the caravan begin on the start marker.
                minimap.startPos = Make("Map start", 0, -4, map.transform).transform;
                minimap.endPos = Make("Map end", 0, 4, map.transform).transform;
                minimap.water = Make("Map water", 0, -4, map.transform).transform;
                minimap.caravan = Make("Caravan", 0, -4, map.transform).transform;
                Make("Water", 0, -12).AddComponent<WaterVisual>();
                Pulsate pulsate = Make("Bush", -10, 0).AddComponent<Pulsate>();
                // All five fields share one curve object, which rises from 0 to 1 over the first
                // second and falls back to 0 at 2. Changing the keys of one field therefore
                // changes all five.
                pulsate.curvePosX = pulsate.curvePosY = pulsate.curveSizeX = pulsate.curveSizeY = pulsate.curveRot =
                    new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1), new Keyframe(2, 0));
                pulsate.pulseWithSpeed = .05f;
                break;
            case "Event":
                GameObject vote = Make("Event", 0, 8);
                SelectionMaster master = vote.AddComponent<SelectionMaster>();
                vote.AddComponent<AudioSource>();
                master.titleLabel = Label("Title", vote);
                master.label = Label("Question", vote);
                master.timeLabel = Label("Countdown", vote);
                // The background is a root object of its own, not a child of the event object.
                master.backround = Make("Background", 0, 0).AddComponent<SpriteRenderer>();
                master.box1 = Box(master, "Answer 1", -5);
                master.box2 = Box(master, "Answer 2", 5);
                break;
            case "Prize":
                PrizeMaster prizes = Make("Prizes", 0, 8).AddComponent<PrizeMaster>();
                prizes.timeLabel = Label("Journey", prizes.gameObject);
                // Eight rewards, one per kind, spaced 2 apart from x −7 to 7 at y −7. They are
                // built straight into the scene, not as prefabs.
                prizes.circceli = Reward(AttachmentKind.CircularSaw, -7);
                prizes.plow = Reward(AttachmentKind.Plow, -5);
                prizes.propeller = Reward(AttachmentKind.Propeller, -3);
                prizes.superHorn = Reward(AttachmentKind.Horn, -1);
                prizes.headlamp = Reward(AttachmentKind.Lamp, 1);
                prizes.tool = Reward(AttachmentKind.Tool, 3);
                prizes.cushion = Reward(AttachmentKind.Cushion, 5);
                prizes.damage = Reward(AttachmentKind.Damage, 7);
                break;
        }
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent. With no
        // parent the object is a root, and the next scene load removes it unless it is kept.
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static TextMeshPro Label(string name, GameObject parent) => Make(name, 0, 0, parent.transform).AddComponent<TextMeshPro>();

    static void Trigger(GameObject target, float radius)
    {
        CircleCollider2D trigger = target.AddComponent<CircleCollider2D>();
        trigger.radius = radius;
        trigger.isTrigger = true;
    }

    static SelectionBox Box(SelectionMaster master, string name, float x)
    {
        GameObject parent = Make(name, x, 0);
        // The SelectionBox sits on a child that carries the trigger of radius 2, while its two
        // labels are siblings of that child under the named parent.
        SelectionBox box = Make(name + " box", 0, 0, parent.transform).AddComponent<SelectionBox>();
        box.master = master;
        box.answerLabel = Label(name + " label", parent);
        box.infoLabel = Label(name + " info", parent);
        Trigger(box.gameObject, 2);
        return box;
    }

    static GameObject Reward(AttachmentKind kind, float x) => Pickup(Make(kind + " prize", x, -7), kind);

    /// <summary>
    /// A prefab that scrolls with the road.
    /// </summary>
    static GameObject Item(string name)
    {
        // As a prefab, the item does not wake or play until it is instantiated. When it is copied,
        // the rb and sr set below are pointed at the copy's own components.
        GameObject item = Engine.Prefab(name);
        Stuff stuff = item.AddComponent<Stuff>();
        stuff.rb = item.AddComponent<Rigidbody2D>();
        stuff.sr = item.AddComponent<SpriteRenderer>();
        return item;
    }

    static GameObject ObstacleItem(string name, params AttachmentKind[] breakers)
    {
        GameObject item = Item(name);
        // A solid circle of radius 1, so contacts with it send OnCollisionEnter2D rather than
        // trigger messages.
        item.AddComponent<CircleCollider2D>().radius = 1;
        Obstacle obstacle = item.AddComponent<Obstacle>();
        obstacle.destructibleWith.AddRange(breakers);
        obstacle.explosionPrefab = Engine.Prefab("Explosion");
        // The debris particle system is a child, so instantiating the obstacle copies it along.
        Make("Debris", 0, 0, item.transform).AddComponent<ParticleSystem>();
        return item;
    }

    /// <summary>
    /// A pickup holding an attachment of that kind; the saw and the plow are bumpers that smash.
    /// </summary>
    static GameObject Pickup(GameObject pickup, AttachmentKind kind)
    {
        pickup.AddComponent<AttachmentPickup>();
        Attachment attachment = Make(kind.ToString(), 0, 0, pickup.transform).AddComponent<Attachment>();
        attachment.attachmentKind = kind;
        // Which kinds become bumpers follows AttachmentKind's declared order: each kind that
        // compares at or below Cushion is a bumper and the rest are hoods, so reordering that enum
        // changes the split.
        attachment.attachmentType = kind <= AttachmentKind.Cushion ? AttachmentType.Bumper : AttachmentType.Hood;
        attachment.offset = new Vector3(0, attachment.attachmentType == AttachmentType.Bumper ? .7f : 0);
        Trigger(attachment.gameObject, .5f);
        // Only the saw and the plow get BumperAttachment and AttachmentSounds; the other kinds
        // carry neither.
        if (kind == AttachmentKind.CircularSaw || kind == AttachmentKind.Plow)
        {
            attachment.gameObject.AddComponent<BumperAttachment>();
            AttachmentSounds sounds = attachment.gameObject.AddComponent<AttachmentSounds>();
            sounds.hitSound = new AudioClip("crash", .5f);
            sounds.gotSound = new AudioClip("got it", .5f);
            sounds.lostSound = new AudioClip("lost it", .5f);
        }
        return pickup;
    }
}
