/*
 * Plays matches through Partida's player commands and checks what the scene shows afterwards:
 * cannon aim and shot velocity, turns passing between red and blue, the level clock, ball and
 * block collisions, scoring, the end panels, the match menu and localized texts. Each test first
 * enters a match with UnoContraUno or Nivel. It then feeds taps, waits, hits and trigger entries
 * through Run, and reads state back by object name with Obj, On and Texto. Sounds are checked with
 * Veces, which counts exact console lines printed since the test's constructor caught the console.
 */
using System.Globalization;
using UnityEngine;

public class MatchTests : Partida
{
    /// <summary>
    /// Folds an Euler angle into -180 to 180 so that a downward tilt compares as negative: 350
    /// gives -10 and 10 stays 10, while Unity's eulerAngles reports both between 0 and 360.
    /// </summary>
    private static float Grados(float angulo) => (float)Math.IEEERemainder(angulo, 360);

    [Fact]
    public void TapsAimAndFireAlongTheCannonWithTheBarsPowerThenTheTurnPasses()
    {
        UnoContraUno();
        // The same tap serves every aiming step: the first fixes the sideways yaw, the second the
        // elevation and the third the power.
        string tap = "click CanyonController.CliCkControlCanyon";
        Run(tap, "wait 0.3");
        // The yaw is read once the first tap has fixed it, so the elevation tap must leave it
        // unchanged to two decimals.
        float yaw = Obj("canyonRojo1").transform.eulerAngles.y;
        Run(tap, "wait 0.3");
        Assert.Equal(yaw, Obj("canyonRojo1").transform.eulerAngles.y, 2);
        // Maps the bar's x of -100 to 100 onto 0 to 40, read just before the power tap; x = 50
        // gives 150 * 40 / 200 = 30.
        float barra = (Obj("barraPoder").GetComponent<RectTransform>().anchoredPosition.x + 100) * 40 / 200;
        Run(tap);

        // The speed climbs to 20 and falls back as the bar value goes on to 40, so a bar value of
        // 30 gives 40 - 30 = 10 and one of 12 gives 12, always along the cannon's forward axis.
        Vector3 esperada = Obj("canyonRojo1").transform.forward * (barra > 20 ? 40 - barra : barra);
        Vector3 velocidad = Obj("bola(Clone)").GetComponent<Rigidbody>().velocity;
        // The velocity must match within 0.001 by vector difference, and a failure prints both
        // vectors.
        Assert.True((esperada - velocidad).magnitude < 1e-3f, velocidad + " for " + esperada);
        Assert.Equal(1, Veces("sound: Disparo"));
        // Red's camera is still on 4.9 s after the shot; by 5 s the turn has passed, so blue's
        // camera, cannon and notice are on and red's are off.
        Run("wait 4.9");
        Assert.True(On("camRojo"));
        Run("wait 0.1");
        Assert.True(On("camAzul") && On("canyonAzul1") && On("avisoAzul"));
        Assert.False(On("camRojo") || On("canyonRojo1"));
        Run("wait 1");
        // The blue notice is gone a second after the turn starts.
        Assert.False(On("avisoAzul"));
    }

    [Fact]
    public void RedAndBlueAlternateEachAimingByTaps()
    {
        UnoContraUno();
        Dispara("CanyonController");
        Run("wait 5");
        Dispara("CanyonController");
        // Blue aims by taps just as red does; its ball is tagged bolaInversa and its cannon's yaw
        // stays within 45 degrees of 180.
        Assert.Equal("bolaInversa", Obj("bolaAzul(Clone)").tag);
        Assert.InRange(Obj("canyonAzul1").transform.eulerAngles.y, 135f, 225f);
        Run("wait 5");
        // Another 5 s hands the turn back to red.
        Assert.True(On("camRojo") && On("canyonRojo1") && On("avisoRojo"));
        Assert.False(On("canyonAzul1"));
    }

