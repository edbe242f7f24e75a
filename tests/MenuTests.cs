/*
 * Issue "The project's missing classes; the game builds and starts at its menu": start, language,
 * music and sound, exit window; then the prefs and language-file rules they rest on.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test starts the player at scene 0 and drives it with taps, waits and the back key. A second
/// Start(0) in the same test reuses the same data folder, so after it only what was saved to prefs
/// is left.
/// </summary>
public class MenuTests : PlayerTest {

    [Fact]
    public void StartWakesTheGameAndShowsTheMenu() {
        // On a first start with no saved language, the setting reads "gb", the texts are already
        // in English, and the language window is open.
        Start(0);
        GameManager gameManager = GameManager.getInstance;
        Assert.Equal("gb", gameManager.SETTING_LANGUAGE);
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.True(admob.Admob.Instance().initialized);
        Assert.True(UnityEngine.Advertisements.Advertisement.isInitialized);
        Assert.True(gameManager.menuMusic.isPlaying);
        Assert.Equal("Mountains", Text("world1Text"));
        Assert.Equal("Docks", Text("world2Text"));
        Assert.Equal("Select language", Text("languageTitle"));
        Assert.True(Active("languageWindow"));

        // The store was initialised: a purchase reaches it (and the unpaid stand-in declines it).
        IAPManager.Instance.buySkip10();
        Assert.Contains("skip10", UnityPurchasing.declined);
    }

    [Fact]
    public void ChosenLanguageReloadsTheTextsAndIsRemembered() {
        Start(0);
        // Tapping a language's button closes the window, and the short wait lets the texts reload
        // before they are read.
        host.Tap("pl");
        host.Wait(0.1f);
        Assert.Equal("Góry", Text("world1Text"));
        Assert.False(Active("languageWindow"));

        host.Tap("language");
        host.Tap("ru");
        host.Wait(0.1f);
        // The Russian text itself is never hard-coded: the test keeps what is shown and checks
        // only that it differs from the Polish text and comes back after a restart.
        Assert.Equal("ru", Get<TMPro.TextMeshPro>("world1Text").font.name);
        string russian = Text("world1Text");
        Assert.NotEqual("Góry", russian);

        // A saved language is loaded on start, and the language window stays closed.
        Start(0);
        Assert.Equal(russian, Text("world1Text"));
        Assert.False(Active("languageWindow"));
    }

    [Fact]
    public void MusicAndSoundSettingsAreRememberedAndMute() {
        Start(0);
        // Choosing a language first closes the language window before the music and sound buttons
        // are tapped.
        host.Tap("gb");
        host.Wait(0.1f);
        // One tap on each button turns it off and mutes its source.
        host.Tap("music");
        host.Tap("sound");
        Assert.True(GameManager.getInstance.menuMusic.mute);
        Assert.True(GameManager.getInstance.clickSound.mute);

        // After a restart both settings read false, and both sources start muted.
        Start(0);
        Assert.False(GameManager.getInstance.SETTING_MUSIC_ENABLED);
        Assert.False(GameManager.getInstance.SETTING_SOUND_ENABLED);
        Assert.True(GameManager.getInstance.menuMusic.mute);
        Assert.True(GameManager.getInstance.clickSound.mute);

        // A second tap turns music back on, and it plays again.
        host.Tap("music");
        Assert.False(GameManager.getInstance.menuMusic.mute);
        Assert.True(GameManager.getInstance.menuMusic.isPlaying);
    }

    [Fact]
    public void BackKeyOpensTheExitWindow() {
        Start(0);
        host.Tap("pl");
        host.Wait(0.1f);
        host.Back();
        Assert.True(Active("exitWindow"));
        // The expected exit strings come from a TextLoader that loads "pl" itself, so they are not
        // written out here.
        TextLoader polish = new TextLoader();
        polish.loadLanguageData("pl");
        Assert.Equal(polish.EXIT_TEXT, Text("exitText"));
        Assert.Equal(polish.BUTTON_CONTINUE, Text("continueButtonText"));

        host.Tap("continueButton");
        Assert.False(Active("exitWindow"));

        host.Back();
        host.Tap("rateButton");
        // The rate button's URL is built from Application.identifier and recorded in
        // Engine.openedUrls.
        Assert.Contains("market://details?id=" + Application.identifier, Engine.openedUrls);
        host.Tap("exitButton");
        Assert.True(host.quit);
    }

    [Fact]
    public void BackKeyClosesWhatIsOpenFirst() {
        Start(0);
        // While the language window is open, back only closes it. The second press opens the exit
        // window, and the third closes that again.
        host.Back();
        Assert.False(Active("languageWindow"));
        Assert.False(Active("exitWindow"));
        host.Back();
        Assert.True(Active("exitWindow"));
        host.Back();
        Assert.False(Active("exitWindow"));
    }

    [Fact]
    public void PrefsRulesOfUtils() {
        Start(0);
        // A missing key reads true only when the default is 1. A stored 2 reads false even with
        // default 1, so only 1 counts as true.
        Assert.True(Utils.getPrefsBool("missing", 1));
        Assert.False(Utils.getPrefsBool("missing", 2));
        PlayerPrefs.SetInt("two", 2);
        Assert.False(Utils.getPrefsBool("two", 1));
        Utils.setPrefsBool("flag", true);
        Assert.True(Utils.getPrefsBool("flag", 0));

        // A vector is saved as its x, y and z joined by commas. A missing key returns the default
        // given.
        Utils.setPrefsVector3("vector", new Vector3(1.5f, 0, -2.25f));
        Assert.Equal("1.5,0,-2.25", PlayerPrefs.GetString("vector", ""));
        Assert.Equal(new Vector3(1, 1, 1), Utils.getPrefsVector3("none", Vector3.one));

        // Restarting on the same data folder shows that both values were saved to prefs, not only
        // held in memory.
        Start(0);
        Vector3 v = Utils.getPrefsVector3("vector", Vector3.one);
        Assert.Equal((1.5f, 0f, -2.25f), (v.x, v.y, v.z));
        Assert.True(Utils.getPrefsBool("flag", 0));
    }

    [Fact]
    public void TextLoaderReadsALanguageFile() {
        Start(0);
        TextLoader loader = new TextLoader();
        loader.loadLanguageData("pl");
        Assert.Equal("Góry", loader.WORLD_MOUNTAINS);
        // The markers are "$1" followed by a space and a space followed by "$2". These are the
        // exact pieces Coloured in ObjectiveTests replaces.
        Assert.Contains("$1 ", loader.VEHICLE_TRUCK);
        Assert.Contains(" $2", loader.LOAD_ON_DUMP_TRUCK);
        Assert.Contains("$1", loader.CONTROLLERS_SETTINGS);
        Assert.NotNull(loader.OBJECTIVE_FILL_THE_HOLE);
        Assert.NotNull(loader.BUTTON_CONTINUE);
    }
}
