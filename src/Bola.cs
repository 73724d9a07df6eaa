/*
 * Drives one fired cannonball: lanzarBola gives it a single velocity push and schedules its
 * removal after three seconds, hitting a block plays a one-time blast effect and sound, and
 * landing on a block floor freezes and shrinks it.
 */
using UnityEngine;

public class Bola : MonoBehaviour
{
	Vector3 direction;
	GameObject canyon;
	Rigidbody r;
    bool Boom = true;
	bool bolaAPeque;
	Vector3 targetScalePeque;
	AudioSource boomSound;

	// Use this for initialization
	void Start()
	{
		r = gameObject.GetComponent<Rigidbody>();
		targetScalePeque = new Vector3(0.01f, 0.01f, 0.01f);
		boomSound = this.gameObject.transform.GetChild(3).GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		this.gameObject.transform.GetChild(0).gameObject.transform.LookAt(this.gameObject.transform);
	}

	private void FixedUpdate()
	{
	   if (bolaAPeque)
		{
			// Moves a fixed fraction of the remaining gap each physics step, e.g. 2 × 0.02 s = 4%
			// per step, so the scale nears 0.01 without ever quite reaching it.
			transform.localScale = Vector3.Lerp(transform.localScale, targetScalePeque, 2 * Time.deltaTime);
		}
	}

	public void lanzarBola(float fuerza)
	{
		canyon = GameObject.FindGameObjectWithTag("canyon");
		direction = canyon.transform.forward;
		gameObject.GetComponent<Rigidbody>().AddForce(direction * fuerza, ForceMode.VelocityChange);
		Destroy(gameObject, 3);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "suelo")
		{
			this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "bloqueAzul" && Boom)
		{
			// Clearing Boom lets only the first block hit play the blast; touching "suelo" clears
			// it too, so a ball that lands first never blasts.
			Boom = false;
			this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
			boomSound.Play();
		}
		if (collision.gameObject.tag == "bloqueRojo" && Boom)
		{
			Boom = false;
			this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
			boomSound.Play();
		}
		if (collision.gameObject.tag == "sueloBlock")
		{
			r.isKinematic = true;
			bolaAPeque = true;
		}
		if (collision.gameObject.tag == "suelo")
		{
			r.mass = 2;
			Boom = false;
		}
	}
}
