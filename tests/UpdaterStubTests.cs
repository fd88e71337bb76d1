using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class UpdaterStubTests
{
    readonly string Tmp = Directory.CreateTempSubdirectory().FullName;

    string Staged(string file)
    {
        return Path.Combine(Tmp, "ApplicationUpdate.Client", file);
    }

    string Run(string workingDirectory, params string[] args)
    {
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = workingDirectory, RedirectStandardOutput = true };
        info.Environment["TMPDIR"] = Tmp;
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "UpdaterStub.dll"));
        info.ArgumentList.Add("/usr/bin/printf");
        foreach (var arg in args) info.ArgumentList.Add(arg);
        return Process.Start(info).StandardOutput.ReadToEnd();
    }

    [Fact]
    public void StagesConfigAndPassesArgumentsExactly()
    {
        var config = Path.Combine(Tmp, "app.config");
        File.WriteAllText(config, "<configuration />");
        Assert.Equal("[a b][say \"hi\"][dir\\]", Run(AppContext.BaseDirectory, config, "[%s]", "a b", "say \"hi\"", "dir\\"));
        Assert.Equal("<configuration />", File.ReadAllText(Staged("printf.config")));
        Assert.True(File.Exists(Staged("patcher_update.exe")));
        Assert.True(File.Exists(Staged("ApplicationUpdate.Client.dll")));
    }

    [Fact]
    public void FindsFilesBesideItselfWithoutConfig()
    {
        Assert.Equal("[x][-set-working-directory]", Run(Tmp, "", "[%s]", "x", "-set-working-directory"));
        Assert.False(File.Exists(Staged("printf.config")));
    }
}
