using UnityEngine;

/// <summary>
/// Texts of the match scenes in the device language: Spanish when the system language is "ES",
/// English otherwise.
/// </summary>
public class TextosIdiomas : MonoBehaviour
{
    //singleton
    public static TextosIdiomas Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    private bool espanol()
    {
        return InAnaliticaController.Get2LetterISOCodeFromSystemLanguage() == "ES";
    }

    public string getTextoBlueTurn()
    {
        return espanol() ? "Turno del azul" : "Blue's turn";
    }

    public string getTextoRedTurn()
    {
        return espanol() ? "Turno del rojo" : "Red's turn";
    }

    // Words before the number of blocks to knock down.
    public string getTextoAviso35()
    {
        return espanol() ? "Bloques a derribar para ganar: " : "Blocks to knock down to win: ";
    }

    public string getTextoExit()
    {
        return espanol() ? "¿Salir al menú?" : "Exit to the menu?";
    }

    public string getTextoYouWin()
    {
        return espanol() ? "¡Has ganado!" : "You win!";
    }

    public string getTextoYouLose()
    {
        return espanol() ? "Has perdido" : "You lose";
    }

    public string getTextoRedWin()
    {
        return espanol() ? "¡Gana el rojo!" : "Red wins!";
    }

    public string getTextoBlueWin()
    {
        return espanol() ? "¡Gana el azul!" : "Blue wins!";
    }
}
