// The engine's part for the start: builds a level's objects in code with the references its scene would
// hold, then feeds typed commands (frames, input, collisions, UI clicks, inspector values) to the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // Loads level 0 to 9 and returns every object it built, by name, shown or hidden.
    public static Dictionary<string, GameObject> Load(int level)
    {
        // LoadLevel empties the engine's scene and resets the clock and input. It has to come
        // first, because each new GameObject joins the scene as it is constructed.
        Application.LoadLevel(level);
        var all = new Dictionary<string, GameObject>();
        GameObject Make(string name, string tag = "Untagged", bool active = true)
        {
            // A hidden object still joins the scene, but Find and the frame loop pass over it
            // until something shows it.
            var g = new GameObject(name) { tag = tag, activeSelf = active };
            all[name] = g;
            return g;
        }
        // Levels group by level mod 3: 1, 4 and 7 pick someone up, 2, 5 and 8 drop someone, and 3,
        // 6 and 9 glide. Level 0 holds only the plane.
        bool pickup = level % 3 == 1, drop = level > 0 && level % 3 == 2, glide = level > 0 && level % 3 == 0;

        var manager = Make("GameManager").AddComponent<GameManager>();
        var uiObject = Make("UI");
        var ui = uiObject.AddComponent<UIController>();
        ui.LevelCompletePanel = Make("LevelCompletePanel", active: false);
        ui.LevelFailedPanel = Make("LevelFailedPanel", active: false);
        var failedText = Make("LevelFailedText").AddComponent<Text>();
        failedText.enabled = false;
        manager.UIController = uiObject;
        manager.Level_clockTime = 120;
        manager.allowTimer = true;
        // The chained assignment gives all three fields one shared empty array; only the pickup
        // branch below puts real objects in them.
        manager.Vehicles = manager.Cams = manager.LoadPoints = new GameObject[0];

        var plane = Make("Plane");
        plane.transform.position = new Vector3(0, glide ? 40 : 0, 0);
        plane.AddComponent<BoxCollider>();
        plane.AddComponent<AeroplaneUserControl2Axis>();
        var c17 = plane.AddComponent<C17Controller>();
        c17.LocalAnimator = plane.AddComponent<Animator>();
        c17.RampDoors = plane.AddComponent<Animation>();
        c17.RampDoors.AddClip(new AnimationClip { length = 2 }, "RampDoorsOpen");

        var camera = Make("Camera");
        var follow = camera.AddComponent<SmoothFollow>();
        // The camera follows the plane unless a later branch retargets it to the car or the
        // glider, so only level 0 and the drop levels keep the plane.
        follow.ui_con = uiObject;
        follow.target = plane.transform;

        if (pickup || drop)
        {
            var person = Make("Person");
            person.transform.position = new Vector3(10, 0, 20);
            person.AddComponent<BoxCollider>();
            person.AddComponent<Animator>();
            person.AddComponent<AudioSource>();
            ui.person = person;
        }
        if (pickup)
        {
            var car = Make("Car", "Car");
            car.AddComponent<BoxCollider>();
            car.AddComponent<Rigidbody>();
            car.AddComponent<VehicleCollision>();
            car.AddComponent<ControlScript>();
            ui.car = car;
            follow.target = car.transform;
            // Every pickup level also builds the person, so ui.person is already set.
            ui.person.AddComponent<GoToCar>().targetCar = car;
            var wheel = Make("Wheel");
            wheel.transform.position = new Vector3(1, 0, 1);
            wheel.AddComponent<CarWheelScript>();
            // The spark tracks the wheel through this transform; the tests move and turn the wheel
            // and find the spark matching it.
            Make("Spark").AddComponent<SparkScript>().target = wheel.transform;
            var tireMark = Make("TireMark");
            // Both vertices start fully opaque, the mesh setter stores a copy of this array, and
            // done marks the tire mark finished before the first frame.
            tireMark.AddComponent<MeshFilter>().mesh.colors = new[] { new Color(0, 0, 0, 1), new Color(0, 0, 0, 1) };
            tireMark.AddComponent<Renderer>();
            tireMark.AddComponent<TireMarkScript>().done = true;
            Make("PickupPoint", "PickupPoint").AddComponent<BoxCollider>();
            var car2 = Make("Car2");
            car2.AddComponent<Rigidbody>().isKinematic = true;
            manager.Vehicles = new[] { car, car2 };
            // Cam2 starts hidden, ready for the hand-over to show it in place of the main camera.
            manager.Cams = new[] { camera, Make("Cam2", active: false) };
            manager.LoadPoints = new[] { Make("LoadPoint1"), Make("LoadPoint2") };
            manager.LoadPoints[0].AddComponent<BoxCollider>();
            // The second load point's collider starts off, so an enter command naming it delivers
            // nothing until the hand-over turns it on.
            manager.LoadPoints[1].AddComponent<BoxCollider>().enabled = false;
        }
        if (glide)
        {
            var glider = Make("Glider");
            glider.transform.position = new Vector3(0, 800, 0);
            glider.AddComponent<Rigidbody>();
            glider.AddComponent<AudioSource>();
            glider.AddComponent<ParaglideController>().speedFactor = 10;
            Make("GliderBody").transform.position = glider.transform.position;
            Make("LandZone", "LandZone").AddComponent<BoxCollider>();
            var paraglider = glider.AddComponent<ParagliderCollision>();
            paraglider.diver = glider.AddComponent<Animator>();
            paraglider.Game_Manager = manager.gameObject;
            paraglider.mainCam = camera;
            paraglider.levelFailedText = failedText;
            paraglider.fallAudio = new AudioClip();
            paraglider.splashSound = new AudioClip();
            paraglider.Splash = Make("Splash", active: false);
            paraglider.checkpoints = new[] { Make("Checkpoint1", "Checkpoint"), Make("Checkpoint2", "Checkpoint") };
            foreach (var checkpoint in paraglider.checkpoints) checkpoint.AddComponent<BoxCollider>();
            Make("CheckpointSound").AddComponent<AudioSource>();
            // Only glide levels fill this in, and UIController.Update reads the parachute flags
            // only while it is set.
            ui.paraglider = paraglider;
            follow.target = glider.transform;
        }
        return all;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes float.Parse and ChangeType read a dot as the decimal point on
        // any machine, e.g. 1.5 in a tilt command.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first argument picks the level, 0 when absent. This parse sits outside the loop's
        // catch, so a bad level number ends the program.
        var all = Scene.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("Level " + Application.loadedLevel + ": " + string.Join(" ", all.Keys));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces split as one, and a blank line gives no words and is skipped.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Bad numbers, too few words and unknown objects, components, classes or fields are
            // reported, and the loop goes on; other exceptions are not caught here.
            try { Command(all, w); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Too few words show up as an index past the array's end, e.g. move Car 1 2
                // reading a missing fifth word.
                Console.WriteLine(e is IndexOutOfRangeException ? "missing values for " + w[0] : e.Message);
            }
        }
    }

    public static void Command(Dictionary<string, GameObject> all, string[] w)
    {
        // An unknown name throws ArgumentException, which Main reports.
        GameObject Get(string name) => all.TryGetValue(name, out var g) ? g : throw new ArgumentException("no object named " + name);
        Vector3 At(int i) => new Vector3(float.Parse(w[i]), float.Parse(w[i + 1]), float.Parse(w[i + 2]));
        switch (w[0])
        {
            case "run": Engine.Step(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "axis": Input.axes[w[1]] = float.Parse(w[2]); break;
            case "button": if (w[2] == "1") Input.buttons.Add(w[1]); else Input.buttons.Remove(w[1]); break;
            case "tilt": Input.acceleration = At(1); break;
            case "move": Get(w[1]).transform.position = At(2); break;
            case "turn": Get(w[1]).transform.eulerAngles = At(2); break;
            case "hit":
            case "enter":
                // Scripts that have not started yet get Start before the message, so a message
                // sent right after loading finds them set up.
                Engine.StartPending();
                var other = Get(w[2]);
                // hit A B gives A an OnCollisionEnter whose Collision names B; enter A B gives A
                // an OnTriggerEnter with B's collider.
                var target = Get(w[1]);
                // The engine's physics delivers nothing from a hidden object or a collider that is off.
                if (other.activeSelf && other.collider && other.collider.enabled)
                    target.SendMessage(w[0] == "hit" ? "OnCollisionEnter" : "OnTriggerEnter", w[0] == "hit" ? new Collision { gameObject = other } : other.collider);
                break;
            case "click": Engine.StartPending(); Get("UI").SendMessage(w[1]); break;
            case "set":
                // A dash sets a static field of the class named next. Otherwise the third word
                // names a component found on the object by its class name.
                object owner = w[1] == "-" ? null : Get(w[1]).GetComponent(w[2]) ?? throw new ArgumentException(w[1] + " has no " + w[2]);
                var type = owner?.GetType() ?? typeof(GameManager).Assembly.GetType(w[2]) ?? throw new ArgumentException("no class " + w[2]);
                var field = type.GetField(w[3], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                    ?? throw new ArgumentException(w[2] + " has no field " + w[3]);
                // ChangeType reads the text as the field's type, e.g. true for a bool or 1.03 for
                // a float.
                field.SetValue(owner, Convert.ChangeType(w[4], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "show":
                var g = Get(w[1]);
                var text = g.GetComponent<Text>();
                // A destroyed object is still in the name table, so show reports it as destroyed;
                // the text part appears only for an object with a Text component.
                Console.WriteLine(g.name + (!g ? " destroyed" : g.activeSelf ? " active" : " hidden") + " position " + g.transform.position
                    + " angles " + g.transform.eulerAngles + (text ? " text \"" + text.text + "\"" + (text.enabled ? " shown" : " hidden") : ""));
                break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }
}
