/*
 * Integration tests that start the game with Host.Launch and play it through text commands sent to
 * Host.Run, capturing console output to check sounds, scene changes and labels. The constructor
 * relaunches before every test, and the static helpers build on Play: Honk presses and releases a
 * horn, MoveTo teleports a car onto a target and lets it react, ShowPrizes forces the prize scene,
 * and Drive starts a drive level. Game objects are reached through BlackBoard and
 * FindObjectsOfType, so a scene must have run for a wait before its objects are looked up.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game is one world of static state, as in the engine: tests play it one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as the host does and plays it through the host's commands.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Host.Launch();
        // The short wait lets the first scene run before any test looks up its objects.
        Play("wait 0.1");
    }

    /// <summary>
    /// Read from BlackBoard on every access, so it always refers to the manager of the current
    /// launch.
    /// </summary>
    static DriveGameManager Manager => BlackBoard.DriveGameManager;

    /// <summary>
    /// Indexes the manager's car list; Car(2) exists even when only two players joined, as the
    /// first test shows.
    /// </summary>
    static CarController Car(int n) => Manager.cars[n];

    /// <summary>
    /// First throws when no instance exists, so a lookup made before its scene has loaded fails the
    /// test.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().First();

    /// <summary>
    /// Runs host commands and returns what they wrote out.
    /// </summary>
    static string Play(params string[] commands)
    {
        // The current writer is saved so it can be put back once the commands have run.
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            foreach (string command in commands)
            {
                Host.Run(command);
            }
        }
        finally
        {
            // Restoring in finally keeps a failing command from leaving later tests writing into
            // this StringWriter.
            System.Console.SetOut(console);
        }
        // Output of all commands comes back as one string, so callers search it for substrings
        // rather than matching lines.
        return output.ToString();
    }

    /// <summary>
    /// Holds the horn for 0.05 s and then releases it; the returned output covers the press, the
    /// hold and the release.
    /// </summary>
    static string Honk(int n) => Play("Honk" + n + " 1", "wait 0.05", "Honk" + n + " 0");

    static string MoveTo(int n, Component target)
    {
        Car(n).transform.position = target.transform.position;
        // The 0.1 s wait lets the car's contacts with the target take effect, and any sounds they
        // play end up in the result.
        return Play("wait 0.1");
    }

    static void ShowPrizes(string prize)
    {
        // The prize string is set before the scene change; it holds space-separated names, so
        // "plow tyyny" shows Plow and Cushion.
        Manager.currentPrize = prize;
        Manager.GoToPrizeScene();
        Play("wait 0.1");
    }

    /// <summary>
    /// Skips pickups whose attachment is empty and throws if no pickup offers the requested kind.
    /// </summary>
    static AttachmentPickup Pickup(AttachmentKind kind) =>
        Object.FindObjectsOfType<AttachmentPickup>().First(p => p.attachment && p.attachment.attachmentKind == kind);

    /// <summary>
    /// Returns the owner's own list, so counts read after a wait reflect the latest swaps.
    /// </summary>
    static List<Attachment> Carried(int n) => Car(n).GetComponent<AttachmentOwner>().attachments;

    /// <summary>
    /// Starts a drive and plays its first frame, in which the road already moves.
    /// </summary>
    static void Drive(float distance)
    {
        Manager.StartDriveLevel(new DriveLevelData { distance = distance });
        Play("wait 0.02");
    }

    [Fact]
    public void CarsThatHonkTogetherOnTheStartBoxStartTheFirstDrive()
    {
        // Both cars drive up onto the start box for a second and then stop there.
        Play("Vertical0 1", "Vertical1 1", "wait 1", "Vertical0 0", "Vertical1 0", "wait 1");
        Transform camera = Find<StartMenuCamera>().transform;
        string output = Play("Honk0 1", "Honk1 1", "wait 1");
        Assert.Contains("new game", output);
        // After a new game starts, the camera has moved up.
        Assert.True(camera.position.y > 0);

        Assert.Contains("== Drive scene ==", Play("wait 1.1"));
        Assert.Equal(2, Manager.GetCarCount());
        // Only the two cars that honked take part, and the third car is deactivated.
        Assert.False(Car(2).gameObject.activeSelf);
        Assert.Equal(300, Manager.goalDistance);
    }

    [Fact]
    public void TheHornWaitsOutItsCooldownAndAHornAttachmentGivesTheLongerSuperHorn()
    {
        Assert.Contains("sound: horn", Honk(0));
        // A second honk made right after the first is blocked by the cooldown.
        Assert.DoesNotContain("sound: horn", Honk(0));
        Play("wait 0.4");
        // After 0.4 s more the horn sounds again.
        Assert.Contains("sound: horn", Honk(0));

        ShowPrizes("superhorn");
        MoveTo(0, Pickup(AttachmentKind.Horn));
        Play("wait 0.4");
        Assert.Contains("sound: super horn", Honk(0));
        Play("wait 0.5");
        // 0.55 s after a super horn, no horn of either kind sounds, so its cooldown is longer than
        // the plain one.
        Assert.DoesNotContain("horn", Honk(0));
        Play("wait 0.3");
        Assert.Contains("sound: super horn", Honk(0));
    }

    [Fact]
    public void TheRoadScrollsItemsAndTheWaterFollowsUntilTheKillLine()
    {
        Drive(300);
        // The spawner's gaps start near its start interval of 20 units: one item in the first 28.
        Play("wait 1.4");
        Assert.Single(Object.FindObjectsOfType<Stuff>());
        Play("wait 1.6");

        // The waits add up to 3.02 s, which is 181 frames at 60 per second: at 20 units per second
        // that is 181 × 20 / 60 ≈ 60.33 units traveled, and at 15 units per second the water is at
        // 45.25.
        Assert.Equal(181 * 20 / 60f, Manager.traveledDistance, 2);
        Assert.Equal(181 * 15 / 60f, Manager.waterPosition, 2);
        Stuff[] items = Object.FindObjectsOfType<Stuff>();
        // Items move down at -20, the same speed as the road.
        Assert.Contains(items, item => item.rb.velocity.y == -20);
        Assert.All(items, item => Assert.True(item.transform.position.y > BlackBoard.KillLine.transform.position.y - 1));
    }

    [Fact]
    public void TheMinimapAndTheWaterShowHowFarTheCaravanAndTheWaterAre()
    {
        Drive(300);
        Play("wait 5");

        // 5.02 s is 301 frames, giving about 100.33 units traveled and 75.25 units for the water.
        float traveled = 301 * 20 / 60f, water = 301 * 15 / 60f;
        Minimap minimap = Find<Minimap>();
        // Traveled distance maps onto the minimap from -4 up to 4 across the 300-unit goal: here
        // -4 + 8 × 100.33 / 300 ≈ -1.32.
        Assert.Equal(-4 + 8 * traveled / 300, minimap.caravan.position.y, 3);
        // 75.25 / 300 × 2.15 + 1.5 ≈ 2.039.
        Assert.Equal(water / 300 * 2.15f + 1.5f, minimap.water.localScale.x, 3);
        // The water visual sits lower the further the caravan is ahead: -12 + (75.25 - 100.33) ×
        // 0.05 ≈ -13.25.
        Assert.Equal(-12 + (water - traveled) * .05f, Find<WaterVisual>().transform.localPosition.y, 3);
    }

    [Fact]
    public void ACarTakesAnAttachmentAndSwapsItBackIntoAPickupOfTheSameType()
    {
        ShowPrizes("plow circceli");
        string output = MoveTo(0, Pickup(AttachmentKind.Plow));
        Attachment plow = Carried(0).Single();

        Assert.Contains("sound: got it", output);
        Assert.Equal(AttachmentKind.Plow, plow.attachmentKind);
        Assert.Equal(Car(0).transform, plow.transform.parent);
        // A taken attachment is parented to the car and placed at the car's position plus its own
        // offset.
        Assert.Equal(Car(0).transform.position + plow.offset, plow.transform.position);
        Assert.True(plow.GetComponent<Collider2D>().enabled);

        AttachmentPickup saw = Pickup(AttachmentKind.CircularSaw);
        output = MoveTo(0, saw);

        Assert.Contains("sound: lost it", output);
        Assert.Equal(AttachmentKind.CircularSaw, Carried(0).Single().attachmentKind);
        // The dropped plow goes into the saw's pickup, tilted, with its collider off, and that
        // pickup cannot be taken from right away.
        Assert.Same(plow, saw.attachment);
        Assert.Equal(saw.transform, plow.transform.parent);
        Assert.NotEqual(0, plow.transform.localEulerAngles.z);
        Assert.False(plow.GetComponent<Collider2D>().enabled);
        Assert.False(saw.canPickup());
    }

    [Fact]
    public void ACarHoldsOneAttachmentOfEachTypeAndCannotRetakeADropForHalfASecond()
    {
        ShowPrizes("plow circceli headlamp");
        MoveTo(0, Pickup(AttachmentKind.Lamp));
        MoveTo(0, Pickup(AttachmentKind.Plow));
        // Lamp and plow are different kinds, so the car carries both.
        Assert.Equal(2, Carried(0).Count);

        AttachmentPickup saw = Pickup(AttachmentKind.CircularSaw);
        MoveTo(0, saw);
        Car(0).transform.position = Vector3.zero;
        Play("wait 0.1");
        // About 0.2 s after the drop, touching the pickup again leaves the saw in place.
        MoveTo(0, saw);
        Assert.Contains(Carried(0), a => a.attachmentKind == AttachmentKind.CircularSaw);

        Car(0).transform.position = Vector3.zero;
        Play("wait 0.4");
        // More than 0.5 s after the drop, the car takes the plow back, and the count stays at two
        // because the saw is dropped in exchange.
        MoveTo(0, saw);
        Assert.Contains(Carried(0), a => a.attachmentKind == AttachmentKind.Plow);
        Assert.Equal(2, Carried(0).Count);
    }

    [Fact]
    public void ABumperSmashesTheObstaclesThatListItsKindOnly()
    {
        ShowPrizes("plow");
        MoveTo(0, Pickup(AttachmentKind.Plow));
        Drive(300);
        StuffSpawner spawner = Find<StuffSpawner>();
        // The obstacle appears two units above the car.
        Vector3 ahead = Car(0).transform.position + new Vector3(0, 2);

        GameObject tree = Object.Instantiate(spawner.treePrefab[0], ahead, Quaternion.identity);
        string output = Play("wait 0.05");
        // A plow does not smash trees: no crash sound and no particles.
        Assert.DoesNotContain("sound: crash", output);
        Assert.False(tree.GetComponentInChildren<ParticleSystem>().isPlaying);
        Object.Destroy(tree);

        GameObject rock = Object.Instantiate(spawner.rockPrefab[0], ahead, Quaternion.identity);
        output = Play("wait 0.05");
        // A rock is smashed: a crash sound plays, its particles start, and an explosion is
        // spawned.
        Assert.Contains("sound: crash", output);
        Assert.True(rock.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "Explosion(Clone)");
    }

    [Fact]
    public void APaintShopPaintsTheCarThatTouchesItWithAPair()
    {
        PainShop shop = Find<PainShop>();
        string output = MoveTo(0, shop);

        SpriteRenderer[] paint = Car(0).GetComponentsInChildren<SpriteRenderer>();
        int first = shop.paintShops.IndexOf(paint[0].sprite);
        Assert.True(first >= 0);
        // The car's two sprites are consecutive paint entries, wrapping around: if the first is
        // the last entry, the second is entry 0.
        Assert.Equal(shop.paintShops[(first + 1) % shop.paintShops.Count], paint[1].sprite);
        Assert.Contains("sound: spray", output);
    }

    [Fact]
    public void AtTheGoalTheEndPieceComesAndACarTouchingItLoadsTheEvent()
    {
        // A 20-unit drive at 20 units per second reaches its goal after about a second, so the end
        // piece exists after 1.05 s.
        Drive(20);
        Play("wait 1.05");
        Stuff end = Object.FindObjectsOfType<Stuff>().Single(s => s.endStuff);
        Assert.Equal(Manager.GetCurrentEvent().backgroundSprite, end.sr.sprite);

        string output = Play("wait 2");
        Assert.Contains("== Event scene ==", output);
        // Contact with the end piece can last for several frames, yet the event scene loads only
        // once.
        Assert.Single(Regex.Matches(output, "== Event scene =="));
        Assert.True(Manager.freeMove);
    }

    [Fact]
    public void ThePlayersHonkOnAnAnswerToGetItsFeedbackAndPrize()
    {
        // With a single active car, one honk settles the vote.
        Manager.SetActiveCarsAndReset(new List<CarController> { Car(0) });
        Manager.StartDriveLevel(new DriveLevelData());
        Manager.ToEvent();
        Play("wait 0.1");
        EventData data = Manager.GetCurrentEvent();
        SelectionMaster master = Find<SelectionMaster>();

        // Output of the move and of the honk are joined so the feedback line can be found in
        // either.
        string output = MoveTo(0, master.box2) + Honk(0);
        Assert.Equal(data.prize2, Manager.currentPrize);
        Assert.Contains("Question: " + data.feedback2, output);
        Assert.Contains("== Prize scene ==", Play("wait 5"));
    }

    [Fact]
    public void AVoteNeedsEveryPlayerHonkingOnTheSameBox()
    {
        Manager.SetActiveCarsAndReset(new List<CarController> { Car(0), Car(1) });
        Manager.StartDriveLevel(new DriveLevelData());
        Manager.ToEvent();
        Play("wait 0.1");
        SelectionMaster master = Find<SelectionMaster>();

        MoveTo(0, master.box1);
        MoveTo(1, master.box2);
        Honk(0);
        Honk(1);
        // With the two cars on different boxes, no prize is chosen, and the box shows how many
        // honks are still missing.
        Assert.Equal("", Manager.currentPrize);
        Assert.Equal("1 more honks!", master.box1.infoLabel.text);

        MoveTo(1, master.box1);
        Honk(0);
        Honk(1);
        Assert.Equal(Manager.GetCurrentEvent().prize1, Manager.currentPrize);
    }

    [Fact]
    public void ThePrizesShowAndTheArrowMovesTheMapToTheNextDrive()
    {
        ShowPrizes("plow tyyny");
        Assert.Equal(new[] { "Plow", "Cushion" }, Object.FindObjectsOfType<Attachment>().Select(a => a.gameObject.name));

        string output = Play("arrow", "wait 1.1");
        Assert.Contains("== Drive scene ==", output);
        // One step of the map moves progress by a quarter and raises the goal distance from 300 to
        // 400.
        Assert.Equal(.25f, BlackBoard.mapManager.progress);
        Assert.Equal(400, Manager.goalDistance);
    }

    [Fact]
    public void TheArrowAndTheTimeoutStartTheNextDriveOnlyOnce()
    {
        ShowPrizes("");
        // The arrow comes 14.6 s into the prize scene, close to the timeout, yet only one drive
        // scene starts.
        string output = Play("wait 14.6", "arrow", "wait 2");

        Assert.Single(Regex.Matches(output, "== Drive scene =="));
        Assert.Equal(.25f, BlackBoard.mapManager.progress);
    }

    [Fact]
    public void TheMapsLastStepEndsTheJourneyWithEveryCarBackOnTheStartScene()
    {
        Manager.SetActiveCarsAndReset(new List<CarController> { Car(0) });
        // At 0.75, the next arrow press is the map's last step.
        BlackBoard.mapManager.progress = .75f;
        ShowPrizes("");
        string output = Play("arrow", "wait 1.1");

        Assert.Contains("== Start scene ==", output);
        Assert.Equal(0, BlackBoard.mapManager.progress);
        // Back on the start scene, all four cars are counted again.
        Assert.Equal(4, Manager.GetCarCount());
    }

    [Fact]
    public void TheStartBoxAsksForTheMissingHornsAndForgetsACarThatLeaves()
    {
        StartBox box = Find<StartBox>();
        // Both cars are placed on the start box, one on each side.
        Car(0).transform.position = new Vector3(-1, 5);
        Car(1).transform.position = new Vector3(1, 5);
        Play("wait 0.1");
        Honk(0);
        // With one of the two cars honking, the box asks for one more.
        Assert.StartsWith("1 more horns!", box.textMesh.text);

        Car(1).transform.position = new Vector3(1, -5);
        Play("wait 2.1");
        // After car 1 leaves and 2.1 s pass, only one car is counted.
        Assert.Equal(1, Manager.GetCarCount());
    }

    [Fact]
    public void TheEngineSoundStartsAndFollowsTheRoadSpeedUntilItIsDestroyed()
    {
        StartupKolonel kolonel = Find<StartupKolonel>();
        AudioSource engine = kolonel.GetComponent<AudioSource>();
        Assert.Contains("sound: engine", Play("wait 2"));
        // The engine idles at a pitch of 0.6.
        Assert.Equal(.6f, engine.pitch);

        Drive(300);
        // During a drive the pitch rises to 0.6 + 1.4 / 3 ≈ 1.067.
        Assert.Equal(.6f + 1.4f / 3, engine.pitch, 3);

        kolonel.DestroySelf();
        // DestroySelf stops the sound at once, while the object itself is gone only after the next
        // frame.
        Assert.False(engine.isPlaying);
        Play("wait 0.02");
        Assert.Empty(Object.FindObjectsOfType<StartupKolonel>());
    }

    [Fact]
    public void EffectsSpinPulsePulsateAndFade()
    {
        Transform star = Find<Spin>().transform;
        float angle = star.localEulerAngles.z;
        Play("wait 1");
        // The star turns 300 degrees per second.
        Assert.Equal(angle + 300, star.localEulerAngles.z, 1);
        // The pulse scale goes back and forth between 0.7 and 1.1, following the sine of the game
        // time.
        Assert.Equal(.9f + .2f * Mathf.Sin(Time.time), Find<Pulse>().transform.localScale.x, 3);

        Drive(300);
        GameObject sign = new GameObject("Sign");
        SpriteRenderer sprite = sign.AddComponent<SpriteRenderer>();
        sign.AddComponent<Hide>().visible = true;
        Play("wait 0.25");
        // A visible Hide has brought the sprite's alpha to 0.5 after 0.25 s.
        Assert.Equal(.5f, sprite.color.a, 2);
        Assert.NotEqual(new Vector3(-10, 0), Find<Pulsate>().transform.localPosition);

        Transform bush = Object.Instantiate(Find<Pulsate>().gameObject).transform;
        bush.localEulerAngles = new Vector3(0, 0, 30);
        Play("wait 0.1");
        // A copy of the bush keeps its 30-degree rotation, drifting less than 0.1 degrees in 0.1
        // s.
        Assert.InRange(bush.localEulerAngles.z, 30, 30.1f);
    }

    [Fact]
    public void TempMovePlayerDrivesAndHonksForPlayerZero()
    {
        GameObject mover = new GameObject("Mover");
        mover.AddComponent<Rigidbody2D>();
        mover.AddComponent<AudioSource>();
        mover.AddComponent<AttachmentOwner>().honkHorn = new AudioClip("test horn", .3f);
        mover.AddComponent<TempMovePlayer>();

        string output = Play("Horizontal0 1", "Honk0 1", "wait 0.5");
        // A positive horizontal input moves the mover to the right.
        Assert.True(mover.transform.position.x > 0);
        // Holding the horn for 0.5 s plays the owner's horn clip only once.
        Assert.Single(Regex.Matches(output, "test horn"));
    }

    [Fact]
    public void AnEmptyPrefabSlotHalvesTheSpawnersWait()
    {
        Drive(300);
        StuffSpawner spawner = Find<StuffSpawner>();
        GameObject[] rocks = spawner.rockPrefab, trees = spawner.treePrefab, specials = spawner.specialPrefab;
        // Every wait is 10 units of road, 0.5 s: the empty slot at 10 units makes the next one come at 15, not 20.
        spawner.randomInterval = 0;
        spawner.startInterval = spawner.endInterval = 10;
        spawner.rockPrefab = spawner.treePrefab = spawner.specialPrefab = new GameObject[] { null };
        Play("wait 0.6");
        // Null prefab slots spawn nothing.
        Assert.Empty(Object.FindObjectsOfType<Stuff>());

        spawner.rockPrefab = rocks;
        spawner.treePrefab = trees;
        spawner.specialPrefab = specials;
        // 0.85 s after setup, past the 15-unit mark at 0.75 s, the restored prefabs have spawned
        // an item.
        Play("wait 0.25");
        Assert.NotEmpty(Object.FindObjectsOfType<Stuff>());
    }
}
