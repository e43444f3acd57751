// The example host: starts the game on the engine stand-in, runs typed commands as a player's input and
// prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Host
{
    /// <summary>
    /// One simulated frame lasts 1/30 s; every Engine.Frame call advances by this much, and in real
    /// time the host sleeps (int)(33.33) = 33 ms after each frame.
    /// </summary>
    private const float FrameTime = 1f / 30;
    /// <summary>
    /// Caps RunFrames at minimum + 600 frames (20 s of game time past the minimum), so a motion
    /// that never ends cannot hold one command forever.
    /// </summary>
    private const int MaxFramesPerCommand = 600;
    /// <summary>
    /// The "hit" command puts a plain item 2 m ahead of the person; Place replaces this distance
    /// for crossing dragons.
    /// </summary>
    private const float HitDistance = 2;

    private readonly TextWriter output;
    private readonly bool realTime;

    // realTime paces frames at 30 a second, as the menus' clouds drift by the wall clock
    public Host(TextWriter output, bool realTime)
    {
        this.output = output;
        this.realTime = realTime;
    }

    /// <summary>
    /// The builders must be registered before LoadLevel asks for the menu level; the first printout
    /// comes only after at least two frames have run and the screen has settled.
    /// </summary>
    public void Start()
    {
        Scenes.Register();
        Engine.LoadLevel((int)GameController.LevelNumber.Menu);
        RunFrames(2);
        PrintScreen();
    }

    // Runs one command; false once the game has ended.
    public bool Execute(string line)
    {
        // Splitting drops empty entries, so "  click   Play " gives ["click", "Play"]. A blank
        // line runs no frames, prints nothing and keeps the session going.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        // The rest of the words are rejoined with single spaces, so a multi-word button label
        // survives runs of spaces between its words.
        string argument = string.Join(" ", words.Skip(1));

        // The switch on the command word is case-sensitive: "Click" falls to the usage message.
        switch (words[0])
        {
            case "click":
                Click(words.Skip(1).ToArray());
                break;
            case "swipe":
                Swipe(argument);
                break;
            case "key":
                KeyCode key;
                // Parsing ignores case, so "key escape" gives Escape; Enum.TryParse also accepts a
                // number in place of a name.
                if (!Enum.TryParse(argument, true, out key))
                    return Fail("no key " + argument);
                Engine.PressKey(key);
                RunFrames(2);
                break;
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" mean half a second whatever the machine's
                // locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    return Fail("wait takes seconds");
                // Seconds become whole frames, never fewer than one: "wait 1" gives 30 frames, and
                // "wait 0.01" rounds 0.3 to 0, which is raised to 1; negative values also give 1.
                RunFrames(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
                break;
            case "hit":
                Obstacle.ObstacleType type;
                // Unity's bool conversion of Instance is false when no person exists, so hits are
                // refused outside a run.
                if (!Enum.TryParse(argument, true, out type) || !PersonController.Instance)
                    return Fail("hit takes an obstacle type, during a run");
                Obstacle item = Place(type, HitDistance);
                if (item == null)
                    return Fail("the run's items hold no " + type);
                // on until the person has come to it
                RunFrames(2 + Mathf.CeilToInt((item.transform.position.z - PersonController.Instance.transform.position.z) / (PersonController.Instance.ForwardMovingSpeed * FrameTime)));
                break;
            case "quit":
                return false;
            default:
                return Fail("commands: click TEXT [N] | click X Y | swipe left|right|up|down | key NAME | wait SECONDS | hit TYPE | quit");
        }

        PrintScreen();
        // A quit raised by the game during the command's frames ends the read loop in Main.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Usage errors print their message and return true, so a bad command never ends the session.
    /// </summary>
    private bool Fail(string message)
    {
        output.WriteLine(message);
        return true;
    }

    private void Click(string[] words)
    {
        float x, y;
        int n = 1;
        // Exactly two numbers are taken as a screen point, so a button labelled "3" cannot be
        // clicked as "click 3 4".
        if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            Engine.Click(new Vector2(x, y));
        }
        else
        {
            // A trailing integer picks the Nth control with that text: "click Buy 3" clicks the
            // third "Buy". When the last word is not an integer, TryParse sets n to 0; Skip(-1)
            // then skips nothing and the first match is used. An explicit 0 or a negative number
            // gives the same result.
            if (words.Length > 1 && int.TryParse(words[words.Length - 1], out n))
                words = words.Take(words.Length - 1).ToArray();
            string text = string.Join(" ", words);
            // Matching is against the whole label, ignoring case, in the order Engine.Controls
            // lists the controls.
            GUI.Control control = Engine.Controls.Where(c => string.Equals(c.Text, text, StringComparison.OrdinalIgnoreCase)).Skip(n - 1).FirstOrDefault();
            if (control == null)
            {
                // No frames run when nothing matches, but Execute still prints the screen.
                Fail("nothing drawn as \"" + text + "\"");
                return;
            }
            Engine.Click(control.Center);
        }
        RunFrames(2);
    }

    // A one-finger swipe through the screen's centre; touch positions start at the bottom left.
    private void Swipe(string direction)
    {
        Vector2 step;
        switch (direction)
        {
            case "left": step = new Vector2(-80, 0); break;
            case "right": step = new Vector2(80, 0); break;
            case "up": step = new Vector2(0, 80); break;
            case "down": step = new Vector2(0, -80); break;
            default:
                // An unknown direction prints usage and runs no frames.
                Fail("swipe left|right|up|down");
                return;
        }

        // The five 80-pixel moves cover 400 px; starting 2.5 steps back centres the path, so
        // "left" begins 200 px right of centre and ends 200 px left of it.
        var position = new Vector2(Screen.width / 2f, Screen.height / 2f) - 2.5f * step;
        // The touch begins, moves once in each of five frames with deltaPosition equal to the
        // step, then ends: seven frames in all before the settling frames. The Began and Ended
        // touches carry a zero delta.
        Frame(new Touch { position = position, phase = TouchPhase.Began });
        for (int i = 0; i < 5; i++)
        {
            position += step;
            Frame(new Touch { position = position, deltaPosition = step, phase = TouchPhase.Moved });
        }
        Frame(new Touch { position = position, phase = TouchPhase.Ended });
        RunFrames(2);
    }

    /// <summary>
    /// Called with no arguments, params passes an empty array, so frames run by RunFrames report no
    /// touches.
    /// </summary>
    private void Frame(params Touch[] touches)
    {
        Engine.SetTouches(touches);
        Engine.Frame(FrameTime);
        if (realTime)
            Thread.Sleep((int)(FrameTime * 1000));
    }

    // As the road places things: a copy of that type's item from the run's list, that far ahead of the person, in
    // its stripe and at its level (an arc open in the first other stripe), through InitObstacle. A crossing dragon goes
    // as far ahead as it starts to cross. Null when the list holds no such item.
    public static Obstacle Place(Obstacle.ObstacleType type, float distance)
    {
        // The first template in the run's obstacle list with that type is used.
        Obstacle template = ItemsProperties.Instance.obstacles.Find(o => o.Type == type);
        if (template == null)
            return null;
        // A template carrying ConstantMotion is taken as a crossing dragon; in the scenes these
        // are DragonLeft and DragonRight, each also carrying a DragonController with
        // acrossStartDistance 40.
        if (template.GetComponent<ConstantMotion>() != null)
            distance = template.GetComponent<DragonController>().acrossStartDistance;

        PersonController person = PersonController.Instance;
        var place = new GameObject("Placed");
        // The new item hangs under a fresh holder set at the person's z plus the distance.
        place.transform.position = new Vector3(0, 0, person.transform.position.z + distance);
        var item = (Obstacle)UnityEngine.Object.Instantiate(template);
        item.transform.parent = place.transform;
        // Templates are kept inactive, so the copy has to be activated along with its children.
        item.gameObject.SetActiveRecursively(true);
        item.Stripe = person.Stripe;
        item.Height = person.Level;
        // Every stripe is listed as free except the person's own: a person in stripe 0 leaves [-1,
        // 1].
        item.FreeStripes = new List<int> { -1, 0, 1 };
        item.FreeStripes.Remove(person.Stripe);
        item.InitObstacle(null);
        return item;
    }

    // Runs at least that many frames, and on until no level is loading and no motion runs.
    private void RunFrames(int minimum)
    {
        // The count starts at 1, so minimum 2 means frames 1 and 2 always run before any early
        // stop.
        for (int frames = 1; frames <= minimum + MaxFramesPerCommand && !Engine.QuitRequested; frames++)
        {
            int loads = Engine.LevelLoads;
            Frame();
            // A change in Engine.LevelLoads over one frame marks a load; the controls printed at
            // that point are the ones drawn in the frame just before it.
            bool loaded = Engine.LevelLoads != loads;
            if (loaded)
            {
                output.WriteLine("-- last frame before level {0} loaded:", Application.loadedLevel);
                PrintControls();
            }
            // The loop stops only once the minimum is met and the last frame loaded nothing, no
            // load is pending and no Motion exists. A load in frame 2 therefore forces at least a
            // third frame.
            if (frames >= minimum && !loaded && !Application.isLoadingLevel && !Engine.FindAll<Motion>().Any())
                break;
        }
    }

    private void PrintControls()
    {
        foreach (GUI.Control control in Engine.Controls)
            output.WriteLine(control);
    }

    private void PrintRun(PersonController person)
    {
        output.WriteLine("View {0} through {1}", PersonController.PersonView, GameController.ActiveCamera.name);
        output.WriteLine("Person in stripe {0} at level {1}", person.Stripe, person.Level);
        float z = person.transform.position.z;
        // Only items past the person's z are listed, nearest first; the {0:0} format rounds each
        // distance to whole metres.
        foreach (Obstacle item in Engine.FindAll<Obstacle>().Where(o => o.transform.position.z > z).OrderBy(o => o.transform.position.z))
            output.WriteLine("Ahead {0:0} m: {1} in stripe {2} at level {3}, free stripes [{4}]", item.transform.position.z - z, item.Type, item.Stripe,
                             item.Height, string.Join(", ", item.FreeStripes));
    }

    private void PrintScreen()
    {
        output.WriteLine("-- level {0}:", Application.loadedLevel);
        PrintControls();
        // Disabled GUIText and GUITexture objects are left out, so the printout shows only what is
        // enabled.
        foreach (GUIText text in Engine.FindAll<GUIText>().Where(t => t.enabled))
            output.WriteLine("GUIText {0} \"{1}\" font {2}", text.name, text.text, text.font == null ? "none" : text.font.name);
        foreach (GUITexture texture in Engine.FindAll<GUITexture>().Where(t => t.enabled))
            output.WriteLine("GUITexture {0} \"{1}\" at {2} scale {3}", texture.name, texture.texture == null ? "" : texture.texture.name,
                             texture.transform.localPosition, texture.transform.localScale);
        if (PersonController.Instance)
            PrintRun(PersonController.Instance);
        foreach (string line in Debug.Lines)
            output.WriteLine("log: " + line);
        // Clearing the log after printing means each log line appears once, after the command that
        // produced it.
        Debug.Lines.Clear();
    }
}
