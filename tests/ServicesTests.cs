/*
 * Checks the ad, activation and install-registration side effects through the console lines they
 * print and the state of the ad objects. Banner and interstitial lines start with "ad:", the
 * rewarded video is read from its shared singleton, and activation from "facebook:" lines. The
 * install test starts TrackingServer on a free loopback port, points the game at it through
 * ANALITICA_SERVIDOR and reads the file it writes.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

public class ServicesTests : Partida
{
    [Fact]
    public void TheBannerLivesWithItsSceneAndALateLoadAfterHidingIsDestroyed()
    {
        Splash();
        Assert.Equal("ad: banner shown", Lineas.Last(l => l.StartsWith("ad: banner")));
        Run("click SplashController.Click1vs1");
        // Loading the match scene destroys the Splash banner.
        Assert.Equal("ad: banner destroyed", Lineas.Last(l => l.StartsWith("ad: banner")));

        Player.Start();
        // Leaving Splash before its second of ad loading still ends with the banner destroyed
        // after the late show.
        Run("click SplashController.Click1vs1", "wait 1");
        Assert.Equal(new[] { "ad: banner shown", "ad: banner destroyed" }, Lineas.Where(l => l.StartsWith("ad: banner")).TakeLast(2));
    }

    [Fact]
    public void AnInterstitialShowsAtMostOnceEach60sAndTheNextIsRequestedRightAfter()
    {
        FieldInfo ultimo = typeof(AdmobController).GetField("tiempo_ultimo_inter", BindingFlags.NonPublic | BindingFlags.Static);
        // The last-show time is a private static field, so reflection resets it to 0 and the first
        // match can show an interstitial.
        ultimo.SetValue(null, 0);
        UnoContraUno();
        Assert.Equal(1, Veces("ad: interstitial shown"));
        Assert.False(AdmobController.interstitial.IsLoaded());
        Run("wait 1");
        // The next interstitial is requested right after the show and is loaded within a second.
        Assert.True(AdmobController.interstitial.IsLoaded());

        Run("click PuntuacionController.ReiniciarNormalPulsado");
        Assert.Equal(1, Veces("ad: interstitial shown"));
        // A restart inside the 60 s showed none; moving the last show 61 s back lets the next
        // restart show one.
        ultimo.SetValue(null, AdmobController.Time_now() - 61);
        Run("click PuntuacionController.ReiniciarNormalPulsado");
        Assert.Equal(2, Veces("ad: interstitial shown"));
    }

    [Fact]
    public void TheRewardedVideoShowsWhenLoadedAndIsReloadedAfterRewardAndClose()
    {
        Splash();
        // Loads already logged before the show are counted first, so only the reloads after it are
        // compared.
        int cargas = Veces("aaa: cargarIncentivado();");
        Run("click IncentivadoController.mostrarVídeoIncentivado");
        Assert.Equal(1, Veces("ad: rewarded video shown"));
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        // The singleton outlives a start of the player, so controllers of earlier tests' starts
        // are on it too; each one reloads.
        int premios = Veces("aaa: HandleRewardBasedVideoRewarded event received for 1 reward");
        Assert.InRange(premios, 1, 99);
        // Every reward and every close triggers its own reload, so the reloads equal rewards plus
        // closes.
        Assert.Equal(premios + Veces("aaa: HandleRewardBasedVideoClosed event received"), Veces("aaa: cargarIncentivado();") - cargas);
        Run("click IncentivadoController.mostrarVídeoIncentivado", "wait 1");
        Assert.Equal(1, Veces("ad: rewarded video shown"));
        // The second click finds the video not loaded and shows nothing; a second later it is
        // loaded again.
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Run("click IncentivadoController.mostrarVídeoIncentivado");
        // The third click shows it again, doubling the reward lines.
        Assert.Equal(2 * premios, Veces("aaa: HandleRewardBasedVideoRewarded event received for 1 reward"));
    }

    [Fact]
    public void AppActivationIsReportedOnStartAndOnEachResume()
    {
        Player.Start();
        Assert.Equal(1, Veces("facebook: app activated"));
        Run("pause");
        // A pause reports nothing; each resume reports activation once.
        Assert.Equal(1, Veces("facebook: app activated"));
        Run("resume");
        Assert.Equal(2, Veces("facebook: app activated"));
    }

    [Fact]
    public async Task TheInstallIsRegisteredOnlyOnRecibidoAndRetriedOnTheNextLaunch()
    {
        // Clearing all prefs removes the registrada flag Partida sets, so each start tries to
        // register.
        PlayerPrefs.DeleteAll();
        string registros = Path.GetTempFileName();
        // Port 0 lets the server pick a free port, read back from Urls.
        WebApplication servidor = TrackingServer.Create("--urls", "http://127.0.0.1:0", "--file", registros);
        await servidor.StartAsync();
        try
        {
            Environment.SetEnvironmentVariable("ANALITICA_SERVIDOR", "http://127.0.0.1:1");
            Splash();
            // Port 1 on loopback refuses the connection, so registrada stays unset and the next
            // start retries.
            Assert.Contains("aaa:Cannot connect to destination host", Lineas);
            Assert.False(PlayerPrefs.HasKey("registrada"));

            Environment.SetEnvironmentVariable("ANALITICA_SERVIDOR", servidor.Urls.Single());
            Splash();
            Assert.Equal(1, PlayerPrefs.GetInt("registrada"));
            // The line lists the fields in TrackingServer's order; c and l follow the en-US
            // culture and d must be 16 hex digits.
            Assert.Matches("^i=0 n=CanyonCastles p=Android c=US l=en d=[0-9a-f]{16} v=1$", Assert.Single(File.ReadAllLines(registros)));
            Splash();
            // With registrada set, a third start sends nothing, so the file keeps one line.
            Assert.Single(File.ReadAllLines(registros));
        }
        finally
        {
            // The variable is cleared and the server stopped even when an assertion fails, so
            // later tests register nowhere.
            Environment.SetEnvironmentVariable("ANALITICA_SERVIDOR", null);
            await servidor.StopAsync();
            File.Delete(registros);
        }
    }
}
