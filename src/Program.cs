/*
 * Prints a banner, then starts the polling thread of Imprimir and returns.
 */
namespace renmeMex;

static class Program
{
    static void Main()
    {
        System.Console.WriteLine("--------------------");
        System.Console.WriteLine("DRAVIREL S.A.");
        System.Console.WriteLine("--------------------");
        System.Console.WriteLine("Este programa forma parte de las soluciones de la empresa DRAVIREL S.A. y se ha puesto a disposición del proyecto Kiosco por parte de DORDEZO-Soluiones & Servicios");

        Imprimir imprimir= new Imprimir();
        // Main returns right away, but the started thread is a foreground thread, so the process
        // keeps running until that thread ends.
        imprimir.empezar();

    }
}
