/*
 * Starts Example.dll as a child process under the dotnet host, writes console commands to its
 * standard input and returns its collected standard output. Each instance owns a fresh temporary
 * folder, handed to the child as GAME_SAVE_DIR, so a test can seed userinfo.xml with WithSave
 * before Run and inspect it with ReadSave afterwards.
 */
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Runs the start (example) as its own process on a list of commands, with a save folder of its own,
/// and hands back what it printed.
/// </summary>
public sealed class GameRun
{
    /// <summary>
    /// Made once per instance, so separate GameRun objects never share a save folder; nothing here
    /// deletes it.
    /// </summary>
    public readonly string SaveDir = Directory.CreateTempSubdirectory("td-test").FullName;
    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UserInfo));

    private string SavePath => Path.Combine(SaveDir, "userinfo.xml");

    /// <summary>A save past the first start: English chosen, some experience, full mana.</summary>
    public static UserInfo NewSave(int gold = 300, int ruby = 10, int mana = 100)
    {
        return new UserInfo
        {
            Settings = new UserSettings { Lang = 1, Sound = 0 },
            Experience = 10, Gold = gold, Ruby = ruby, Mana = mana,
            LastManaAdd = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            LevelStars = new List<UserLevel>(), UserItems = new List<UserItem>(),
            UserSkills = new List<UserSkill>(), UserAchieve = new List<UserAchive>()
        };
    }

    public GameRun WithSave(UserInfo info)
    {
        // File.Create truncates any existing save, so WithSave replaces it; returning this lets
        // calls chain, as in new GameRun().WithSave(GameRun.NewSave()).Run("...").
        using var stream = File.Create(SavePath);
        serializer.Serialize(stream, info);
        return this;
    }

    public UserInfo ReadSave()
    {
        using var stream = File.OpenRead(SavePath);
        // Throws if the run left no save file.
        return (UserInfo)serializer.Deserialize(stream);
    }

    /// <summary>Runs the commands after the loading time, then quits.</summary>
    public string Run(params string[] commands)
    {
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.Environment["GAME_SAVE_DIR"] = SaveDir;
        using var process = Process.Start(start);
        var output = new StringBuilder();
        // Handlers run on pool threads, hence the lock; a null e.Data marks the end of the stream.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        // Standard error is read and dropped so a full pipe cannot stall the child.
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        process.StandardInput.WriteLine("wait 2");
        foreach (var command in commands)
            process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        // On a 180 second timeout the whole process tree is killed; the untimed WaitForExit then
        // also waits for the output handlers to finish.
        if (!process.WaitForExit(180000))
            process.Kill(true);
        process.WaitForExit();
        lock (output) return output.ToString();
    }
}
