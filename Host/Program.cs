// The host example's start: dotnet run --project Host -- client|admin|game [--android PACKAGE...]
using System;
using System.Linq;
using UnityEngine;

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: Host client|admin|game [--android PACKAGE...]");
    return 2;
}
int android = Array.IndexOf(args, "--android");
if (android >= 0)
{
    Application.platform = RuntimePlatform.Android;
    AndroidJavaObject.installedPackages.AddRange(args.Skip(android + 1));
}
Scene.Load(args[0]).Play();
return 0;
