/*
 * Runs the built program as a separate mono process with a key container name, two strings and a
 * temporary output path, then reads the first line it writes. One test checks that line as a
 * base64 RSA SHA-256 signature of both strings joined, and the other expects an error line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class ProgramTests
{
    // Main reads Environment.GetCommandLineArgs, so the built Program.exe runs as its own process.
    static string Run(string configHome, params string[] args)
    {
        string saida = Path.GetTempFileName();
        // Quoting each argument keeps values such as "ação" or paths with spaces as single
        // arguments, and the output path is always the last one.
        var start = new ProcessStartInfo("mono", "Program.exe \"" + string.Join("\" \"", args) + "\" \"" + saida + "\"");
        start.UseShellExecute = false;
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        if (configHome != null) start.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
        Process.Start(start).WaitForExit();
        return File.ReadAllLines(saida)[0];
    }

    [Fact]
    public void SignsNaturezaAndTexto()
    {
        string linha = Run(null, "testes", "natureza", "ação");

        // Provider type 24 with the same container name opens the key pair the program signed
        // with.
        var rsa = new RSACryptoServiceProvider(new CspParameters(24, null, "testes"));
        Assert.True(rsa.VerifyData(Encoding.UTF8.GetBytes("natureza" + "ação"), "SHA256", Convert.FromBase64String(linha)));
    }

    [Fact]
    public void WritesErroWhenKeyStoreCannotBeCreated()
    {
        // GetTempFileName creates a file, so using it as XDG_CONFIG_HOME makes the key store
        // directory impossible to create beneath it.
        Assert.StartsWith("Erro: ", Run(Path.GetTempFileName(), "testes", "a", "b"));
    }
}
