using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using TMPro;
using UnityEngine;
using Xunit;

// The scenes share the console, the working folder and the engine's statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the host's scenes in a temporary folder of its own, with the input it gives, and reads the console.
public abstract class SceneTest : IDisposable
{
    protected static readonly string[] Filled = { "inputSekolah = SD Negeri 1", "inputWa = 0812", "inputAddress = Jl. Mawar 3", "inputTeacher = Bu Ani", "inputInvice = INV-7" };

    readonly string previousFolder = Directory.GetCurrentDirectory();
    readonly TextWriter previousOut = Console.Out;
    readonly RuntimePlatform previousPlatform = Application.platform;
    readonly StringWriter log = new StringWriter();
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected SceneTest()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(log);
    }

    protected string Log => log.ToString();

    protected static Scene Play(string sceneName, params string[] input) => Play(Scene.Load(sceneName), input);

    protected static Scene Play(Scene scene, params string[] input)
    {
        Console.SetIn(new StringReader(string.Join("\n", input)));
        return scene.Play();
    }

    protected static string Text(Scene scene, string input) => ((TMP_InputField)scene.objects[input]).text;
    protected static bool Active(Scene scene, string gameObject) => ((GameObject)scene.objects[gameObject]).activeSelf;

    // A ZIP with the given files; each is a shell script with its run bit, which appends a line to game.log.
    protected string Zip(params string[] files)
    {
        string path = Path.Combine(folder, "game.zip");
        using var archive = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach (string file in files)
        {
            var entry = archive.CreateEntry(file);
            entry.ExternalAttributes = Convert.ToInt32("100755", 8) << 16;
            using var writer = new StreamWriter(entry.Open());
            writer.Write("#!/bin/sh\necho started >> game.log\n");
        }
        return path;
    }

    // The lines that started programs have written, once they have had time to run.
    protected string[] GameLog(int expected)
    {
        for (int i = 0; i < 50 && (!File.Exists("game.log") || File.ReadAllLines("game.log").Length < expected); i++) Thread.Sleep(100);
        return File.Exists("game.log") ? File.ReadAllLines("game.log") : new string[0];
    }

    public void Dispose()
    {
        Console.SetOut(previousOut);
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(folder, true);
        Application.platform = previousPlatform;
        AndroidJavaObject.installedPackages.Clear();
    }
}
