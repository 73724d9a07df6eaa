using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's commands with the console caught. Each test starts with
/// PlayerPrefs empty but for the install already registered, and the system language English.
/// </summary>
public abstract class Partida : IDisposable
{
    private readonly TextWriter consola = Console.Out;
    private readonly StringWriter salida = new StringWriter();

    protected Partida()
    {
        Console.SetOut(salida);
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("registrada", 1);
    }

    public void Dispose() => Console.SetOut(consola);

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
    }

    protected static GameObject Obj(string name) => Engine.Find(name);
    protected static bool On(string name) => Engine.Find(name).activeSelf;
    protected static string Texto(string name) => Obj(name).GetComponent<Text>().text;
    protected static string Escena => SceneManager.GetActiveScene().name;
    protected string[] Lineas => salida.ToString().Split('\n').Select(l => l.TrimEnd()).ToArray();
    protected int Veces(string linea) => Lineas.Count(l => l == linea);

    /// <summary>A new start of the player, with a second for the ads to load.</summary>
    protected static void Splash()
    {
        Player.Start();
        Run("wait 1");
    }

    protected static void UnoContraUno()
    {
        Splash();
        Run("click SplashController.Click1vs1");
    }

    protected static void Nivel(int n)
    {
        PlayerPrefs.SetInt("nivelTotal", n);
        Splash();
        Run("click SplashController.panelNivelesPulsado", "click SplashController.SeleccionNivel " + n);
    }

    /// <summary>Three taps: sideways, elevation, power; the shot leaves on the frame after the last.</summary>
    protected static void Dispara(string controller)
    {
        string tap = "click " + controller + ".CliCkControlCanyon";
        Run(tap, "wait 0.3", tap, "wait 0.3", tap);
    }

    protected static void Derriba(string bloque, int cuantos)
    {
        for (int i = 1; i <= cuantos; i++) Run("hit " + bloque + i + " suelo");
    }
}
