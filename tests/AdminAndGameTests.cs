/*
 * Plays the admin and game scenes against codes made by the client scene, using SceneTest's Play
 * for input lines, Text for field values and Log for console output. The cases cover reading a
 * code file whole or split at '<', decrypting a code into the customer fields, malformed codes,
 * and the game scene changing scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AdminAndGameTests : SceneTest
{
    [Fact]
    public void ReadCodeFileFillsTheCodeOrSplitsItFromTheInvoice()
    {
        // The file holds an activation code and an invoice, joined by '<'.
        File.WriteAllText("kode.komodo", "ABC<INV-7");
        var scene = Play("admin", "adminSide.ambilKodeDariFile", "kode.komodo");
        Assert.Equal("ABC<INV-7", Text(scene, "inputActiveationCode"));

        Play(scene, "adminSide.ambilKodeDariFile2", "kode.komodo");
        Assert.Equal("ABC", Text(scene, "inputActiveationCode"));
        Assert.Equal("INV-7", Text(scene, "inputInvoice2"));

        // The content has no '<', and the test expects the field to keep the earlier "ABC".
        File.WriteAllText("kode.komodo", "XYZ");
        Play(scene, "adminSide.ambilKodeDariFile2", "kode.komodo");
        Assert.Equal("ABC", Text(scene, "inputActiveationCode"));
    }

    [Fact]
    public void DecryptFillsTheCustomerDataOfAClientCode()
    {
        // The client and admin scenes share the test's folder and its PlayerPrefs file. Submit2
        // yields "CODE<INVOICE".
        string code = Text(Play("client", [.. Filled, "form.Submit2"]), "inputActiveationCode");

        var scene = Play("admin", "inputActiveationCode = " + code, "adminSide.baca2");
        Assert.Equal("SD Negeri 1", Text(scene, "inputSekolah"));
        Assert.Equal("0812", Text(scene, "inputWa"));
        Assert.Equal("Jl. Mawar 3", Text(scene, "inputAddress"));
        // Both scenes run on one machine, so the decrypted device id equals this machine's id.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Text(scene, "inputDeviceID"));
        Assert.Equal("Bu Ani", Text(scene, "inputTeacher"));
        Assert.Equal("INV-7", Text(scene, "inputInvice"));
        Assert.Equal("PC (Windows)", Text(scene, "inputDeviceType"));

        // baca takes the code without its invoice part and reads the key from inputInvoice2
        // instead.
        scene = Play("admin", "inputActiveationCode = " + code.Split('<')[0], "inputInvoice2 = INV-7", "adminSide.baca");
        Assert.Equal("SD Negeri 1", Text(scene, "inputSekolah"));
    }

    [Fact]
    public void ACodeWithoutInvoiceOrWithTooFewPartsChangesNothing()
    {
        // This code has only two '>' parts and no '<' invoice. The test expects baca2 to log no
        // error for it.
        var scene = Play("admin", "inputActiveationCode = " + encryptor2.Encrypt("SD 1>0812", "INV-7"), "adminSide.baca2");
        Assert.DoesNotContain("Error", Log);

        // With the invoice given, the code decrypts, but the test expects the too-short data to
        // log an error and leave the fields empty.
        Play(scene, "inputInvoice2 = INV-7", "adminSide.baca");
        Assert.Contains("Error: FORMAT DATA SALAH", Log);
        Assert.Equal("", Text(scene, "inputSekolah"));
    }

    [Fact]
    public void TheGameOnAnotherDeviceLoadsTheWarningScene()
    {
        // No input lines are given. The returned scene is the one the game scene requested during
        // Awake or Start, which Next loads.
        Assert.Equal("Warning", Play("game").name);
        Assert.Contains("Waduh ga cocok", Log);
    }
}
