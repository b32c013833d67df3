// Stand-in for the StandaloneFileBrowser plug-in (SFB): in place of a native file dialog it prints the title and
// the filters, then reads the chosen path from standard input; an empty line or the end of input cancels.
using System;
using System.Linq;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            string path = Ask(title, extensions);
            return path == "" ? new string[0] : new[] { path };
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions) =>
            Ask(title + " (" + defaultName + ")", extensions);

        static string Ask(string title, ExtensionFilter[] extensions)
        {
            Console.WriteLine(title + " [" + string.Join(", ", extensions.Select(f => f.Name + ": *." + string.Join(" *.", f.Extensions))) + "]");
            return Console.ReadLine() ?? "";
        }
    }
}
