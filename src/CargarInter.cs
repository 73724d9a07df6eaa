using UnityEngine;

/// <summary>
/// Tries an interstitial once when the scene starts; the 60-second gap can skip it.
/// </summary>
public class CargarInter : MonoBehaviour
{

    void Start()
    {
        AdmobController.cargarInter();
    }

    void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
