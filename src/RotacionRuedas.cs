using UnityEngine;

public class RotacionRuedas : MonoBehaviour
{
    public GameObject canyon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        // Only the cannon's yaw is copied onto the wheels, so they turn with the cannon's aim but
        // do not tilt with its elevation.
        Quaternion canyonRotacion = canyon.transform.rotation;

        //hacemos que sólo tenga en cuenta el eje Y para que las ruedas no se cambien de ángulo a todas horas, dando sensación fea
        this.transform.rotation = Quaternion.Euler(0, canyonRotacion.eulerAngles.y, 0);

    }
}
