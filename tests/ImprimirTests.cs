/*
 * Tests drive the Imprimir printing loop through fixed folders under C:\xampp\htdocs\printer: the
 * por_imprimir inbox, plus impreso and error. The constructor switches to a fresh temporary
 * working directory and Dispose restores and deletes it, so relative files such as printed.log
 * land there. One test runs the built program as a separate process; the others call
 * EjecutarImpresion directly or start the loop with empezar and stop it with Cerrar.
 */
using System.Diagnostics;
using renmeMex;
using Xunit;

public class ImprimirTests : IDisposable
{
    const string Inbox = @"C:\xampp\htdocs\printer\por_imprimir";
    readonly string previous = Directory.GetCurrentDirectory();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public ImprimirTests() => Directory.SetCurrentDirectory(folder);

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(folder, true);
    }

    static void Drop(string name) => File.WriteAllText(Path.Combine(Inbox, name), "%PDF-1.4");

    [Fact]
    public async Task StartPrintsBannerAndPrintsEachPdf()
    {
        // Puts an executable at the fixed path, linked to the file copied beside the tests.
        File.CreateSymbolicLink(@"C:\pr\PDFtoPrinter.exe", Path.Combine(AppContext.BaseDirectory, "PDFtoPrinter"));
        Directory.CreateDirectory(Inbox);
        Drop("a.pdf");
        Drop("b c.pdf");
        var info = new ProcessStartInfo("dotnet", $"\"{AppContext.BaseDirectory}renmeMex.dll\"") { RedirectStandardOutput = true };
        using var program = Process.Start(info)!;
        // Reading starts before waiting so the redirected output pipe keeps draining.
        var output = program.StandardOutput.ReadToEndAsync();
        // Polls at most 100 times, 200 ms apart (20 s), stopping once the inbox is empty.
        for (int i = 0; i < 100 && Directory.GetFiles(Inbox).Length > 0; i++) Thread.Sleep(200);
        // The program keeps looping, so it must be killed.
        program.Kill();
        Assert.Contains("DRAVIREL S.A.", await output);
        Assert.Empty(Directory.GetFiles(Inbox));
        // Order() makes the check independent of directory listing order.
        Assert.Equal(new[] { "a.pdf", "b c.pdf" }, Directory.GetFiles(@"C:\xampp\htdocs\printer\impreso").Select(Path.GetFileName).Order());
        Assert.Equal(new[] { "EPSON L3210 Series (Copiar 1): a.pdf", "EPSON L3210 Series (Copiar 1): b c.pdf" },
            File.ReadAllLines("printed.log").Order());
    }

    [Fact]
    public void FailedSendGoesToErrorAndOtherFilesStay()
    {
        Directory.CreateDirectory(Inbox);
        Drop("a.pdf");
        Drop("note.txt");
        // Only PDFs are handled, so note.txt should stay in the inbox.
        new Imprimir().EjecutarImpresion();
        Assert.True(File.Exists(@"C:\xampp\htdocs\printer\error/a.pdf"));
        Assert.Equal(new[] { Path.Combine(Inbox, "note.txt") }, Directory.GetFiles(Inbox));
        Drop("b.pdf");
        // An exclusive handle keeps b.pdf locked, so it should remain in the inbox.
        using (new FileStream(Path.Combine(Inbox, "b.pdf"), FileMode.Open, FileAccess.Write, FileShare.None))
            new Imprimir().EjecutarImpresion();
        Assert.True(File.Exists(Path.Combine(Inbox, "b.pdf")));
    }

    [Fact]
    public void MissingInboxIsCreatedAndReportedEmpty()
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { new Imprimir().EjecutarImpresion(); }
        finally { Console.SetOut(console); }
        Assert.Contains("El directorio está vacío...", output.ToString());
        Assert.True(Directory.Exists(Inbox));
    }

    [Fact]
    public void CerrarStopsTheLoop()
    {
        var imprimir = new Imprimir();
        imprimir.empezar();
        imprimir.Cerrar();
        Directory.CreateDirectory(Inbox);
        // Each wait gives a running loop time to notice the new file.
        Thread.Sleep(7000);
        Drop("a.pdf");
        Thread.Sleep(7000);
        Assert.True(File.Exists(Path.Combine(Inbox, "a.pdf")));
    }
}
