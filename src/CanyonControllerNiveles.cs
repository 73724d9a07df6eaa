using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one level of the red-versus-blue duel. The player advances estado by tapping (0 sideways
/// sweep, 1 elevation sweep, 2 power bar, 3 fire), and blue fires once per turn with random angles
/// bounded by the level settings.
/// </summary>
public class CanyonControllerNiveles : MonoBehaviour
{

    /// <summary>
    /// Shot phase for the red player: 0 sideways sweep, 1 elevation sweep, 2 power bar, 3 fire this
    /// frame, 4 waiting for the reload coroutine to reset it to 0.
    /// </summary>
    private int estado = 0;
    private float distance_from_canyon = 1.5f;
    public GameObject ball;
    public GameObject ballBlue;
    private float power;
    //barras de potencia
    public GameObject barraPoder;
    public GameObject barraTotal;
    public GameObject barraStart;
    public GameObject barraNormal;
    public GameObject BarraTiempo;

    //camara del choque
    public GameObject camChoque;
    public GameObject choque1;
    public GameObject choque2;
    public GameObject choque3;

    private bool turnoRojo=true;

    //componentes del jugador rojo
    public GameObject camRojo;
    public GameObject canyonRojo1;
    public GameObject canyonRojo2;

    //componentres del jugador azul
    private bool turnoAzul=false;
    public GameObject camAzul;
    public GameObject canyonAzul1;
    public GameObject canyonAzul2;

    //puntuaciones
    public GameObject panelFinTiempo;
    private int puntosRojo = 0;
    private int puntosAzul = 0;
    private bool ganaPartidaRojo = false;
    private bool ganaPartidaAzul = false;
    /// <summary>
    /// Cleared by the first win or timeout so the castle explosion runs only once per match.
    /// </summary>
    private bool banderaBoom = true;

    //posiciones bloques para explosion
    public GameObject posExplosionAzul;
    public GameObject camExplosionAzul;
    public GameObject posExplosionRojo;
    public GameObject camExplosionRojo;

    /// <summary>
    /// Set when red fires and consumed by blue's branch, so blue shoots exactly once per red shot.
    /// </summary>
    private bool banderaLanzada = false;

    //AudioSource
    public AudioSource Disparo;
    public AudioSource BoomCastillo;
    public AudioSource click;
    public AudioSource MusicaFondo;

    //------las variables que definen la complejidad del nivel---------
    private int nivelActual;
    private float rangoX;
    private float rangoY;
    private float fuerza;
    private float segundos;

    //cronometro
    public Text cronometroText;
    private float timer;

    //avisos
    public GameObject avisoRojo;
    public GameObject avisoAzul;
    public Text textoAvisoRojo;
    public Text textoAvisoAzul;

    /// <summary>
    /// Blocks taps from advancing estado from a shot to the end of its reload delay, and from red's
    /// reload to the end of blue's turn.
    /// </summary>
    private bool clickpausa = false;

    // Start is called before the first frame update
    void Start()
    {
        //reiniciamos el valor de puntuaciones
        PlayerPrefs.SetInt("puntosRojo", 0);
        PlayerPrefs.SetInt("puntosAzul", 0);

        //obtenemos el nivel seleccionado
        nivelActual = PlayerPrefs.GetInt("nivel", 1);
        Debug.Log("El nivel actual en CANYONCONTROLLER es: " + nivelActual);
    

        //TRADUCCION
        textoAvisoAzul.text = TextosIdiomas.Instance.getTextoBlueTurn();
        textoAvisoRojo.text = TextosIdiomas.Instance.getTextoRedTurn();


        // Per-level difficulty: rangoX and rangoY widen blue's random aim window, fuerza is the
        // lower bound of blue's shot power (upper bound 18), segundos is red's time limit,
        // numBloques is the score needed to win. Keep numBloques in step with the max table in
        // PuntuacionController.
        switch(nivelActual)
        {

            case 1:
                rangoX = 10f;
                rangoY = 14f;  //RANGO ALEATORIO ANGULO
                fuerza = 11.25f;
                segundos = 80f;
                PlayerPrefs.SetInt("numBloques", 10);

                break;

            case 2:
                rangoX = 9f;
                rangoY = 13f;
                fuerza = 11.5f;
                segundos = 85f;
                PlayerPrefs.SetInt("numBloques", 11);

                break;

            case 3:
                rangoX = 8f;
                rangoY = 12f;
                fuerza = 11.75f;
                segundos = 90f;
                PlayerPrefs.SetInt("numBloques", 12);

                break;

            case 4:
                rangoX = 7f;
                rangoY = 11f;
                fuerza = 12f;
                segundos = 95f;
                PlayerPrefs.SetInt("numBloques", 13);

                break;

            case 5:
                rangoX = 6f;
                rangoY = 10.5f;
                fuerza = 12.25f;
                segundos = 100f;
                PlayerPrefs.SetInt("numBloques", 14);

                break;

            case 6:
                rangoX = 5.5f;
                rangoY = 10.2f;
                fuerza = 12.5f;
                segundos = 110f;
                PlayerPrefs.SetInt("numBloques", 15);

                break;

            case 7:
                rangoX = 5.25f;
                rangoY = 10f;
                fuerza = 12.75f;
                segundos = 120f;
                PlayerPrefs.SetInt("numBloques", 16);

                break;

            case 8:
                rangoX = 5f;
                rangoY = 10f;
                fuerza = 13f;
                segundos = 130f;
                PlayerPrefs.SetInt("numBloques", 18);

                break;

            case 9:
                rangoX = 4.75f;
                rangoY = 10f;
                fuerza = 13.25f;
                segundos = 140f;
                PlayerPrefs.SetInt("numBloques", 20);

                break;

            case 10:
                rangoX = 4.5f;
                rangoY = 10f;
                fuerza = 13.5f;
                segundos = 140f;
                PlayerPrefs.SetInt("numBloques", 22);

                break;


            case 11:
                rangoX = 4.25f;
                rangoY = 10f;
                fuerza = 13.75f;
                segundos = 140f;
                PlayerPrefs.SetInt("numBloques", 24);

                break;

            case 12:
                rangoX = 4f;
                rangoY = 10f;
                fuerza = 12f;
                segundos = 150f;
                PlayerPrefs.SetInt("numBloques", 26);

                break;

            case 13:
                rangoX = 3.75f;
                rangoY = 10f;
                fuerza = 12.25f;
                segundos = 150f;
                PlayerPrefs.SetInt("numBloques", 28);

                break;

            case 14:
                rangoX = 3.5f;
                rangoY = 10f;
                fuerza = 12.5f;
                segundos = 150f;
                PlayerPrefs.SetInt("numBloques", 30);

                break;


            case 15:
                rangoX = 3.25f;
                rangoY = 9.8f;
                fuerza = 12.75f;
                segundos = 160f;
                PlayerPrefs.SetInt("numBloques", 31);

                break;

            case 16:
                rangoX = 3f;
                rangoY = 9.6f;
                fuerza = 13f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 32);

                break;

            case 17:
                rangoX = 2.75f;
                rangoY = 9.4f;
                fuerza = 13.25f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 33);

                break;

            case 18:
                rangoX = 2.5f;
                rangoY = 9.2f;
                fuerza = 13.5f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 34);

                break;

            case 19:
                rangoX = 2.25f;
                rangoY = 9f;
                fuerza = 13.75f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 35);

                break;

            case 20:
                rangoX = 2f;
                rangoY = 8.8f;
                fuerza = 14f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 36);

                break;

            case 21:
                rangoX = 1.75f;
                rangoY = 8.6f;
                fuerza = 14.25f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 37);

                break;

            case 22:
                rangoX = 1.5f;
                rangoY = 8.4f;
                fuerza = 14.5f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 38);

                break;

            case 23:
                rangoX = 1.25f;
                rangoY = 8.2f;
                fuerza = 14.75f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 39);

                break;

            case 24:
                rangoX = 1f;
                rangoY =  8f;
                fuerza = 15f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 40);

                break;

            // Any level outside 1 to 24 falls back to the level 24 settings.
            default:
                rangoX = 1f;
                rangoY = 8f;
                fuerza = 15f;
                segundos = 180f;
                PlayerPrefs.SetInt("numBloques", 40);

                break;


        }

        // Every case sets segundos above zero, so the timer bar is always the one shown. For
        // example, 80 seconds gives "01:20" here, since (80/60) formats 1.33 as "01".
        if (segundos > 0)
        {
            barraNormal.SetActive(false);
            BarraTiempo.SetActive(true);

            string minutos = (segundos / 60).ToString("00");
            string seg = (segundos % 60).ToString("00");

            cronometroText.text = minutos + ":" + seg;
        }

        else
        {
            barraNormal.SetActive(true);
            BarraTiempo.SetActive(false);
        }
    }

        // Update is called once per frame
        void Update()
    {
        // Once either side has won, scoring, aiming and the timer all stop updating.
        if(!ganaPartidaRojo &&!ganaPartidaAzul)
        {
            //puntuaciones del jugador rojo y azul
            puntosRojo = PlayerPrefs.GetInt("puntosRojo", 0);
            puntosAzul = PlayerPrefs.GetInt("puntosAzul", 0);

            //ANIMACION PARA EXPLOSION
            //RED
            //----------Variables gana partida, se activan cuando se cumple el requisito de puntos Y el booleano animacion de bolas explotando a TRUE-------
            //----solo lo cumple una vez, por el IF y la variable banderaBoom = false -------
            //----hay 2 if, uno para azul y otro para rojo----------------
            if (puntosRojo >= PlayerPrefs.GetInt("numBloques", 1) && banderaBoom==true)
            {
                banderaBoom = false;
                ganaRojo();
                ganaPartidaRojo = true;

            }

            //ANIMACION PARA EXPLOSION
            //BLUE
            else if (puntosAzul >= PlayerPrefs.GetInt("numBloques", 1) && banderaBoom == true)
            {
                banderaBoom = false;
                ganaAzul();
                ganaPartidaAzul = true;

            }

            //-----------------------MOVIMIENTO ROJO-------------------------
            if (turnoRojo==true)
            {
                //estado 0 movimiento continuo canon
                if (estado == 0)
                {
                    //canyon rota de manera automatica en un rango de 45 grados horizontal
                    canyonRojo1.gameObject.transform.localEulerAngles = new Vector3(0, Mathf.PingPong(Time.time * 50, 90) - 45, 0);
                    camChoque.SetActive(false);

                }

                //estado 1 movimiento continuo elevacion
                else if (estado == 1)
                {
                    //canyon se mueve de forma vertical en un rango de 45 grados
                    canyonRojo1.gameObject.transform.localEulerAngles = new Vector3(Mathf.PingPong(Time.time * 50, 90) - 45, canyonRojo1.gameObject.transform.eulerAngles.y, 0);

                }

                //estado 2 barra de movimiento potencia
                else if (estado == 2)
                {
                    //movimiento barra potencia
                    float displacement = Mathf.PingPong(Time.time * 40, 40);
                    float anchura = displacement * barraTotal.GetComponent<RectTransform>().rect.width / 40;
                    barraPoder.GetComponent<RectTransform>().anchoredPosition = new Vector2(barraStart.GetComponent<RectTransform>().anchoredPosition.x + anchura, barraPoder.GetComponent<RectTransform>().anchoredPosition.y);

                    //calcular fuerza del disparo
                    if (displacement > 20)
                    {
                        power = 20 - (displacement - 20);
                    }
                    else
                    {
                        power = displacement;
                    }
                }

                //estado 3
                else if (estado == 3)
                {
                    // Increments before firing so this block runs only once; estado 4 idles until
                    // recargaBola resets it.
                    estado++;
                    // Re-enables the impact triggers that choqueCastillo switches off after a hit.
                    choque1.SetActive(true);
                    choque2.SetActive(true);
                    choque3.SetActive(true);

                    //Instancianos bola
                    var ball_instance = Instantiate(ball, canyonRojo1.gameObject.transform.position + canyonRojo1.gameObject.transform.forward * distance_from_canyon, canyonRojo1.gameObject.transform.rotation);

                    ball_instance.GetComponent<Bola>().lanzarBola(power);
                    Disparo.Play();

                    banderaLanzada = true;
                    StartCoroutine(recargaBola());
                    clickpausa = true;
                }


            }

            //-----------------------MOVIMIENTO AZUL-----------------------------

            else
            {

                if (banderaLanzada==true)
                {
                    banderaLanzada = false;

                    //disparo desde direccion contraria con angulos aleatorios dentro del rango del nivel

                    float pos_vertical_azul_n = Random.Range(-25f - rangoX / 2, -10f + rangoX / 2);
                    // Blue's yaw is centred on 180 so it faces red. For rangoY 14 the range is 166
                    // to 194.
                    float pos_horizontal_azul_n = Random.Range(180f - rangoY, 180f + rangoY);

                    //desactivamos cam del choque
                    camChoque.SetActive(false);

                    //colocamos canon en pos aleatoria
                    canyonAzul1.gameObject.transform.localEulerAngles = new Vector3(pos_vertical_azul_n, pos_horizontal_azul_n, 0);

                    choque1.SetActive(true);
                    choque2.SetActive(true);
                    choque3.SetActive(true);

                    var ball_instance = Instantiate(ballBlue, canyonAzul1.gameObject.transform.position + canyonAzul1.gameObject.transform.forward * distance_from_canyon, canyonAzul1.gameObject.transform.rotation);
                    // Tagged bolaInversa so choqueCastillo places the impact camera on the
                    // opposite side.
                    ball_instance.tag = "bolaInversa";
                    ball_instance.GetComponent<Bola>().lanzarBola(UnityEngine.Random.Range(fuerza, 18f));

                    Disparo.Play();
                    StartCoroutine(recargaBola());
                    clickpausa = true;




                }

            }

            //CUENTA ATRAS PARA GANAR PARTIDA
                if (segundos > 0 && turnoRojo)
                {
                    timer += Time.deltaTime;
                    var total = segundos - timer;

                    string minutos = Mathf.Floor(total / 60).ToString("00");
                    string seg = Mathf.Floor(total % 60).ToString("00");

                    cronometroText.text = minutos + ":" + seg;

                    // Below one second left, the displayed clock reads 00:00 and blue is awarded
                    // the match.
                    if (total < 1)
                    {
                        banderaBoom = false;
                        ganaAzul();
                        ganaPartidaAzul = true;

                        panelFinTiempo.SetActive(true);
                    

                }

                }

            

            }

                
        }
    

    //metodo controlcanyon para ClickControl
    public void CliCkControlCanyon()
    {
        // Taps only advance states 0 to 2; the step from 2 to 3 is the fire request.
        if (estado < 3 && turnoRojo && !clickpausa)
        {
            estado++;
            click.Play();
        }

        Debug.Log("Estadoooooooo:" + estado);
    }


    //-----------------CORUTINAS -------------------
    //aviso turno rojo
    //aviso azul
      IEnumerator alertaRojo()
    {
        avisoRojo.SetActive(true);
        yield return new WaitForSeconds(1f);
        avisoRojo.SetActive(false);
    }

    IEnumerator alertaAzul()
    {
        avisoAzul.SetActive(true);
        yield return new WaitForSeconds(1f);
        avisoAzul.SetActive(false);
    }
    /// <summary>
    /// Swaps cameras and cannons. Going to blue, the turn flags change one second later in
    /// FaseAzul, so the blue cannon is shown before it fires.
    /// </summary>
    void cambioTurno()
    {
        //cambio turno de ultimo turno azul a primero rojo
        if (turnoAzul)
        {
            //cambio a turno rojo
            StartCoroutine(alertaRojo());
            turnoAzul = false;
            turnoRojo = true;

            camRojo.SetActive(true);
            canyonRojo1.SetActive(true);
            canyonRojo2.SetActive(true);


            camAzul.SetActive(false);
            canyonAzul1.SetActive(false);
            canyonAzul2.SetActive(false);



        }

        //cambio turno de ultimo turno rojo a primero azul
        else
        {

            StartCoroutine(alertaAzul());

            StartCoroutine(FaseAzul());

            camRojo.SetActive(false);
            canyonRojo1.SetActive(false);
            canyonRojo2.SetActive(false);

            camAzul.SetActive(true);
            canyonAzul1.SetActive(true);
            canyonAzul2.SetActive(true);
           

        }


    }

    /// <summary>
    /// Delays handing the turn to blue, which lets red's warning and blue's view appear before
    /// blue's shot in Update; red's taps are blocked meanwhile.
    /// </summary>
    IEnumerator FaseAzul()
    {
        clickpausa = true;
        yield return new WaitForSeconds(1f);
        turnoRojo = false;
        turnoAzul = true;
    }

    //recarga de canon
    IEnumerator recargaBola()
    {
        yield return new WaitForSeconds(5);
        clickpausa = false;
        estado = 0;
        cambioTurno();
    }



    //-----------METODOS PARA GANAR PARTIDA SET DE ELIMINACION DE TODOS LOS BLOQUES-------
    public void ganaRojo()
    {
        GameObject[] bloquesAzul = GameObject.FindGameObjectsWithTag("bloqueAzul");
        GameObject[] bloquesRojo = GameObject.FindGameObjectsWithTag("bloqueRojo");

        //PARA MAYOR INMERSION USAMOS LA CAMARA QUE TENGAMOS EN POS, SI ES EXPLOSION BLOQUE AZUL, LA CAMARA AZUL Y VICEVERSA
        camExplosionAzul.SetActive(true);
        BoomCastillo.Play();


        //SE CAMBIA EL TAG PARA QUE OTRA BOLA NO INTERFIERA CON ESTAS:
        //SE LE DA FUERZA A ESAS BOLAS CENTRADAS EN LA POSEXPLOSIONAZUL, PARA VISUALMENTE SIMULE UN FOGONAZO
        //SE LE DA UNA ROTACION RANDOM PARA QUE ESTEN BIEN VARIADAS EN ANGULOS

        foreach (GameObject bloqueAzul in bloquesAzul)
            {
            bloqueAzul.gameObject.transform.rotation = Random.rotation;
            bloqueAzul.gameObject.transform.position = posExplosionAzul.transform.position;
            // The explosion centre is the block's own new position, so each push comes mostly from
            // the 3-unit upward modifier.
            bloqueAzul.gameObject.GetComponent<Rigidbody>().AddExplosionForce(100f, bloqueAzul.gameObject.transform.position, 20f, 3f);
            bloqueAzul.tag = "Untagged";

            }

            foreach (GameObject bloqueRojo in bloquesRojo)
            {

            bloqueRojo.tag = "Untagged";

            }

        
    }

        /// <summary>
        /// Mirror of ganaRojo: the red blocks are blown apart here, and the blue ones only lose their
        /// tag.
        /// </summary>
        public void ganaAzul()
        {

            GameObject[] bloquesRojo = GameObject.FindGameObjectsWithTag("bloqueRojo");
            GameObject[] bloquesAzul = GameObject.FindGameObjectsWithTag("bloqueAzul");

            camExplosionRojo.SetActive(true);
            BoomCastillo.Play();



            //SE CAMBIA EL TAG PARA QUE OTRA BOLA NO INTERFIERA CON ESTAS:
            //SE LE DA FUERZA A ESAS BOLAS CENTRADAS EN LA POSEXPLOSIONROJO, PARA VISUALMENTE SIMULE UN FOGONAZO
            //SE LE DA UNA ROTACION RANDOM PARA QUE ESTEN BIEN VARIADAS EN ANGULOS

            foreach (GameObject bloqueRojo in bloquesRojo)
            {
                bloqueRojo.gameObject.transform.rotation = Random.rotation;
                bloqueRojo.gameObject.transform.position = posExplosionRojo.transform.position;
                bloqueRojo.gameObject.GetComponent<Rigidbody>().AddExplosionForce(100f, bloqueRojo.gameObject.transform.position, 20f, 3f);


                bloqueRojo.tag = "Untagged";


            }

            foreach (GameObject bloqueAzul in bloquesAzul)
            {

                bloqueAzul.tag = "Untagged";


            }


        }


    }
