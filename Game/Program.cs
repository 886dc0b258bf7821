// The start: does the host's part for the scripts in src/. It builds the prefabs and scenes that the
// scripts name, setting serialized fields as a scene file would, runs frames and reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main calls Setup, asks for the Start scene and runs one frame, then loops: each typed line goes
/// to Command, and View prints the state again afterwards, also after a line that did not parse.
/// Setup hands prefabs and scene builders to the engine, and a builder runs only when a frame ends
/// with a load pending, so its objects appear after that frame. BuildVillage wires the village by
/// writing private fields through Set, so a field name that no longer exists gives a
/// NullReferenceException while the scene is built, not at compile time.
/// </summary>
public static class Program {

    public static void Main() {
        // Numbers then print with a dot in View and parse with one in int.Parse, whatever the
        // machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Setup();
        SceneManager.LoadScene("Start");
        // LoadScene only marks the scene, and this frame builds it at its end and runs each Start,
        // so the first View already shows the start screen.
        Engine.Frame();
        Console.WriteLine(View());
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!Command(line)) {
                    return;
                }
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine("Commands: axis NAME VALUE, run N, click LABEL, quit");
            }
            Console.WriteLine(View());
        }
    }

    /// <summary>
    /// Registers the prefabs that the scripts load or are handed, and the scenes that they load.
    /// </summary>
    public static void Setup() {
        // A root with the NameTag script, an Image child and a Text child; registering unlists it,
        // so only its copies ever run.
        GameObject nameTag = new GameObject("NameTag");
        nameTag.AddComponent<NameTag>();
        Child("Name tag", nameTag).AddComponent<Image>();
        Child("Name", nameTag).AddComponent<Text>();
        Engine.RegisterPrefab("NameTag", nameTag);
        // The label is empty, and click matches by label, so a copy can be clicked only after its
        // Text is given one.
        Engine.RegisterPrefab("ui/OptionButton", Button("Option", ""));
        // One person prefab per standing, registered under the value's name, which is how
        // BuildVillage's Resources.Load calls find them; a name that matches no value falls
        // through to files under Resources/.
        foreach (Person.SocialStanding standing in Enum.GetValues<Person.SocialStanding>()) {
            GameObject person = Figure(standing.ToString(), 0, 0);
            Set(person.AddComponent<Person>(), "standing", standing);
            person.AddComponent<AudioSource>();
            person.AddComponent<CircleCollider2D>().radius = 0.3f;
            Engine.RegisterPrefab(standing.ToString(), person);
        }

        Engine.RegisterScene("Start", () => {
            StartScreen screen = new GameObject("Start screen").AddComponent<StartScreen>();
            // The label is Start, so the command click Start reaches OnMouseClick.
            Button("Start button", "Start").GetComponent<Button>().onClick.AddListener(screen.OnMouseClick);
        });
        Engine.RegisterScene("GGJ-2018-FirstTestScene", BuildVillage);
        Engine.RegisterScene("Win", () => {
            GameObject priest = Figure("Priest", 0, 0);
            priest.AddComponent<Animator>();
            Set(priest.AddComponent<animationControllerWin>(), "animat", new AnimationClip { length = 1.5f });
            priest.AddComponent<WinLooseScreen>();
        });
        Engine.RegisterScene("Lose", () => new GameObject("Lose screen").AddComponent<losebehavior>());
    }

    private static void BuildVillage() {
        GameObject world = new GameObject("World") { tag = "World" };
        world.AddComponent<Grid>();
        Set(world.AddComponent<World>(), "dayLength", 60f);
        Child("Tilemap", world).AddComponent<Tilemap>().cellBounds = new BoundsInt { xMin = -8, yMin = -6, xMax = 8, yMax = 6 };

        GameObject player = Figure("Player", 0, -4);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Set(player.AddComponent<Player>(), "speed", 2f);
        // Reach keeps local position zero, so it follows the player; its trigger circle of default
        // radius 0.5 meets a person's 0.3 circle when the centres are closer than 0.8, and the
        // church's radius 1 when closer than 1.5.
        GameObject reach = Child("Reach", player);
        reach.AddComponent<CircleCollider2D>().isTrigger = true;
        reach.AddComponent<interactTrigger>();
        reach.AddComponent<PlayerCollider>();

        GameObject church = Figure("Church", 0, 2);
        // Both loads read files under Resources/, and a missing file leaves the sprite or clip
        // null.
        church.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("chathedral");
        church.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/nailing");
        church.AddComponent<CircleCollider2D>().radius = 1;
        church.AddComponent<Church>();
        // The walls stand at x = -9 and 9, one unit past the tilemap's x bounds.
        Figure("Wall", -9, 1).AddComponent<Wall>();
        Figure("Wall", 9, -1).AddComponent<Wall>();

        PersonFactory factory = new GameObject("PersonFactory").AddComponent<PersonFactory>();
        // Each array holds a single prefab, found by a name that Setup registered.
        Set(factory, "artisans", new[] { Resources.Load<GameObject>("ARTISAN") });
        Set(factory, "peaseants", new[] { Resources.Load<GameObject>("POOR") });
        Set(factory, "nobles", new[] { Resources.Load<GameObject>("NOBLE") });
        Set(factory, "totalNumberOfPeople", 8);

        GameObject blackScreen = new GameObject("Black screen");
        // Opaque black, so View lists it until its alpha is 0.
        blackScreen.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        GameObject days = new GameObject("DayManager");
        days.AddComponent<AudioSource>();
        Set(days.AddComponent<DayManager>(), "blackScreen", blackScreen);
        GameObject dialog = new GameObject("Dialog");
        dialog.AddComponent<Dialog>();
        Child("Popup", dialog).tag = "popup";
        GameObject clock = new GameObject("Clock");
        clock.AddComponent<Text>();
        clock.AddComponent<Clock>();
        GameObject favor = new GameObject("Favor");
        // The UI Slider is named in full because the plain Slider on the next line is a different
        // type, the global one.
        favor.AddComponent<UnityEngine.UI.Slider>();
        favor.AddComponent<Slider>();
    }

    /// <summary>
    /// Carries out one typed command; false on quit.
    /// </summary>
    public static bool Command(string line) {
        // Splitting into at most two parts keeps the rest of the line as one argument, so a click
        // label may contain spaces.
        string[] words = line.Trim().Split(' ', 2);
        switch (words[0]) {
            case "axis":
                string[] axis = words[1].Split(' ');
                // For example, axis Horizontal -1 sets the value that Input.GetAxis returns until
                // it is set again.
                Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "run":
                // Each frame advances 0.02 s times timeScale, so run 50 is one second of game time
                // at scale 1; a count of 0 or less runs nothing.
                for (int i = int.Parse(words[1]); i > 0; i--) {
                    Engine.Frame();
                }
                break;
            case "click":
                // A click happens within a frame.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentInChildren<Text>().text == words[1]);
                if (button == null) {
                    Console.WriteLine("No button \"" + words[1] + "\"");
                    break;
                }
                // Listeners run before the frame, so a scene load that they ask for takes effect
                // at that frame's end.
                button.onClick.Invoke();
                Engine.Frame();
                break;
            case "quit":
                return false;
            default:
                throw new FormatException();
        }
        return true;
    }

    /// <summary>
    /// What is on screen: the scene's name, then each active object that shows something.
    /// </summary>
    public static string View() {
        // Each active object appears once, through its Transform, in the order of the engine's
        // live list.
        StringBuilder view = new StringBuilder("== " + Engine.scene);
        foreach (GameObject obj in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)) {
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            Text text = obj.GetComponent<Text>();
            UnityEngine.UI.Slider slider = obj.GetComponent<UnityEngine.UI.Slider>();
            if (sprite != null) {
                Vector3 at = obj.transform.position;
                // For example, the player at the start prints as Player at (0.00, -4.00), followed
                // by any true animator parameters, flipped, and a scale other than 1.
                view.AppendFormat("\n{0} at ({1:0.00}, {2:0.00})", obj.name, at.x, at.y).Append(sprite.sprite == null ? "" : " " + sprite.sprite);
                view.Append(string.Concat(obj.GetComponent<Animator>()?.trueBools.Select(b => " " + b) ?? []));
                view.Append(sprite.flipX ? " flipped" : "").Append(obj.transform.localScale.x != 1 ? " scale " + obj.transform.localScale.x.ToString("0.00") : "");
            }
            // A missing Image makes the lifted comparison false, as does a fully transparent one.
            if (obj.GetComponent<Image>()?.color.a > 0) {
                view.Append("\n" + obj.name);
            }
            // Text on or under a Button shows in brackets, as a label that click can match; other
            // text shows only when it is not transparent.
            if (text != null && obj.GetComponentInParent<Button>() != null) {
                view.Append("\n[" + text.text + "]");
            } else if (text?.color.a > 0) {
                view.Append("\n\"" + text.text.Replace("\n", ", ") + "\"");
            }
            if (slider != null) {
                view.AppendFormat("\n{0}: {1:0.00}", obj.name, slider.value);
            }
        }
        return view.ToString();
    }

    private static GameObject Child(string name, GameObject parent) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static GameObject Figure(string name, float x, float y) {
        GameObject figure = new GameObject(name);
        figure.transform.position = new Vector3(x, y, 0);
        figure.AddComponent<SpriteRenderer>();
        return figure;
    }

    private static GameObject Button(string name, string label) {
        GameObject button = new GameObject(name);
        button.AddComponent<Button>();
        Child("Label", button).AddComponent<Text>().text = label;
        return button;
    }

    /// <summary>
    /// Non-public fields are included so private serialized fields can be set; the value's type
    /// must fit the field, or SetValue throws ArgumentException.
    /// </summary>
    private static void Set(object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
