using UnityEngine;

/// <summary>
/// Plays the ground-hit sound for balls from either side.
/// </summary>
public class ChoqueConBola : MonoBehaviour
{
    public AudioSource bolaSuelo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bola" || other.tag == "bolaInversa")
        {
            bolaSuelo.Play();
        }



    }
  

}
