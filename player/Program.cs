// The start: a console player that does the engine's part for the game's scripts. The engine scenes
// are not in the project, so it builds each scene's objects in code, fills the scripts' public
// fields, runs frames at the fixed step and takes typed commands from standard input, one a line.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// The path is both the key in Engine.scenes and what Start loads; Engine.Load names the scene
    /// by its file name without extension, so this scene reports itself as Splash.
    /// </summary>
    private const string Splash = "Assets/Escenas/Splash.unity";

    public static void Main()
    {
        // Start must run before any command: it resets the engine state and registers the scene
        // builders that Load and later scene changes look up.
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line);
    }

    /// <summary>A fresh start of the game on the Splash scene, its first frame run.</summary>
    public static void Start()
    {
        // Reset sets PlayerPrefs.prefs to null, so the next read reloads the saved file rather
        // than reusing the previous run's values in memory.
        Engine.Reset();
        // Builders are stored by path and run only when Load is called for that path; Load's
        // dictionary indexer throws KeyNotFoundException for a path not registered here.
        Engine.scenes[Splash] = ConstruyeSplash;
        // Both match scenes share one builder and differ only by the controller type, which
        // ConstruyePartida adds as a component and fills through reflection.
        Engine.scenes["Assets/Escenas/EscenaJuego.unity"] = () => ConstruyePartida(typeof(CanyonController));
        Engine.scenes["Assets/Escenas/Nivel1.unity"] = () => ConstruyePartida(typeof(CanyonControllerNiveles));
        Engine.Load(Splash);
        // Load only builds the objects, because Awake and Start run inside a frame, so this first
        // Frame starts the Splash scripts before any command is read.
        Engine.Frame();
    }

    /// <summary>Runs one command, then one frame (two when a scene was loaded, so that it starts).</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so several spaces separate words like one, and a blank line
        // gives no words and runs no frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "click":
                // An optional third word is the button's number, e.g. "click
                // SplashController.SeleccionNivel 3" calls SeleccionNivel(3) if the button
                // "SeleccionNivel 3" can be pressed.
                Click(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "key":
                // The word must name a KeyCode member, else Enum.Parse throws.
                KeyCode key = Enum.Parse<KeyCode>(w[1]);
                Engine.keys.Add(key);
                Engine.down.Add(key);
                // The key counts as pressed for GetKeyDown until the end of the next frame, where
                // down is cleared, and as held until this release fires: one step by default, so
                // "key Escape 0.5" holds it for 25 frames.
                Engine.Later(w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : Engine.Step, () => Engine.keys.Remove(key));
                break;
            case "wait":
                // The command's own frame, run after the switch, counts as the last one, so the
                // loop runs one fewer: "wait 1" rounds 1 / 0.02 to 50, runs 49 frames here and 1
                // below; a wait of one step or less runs only that one.
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.Step); i > 1; i--) Engine.Frame();
                break;
            case "hit":
            case "enter":
                // Find takes the newest object of a name, and Contact refuses the pair unless both
                // are active with enabled colliders; "hit" sends collision messages, "enter"
                // trigger messages.
                GameObject a = Engine.Find(w[1]), b = Engine.Find(w[2]);
                if (a == null || b == null || !Engine.Contact(a, b, w[0] == "enter")) Console.WriteLine("no contact between " + w[1] + " and " + w[2]);
                break;
            case "pause":
            case "resume":
                Engine.Pause(w[0] == "pause");
                break;
            case "show":
                // Words after "show" are joined back with single spaces into one full name, since
                // names such as "SeleccionNivel 3" contain a space; with no words every object is
                // listed.
                foreach (GameObject g in Engine.objects.Where(g => w.Length == 1 || g.name == string.Join(" ", w.Skip(1)))) Console.WriteLine(Describe(g));
                // Show, prefs and unknown commands return before the frame below, so they leave
                // the game state and time as they were.
                return;
            case "prefs":
                if (File.Exists(PlayerPrefs.file)) Console.Write(File.ReadAllText(PlayerPrefs.file));
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Load inside Frame only builds the new objects; the extra frame's Begin gives them Awake
        // and Start and their first updates.
        if (Engine.Frame()) Engine.Frame();
    }

    /// <summary>
    /// A UI button: the public method of the scene's script. A button object named after the method
    /// (and its number) must be on and interactable to be pressed.
    /// </summary>
    private static void Click(string target, string arg)
    {
        // The target must have the form Type.Method; the method name is also the button object's
        // name.
        string[] parts = target.Split('.');
        // The type is looked up by name in the game scripts' assembly; for an unknown name no
        // script matches and "no button" is printed.
        Type type = typeof(SplashController).Assembly.GetType(parts[0]);
        // Only scripts on active objects count, and the first one in object order receives the
        // call.
        Component script = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType() == type);
        // Trim drops the trailing space when there is no number, so the bare method name is looked
        // up; with a number it is "Method 3".
        GameObject button = Engine.Find((parts[1] + " " + arg).Trim());
        // A missing button object does not block the call; only a button that exists and is off or
        // not interactable does. A number is parsed and passed as the method's single int
        // argument.
        if (script == null || type.GetMethod(parts[1]) == null) Console.WriteLine("no button for " + target);
        else if (button != null && (!button.activeInHierarchy || !button.GetComponent<Button>().interactable)) Console.WriteLine("button " + button.name + " can't be pressed");
        else Engine.Send(script, parts[1], arg == null ? new object[0] : new object[] { int.Parse(arg) });
    }

    /// <summary>
    /// Gives one line per object: name, on/off, tag and transform, then velocity, text, anchored
    /// position, interactable and sprite, each only when the object has that component.
    /// </summary>
    private static string Describe(GameObject g)
    {
        Transform t = g.transform;
        string s = g.name + ": " + (g.activeInHierarchy ? "on" : "off") + " tag=" + g.tag + " pos=" + t.position + " rot=" + t.eulerAngles + " scale=" + t.localScale;
        if (g.GetComponent<Rigidbody>() is Rigidbody r) s += " vel=" + r.velocity + (r.isKinematic ? " kinematic" : "");
        if (g.GetComponent<Text>() is Text text) s += " text=\"" + text.text + "\"";
        if (g.GetComponent<RectTransform>() is RectTransform rect) s += " anchored=" + rect.anchoredPosition;
        if (g.GetComponent<Button>() is Button boton) s += " interactable=" + boton.interactable;
        // The null-conditional skips objects without an Image, and a null overrideSprite adds
        // nothing.
        if (g.GetComponent<Image>()?.overrideSprite is Sprite sprite) s += " sprite=" + sprite.name;
        return s;
    }

    private static void ConstruyeSplash()
    {
        var splash = new GameObject("SplashController").AddComponent<SplashController>();
        splash.panelNiveles = new GameObject("panelNiveles");
        // Twenty-four level buttons named "SeleccionNivel 1" to "SeleccionNivel 24", so click
        // finds each by its number; until a script sets interactable, click refuses them.
        splash.buttons = new Button[24];
        for (int i = 0; i < 24; i++)
        {
            splash.buttons[i] = Objeto("SeleccionNivel " + (i + 1), "Untagged", 0, 0, 0, typeof(Button)).GetComponent<Button>();
            // The buttons are parented to panelNiveles, so switching the panel off at the end
            // leaves every button inactive in the hierarchy and unclickable.
            splash.buttons[i].transform.parent = splash.panelNiveles.transform;
            splash.buttons[i].interactable = false;
        }
        // Each object is named after its type, so Rellena and Find can reach it by that name.
        foreach (Type t in new[] { typeof(AudioManager), typeof(AdmobController), typeof(CargarBanner), typeof(FacebookSDKController), typeof(InAnaliticaController), typeof(IncentivadoController) })
            Objeto(t.Name, "Untagged", 0, 0, 0, t);
        string servidor = Environment.GetEnvironmentVariable("ANALITICA_SERVIDOR");
        // When the variable is set, it overrides the analytics server field; when it is unset, the
        // script keeps its own value.
        if (servidor != null) Engine.Find("InAnaliticaController").GetComponent<InAnaliticaController>().servidor = servidor;
        // Rellena runs once all objects exist, so a field named after one of them gets that object
        // instead of a new one.
        Rellena();
        // The panel is turned off before any frame, so no script has had Awake yet and Disable
        // sends no OnDisable.
        splash.panelNiveles.SetActive(false);
    }

    /// <summary>EscenaJuego (CanyonController) and Nivel1 (CanyonControllerNiveles).</summary>
    private static void ConstruyePartida(Type canyon)
    {
        foreach (Type t in new[] { typeof(TextosIdiomas), typeof(AudioManager), typeof(CargarInter), typeof(PuntuacionController), canyon })
            Objeto(t.Name, "Untagged", 0, 0, 0, t);
        // The field is set before Rellena, which fills only null fields, so this button object
        // stays in it.
        Engine.Find("PuntuacionController").GetComponent<PuntuacionController>().nivel12Max = Objeto("NextLevelPulsado", "Untagged", 0, 0, 0, typeof(Button));
        Component controller = Engine.Find(canyon.Name).GetComponent(canyon);
        // ball and ballBlue are read by name from whichever controller type was passed, so both
        // controller classes need these public fields.
        canyon.GetField("ball").SetValue(controller, Bala("bola"));
        canyon.GetField("ballBlue").SetValue(controller, Bala("bolaAzul"));

        Objeto("canyonRojo1", "canyon", 0, 1, -20);
        // The red side sits at z = -20 and the blue at z = 20, turned 180 degrees about y to face
        // the red; each wheel object below gets its side's cannon.
        Objeto("canyonAzul1", "canyon", 0, 1, 20).transform.eulerAngles = new Vector3(0, 180, 0);
        Objeto("canyonRojo2", "Untagged", 0, 0.5f, -20, typeof(RotacionRuedas)).GetComponent<RotacionRuedas>().canyon = Engine.Find("canyonRojo1");
        Objeto("canyonAzul2", "Untagged", 0, 0.5f, 20, typeof(RotacionRuedas)).GetComponent<RotacionRuedas>().canyon = Engine.Find("canyonAzul1");
        for (int i = 1; i <= 40; i++)
        {
            // Integer division i / 5 picks the row: i = 1..4 sit at y = 0.5, each next five go one
            // unit higher, and i = 40 sits alone at y = 8.5; x = i % 5 - 2 spreads them over
            // -2..2.
            Objeto("bloqueRojo" + i, "bloqueRojo", i % 5 - 2, 0.5f + i / 5, -15, typeof(PiezaController), typeof(Rigidbody), typeof(Collider));
            Objeto("bloqueAzul" + i, "bloqueAzul", i % 5 - 2, 0.5f + i / 5, 15, typeof(PiezaController), typeof(Rigidbody), typeof(Collider));
        }
        Objeto("suelo", "suelo", 0, 0, 0, typeof(ChoqueConBola), typeof(Collider));
        Objeto("sueloBlock", "sueloBlock", 0, 0, 0, typeof(Collider));
        // The three objects sit at x = -3, 0 and 3 (3 * i - 6), at z = 12, in front of the blue
        // blocks at z = 15.
        for (int i = 1; i <= 3; i++) Objeto("choque" + i, "Untagged", 3 * i - 6, 2, 12, typeof(choqueCastillo), typeof(Collider));
        Objeto("posExplosionRojo", "Untagged", 0, 2, -15);
        Objeto("posExplosionAzul", "Untagged", 0, 2, 15);
        // barraTotal's width of 200 and barraStart's anchored x of -100 are the only bar values
        // set here; barraPoder keeps zeros.
        Objeto("barraTotal", "Untagged", 0, 0, 0, typeof(RectTransform)).GetComponent<RectTransform>().rect.width = 200;
        Objeto("barraStart", "Untagged", 0, 0, 0, typeof(RectTransform)).GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, 0);
        Objeto("barraPoder", "Untagged", 0, 0, 0, typeof(RectTransform));
        Rellena();
        // These objects are turned off after Rellena, so fields can still point at them; the
        // null-conditional skips names that neither this builder nor any script field created.
        foreach (string apagado in "panelHome panelFinPartida panelFinPartidaPerdida panelFinTiempo panel35 camAzul canyonAzul1 canyonAzul2 camChoque avisoRojo avisoAzul camExplosionRojo camExplosionAzul".Split(' '))
            Engine.Find(apagado)?.SetActive(false);
    }

    /// <summary>
    /// Creates an active object at (x, y, z) and adds each type in order; the GameObject
    /// constructor already gives it a Transform and adds it to Engine.objects.
    /// </summary>
    private static GameObject Objeto(string name, string tag, float x, float y, float z, params Type[] components)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>A ball prefab: Bola, a body and four children, the second an explosion (off), the fourth its boom sound.</summary>
    private static GameObject Bala(string name)
    {
        GameObject bala = Objeto(name, "bola", 0, 0, 0, typeof(Bola), typeof(Rigidbody), typeof(Collider));
        // Children are made in the order GetChild relies on: index 1 is the explosion, switched
        // off, and index 3 gets the AudioSource.
        foreach (string hijo in new[] { "camBola", "explosion", "humo", "boomSound" }) new GameObject(hijo).transform.parent = bala.transform;
        bala.transform.GetChild(1).gameObject.SetActive(false);
        bala.transform.GetChild(3).gameObject.AddComponent<AudioSource>();
        // Prefab takes the ball and its children out of Engine.objects, so Find, Rellena and
        // frames don't see them; only Instantiate copies join the scene.
        return Engine.Prefab(bala);
    }

    /// <summary>
    /// Fills each script's empty public fields with the scene object of the field's name, made when
    /// missing, so that a name used by several scripts is one object.
    /// </summary>
    private static void Rellena()
    {
        // ToArray snapshots the scripts, since filling a field can create objects and components
        // during the loop; only null public fields of type GameObject or Component are filled.
        foreach (MonoBehaviour script in Engine.objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray())
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(script) == null && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
                {
                    // A missing object is created under the field's name, so later fields with the
                    // same name in other scripts find and share it.
                    GameObject g = Engine.Find(f.Name) ?? new GameObject(f.Name);
                    // A component field reuses the named object's component of that type or adds
                    // one, so a Text field gets that object's Text.
                    f.SetValue(script, f.FieldType == typeof(GameObject) ? g : g.GetComponent(f.FieldType) ?? g.AddComponent(f.FieldType));
                }
    }
}
