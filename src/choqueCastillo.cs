using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger near a castle. When a ball enters, it places a short-lived impact camera and disables
/// all three triggers so only the first hit is filmed.
/// </summary>
public class choqueCastillo : MonoBehaviour
{
    private Vector3 positionCam;
    private Quaternion rotacionCam;

    public GameObject camChoque;

    public GameObject choque1;
    public GameObject choque2;
    public GameObject choque3;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bola")
        {
            //posicion y rotacion de la bola
            rotacionCam = other.gameObject.transform.rotation;
            positionCam = other.gameObject.transform.position;
            // Red balls approach along +z, so the camera sits 3 units behind them on z; the
            // bolaInversa case uses +3.
            camChoque.transform.localPosition = new Vector3(positionCam.x, positionCam.y, positionCam.z - 3f);
            camChoque.transform.rotation = rotacionCam;
            camChoque.transform.LookAt(other.gameObject.transform);
            // Tilts the camera down 20 degrees and lifts it 2 units so the view looks over the
            // ball onto the castle.
            camChoque.transform.Rotate(20f, 0f, 0f);
            camChoque.transform.Translate(0f, 2f, 0f);
            camChoque.SetActive(true);

            PuntuacionController.Instance.StartCoroutine(adiosCamChoque());

            //desactivamos cajas de colisionador
            choque1.SetActive(false);
            choque2.SetActive(false);
            choque3.SetActive(false);

        }


        if (other.tag == "bolaInversa")
        {
            //posicion y rotacion de la bola
            rotacionCam = other.gameObject.transform.rotation;
            positionCam = other.gameObject.transform.position;
            camChoque.transform.localPosition = new Vector3(positionCam.x, positionCam.y, positionCam.z + 3f);
            camChoque.transform.rotation = rotacionCam;
            camChoque.transform.LookAt(other.gameObject.transform);
            camChoque.transform.Rotate(20f, 0f, 0f);
            camChoque.transform.Translate(0f, 2f, 0f);
            camChoque.SetActive(true);

            PuntuacionController.Instance.StartCoroutine(adiosCamChoque());

            //desactivamos cajas de colisionador
            choque1.SetActive(false);
            choque2.SetActive(false);
            choque3.SetActive(false);
        }
    }

    /// <summary>
    /// Run by the scene's PuntuacionController, since the trigger that starts it is switched off
    /// at once, which would stop its own coroutines.
    /// </summary>
    IEnumerator adiosCamChoque()
    {
        yield return new WaitForSeconds(3f);
        camChoque.SetActive(false);
    }
}
