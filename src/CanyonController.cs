/*
 * Runs a two-player cannon duel. A per-turn state, estado, advances on taps through aiming
 * sideways (0), aiming up and down (1) and choosing power (2). At 3, Update fires once and moves
 * to 4, which ignores input until recargaBola resets to 0 after five seconds and hands the turn
 * over. Scores are read every frame from PlayerPrefs, which Start zeroes, and the first side to
 * reach "numBloques" wins; that scatters the losing side's blocks and stops all turn logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanyonController : MonoBehaviour
{
	int estado;

	public GameObject ball;
    public GameObject ballBlue;
	float power;

	public GameObject barraPoder;
	public GameObject barraTotal;
	public GameObject barraStart;

	public GameObject camChoque;
	public GameObject choque1, choque2, choque3;

	public GameObject camRojo;
	public GameObject canyonRojo1;
	public GameObject canyonRojo2;

	public GameObject camAzul;
	public GameObject canyonAzul1;
	public GameObject canyonAzul2;

	bool turnoRojo = true;
	bool turnoAzul;

	int puntosRojo;
	int puntosAzul;

	bool ganaPartidaRojo = false;
	bool ganaPartidaAzul = false;
    bool banderaBoom = true;

	public GameObject posExplosionAzul;
	public GameObject camExplosionAzul;

	public GameObject posExplosionRojo;
	public GameObject camExplosionRojo;

	public RectTransform escudoRojo, escudoAzul;

	// AUDIOS -------------

	public AudioSource Disparo;
	public AudioSource BoomCastillo;
	public AudioSource click;
	public AudioSource MusicaFondo;

	public GameObject avisoRojo;
	public GameObject avisoAzul;
	public Text textoAvisoRojo;
	public Text textoAvisoAzul;

	private float distance_from_canyon = 1.5f;

	// Use this for initialization
	void Start ()
	{

		// Scores live in PlayerPrefs rather than in fields, so both are zeroed at each scene start
		// before Update reads them.
		PlayerPrefs.SetInt("puntosRojo", 0);
		PlayerPrefs.SetInt("puntosAzul", 0);

		textoAvisoAzul.text = TextosIdiomas.Instance.getTextoBlueTurn();
		textoAvisoRojo.text = TextosIdiomas.Instance.getTextoRedTurn();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!ganaPartidaRojo && !ganaPartidaAzul)
		{
			puntosRojo = PlayerPrefs.GetInt("puntosRojo", 0);
			puntosAzul = PlayerPrefs.GetInt("puntosAzul", 0);

            // Red is checked first, so if both sides reach the target in the same frame red wins;
            // banderaBoom keeps the win branch from running twice.
            if (puntosRojo >= PlayerPrefs.GetInt("numBloques", 1) && banderaBoom)
            {
                banderaBoom = false;
                ganaRojo();
                ganaPartidaRojo = true;
            }
            else if (puntosAzul >= PlayerPrefs.GetInt("numBloques", 1) && banderaBoom)
            {
                banderaBoom = false;
                ganaAzul();
                ganaPartidaAzul = true;
            }


			if (turnoRojo) //Turno Rojo
			{
				if (estado == 0) //Se mueve hacia los lados
				{
					// PingPong(t×50, 90) − 45 swings from −45° to 45° at 50°/s; e.g. at t = 1 s
					// the yaw is 5°.
					canyonRojo1.gameObject.transform.localEulerAngles = new Vector3(0, Mathf.PingPong(Time.time * 50, 90) - 45, 0);

					camChoque.SetActive(false);

				}
				else if (estado == 1) //Se mueve arriba y abajo
				{
					// Reads the current y angle so the yaw fixed in state 0 is kept while only the
					// pitch swings.
					canyonRojo1.gameObject.transform.localEulerAngles = new Vector3(Mathf.PingPong(Time.time * 50, 90) - 45, canyonRojo1.gameObject.transform.eulerAngles.y, 0);
				}
				else if (estado == 2) //Se mueve barra de fuerza
				{
					// displacement runs 0 to 40 and back; the bar tracks it, while power peaks at 20
					// in the middle, e.g. displacement 30 gives power 10.
					float displacement = Mathf.PingPong(Time.time * 40, 40);
					// Maps displacement to a share of the full bar's width, e.g. displacement 10
					// on a 300-wide bar puts the marker 75 units right of barraStart.
					float width = displacement * barraTotal.GetComponent<RectTransform>().rect.width / 40;
					barraPoder.GetComponent<RectTransform>().anchoredPosition = new Vector2(barraStart.GetComponent<RectTransform>().anchoredPosition.x + width, barraPoder.GetComponent<RectTransform>().anchoredPosition.y);

					if (displacement > 20)
					{
						power = 20 - (displacement - 20);
					}
					else
					{
						power = displacement;
					}
				}
				else if (estado == 3) //Se lanza la bala
				{
					// Moving to 4 before firing makes this branch run only once; later frames
					// match no state, and CliCkControlCanyon cannot raise estado past 3.
					estado++;

					//Cobertura camara choque

					choque1.SetActive(true);
					choque2.SetActive(true);
					choque3.SetActive(true);
					// The ball appears distance_from_canyon units in front of the barrel, and
					// power becomes its launch speed.
					GameObject bola = Instantiate(ball, canyonRojo1.gameObject.transform.position + canyonRojo1.gameObject.transform.forward * distance_from_canyon, canyonRojo1.gameObject.transform.rotation);
					bola.GetComponent<Bola>().lanzarBola(power);
					Disparo.Play();
					StartCoroutine(recargaBola());
				}
			}
			else //Turno Azul
			{
				if (estado == 0) //Se mueve hacia los lados
				{
					// Same swing as red's, turned by 180° so the blue cannon aims back across the
					// field.
					canyonAzul1.gameObject.transform.localEulerAngles = new Vector3(0, Mathf.PingPong(Time.time * 50, 90) - 45 + 180, 0);

					camChoque.SetActive(false);
				}
				else if (estado == 1) //Se mueve arriba y abajo
				{
					canyonAzul1.gameObject.transform.localEulerAngles = new Vector3(Mathf.PingPong(Time.time * 50, 90) - 45, canyonAzul1.gameObject.transform.eulerAngles.y, 0);
				}
				else if (estado == 2) //Se mueve barra de fuerza
				{
					float displacement = Mathf.PingPong(Time.time * 40, 40);
					float width = displacement * barraTotal.GetComponent<RectTransform>().rect.width / 40;
					barraPoder.GetComponent<RectTransform>().anchoredPosition = new Vector2(barraStart.GetComponent<RectTransform>().anchoredPosition.x + width, barraPoder.GetComponent<RectTransform>().anchoredPosition.y);

					if (displacement > 20)
					{
						power = 20 - (displacement - 20);
					}
					else
					{
						power = displacement;
					}
				}
				else if (estado == 3) //Se lanza la bala
				{
					estado++;

					//Cobertura camara choque

					choque1.SetActive(true);
					choque2.SetActive(true);
					choque3.SetActive(true);
					GameObject bola = Instantiate(ballBlue, canyonAzul1.gameObject.transform.position + canyonAzul1.gameObject.transform.forward * distance_from_canyon, canyonAzul1.gameObject.transform.rotation);
					// The blue ball is retagged "bolaInversa", so the two sides' shots carry
					// different tags.
					bola.tag = "bolaInversa";
					bola.GetComponent<Bola>().lanzarBola(power);
					Disparo.Play();
					StartCoroutine(recargaBola());
				}
			}
		}
	}

	public void CliCkControlCanyon()
	{
		// Taps count only in states 0 to 2; during firing and reload they are ignored and no click
		// sound plays.
		if (estado < 3)
		{
			estado++;
			click.Play();
		}
	}

    private IEnumerator alertaRojo()
    {
        avisoRojo.SetActive(true);
        yield return new WaitForSeconds(1);
        avisoRojo.SetActive(false);
    }

    private IEnumerator alertaAzul()
    {
        avisoAzul.SetActive(true);
        yield return new WaitForSeconds(1);
        avisoAzul.SetActive(false);
	}

	/// <summary>
	/// Flips the active side and shows the incoming side's one-second alert; only the active side's
	/// camera and both of its cannons stay enabled.
	/// </summary>
	private void cambioTurno()
	{
		if (turnoAzul)
		{
            StartCoroutine(alertaRojo());

			turnoAzul = false;
			turnoRojo = true;

			Debug.Log("Cambio de turno a Rojo");

			camRojo.SetActive(true);
			canyonRojo1.SetActive(true);
			canyonRojo2.SetActive(true);

			camAzul.SetActive(false);
			canyonAzul1.SetActive(false);
			canyonAzul2.SetActive(false);
		}
		else
		{
            StartCoroutine(alertaAzul());

			turnoRojo = false;
			turnoAzul = true;

			Debug.Log("Cambio de turno a Azul");

			camRojo.SetActive(false);
			canyonRojo1.SetActive(false);
			canyonRojo2.SetActive(false);

			camAzul.SetActive(true);
			canyonAzul1.SetActive(true);
			canyonAzul2.SetActive(true);
		}
	}

    private IEnumerator recargaBola()
	{
		yield return new WaitForSeconds(5);
		// Resetting estado before cambioTurno makes the next side start from the sideways aim of
		// state 0.
		estado = 0;
		cambioTurno();
	}

	public void ganaRojo()
	{
        // Red wins by clearing blue's blocks, so the blue blocks are blown away while red's are
        // only retagged.
        GameObject[] bloques = GameObject.FindGameObjectsWithTag("bloqueAzul");
        GameObject[] bloquesContrario = GameObject.FindGameObjectsWithTag("bloqueRojo");

		camExplosionAzul.SetActive(true);
		BoomCastillo.Play();

		//Explosions

        foreach (GameObject g in bloques)
        {
            g.transform.rotation = Random.rotation;
            g.transform.position = posExplosionAzul.transform.position;
            // Each block is moved onto the explosion point, given a random rotation and pushed
            // with force 100, radius 20 and upward modifier 3.
            g.GetComponent<Rigidbody>().AddExplosionForce(100, g.transform.position, 20, 3.0F);

            // Untagging stops later tag searches and Bola's block checks from matching these
            // blocks, so further balls no longer set off blasts on them.
            g.tag = "Untagged";
        }
        foreach (GameObject g in bloquesContrario)
        {
            g.tag = "Untagged";
        }




	}

	public void ganaAzul()
	{
        // Mirror of ganaRojo: red's blocks are scattered at posExplosionRojo and blue's are
        // untagged.
        GameObject[] bloques = GameObject.FindGameObjectsWithTag("bloqueRojo");
        GameObject[] bloquesContrario = GameObject.FindGameObjectsWithTag("bloqueAzul");

        camExplosionRojo.SetActive(true);
        BoomCastillo.Play();

		//Explosions

        foreach (GameObject g in bloques)
        {
            g.transform.rotation = Random.rotation;
            g.transform.position = posExplosionRojo.transform.position;
            g.GetComponent<Rigidbody>().AddExplosionForce(100, g.transform.position, 20, 3.0F);

            g.tag = "Untagged";
        }
        foreach (GameObject g in bloquesContrario)
        {
            g.tag = "Untagged";
        }

	}

}
