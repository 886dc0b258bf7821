// One short test a job, through the start's own scenes and the stand-in's frame loop, then the rules
// that the jobs rest on. The engine's state is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
    private const string village = "GGJ-2018-FirstTestScene";
    private readonly StringWriter sounds = new StringWriter();
    private readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Runs before each test: it sends standard output into sounds and standard error into log,
    /// resets the engine with Program.Setup, and sets the time scale and the three input axes back
    /// to rest. The engine's state is static, so without this a pause or a held axis left by one
    /// test would carry into the next.
    /// </summary>
    public JobTests() {
        Console.SetOut(sounds);
        Console.SetError(log);
        Program.Setup();
        Time.timeScale = 1;
        foreach (string axis in new[] { "Horizontal", "Vertical", "Interact" }) {
            Input.SetAxis(axis, 0);
        }
    }

    /// <summary>
    /// Every step of a test goes through Program.Command as text, such as "run N", "axis Name
    /// value" or "click Label".
    /// </summary>
    private static void Run(string command) {
        Program.Command(command);
    }

    /// <summary>
    /// Loads a scene and then runs one frame, so its objects exist before a test looks for them.
    /// </summary>
    private static void Load(string scene) {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Run("run 1");
    }

    private static T Find<T>() where T : Object {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Places the player 0.6 below the target and runs one frame, so the two touch before the
    /// target is returned.
    /// </summary>
    private static T Approach<T>() where T : Interactable {
        T target = Find<T>();
        Find<Player>().transform.position = target.transform.position + new Vector3(0, -0.6f, 0);
        Run("run 1");
        return target;
    }

    /// <summary>
    /// Holds Interact at 1 for exactly one frame and then releases it, so each call counts as one
    /// press.
    /// </summary>
    private static void Interact() {
        Run("axis Interact 1");
        Run("run 1");
        Run("axis Interact 0");
    }

    /// <summary>
    /// Reads the label Text of every Button in the scene, so tests can compare a dialog's choices
    /// as plain strings.
    /// </summary>
    private static string[] Buttons() {
        return Object.FindObjectsOfType<Button>().Select(b => b.GetComponentInChildren<Text>().text).ToArray();
    }

    /// <summary>
    /// Sounds are printed as lines on standard output, so the last sound played is the last line
    /// after trimming the trailing newline.
    /// </summary>
    private string LastSound() {
        return sounds.ToString().Trim().Split('\n').Last();
    }

    [Fact]
    public void StartButtonLoadsTheVillage() {
        Load("Start");
        Run("click Start");
        Assert.Equal(village, Engine.scene);
        Assert.NotNull(Find<Player>());
    }

    [Fact]
    public void ClockShowsTheWorldsDaysHoursAndMinutes() {
        Load(village);
        // The clock should read day 0, hour 1 after 150 frames, and its label must use the same
        // minute that GetTime returns.
        Run("run 150");
        int[] time = Find<World>().GetTime();
        Assert.Equal(new[] { 0, 1 }, time.Take(2));
        Assert.Equal("Days: 0\nHours: 1\nMinutes: " + time[2], Find<Clock>().GetComponent<Text>().text);
    }

    [Fact]
    public void GetTimeSplitsScaledTimeIntoDayHourMinute() {
        Load(village);
        // The expected split fits a 60-unit day and a 2.5-unit hour: 128.75 is 2 × 60 plus 8.75,
        // and 8.75 is 3 × 2.5 plus 1.25, which is half an hour, or 30 minutes.
        Find<World>().totalTime = 128.75f;
        Assert.Equal(new[] { 2, 3, 30 }, Find<World>().GetTime());
    }

    [Fact]
    public void AxesWalkTheFlippedPlayerAndDepthFollowsY() {
        Load(village);
        Player player = Find<Player>();
        Run("axis Horizontal 1");
        Run("run 10");
        // Ten frames with Horizontal at 1 give x = 0.4, or 0.04 per frame.
        Assert.Equal(0.4f, player.transform.position.x, 3);
        Assert.True(player.GetComponent<Animator>().GetBool("WalkingRight"));
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Run("axis Horizontal 0");
        Run("run 1");
        Assert.Equal(new[] { "IdleRight" }, player.GetComponent<Animator>().trueBools);
        // Sprites sort by height. At y = 1.234, depth is 123 and sortingOrder is -123. A sprite
        // with a Wall gets 369 instead.
        foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>()) {
            int depth = Mathf.RoundToInt(sprite.transform.position.y * 100);
            Assert.Equal(sprite.GetComponent<Wall>() != null ? depth * 3 : -depth, sprite.sortingOrder);
        }
    }

    [Fact]
    public void AxisOutsideRangeIsRefusedAndVelocityStays() {
        Load(village);
        // Vertical at 1 sets the upward velocity. Horizontal at 2 is then out of range: it must
        // log an error and leave the velocity.y of 2 as it was.
        Run("axis Vertical 1");
        Run("run 1");
        Run("axis Horizontal 2");
        Run("run 1");
        Assert.Contains("Improper movement input", log.ToString());
        Assert.Equal(2, Find<Player>().GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void NameTagShowsOnApproachAndHidesOnLeaving() {
        Load(village);
        Person person = Approach<Person>();
        Player player = Find<Player>();
        Assert.Same(person.gameObject, player.touching.gameObject);
        Assert.True(person.GetComponentInChildren<Text>().color.a > 0);
        // Moving the player to (20, 20) takes it out of contact, so touching clears and the name
        // tag's alpha goes back to 0.
        player.transform.position = new Vector3(20, 20, 0);
        Run("run 1");
        Assert.Null(player.touching);
        Assert.Equal(0, person.GetComponentInChildren<Text>().color.a);
    }

    [Fact]
    public void InteractOpensChoicesAndAClickClosesThem() {
        Load(village);
        Approach<Person>();
        Interact();
        Assert.Equal(new[] { "Ask for Donations", "Give Them Money", "Preach", "Cancel" }, Buttons());
        // The choice dialog pauses the game, and Cancel must close it, remove its buttons and set
        // the time scale back to 1.
        Assert.Equal(0, Time.timeScale);
        Run("click Cancel");
        Assert.False(Dialog.dialogObj.activeSelf);
        Assert.Empty(Dialog.dialogObj.transform.Cast<Transform>().Single());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DeclarationIsNailedOnceUntilTheChurchResets() {
        Load(village);
        Church church = Approach<Church>();
        Interact();
        Run("click Nail Declaration");
        Assert.Equal("sound: nailing", LastSound());
        Assert.Equal("chathedral_posted", church.GetComponent<SpriteRenderer>().sprite.name);
        // Nailing changes favor by only a small amount, somewhere in -0.1 to 0.3. After that the
        // church offers only Cancel until reset brings back its sprite and its one option.
        Assert.InRange(Find<Player>().favor, -0.1f, 0.3f);
        Interact();
        Assert.Equal(new[] { "Cancel" }, Buttons());
        church.reset();
        Assert.Equal("chathedral", church.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Single(church.Options);
    }

    [Fact]
    public void VillagerOptionsMoveFavorByAttributeLessRollWithTheirGrunt() {
        Load(village);
        Person person = Approach<Person>();
        Player player = Find<Player>();
        // Each villager option is paired with the attribute it rolls against, and favor is set to
        // 0 before each one so its result can be checked on its own.
        foreach ((string option, float attribute) in new[] { ("Ask for Donations", person.charitability), ("Give Them Money", person.pride), ("Preach", person.patience) }) {
            player.favor = 0;
            Interact();
            Run("click " + option);
            // Preaching first plays one of the priest clips, numbered 1 to 12. The favor change
            // and the grunt only come after the 80 frames that follow.
            if (option == "Preach") {
                Assert.Matches("^sound: priest([1-9]|1[0-2])a$", LastSound());
                Run("run 80");
            }
            // The result lies between attribute - 1 and attribute, and its sign picks the grunt: 0
            // or more gives the agreeable one.
            Assert.InRange(player.favor, attribute - 1, attribute);
            Assert.Equal(player.favor >= 0 ? "sound: louder agreeable grunt" : "sound: disgruntled grunt", LastSound());
        }
    }

    [Fact]
    public void VillagersAreNamedHiddenOnCellsApartAndOffTheChurch() {
        Load(village);
        Person[] people = Object.FindObjectsOfType<Person>();
        string[] names = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "names.txt")).Split('\n');
        Vector3 church = Find<Church>().transform.position;
        // There must be eight villagers, on whole-number cells with x from -8 to 7 and y from -6
        // to 5, at least 2.5 from the church and at least 3 from each other. Each is named from
        // names.txt, and each name tag starts hidden.
        Assert.Equal(8, people.Length);
        foreach (Person person in people) {
            Vector3 at = person.transform.position;
            Assert.Contains(person.name, names);
            Assert.Equal(person.name, person.GetComponentInChildren<Text>().text);
            Assert.Equal(0, person.GetComponentInChildren<Text>().color.a);
            Assert.Equal((MathF.Round(at.x), MathF.Round(at.y)), (at.x, at.y));
            Assert.InRange(at.x, -8, 7);
            Assert.InRange(at.y, -6, 5);
            Assert.True(Vector2.Distance(at, church) >= 2.5f);
            Assert.All(people.Where(other => other != person), other => Assert.True(Vector2.Distance(other.transform.position, at) >= 3));
        }
    }

    [Fact]
    public void NewDayRingsTheBellResetsAndResumesWithTheRooster() {
        Load(village);
        Church church = Approach<Church>();
        Interact();
        Run("click Nail Declaration");
        Vector3[] places = Object.FindObjectsOfType<Person>().Select(p => p.transform.position).ToArray();
        // Starting from 59.9, ten frames carry the time past 60 and into the next day.
        Find<World>().totalTime = 59.9f;
        Run("run 10");
        // At nightfall the bell tolls and the screen goes black while the game is paused. The
        // church is reset, the player is moved back to y = -4 and the villagers are placed again.
        // After 80 more frames the rooster crows and play resumes.
        Assert.Equal("sound: Single Bell Toll", LastSound());
        Assert.Contains("\nBlack screen", Program.View());
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("chathedral", church.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-4, Find<Player>().transform.position.y);
        Assert.NotEqual(places, Object.FindObjectsOfType<Person>().Select(p => p.transform.position));
        Run("run 80");
        Assert.Equal("sound: rooster crow", LastSound());
        Assert.DoesNotContain("Black screen", Program.View());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FavorWinsOrLosesAndTheSliderShowsIt() {
        Load(village);
        // The slider mirrors favor, a favor of 1 loads Win and a favor of -1 loads Lose.
        Find<Player>().favor = 0.5f;
        Run("run 1");
        Assert.Equal(0.5f, Find<UnityEngine.UI.Slider>().value);
        Find<Player>().favor = 1;
        Run("run 1");
        Assert.Equal("Win", Engine.scene);
        Load(village);
        Find<Player>().favor = -1;
        Run("run 1");
        Assert.Equal("Lose", Engine.scene);
    }

    [Fact]
    public void DayElevenLosesEvenWithWinningFavor() {
        Load(village);
        // 660 is eleven 60-unit days, and reaching that day means a loss even with a favor of 1.
        Find<World>().totalTime = 660;
        Find<Player>().favor = 1;
        Run("run 1");
        Assert.Equal("Lose", Engine.scene);
    }

    [Fact]
    public void WinFigureTurnsWingedAfterTheClipsAndGrowsToTwenty() {
        // The time scale is set to 0 before loading, so the checks below must still pass while
        // scaled time is stopped.
        Time.timeScale = 0;
        Load("Win");
        Transform priest = Find<animationControllerWin>().transform;
        // After 490 frames no animator bool should be set yet. By 890 frames transition must be
        // on, the figure scaled to 20 and its local y between 6.2 and 6.4.
        Run("run 490");
        Assert.Empty(priest.GetComponent<Animator>().trueBools);
        Run("run 400");
        Assert.True(priest.GetComponent<Animator>().GetBool("transition"));
        Assert.InRange(priest.localScale.x, 20, 20.1f);
        Assert.InRange(priest.localPosition.y, 6.2f, 6.4f);
    }
}
