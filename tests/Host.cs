using System;
using System.Diagnostics;
using System.IO;
using LitJson;

namespace Tests
{
    /// <summary>Runs the built host as its own process, with a fresh save folder and a script of commands.</summary>
    public static class Host
    {
        public static double Now => (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;

        public static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        public static string NewFolder() => Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>Runs the script (one command a line) on the save given, or on none; returns all the host printed.</summary>
        public static string Run(string script, string save = null, string folder = null)
        {
            bool own = folder == null;
            folder ??= NewFolder();
            Directory.CreateDirectory(folder);
            if (save != null) File.WriteAllText(Path.Combine(folder, "save.json"), save);
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
            start.Environment["PERSISTENT_DATA_PATH"] = folder;
            using var process = Process.Start(start);
            process.StandardInput.Write(script.Replace("; ", "\n") + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (own) Directory.Delete(folder, true);
            return output;
        }

        /// <summary>The shipped default save with the changes made.</summary>
        public static string Save(Action<JsonData> change)
        {
            var save = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultSave.json")));
            change(save);
            return save.ToJson();
        }

        /// <summary>An "unlock" entry: the chapter's first levels cleared and its first targets held.</summary>
        public static JsonData Chapter(string id, int cleared, int targets, bool filmShown = false)
        {
            var chapter = JsonMapper.ToObject("{\"sub\":[],\"getTarget\":[]}");
            chapter["name"] = id;
            for (int i = 1; i <= cleared; i++) chapter["sub"].Add(id + "_" + i);
            for (int i = 1; i <= targets; i++) chapter["getTarget"].Add(i.ToString());
            chapter["isShowFilm"] = filmShown;
            chapter["targetCount"] = 10;
            return chapter;
        }

        /// <summary>A save whose "unlock" list holds the chapters given.</summary>
        public static string Unlocked(params JsonData[] chapters) => Save(s =>
        {
            s["unlock"].Clear();
            foreach (var c in chapters) s["unlock"].Add(c);
        });
    }
}
