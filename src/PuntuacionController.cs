using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the score UI, the end panels and level progression. Its Instance is whichever copy last
/// ran Awake.
/// </summary>
public class PuntuacionController : MonoBehaviour
{
    //textos de cada jugador
    public Text textoPuntosRojo;
    public Text textoPuntosAzul;
    public Text text35;
    public Text textExit;
    public Text textWinBlue;
    public Text textWinRojo;
    public Text textoNextLevel;
    public Text textoYouWin;
    public Text textoYouLose;

    public AudioSource puntua;
    public AudioSource click;

    //paneles lacterales
    public GameObject  panelHome;
    public GameObject panelFinPartida;
    public GameObject panelFinPartidaPerdida;
    public GameObject panel35;

    //singleton
    public static PuntuacionController Instance { get; set; }

    //control
    private bool finPartida = false;
    private int nivelActual;
    private int nivelTotal;

    public GameObject nivel12Max;

    void Awake()
    { 
            Instance = this;
        
    }

    // Start is called before the first frame update
    void Start()
    {
        nivelTotal = PlayerPrefs.GetInt("nivelTotal", 1);
        nivelActual = PlayerPrefs.GetInt("nivel", 1);

        int max;

        //comprobamos que estamos en la escena de niveles y evitamos error de valor 0
        if (SceneManager.GetActiveScene().name == "Nivel1")
        {

            switch(nivelActual)
            {
                
                    case 1: max = 10;
                        break;
                    case 2: max = 11;
                        break;

                    case 3: max = 12;
                        break;

                    case 4: max = 13;
                        break;

                    case 5: max = 14;
                        break;

                    case 6: max = 15;
                        break;

                    case 7: max = 16;
                        break;

                    case 8: max = 18;
                        break;

                    case 9: max = 20;
                        break;

                    case 10: max = 22;
                        break;

                    case 11: max = 24;
                        break;

                    case 12: max = 26;
                        break;

                    case 13: max = 28;
                        break;

                    case 14: max = 30;
                        break;

                    case 15: max = 31;
                        break;

                    case 16: max = 32;
                        break;

                    case 17: max = 33;
                        break;

                    case 18: max = 34;
                        break;

                    case 19: max = 35;
                        break;

                    case 20: max = 36;
                        break;

                    case 21: max = 37;
                        break;

                    case 22: max = 38;
                        break;

                    case 23: max = 39;
                        break;

                    case 24: max = 40;
                        break;

                    default: max = 40;
                        break;






            }


        }

        else
        {
            max = 25;
        }

        // Level 24 is the last, so the next-level control is hidden.
        if(nivelActual == 24)
        {
            nivel12Max.SetActive(false);
        }
        Debug.Log("El nivel total en PUNTUACION es: " + nivelTotal);
        Debug.Log("El nivel actual en PUNTUACION es: " + nivelActual);
        textoNextLevel.text ="" + (nivelActual+1);
        

        //TRADUCCION
        text35.text = TextosIdiomas.Instance.getTextoAviso35() + max;
        textExit.text = TextosIdiomas.Instance.getTextoExit();
        textoYouWin.text = TextosIdiomas.Instance.getTextoYouWin();
        textoYouLose.text = TextosIdiomas.Instance.getTextoYouLose();


        //activacion de textos
        panel35.SetActive(true);
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Assets/Escenas/Splash.unity");
        }
    }
    public void ocultaPanel35()
    {
        panel35.SetActive(false);
    }
    //metodos para sumar puntuacion
    public void sumaPuntoRojo()
    {
        int puntuacionRojo = PlayerPrefs.GetInt("puntosRojo", 0);
        puntuacionRojo = puntuacionRojo + 1;
        puntua.Play();

        textoPuntosRojo.text = "" + puntuacionRojo;

        PlayerPrefs.SetInt("puntosRojo", puntuacionRojo);

        //comprobamos si se ha alcanzado la cantidad de bloques necesarios para activar panelFinPartida
        if (puntuacionRojo >= PlayerPrefs.GetInt("numBloques", 1) && !finPartida)
        {
            StartCoroutine(mostrarPanelFin());  

            textWinRojo.text = TextosIdiomas.Instance.getTextoRedWin();
            textoYouWin.text = TextosIdiomas.Instance.getTextoYouWin();
               
        }

    }

    public void sumaPuntoAzul()
    {
        int puntuacionAzul = PlayerPrefs.GetInt("puntosAzul", 0);
        puntuacionAzul = puntuacionAzul + 1;
        puntua.Play();

        textoPuntosAzul.text = "" + puntuacionAzul;

        PlayerPrefs.SetInt("puntosAzul", puntuacionAzul);

        //comprobamos si se ha alcanzado la cantidad de bloques necesarios para activar panelFinPartida
        if (puntuacionAzul >= PlayerPrefs.GetInt("numBloques",1) && !finPartida)
        {
            //en la escena de niveles se activa el panel de partida perdida en lugar de panelFinPartida

            if (SceneManager.GetActiveScene().name == "Nivel1")
            {

                StartCoroutine(mostrarPanelFinLose());
            }

            else
            {
                StartCoroutine(mostrarPanelFin());

            }


            textWinBlue.text = TextosIdiomas.Instance.getTextoBlueWin();
            textoYouLose.text = TextosIdiomas.Instance.getTextoYouLose();

        }

    }

    IEnumerator mostrarPanelFin()
    {

        // Locks the home button so the pause panel cannot cover the end screen.
        finPartida = true;

        //en la escena de niveles, si el nivel actual es el mayor nunca completado con victoria, guardamos en totalNivel valor+1
        if ((nivelActual + 1) > nivelTotal && SceneManager.GetActiveScene().name == "Nivel1")
        {
            Debug.Log("se cumple el if y nivel total es: " + (nivelActual + 1));
            if (nivelActual + 1 < 25)
            {
                PlayerPrefs.SetInt("nivelTotal", nivelActual + 1);

            }
        }

        // Starts loading the interstitial during the 2.5 second delay before the panel appears.
        AdmobController.cargarInter();

        //splash finPartida, aparece cuando se cumple la condición de puntuación
        yield return new WaitForSeconds(2.5f);

        panelHome.SetActive(false);
        panelFinPartida.SetActive(true);


    }

    IEnumerator mostrarPanelFinLose()
    {
        finPartida = true;
        yield return new WaitForSeconds(2.5f);
        panelHome.SetActive(false);
        panelFinPartidaPerdida.SetActive(true);

        AdmobController.cargarInter();

    }
    //---------CONTROL PANELES

    //boton en el centro de controles izq -> panelchooseReset
    public void botonHome()
    {
        if (!finPartida)
        {
            click.Play();

            if (panelHome.activeSelf)
            {
                panelHome.SetActive(false);
            }
            else
            {
                panelHome.SetActive(true);
            }
        }
    }

    //si se pulsa el botón de Yes del panel chooseReset, volvemos al splash
    public void okVolver()
    {
        click.Play();

        SceneManager.LoadScene("Assets/Escenas/Splash.unity");

    }

    //si se pulsa el botón de Resume del panel chooseReset , volvemos a juego
    public void cancelVolver()
    {
        click.Play();

        panelHome.SetActive(false);

    }

    //metodos para acceder a niveles y reinicio al pulsar en los botones
    public void AtrasPulsado()
    {
        click.Play();
        SceneManager.LoadScene("Assets/Escenas/Splash.unity");
        

    }

    public void ReiniciarPulsado()
    {
        click.Play();
        SceneManager.LoadScene("Assets/Escenas/Nivel1.unity");

    }

    public void ReiniciarNormalPulsado()
    {
        click.Play();
        SceneManager.LoadScene("Assets/Escenas/EscenaJuego.unity");

    }


    public void NextLevelPulsado()
    {
        // Advances to nivelActual+1 and reloads the same level scene, which reads "nivel" in
        // Start.
        PlayerPrefs.SetInt("nivel", nivelActual + 1);
        Debug.Log("El siguiente nivel cargado es: " + nivelActual);

        click.Play();
        SceneManager.LoadScene("Assets/Escenas/Nivel1.unity");

    }

}
