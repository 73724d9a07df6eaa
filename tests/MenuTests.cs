/*
 * Checks the Splash menu: the mute state and level unlocks it restores on a start, the sound
 * toggle, Escape handling and the settings each match mode stores. Tests seed PlayerPrefs before
 * calling Splash, since the menu reads them as it starts, and then press its buttons through Run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTests : Partida
{
    /// <summary>
    /// A level counts as unlocked when its SeleccionNivel button is interactable.
    /// </summary>
    private static bool Desbloqueado(int nivel) => Obj("SeleccionNivel " + nivel).GetComponent<Button>().interactable;

    [Fact]
    public void MainMenuRestoresTheMuteAndUnlocksLevelsUpToNivelTotal()
    {
        // Both prefs are set before the start: volume 0 mutes the listener and nivelTotal 3
        // unlocks levels 1 to 3 only.
        PlayerPrefs.SetFloat("volume", 0f);
        PlayerPrefs.SetInt("nivelTotal", 3);
        Splash();

        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", Obj("audio_button").GetComponent<Image>().overrideSprite.name);
        Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 2, 3, 4, 24 }.Select(Desbloqueado));
        Run("click SplashController.panelNivelesPulsado", "click SplashController.SeleccionNivel 4");
        // Clicking locked level 4 loads nothing.
        Assert.Equal("Splash", Escena);
    }

    [Fact]
    public void SoundButtonTogglesAndItsChoiceSurvivesARestart()
    {
        Splash();
        Run("click SplashController.btn_audio");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", Obj("audio_button").GetComponent<Image>().overrideSprite.name);

        // The mute was stored, so a second start comes up silent; over both clicks the click sound
        // is logged once.
        Splash();
        Assert.Equal(0f, AudioListener.volume);
        Run("click SplashController.btn_audio");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound_on", Obj("audio_button").GetComponent<Image>().overrideSprite.name);
        Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
        Assert.Equal(1, Veces("sound: click"));
    }

    [Fact]
    public void EscapeClosesAnOpenLevelPanelElseQuits()
    {
        Splash();
        Run("click SplashController.panelNivelesPulsado");
        Assert.True(On("panelNiveles"));
        Run("click SplashController.atrasPulsado");
        Assert.False(On("panelNiveles"));

        // With the level panel open, Escape closes it and the game does not quit.
        Run("click SplashController.panelNivelesPulsado", "key Escape 0.1", "wait 0.1");
        Assert.False(On("panelNiveles"));
        Assert.False(Engine.quit);
        Run("key Escape");
        // With no panel open, Escape quits.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OneVersusOneNeeds25BlocksInEscenaJuego()
    {
        UnoContraUno();
        Assert.Equal("EscenaJuego", Escena);
        Assert.Equal(25, PlayerPrefs.GetInt("numBloques"));
        Assert.Equal("Blocks to knock down to win: 25", Texto("text35"));
    }

    [Fact]
    public void APickedLevelLoadsNivel1WithItsSettings()
    {
        Nivel(2);
        Assert.Equal("Nivel1", Escena);
        Assert.Equal(2, PlayerPrefs.GetInt("nivel"));
        Assert.Equal(11, PlayerPrefs.GetInt("numBloques"));
        // Level 2 needs 11 blocks and its clock starts at 01:24.
        Assert.Equal("01:24", Texto("cronometroText"));
    }

    [Fact]
    public void EveryLevelNeedsTheBlocksItsNoticeShows()
    {
        PlayerPrefs.SetInt("nivelTotal", 24);
        Splash();
        for (int n = 1; n <= 24; n++)
        {
            // Each level in turn is entered, its notice compared with the numBloques it stored,
            // and AtrasPulsado returns to the menu for the next.
            Run("click SplashController.panelNivelesPulsado", "click SplashController.SeleccionNivel " + n);
            Assert.Equal("Blocks to knock down to win: " + PlayerPrefs.GetInt("numBloques"), Texto("text35"));
            Run("click PuntuacionController.AtrasPulsado");
        }
    }
}
