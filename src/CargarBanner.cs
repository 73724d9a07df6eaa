using UnityEngine;

/// <summary>
/// Shows the banner while this object lives in the scene and hides it when disabled.
/// </summary>
public class CargarBanner : MonoBehaviour
{
    void Start()
    {
        AdmobController.MostrarBanner();
    }

    void OnDisable()
    {
        AdmobController.ocultarBanner();
    }

    // Update is called once per frame
    void Update()
    {

    }

}
