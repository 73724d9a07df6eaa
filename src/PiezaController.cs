using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A castle block. Its first contact with the floor gives a point to the opposing side, then it is
/// frozen.
/// </summary>
public class PiezaController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag=="suelo" && this.gameObject.tag=="bloqueRojo")
        {
            //cambiamos el tag para que las bolas no reaccionen a las piezas que han tocado el suelo
            this.gameObject.tag = "Untagged";

            Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();
            Collider col = this.gameObject.GetComponent<Collider>();
            // A fallen red block is a point for blue.
            PuntuacionController.Instance.sumaPuntoAzul();
            StartCoroutine(removeComponentsRojo(col, rb));

        }

        if (collision.gameObject.tag == "suelo" && this.gameObject.tag == "bloqueAzul")
        {
            //cambiamos el tag para que las bolas no reaccionen a las piezas que han tocado el suelo
            this.gameObject.tag = "Untagged";

            Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();
            Collider col = this.gameObject.GetComponent<Collider>();
            PuntuacionController.Instance.sumaPuntoRojo();
            StartCoroutine(removeComponentsAzul(col, rb));
        }





    }



    //------coorutinas----------
    //----desactiva bloques al cabo de 2 segundos---------
    IEnumerator removeComponentsRojo(Collider c, Rigidbody r)
    {
        yield return new WaitForSeconds(2);
        r.isKinematic = true;
        c.enabled = false;


    }

    IEnumerator removeComponentsAzul(Collider c, Rigidbody r)
    {
        yield return new WaitForSeconds(2);
        r.isKinematic = true;
        c.enabled = false;


    }

}
