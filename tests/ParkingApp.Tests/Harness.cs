using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

// The app keeps app-wide state (the current Application, the phone services): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkingApp.Tests;

static class Build
{
    /// <summary>The output folder of a stand-in project, in the configuration these tests were built in.</summary>
    public static string Output(string project)
    {
        var framework = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var root = framework;
        while (!File.Exists(Path.Combine(root.FullName, "ParkingApp.sln"))) root = root.Parent;
        return Path.Combine(root.FullName, "stubs", project, "bin", framework.Parent.Name, framework.Name);
    }
}

/// <summary>The parking server stand-in on a free port, serving a private copy of test-data.json.</summary>
public sealed class Backend : IDisposable
{
    readonly Process _process;
    public string DataFile { get; } = Path.Combine(Path.GetTempPath(), $"parking-{Guid.NewGuid():N}.json");
    public string Url { get; }

    public Backend(Action<JsonNode> edit = null)
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "test-data.json"), DataFile);
        if (edit != null) Edit(edit);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        _process = Process.Start(new ProcessStartInfo("dotnet", $"ParkingBackend.dll --urls {Url} --data {DataFile}")
        {
            WorkingDirectory = Build.Output("ParkingBackend"),
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        _process.OutputDataReceived += (_, _) => { };
        _process.ErrorDataReceived += (_, _) => { };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
        using var client = new HttpClient();
        for (var i = 0; i < 100; i++)
        {
            try { client.GetStringAsync(Url + "Version/1.0.0").Wait(); return; }
            catch (AggregateException) { Thread.Sleep(100); }
        }
        throw new TimeoutException("The parking server stand-in did not start");
    }

    /// <summary>Changes the data file; the server reads it again on the next request.</summary>
    public void Edit(Action<JsonNode> edit)
    {
        var data = JsonNode.Parse(File.ReadAllText(DataFile), documentOptions: new() { CommentHandling = JsonCommentHandling.Skip });
        edit(data);
        File.WriteAllText(DataFile, data.ToJsonString());
    }

    public void Dispose()
    {
        _process.Kill(true);
        _process.WaitForExit();
        File.Delete(DataFile);
    }
}

/// <summary>The launcher (the phone stand-in) running the app; each call is one start of the app.</summary>
public static class Phone
{
    /// <summary>
    /// Starts the app against the backend, types the commands, and returns everything it printed.
    /// A step may also be an Action&lt;JsonNode&gt;: the server's data is changed once the commands before it are done.
    /// </summary>
    public static string Run(Backend backend, string[] options, params object[] steps)
    {
        var info = new ProcessStartInfo("dotnet", new[] { "AndroidDevice.dll", "--pref", $"BackendUrl={backend?.Url ?? "http://127.0.0.1:9/"}" }.Concat(options))
        {
            WorkingDirectory = Build.Output("AndroidDevice"),
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var process = Process.Start(info);
        var errors = process.StandardError.ReadToEndAsync();
        var output = new StringBuilder();
        foreach (var step in steps.Append("quit"))
        {
            if (step is not Action<JsonNode> edit)
            {
                process.StandardInput.WriteLine(step);
                continue;
            }
            process.StandardInput.WriteLine("wait 0");
            for (string line; (line = process.StandardOutput.ReadLine()) is not (null or "waited 0 s");)
                output.AppendLine(line);
            backend.Edit(edit);
        }
        process.StandardInput.Close();
        output.Append(process.StandardOutput.ReadToEnd());
        process.WaitForExit();
        errors.Wait();
        return output.ToString();
    }

    /// <summary>A started app that has done its onboarding.</summary>
    public static string Run(Backend backend, params object[] steps) =>
        Run(backend, new[] { "--pref", "HasCompletedOnboardingWizard=true" }, steps);

    /// <summary>The part of the output after the last line that starts with the marker.</summary>
    public static string After(this string output, string marker) =>
        output[output.LastIndexOf(marker, StringComparison.Ordinal)..];
}