    [Fact]
    public void AfterRedsShotTheComputerFiresOnceInsideTheLevelsRanges()
    {
        Nivel(1);
        Dispara("CanyonControllerNiveles");
        // Taps in the second before blue's turn fire nothing.
        Run("wait 5");
        // These taps fall before blue's turn and must fire nothing, which the final count of two
        // Disparo sounds checks.
        Dispara("CanyonControllerNiveles");
        Run("wait 0.5");
        Vector3 angulos = Obj("canyonAzul1").transform.eulerAngles;
        // Elevation is compared in folded degrees between -30 and -5, yaw between 166 and 194,
        // each with a hundredth of slack, and speed between 11.25 and 18.
        Assert.InRange(Grados(angulos.x), -30.01f, -4.99f);
        Assert.InRange(angulos.y, 165.99f, 194.01f);
        Assert.InRange(Obj("bolaAzul(Clone)").GetComponent<Rigidbody>().velocity.magnitude, 11.25f, 18f);
        Assert.Equal("bolaInversa", Obj("bolaAzul(Clone)").tag);
        Run("wait 3");
        // Two shots in all: red's and the computer's.
        Assert.Equal(2, Veces("sound: Disparo"));
    }

    [Fact]
    public void TheLevelClockStopsInBluesTurnAndItsEndGivesBlueTheMatch()
    {
        Nivel(1);
        Dispara("CanyonControllerNiveles");
        // At 6.1 s after red's taps the match is in blue's turn, so the clock text must not change
        // over the next second.
        Run("wait 6.1");
        string parado = Texto("cronometroText");
        Run("wait 1");
        Assert.Equal(parado, Texto("cronometroText"));
        Assert.False(On("panelFinTiempo"));
        // Eighty more seconds use up the level's time: the timeout panel shows, red's explosion
        // camera is on and no red block remains.
        Run("wait 80");
        Assert.True(On("panelFinTiempo"));
        Assert.True(On("camExplosionRojo"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("bloqueRojo"));
    }

    [Fact]
    public void TheFirstBlockHitExplodesOnceBlockGroundShrinksAndTheBallGoesAfter3s()
    {
        UnoContraUno();
        Dispara("CanyonController");
        GameObject bola = Obj("bola(Clone)");
        // Of two block hits in a row, only the first switches on the ball's second child and plays
        // boomSound, once.
        Run("hit bola(Clone) bloqueAzul1", "hit bola(Clone) bloqueAzul2");
        Assert.True(bola.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, Veces("sound: boomSound"));
        // Landing on sueloBlock makes the ball kinematic and, within a second, shrinks its x scale
        // to between 0.01 and 0.5.
        Run("hit bola(Clone) sueloBlock", "wait 1");
        Assert.True(bola.GetComponent<Rigidbody>().isKinematic);
        Assert.InRange(bola.transform.localScale.x, 0.01f, 0.5f);
        Run("wait 1.8");
        // The ball still exists 2.8 s after the sueloBlock hit and is gone by 3 s.
        Assert.NotNull(Obj("bola(Clone)"));
        Run("wait 0.2");
        Assert.Null(Obj("bola(Clone)"));
    }

    [Fact]
    public void ABallThatTouchesTheGroundFirstMakesNoExplosion()
    {
        UnoContraUno();
        Dispara("CanyonController");
        // Ground first, then a block: the second child stays off and no boomSound plays.
        Run("hit bola(Clone) suelo", "hit bola(Clone) bloqueAzul1");
        Assert.False(Obj("bola(Clone)").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0, Veces("sound: boomSound"));
    }

    [Fact]
    public void ABlockOnTheGroundScoresForTheOtherSideOnceAndFreezes2sLater()
    {
        UnoContraUno();
        // bloqueAzul1 lands twice, yet each side ends with one point and only two puntua sounds
        // play, so a block scores once; a blue block scores for red.
        Run("hit bloqueAzul1 suelo", "hit bloqueRojo1 suelo", "hit bloqueAzul1 suelo");
        Assert.Equal("1", Texto("textoPuntosRojo"));
        Assert.Equal("1", Texto("textoPuntosAzul"));
        Assert.Equal(1, PlayerPrefs.GetInt("puntosRojo"));
        Assert.Equal(2, Veces("sound: puntua"));
        // A block that has scored is left Untagged.
        Assert.Equal("Untagged", Obj("bloqueAzul1").tag);
        Run("wait 1.8");
        // The block still moves at 1.8 s and by 2.1 s is kinematic with its collider off.
        Assert.False(Obj("bloqueAzul1").GetComponent<Rigidbody>().isKinematic);
        Run("wait 0.3");
        Assert.True(Obj("bloqueAzul1").GetComponent<Rigidbody>().isKinematic);
        Assert.False(Obj("bloqueAzul1").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void WinningBlowsUpTheCastleOnceThenTheWinPanelUnlocksTheNextLevel()
    {
        Nivel(1);
        // Ten blue blocks down win level 1 for red: red's and blue's blocks all lose their tags,
        // and bloqueAzul11 is launched upward from posExplosionAzul.
        Derriba("bloqueAzul", 10);
        Assert.True(On("camExplosionAzul"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("bloqueAzul").Concat(GameObject.FindGameObjectsWithTag("bloqueRojo")));
        // Positions are compared as their ToString text, so they only need to agree to the
        // precision that text shows.
        Assert.Equal(Obj("posExplosionAzul").transform.position.ToString(), Obj("bloqueAzul11").transform.position.ToString());
        Assert.True(Obj("bloqueAzul11").GetComponent<Rigidbody>().velocity.y > 0);
        // Winning unlocks level 2 in nivelTotal at once, before the panel appears.
        Assert.Equal(2, PlayerPrefs.GetInt("nivelTotal"));
        Run("wait 2.4");
        Assert.False(On("panelFinPartida"));
        Run("wait 0.2");
        // The win panel appears between 2.4 and 2.6 s after the last block falls.
        Assert.True(On("panelFinPartida"));
        Assert.Equal("Red wins!", Texto("textWinRojo"));
        Assert.Equal(1, Veces("sound: BoomCastillo"));

        Run("click PuntuacionController.NextLevelPulsado");
        Assert.Equal(2, PlayerPrefs.GetInt("nivel"));
        // Next level stores level 2 and its 11 blocks, and a fresh Splash shows level 2's button
        // as interactable.
        Assert.Equal(11, PlayerPrefs.GetInt("numBloques"));
        Splash();
        Assert.True(Obj("SeleccionNivel 2").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void BlueWinningIsALossInALevelAndAWinIn1vs1()
    {
        Nivel(1);
        // In a level the computer plays blue, so blue's win shows the loss panel and leaves
        // nivelTotal at 1.
        Derriba("bloqueRojo", 10);
        Run("wait 2.5");
        Assert.True(On("panelFinPartidaPerdida"));
        Assert.False(On("panelFinPartida"));
        Assert.True(On("camExplosionRojo"));
        Assert.Equal("Blue wins!", Texto("textWinBlue"));
        Assert.Equal(1, PlayerPrefs.GetInt("nivelTotal"));

        UnoContraUno();
        // In 1vs1 all 25 red blocks down count as a win, with no level unlocked.
        Derriba("bloqueRojo", 25);
        Run("wait 2.5");
        Assert.True(On("panelFinPartida"));
        Assert.False(On("panelFinPartidaPerdida"));
        Assert.Equal(1, PlayerPrefs.GetInt("nivelTotal"));

        // A block that lands on the step of the winning one, either side's, ends nothing more.
        foreach (string[] orden in new[] { new[] { "bloqueAzul", "bloqueRojo" }, new[] { "bloqueRojo", "bloqueAzul" } })
        {
            Nivel(1);
            Derriba("bloqueAzul", 9);
            Derriba("bloqueRojo", 9);
            // Both tenth blocks land directly, one after the other, in each of the two orders.
            foreach (string bloque in orden) Engine.Contact(Obj(bloque + "10"), Obj("suelo"), false);
            Run("wait 2.5");
            // Exactly one of the two end panels may be on.
            Assert.NotEqual(On("panelFinPartida"), On("panelFinPartidaPerdida"));
        }
    }

    [Fact]
    public void MatchMenuButtonsOpenCloseOrLoadWhatTheySay()
    {
        UnoContraUno();
        // The panel with the 25-block notice is open on entry.
        Assert.True(On("panel35"));
        Run("click PuntuacionController.ocultaPanel35");
        Assert.False(On("panel35"));
        // botonHome toggles the home panel, cancelVolver closes it and okVolver returns to Splash.
        Run("click PuntuacionController.botonHome");
        Assert.True(On("panelHome"));
        Run("click PuntuacionController.botonHome");
        Assert.False(On("panelHome"));
        Run("click PuntuacionController.botonHome", "click PuntuacionController.cancelVolver");
        Assert.False(On("panelHome"));
        Run("click PuntuacionController.okVolver");
        Assert.Equal("Splash", Escena);
        // AtrasPulsado from a match goes back to Splash; ReiniciarPulsado loads Nivel1 even from
        // 1vs1, and ReiniciarNormalPulsado then loads EscenaJuego.
        Run("click SplashController.Click1vs1", "click PuntuacionController.AtrasPulsado");
        Assert.Equal("Splash", Escena);
        Run("click SplashController.Click1vs1", "click PuntuacionController.ReiniciarPulsado");
        Assert.Equal("Nivel1", Escena);
        Run("click PuntuacionController.ReiniciarNormalPulsado");
        Assert.Equal("EscenaJuego", Escena);
        // Escape in a match returns to Splash.
        Run("key Escape");
        Assert.Equal("Splash", Escena);
    }

    [Fact]
    public void AtTheLastLevelNextLevelIsHiddenAndAfterTheMatchHomeIsLocked()
    {
        Nivel(24);
        // At level 24 the next level button is hidden from the start.
        Assert.False(On("NextLevelPulsado"));
        Derriba("bloqueAzul", 40);
        // After the win, botonHome no longer opens the home panel over the win panel.
        Run("wait 2.5", "click PuntuacionController.botonHome");
        Assert.True(On("panelFinPartida"));
        Assert.False(On("panelHome"));
        Assert.Equal(24, PlayerPrefs.GetInt("nivelTotal"));
        Run("click PuntuacionController.NextLevelPulsado");
        // Clicking next level leaves the stored level at 24.
        Assert.Equal(24, PlayerPrefs.GetInt("nivel"));
    }

    [Fact]
    public void ABallEnteringATriggerPlacesTheImpactCameraBehindItAndSwitchesTheTriggersOff()
    {
        Nivel(1);
        Dispara("CanyonControllerNiveles");
        // Red's ball entering choque1 puts the impact camera 2 to 3 units before it on z, switches
        // all three triggers off, and the camera goes off 3 s later.
        Run("enter choque1 bola(Clone)");
        Assert.True(On("camChoque"));
        Assert.InRange(Obj("camChoque").transform.position.z - Obj("bola(Clone)").transform.position.z, -3f, -2f);
        Assert.False(On("choque1") || On("choque2") || On("choque3"));
        Run("wait 3");
        Assert.False(On("camChoque"));

        // For blue's ball the camera sits 2 to 3 units on the other side along z.
        Run("wait 3.1", "enter choque2 bolaAzul(Clone)");
        Assert.InRange(Obj("camChoque").transform.position.z - Obj("bolaAzul(Clone)").transform.position.z, 2f, 3f);
        Assert.False(On("choque1") || On("choque2") || On("choque3"));
    }

    [Fact]
    public void ABallOnTheGroundSoundsAndTheWheelsTakeOnlyTheCannonsYaw()
    {
        UnoContraUno();
        Run("click CanyonController.CliCkControlCanyon", "wait 0.5");
        Vector3 canyon = Obj("canyonRojo1").transform.eulerAngles, ruedas = Obj("canyonRojo2").transform.eulerAngles;
        // After one tap the cannon has tilted while canyonRojo2 keeps x at 0 and takes only the
        // cannon's yaw.
        Assert.NotEqual(0f, Grados(canyon.x), 1);
        Assert.Equal(0f, Grados(ruedas.x), 2);
        Assert.Equal(canyon.y, ruedas.y, 2);

        Dispara("CanyonController");
        Run("enter suelo bola(Clone)");
        // A ball entering suelo plays bolaSuelo once and switches its first child off.
        Assert.Equal(1, Veces("sound: bolaSuelo"));
        Assert.False(Obj("bola(Clone)").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void MatchTextsAreInSpanishForASpanishSystemAndEnglishOtherwise()
    {
        UnoContraUno();
        // English is the culture Partida's constructor sets for every test.
        Assert.Equal(new[] { "Red's turn", "Blue's turn", "Exit to the menu?", "You win!" },
            new[] { "textoAvisoRojo", "textoAvisoAzul", "textExit", "textoYouWin" }.Select(Texto));

        // The Spanish UI culture is set before a new start, and the notice then reads its 25
        // blocks in Spanish too.
        CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
        UnoContraUno();
        Assert.Equal(new[] { "Turno del rojo", "Turno del azul", "¿Salir al menú?", "¡Has ganado!", "Has perdido" },
            new[] { "textoAvisoRojo", "textoAvisoAzul", "textExit", "textoYouWin", "textoYouLose" }.Select(Texto));
        Assert.Equal("Bloques a derribar para ganar: 25", Texto("text35"));
    }
}
