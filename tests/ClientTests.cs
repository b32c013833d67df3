using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClientTests : SceneTest
{
    /// <summary>
    /// These are the seven '&gt;'-separated fields that a submitted code should decrypt to. The
    /// device id comes from SystemInfo, so it matches on any machine.
    /// </summary>
    static string Plain => "SD Negeri 1>0812>Jl. Mawar 3>" + SystemInfo.deviceUniqueIdentifier + ">Bu Ani>INV-7>PC (Windows)";

    [Fact]
    public void SubmitIsEnabledOnlyWhileTheFiveFieldsAreFilled()
    {
        var scene = Play("client", Filled);
        var submit = (Button)scene.objects["btnSubmit"];
        Assert.True(submit.interactable);

        scene.Run("form.Submit");
        scene.Run("inputWa = ");
        Assert.False(submit.interactable);
        // The default of -1 tells a missing key apart from a saved step of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("step", -1));
    }

    [Fact]
    public void SubmitMakesTheCodeWithTheInvoiceAsKey()
    {
        var scene = Play("client", [.. Filled, "form.Submit"]);
        string code = Text(scene, "inputActiveationCode");
        // The code decrypts only with the invoice, INV-7, as its key.
        Assert.Equal(Plain, encryptor2.Decrypt(code, "INV-7"));
        Assert.Equal(code, PlayerPrefs.GetString("endata"));
        Assert.Equal(1, PlayerPrefs.GetInt("step"));

        // Submit2 appends '<' and the invoice, so parts[1] is the key needed to decrypt parts[0].
        scene.Run("form.Submit2");
        string[] parts = Text(scene, "inputActiveationCode").Split('<');
        Assert.Equal(Plain, encryptor2.Decrypt(parts[0], parts[1]));
    }

    [Fact]
    public void ANewStartRestoresTheStepAndTheCode()
    {
        string code = Text(Play("client", [.. Filled, "form.Submit", "form.ToStep 1"]), "inputActiveationCode");

        // A fresh Load in the same folder reads the step and the code back from the PlayerPrefs
        // file.
        var scene = Play("client");
        Assert.Equal(code, Text(scene, "inputActiveationCode"));
        Assert.True(Active(scene, "objStep1"));
        Assert.False(Active(scene, "objStep0"));
        Assert.True(((Button)scene.objects["btnSubmit"]).interactable);
    }

    [Fact]
    public void OpenWaSendsTheCodeInTheLink()
    {
        // The nomorWA field is set through Set, which only works because it is a string field.
        var scene = Play("client", [.. Filled, "form.Submit", "form.nomorWA = 62811", "form.openWA", "form.openLink https://example.org/x"]);

        string link = Log.Split('\n').First(l => l.StartsWith("OpenURL: https://wa.me/62811?text="));
        // The decoded text parameter must end with a newline followed by the code.
        Assert.EndsWith("\n" + Text(scene, "inputActiveationCode"), WebUtility.UrlDecode(link.Split("text=")[1].Trim()));
        Assert.Contains("OpenURL: https://example.org/x", Log);
    }

    [Fact]
    public void SaveCodeAddsKomodoAndACancelWritesNothing()
    {
        // The stub's save dialog reads its path from standard input. "kode" answers the first
        // dialog, and the empty line cancels the second.
        var scene = Play("client", [.. Filled, "form.Submit", "form.saveCodeToFile", "kode", "form.saveCodeToFile", "", "SaveFileInAndroid.SaveKomodo isi kode"]);

        Assert.Equal(Text(scene, "inputActiveationCode"), File.ReadAllText("kode.komodo"));
        Assert.Contains("User canceled save dialog.", Log);
        // Only one .komodo file exists, which shows that the cancelled save wrote nothing.
        Assert.Single(Directory.GetFiles(folder, "*.komodo"));
        // This file is written under Data, which is Application.dataPath inside the test folder.
        Assert.Equal("isi kode", File.ReadAllText("Data/KomodokuData/DataAktivasi.komodo"));
    }

    [Fact]
    public void CopyPutsTheTextOnTheClipboard()
    {
        // The argument names a registered input field, so Click passes the field object itself.
        var scene = Play("client", "inputSekolah = SD 9", "CopyToClipBoard.CopyFormInput inputSekolah");
        Assert.Equal("SD 9", GUIUtility.systemCopyBuffer);
        ((TMP_Text)scene.objects["txNamaSekolah"]).text = "SD 10";
        scene.Run("CopyToClipBoard.CopyFromText txNamaSekolah");
        Assert.Equal("SD 10", GUIUtility.systemCopyBuffer);
        scene.Run("CopyToClipBoard.CopyString halo");
        Assert.Equal("halo", GUIUtility.systemCopyBuffer);

        // End is expected to deactivate the disableAtTheEnd object.
        scene.Run("tersalinAnim.End");
        Assert.False(Active(scene, "disableAtTheEnd"));
    }

    [Fact]
    public void InstallExtractsTheGameBesideDataAndGoesToStepTwo()
    {
        // The ZIP path is given as the next input line, which answers the file dialog that PickZip
        // opens.
        var scene = Play("client", "zipper.PickZip", Zip("game/aplikasi.exe"));

        Assert.True(File.Exists("ExtractedApp/game/aplikasi.exe"));
        // The saved path is absolute, rooted in the test folder.
        Assert.Equal(Path.Combine(folder, "ExtractedApp/game/aplikasi.exe"), PlayerPrefs.GetString("SavedExePath"));
        Assert.True(Active(scene, "objStep2"));
        Assert.Equal(2, PlayerPrefs.GetInt("step"));
    }

    [Fact]
    public void AZipWithoutTheGameShowsTheWrongFilePanel()
    {
        // This archive lacks the name set in namaAplikasi, "aplikasi", so the install is expected
        // to fail.
        var scene = Play("client", "zipper.PickZip", Zip("lain.exe"));

        Assert.True(Active(scene, "objPanelSalahFile"));
        Assert.False(Directory.Exists("ExtractedApp"));
        Assert.False(Active(scene, "objStep2"));
    }

    [Fact]
    public void StepTwoFallsBackToOneUntilTheGameIsInstalled()
    {
        // The game is not installed, so step 2 is expected to fall back to step 1 and save 1.
        var scene = Play("client", "form.ToStep 2", "form.cekAppAndroidWObjectFailed objPanelSalahFile");

        Assert.True(Active(scene, "objStep1"));
        Assert.False(Active(scene, "objStep2"));
        Assert.Equal(1, PlayerPrefs.GetInt("step"));
        Assert.True(Active(scene, "objPanelSalahFile"));
    }

    [Fact]
    public void LaunchGameRunsTheInstalledGameOnly()
    {
        // The first LaunchGame runs before any install and must log an error. Only the second one
        // runs the script, which writes one line.
        Play("client", "form.LaunchGame", "zipper.PickZip", Zip("aplikasi.exe"), "form.LaunchGame");

        Assert.Contains("Error: Saved EXE not found or missing!", Log);
        // GameLog waits up to 50 times 100 ms for the started script to append its line.
        Assert.Single(GameLog(1));
    }

    [Fact]
    public void BrowsingAppLaunchesThePickedProgramAtEveryStart()
    {
        ZipFile.ExtractToDirectory(Zip("app.exe"), folder);

        // Picking the app and launching it writes the first log line.
        Play("client", "BrowsingApp.PickApp", Path.Combine(folder, "app.exe"), "BrowsingApp.LaunchApp");
        // This new start gives no pick, so the second line shows that the picked path was kept.
        Play("client", "BrowsingApp.LaunchApp");

        Assert.Equal(2, GameLog(2).Length);
    }

    [Fact]
    public void OnAndroidAnInstalledPackageIsFoundAndLaunched()
    {
        // Dispose restores the platform and clears the package list.
        Application.platform = RuntimePlatform.Android;
        AndroidJavaObject.installedPackages.Add("com.sekolah.game");

        Play("client", "AndroidAppRunner.appPackageName = com.sekolah.game", "AndroidAppRunner.Checkinstall", "AndroidAppRunner.LaunchSetApp",
            "BrowsingApp.IsAppInstalled com.lain", "AndroidAppRunner.LaunchApp com.lain");

        // Checkinstall prints True, and LaunchSetApp starts the package.
        Assert.Contains("=> True\nstartActivity: com.sekolah.game\n", Log);
        // com.lain is not installed, so the stub returns no launch intent, and the test expects an
        // error.
        Assert.Contains("=> False\nError: Could not find launch intent for package: com.lain", Log);
    }

    [Fact]
    public void OnTheDesktopNoPackageIsInstalled()
    {
        // On the desktop, no package counts as installed, and LaunchApp is expected only to warn.
        Play("client", "AndroidAppRunner.IsAppInstalled com.sekolah.game", "BrowsingApp.IsAppInstalled com.sekolah.game", "AndroidAppRunner.LaunchApp com.sekolah.game");

        Assert.Contains("Warning: IsAppInstalled is only supported on Android devices.\n=> False\n", Log);
        Assert.DoesNotContain("=> True", Log);
        Assert.Contains("Warning: LaunchApp is only supported on Android devices.", Log);
    }
}
