// The player's input: one command a line, turned into what Unity's player would do (UI events,
// physics messages, car motion), then one frame (wait runs its own frames).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one text command against the objects Player lists and, unless the command is wait, quit or
/// unknown, follows it with exactly one Frame, so a command's effects and the scripts they wake up
/// show together in the next Show.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Set only by `air on|off` and cleared by Reset; Frame reads it on every frame to set each
    /// wheel's isGrounded, so the state lasts across commands until changed.
    /// </summary>
    static bool air;

    /// <summary>A new start (Boot.Start): wheels on the ground.</summary>
    internal static void Reset()
    {
        // Boot.Start calls this before loading anything, so a new start never inherits airborne
        // wheels from an earlier run in the same process.
        air = false;
    }

    /// <summary>
    /// Every number parsed from a command, and every slider value Show prints, uses this culture,
    /// so "0.5" means one half whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Runs one command and returns what it prints (possibly empty).</summary>
    public static string Run(string line)
    {
        // At most three pieces: the command, its first argument and the rest of the line kept
        // whole, so `type NAME hello world` passes "hello world" as one text; the rest is trimmed
        // below because extra spaces can remain at its start.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (w.Length == 0) return "";
        // Missing pieces stay null, which Need turns into "missing argument" before any handler
        // runs.
        string name = w.Length > 1 ? w[1] : null, rest = w.Length > 2 ? w[2].Trim() : null;
        string output;
        // Cases that break fall through to the single Frame below; wait, quit and unknown commands
        // return directly and add no extra frame.
        switch (w[0])
        {
            case "tap": output = Need(name) ?? Tap(name); break;
            case "slide": output = Need(name, rest) ?? Slide(name, rest); break;
            case "toggle": output = Need(name) ?? Toggle(name); break;
            case "type": output = Need(name, rest) ?? Type(name, rest); break;
            case "drive": output = Need(name, rest) ?? Drive(name, rest); break;
            case "air": output = name == "on" || name == "off" ? Air(name == "on") : "usage: air on|off"; break;
            case "touch": output = Need(name) ?? Touch(name); break;
            case "hit": output = Need(name, rest) ?? Hit(name, rest); break;
            case "show": output = Show(); break;
            case "wait":
                if (!float.TryParse(name, NumberStyles.Float, Inv, out float seconds)) return "usage: wait SECONDS";
                // The frame count is the seconds divided by Player.Step, rounded; with a step of
                // 0.02, `wait 0.5` runs 25 frames, and zero or negative seconds run none.
                for (int i = (int)Math.Round(seconds / Player.Step); i > 0; i--) Frame();
                return "";
            case "quit":
                // No frame follows; Program's loop stops reading once Player.HasQuit is set.
                Application.Quit();
                return "";
            default: return "unknown command: " + w[0];
        }
        // The frame after the command lets the changed UI or car state run through the scripts
        // before the output is returned.
        Frame();
        return output;
    }

    /// <summary>
    /// Null when every argument is present, so the `??` in Run goes on to the handler; any null
    /// argument short-circuits it with the message instead.
    /// </summary>
    static string Need(params string[] args) => args.All(a => a != null) ? null : "missing argument";

    /// <summary>One frame of the player: the car moves by its velocity (physics), its wheels touch
    /// the ground unless `air on`, then the engine's frame.</summary>
    static void Frame()
    {
        // Wheels are set before the move so the scripts in Player.Frame see this frame's grounded
        // state; menus have no car and skip both steps.
        GameObject car = Car();
        if (car != null)
        {
            foreach (WheelCollider wheel in car.GetComponentsInChildren<WheelCollider>(true)) wheel.isGrounded = !air;
            // Velocity times step times timeScale: 10 units/s forward with a 0.02 step and
            // timeScale 1 moves 0.2 units a frame, and a paused game with timeScale 0 stays put.
            car.transform.position += car.GetComponent<Rigidbody>().velocity * (Player.Step * Time.timeScale);
        }
        Player.Frame();
    }

    // ---- finding things --------------------------------------------------------------------------

    static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>NAME is an object's name, or a path a/b/c: c's name, then b and a among its ancestors, in order.</summary>
    static bool Named(GameObject o, string name)
    {
        // The last part must be the object's own name; earlier parts are matched right to left
        // against its ancestors, skipping ancestors that match nothing.
        string[] parts = name.Split('/');
        if (o == null || o.name != parts[parts.Length - 1]) return false;
        // Example: "garageCanvas/btn_UnlockCar" matches btn_UnlockCar under unlockCarPanel under
        // garageCanvas, since i reaches -1 once garageCanvas is met further up.
        int i = parts.Length - 2;
        for (Transform t = o.transform.parent; t != null && i >= 0; t = t.parent)
            if (t.name == parts[i]) i--;
        return i < 0;
    }

    /// <summary>A component T on a live scene object called NAME: a preferred one (reachable), else an
    /// active one, else any.</summary>
    static T Find<T>(string name, out string error, Func<T, bool> preferred = null) where T : Component
    {
        // named and found are kept apart so the error tells "no such object" from "object without
        // this component".
        List<GameObject> named = Player.Objects.Where(o => Named(o, name)).ToList();
        List<T> found = named.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
        error = named.Count == 0 ? "no object named " + name : found.Count == 0 ? name + " has no " + typeof(T).Name : null;
        if (error != null) return null;
        // Order of choice: the first preferred component, then the first active one, then the
        // first found, so an inactive match is still returned and the caller reports why it fails.
        return found.FirstOrDefault(c => preferred != null && preferred(c)) ?? found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found[0];
    }

    /// <summary>
    /// The first active object tagged Player; null in the menus and while the car is inactive,
    /// which Drive and Obstacle report as no car.
    /// </summary>
    static GameObject Car() => Player.Objects.FirstOrDefault(o => o != null && o.activeInHierarchy && o.CompareTag("Player"));

    /// <summary>
    /// Returns the name of the nearest disabled Canvas on t itself or any ancestor, or null when
    /// every canvas above is enabled; Unreachable and Show both use it.
    /// </summary>
    static string DisabledCanvas(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return t.name;
        }
        return null;
    }

    /// <summary>Why a tap can't reach this control (null when it can): as Unity's input, it needs an
    /// active, enabled, interactable control, enabled canvases above it and an enabled EventSystem.</summary>
    static string Unreachable(Selectable s)
    {
        // Checks run from the control outward and the first failure is the reason reported, so an
        // inactive button under a disabled canvas reports "not active".
        if (!s.gameObject.activeInHierarchy) return s.name + " is not active";
        if (!s.enabled) return s.name + " is disabled";
        if (!s.IsInteractable()) return s.name + " is not interactable";
        string canvas = DisabledCanvas(s.transform);
        if (canvas != null) return "canvas " + canvas + " is disabled";
        // Tells a scene with no EventSystem object at all apart from one whose EventSystem exists
        // but leaves EventSystem.current null.
        if (!Player.Objects.Any(o => o != null && o.GetComponent<EventSystem>() != null)) return "no EventSystem in the scene";
        if (EventSystem.current == null) return "the EventSystem is disabled";
        return null;
    }

    static T Control<T>(string name, out string error) where T : Selectable
    {
        // Reachable controls are preferred, so of two same-named buttons where one is hidden, the
        // visible one is used.
        T control = Find<T>(name, out error, c => Unreachable(c) == null);
        // When only unreachable controls match, the chosen one's reason becomes the error and null
        // is returned.
        if (control != null) error = Unreachable(control);
        return error == null ? control : null;
    }

    // ---- UI --------------------------------------------------------------------------------------

    static string Tap(string name)
    {
        // error keeps the button's lookup reason; the collider path below discards its own error,
        // so a failed tap reports why the button was refused.
        Button button = Control<Button>(name, out string error);
        if (button != null)
        {
            button.Press();
            return "";
        }
        // Not a button but a 3D object with a collider: the tap is a mouse down on it.
        Collider collider = Player.Objects.Any(o => Named(o, name) && o.GetComponent<Button>() != null) ? null
            : Find<Collider>(name, out _, c => c.gameObject.activeInHierarchy && c.enabled);
        // Reached when no collider was found, or when an object of this name has a Button, which
        // keeps an unreachable button from being pressed through its collider.
        if (collider == null) return "tap " + name + ": " + error;
        // Find may fall back to an inactive or disabled collider when no enabled, active one
        // exists.
        if (!collider.gameObject.activeInHierarchy || !collider.enabled) return "tap " + name + ": it is not active";
        // Sent to the collider's object, so every script on it with OnMouseDown receives the tap.
        collider.gameObject.SendMessage("OnMouseDown");
        return "";
    }

    static string Slide(string name, string value)
    {
        // A bad number is reported as usage before the slider is looked up.
        if (!float.TryParse(value, NumberStyles.Float, Inv, out float v)) return "usage: slide NAME VALUE";
        Slider slider = Control<Slider>(name, out string error);
        if (slider == null) return "slide " + name + ": " + error;
        slider.value = v;
        return "";
    }

    static string Toggle(string name)
    {
        Toggle toggle = Control<Toggle>(name, out string error);
        if (toggle == null) return "toggle " + name + ": " + error;
        // Each call flips the current state, so two toggles in a row restore it.
        toggle.isOn = !toggle.isOn;
        return "";
    }

    static string Type(string name, string text)
    {
        InputField field = Control<InputField>(name, out string error);
        if (field == null) return "type " + name + ": " + error;
        // The whole text is replaced, not appended to.
        field.text = text;
        return "";
    }

    // ---- the car ---------------------------------------------------------------------------------

    static string Drive(string speedText, string angleText)
    {
        // Both numbers must parse or nothing changes.
        if (!float.TryParse(speedText, NumberStyles.Float, Inv, out float speed) || !float.TryParse(angleText, NumberStyles.Float, Inv, out float angle))
            return "usage: drive SPEED ANGLE";
        GameObject car = Car();
        if (car == null) return "drive: no car";
        // The car's forward turned by angle degrees about the up axis, times speed: `drive 10 90`
        // sends it toward its right at 10 units/s without turning its body; the motion itself
        // happens in Frame.
        car.GetComponent<Rigidbody>().velocity = Quaternion.AngleAxis(angle, Vector3.up) * car.transform.forward * speed;
        return "";
    }

    /// <summary>The wheels leave or touch the ground in the frame that follows (see Frame).</summary>
    static string Air(bool on)
    {
        // Only stored here; Frame applies it to the wheels.
        air = on;
        return "";
    }

    /// <summary>The collider called NAME, if the car can meet it now.</summary>
    static Collider Obstacle(string command, string name, out GameObject car, out Collider carCollider, out string error)
    {
        car = Car();
        // The car's collider is the first non-trigger collider on the car object itself; children
        // are not searched.
        carCollider = car != null ? car.GetComponents<Collider>().FirstOrDefault(c => !c.isTrigger) : null;
        // Errors come in order: lookup, inactive target, disabled collider, missing car or car
        // collider; each is prefixed with the command and name below.
        Collider target = Find<Collider>(name, out error, c => c.gameObject.activeInHierarchy && c.enabled);
        if (error == null && !target.gameObject.activeInHierarchy) error = name + " is not active";
        else if (error == null && !target.enabled) error = name + "'s collider is disabled";
        else if (error == null && carCollider == null) error = "no car";
        if (error != null) error = command + " " + name + ": " + error;
        return error == null ? target : null;
    }

    static string Touch(string name)
    {
        // Only triggers can be touched; solid colliders are for hit.
        Collider trigger = Obstacle("touch", name, out GameObject car, out Collider carCollider, out string error);
        if (trigger == null) return error;
        if (!trigger.isTrigger) return "touch " + name + ": it is not a trigger";
        Transform t = trigger.transform;
        // The car is first placed at the trigger so the enter handlers see it inside, then moved 5
        // units along the trigger's forward before the exits so it reads as passed through.
        car.transform.position = t.position;
        // Each side gets the other's collider, trigger first, as a trigger pass would deliver
        // them.
        trigger.gameObject.SendMessage("OnTriggerEnter", carCollider);
        car.SendMessage("OnTriggerEnter", trigger);
        car.transform.position = t.position + t.forward * 5f;
        trigger.gameObject.SendMessage("OnTriggerExit", carCollider);
        car.SendMessage("OnTriggerExit", trigger);
        return "";
    }

    static string Hit(string name, string speedText)
    {
        // A bad speed is reported before the target is looked up.
        if (!float.TryParse(speedText, NumberStyles.Float, Inv, out float speed)) return "usage: hit NAME SPEED";
        Collider target = Obstacle("hit", name, out GameObject car, out Collider carCollider, out string error);
        if (target == null) return error;
        // The same relative velocity, the car's forward times speed, goes into both messages; each
        // Collision names the other side's collider.
        Vector3 velocity = car.transform.forward * speed;
        target.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = carCollider, relativeVelocity = velocity });
        car.SendMessage("OnCollisionEnter", new Collision { collider = target, relativeVelocity = velocity });
        return "";
    }

    // ---- show ------------------------------------------------------------------------------------

    /// <summary>The scene's name, then each visible Text and Slider by path.</summary>
    static string Show()
    {
        // The first line is the scene's name; each later line is "path: value".
        List<string> lines = new List<string> { SceneManager.GetActiveScene().name };
        // Iterates a copy of Player.Objects, and null entries are skipped.
        foreach (GameObject o in Player.Objects.ToList())
        {
            // Hidden objects, and those under a disabled canvas, are left out, matching what a
            // player could see.
            if (o == null || !o.activeInHierarchy || DisabledCanvas(o.transform) != null) continue;
            Text text = o.GetComponent<Text>();
            // Newlines are escaped so every entry stays on one output line.
            if (text != null && text.enabled) lines.Add(Path(o) + ": " + text.text.Replace("\n", "\\n"));
            Slider slider = o.GetComponent<Slider>();
            // Up to three decimals with the invariant culture: 0.25 prints "0.25", 1 prints "1",
            // 0.12345 prints "0.123".
            if (slider != null && slider.enabled) lines.Add(Path(o) + ": " + slider.value.ToString("0.###", Inv));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
