/*
 * Runs the splash menu: on start it restores the mute state from the saved "volume" preference and
 * unlocks level buttons up to the saved "nivelTotal". Button handlers play a click, then store the
 * choice in PlayerPrefs before loading a scene: Click1vs1 sets "numBloques" to 25 for the versus
 * scene, and SeleccionNivel stores "nivel" for the level scene. btn_audio toggles the global
 * AudioListener volume and saves it. Escape closes the level panel if it is open, and otherwise
 * quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SplashController : MonoBehaviour
{
    public AudioSource click;
    public Button audio_button;
    private int nivelTotal;
    public UnityEngine.UI.Button[] buttons;
    private float currentOpacity;
    private Sprite mySprite;
    public GameObject panelNiveles;


    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetFloat("volume", 1f)==0f)
        {
            AudioListener.volume = 0f;
            audio_button.image.overrideSprite = Resources.Load<Sprite>("sound_off");
        }
        nivelTotal = PlayerPrefs.GetInt("nivelTotal", 1);
        // Enables the first nivelTotal buttons, so nivelTotal 3 unlocks buttons[0] to buttons[2];
        // the array needs at least nivelTotal entries.
        for(int i = 0; i < nivelTotal; i++)
        {
            buttons[i].interactable = true;
        }

        Debug.Log("El nivel total en SPLASH es: " + nivelTotal);
        

    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (panelNiveles.activeSelf)
            {
                click.Play();
                panelNiveles.SetActive(false);
            }
            else
            {
                Application.Quit();
            }
        }
    }

    public void Click1vs1()
    {
        click.Play();
        PlayerPrefs.SetInt("numBloques", 25);
        SceneManager.LoadScene("Assets/Escenas/EscenaJuego.unity");



    }

    public void SeleccionNivel(int niv)
    {
        click.Play();
        Debug.Log("El nivel seleccionado en SPLASH es: " + niv);
        PlayerPrefs.SetInt("nivel", niv);
        SceneManager.LoadScene("Assets/Escenas/Nivel1.unity");
    }


    //control del volumen y activacion desactivacion de sonido con el botón sound
    public void btn_audio()
    {
        // The exact comparison holds because this class only ever sets the volume to 0 or 1.
        if (AudioListener.volume == 0.0f)
        {
            click.Play();
            AudioListener.volume = 1f;

            audio_button.image.overrideSprite = Resources.Load<Sprite>("sound_on");
        }

        else
        {
            AudioListener.volume = 0f;

            audio_button.image.overrideSprite = Resources.Load<Sprite>("sound_off");
        }

        PlayerPrefs.SetFloat("volume", AudioListener.volume);
    }


    //métodos boton atrás panel Niveles y mostrarPanelNiveles
    public void atrasPulsado()
    {
        click.Play();
        panelNiveles.SetActive(false);

    }

    public void panelNivelesPulsado()
    {
        click.Play();
        panelNiveles.SetActive(true);

    }



}
