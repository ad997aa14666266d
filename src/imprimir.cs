using System.Diagnostics;

namespace renmeMex;

public class Imprimir
{
    
    ///<summary>
    //ESPERAR AUTOMATICAMENTE CADA 6 SEGUNDOS APERTURA DE CARPETA
    ///</summary>
    
    private System.Threading.Thread hilo;
    /// <summary>
    /// Volatile so the loop thread sees the stop flag set from another thread by Cerrar.
    /// </summary>
    private volatile bool detener;
    public Imprimir(){
        // The thread is a foreground thread by default, so it keeps the process alive after Main
        // returns.
        hilo = new System.Threading.Thread(doWork);
    }
        /// <summary>
        /// The flag is checked only between passes, so a stop takes effect after the current pass
        /// and its 6-second sleep finish.
        /// </summary>
        private void doWork(){
            while(!detener){
                this.EjecutarImpresion();
                System.Threading.Thread.Sleep(6000);
            }
        }


    ///<summary>
    //CODIGO PRINCIPAL
    ///</summary>
    public void EjecutarImpresion()
    {
        
        //UBICACION DE CARPETAS
        string carpeta     =       @"C:\xampp\htdocs\printer\por_imprimir";
        string impresos    =       @"C:\xampp\htdocs\printer\impreso";
        string errores     =       @"C:\xampp\htdocs\printer\error";

        //ASEGURANDO Y VERIFICANDO QUE EXISTAN LAS CARPETAS QUE USARE
        System.IO.Directory.CreateDirectory(impresos); 
        System.IO.Directory.CreateDirectory(errores); 
        System.IO.Directory.CreateDirectory(carpeta);

        //INICIANDO EL PROGRAMA
        System.Console.WriteLine("Revisando documentos...");
        
        //REVISANDO NOMBRES DE LOS ARCHIVOS DENTRO DE LA CARPETA
        System.IO.DirectoryInfo directorio = new System.IO.DirectoryInfo(carpeta);
        // The file list is taken once per pass. PDFs that arrive during printing are picked up on
        // the next pass.
        System.IO.FileInfo[] archivos = directorio.GetFiles("*.pdf");
        if (archivos.Length > 0)
        {
            //AVANCE PARA CADA ARCHIVO ENCONTRADO
            foreach (System.IO.FileInfo archivo in archivos)
            {
                //ARCHIVOS
                //FILE            
                string myFilePath   = System.IO.Path.Combine(carpeta,archivo.Name);
                // Copies use overwrite, so a file with the same name replaces the one already
                // archived.
                string myFilePathTo = System.IO.Path.Combine(impresos,archivo.Name);
                string myFilePathBk = System.IO.Path.Combine(errores,archivo.Name);
                try
                {
                    System.Console.WriteLine(archivo.Name);
                    // An exception, or a nonzero exit code of the tool, sends the file to the error
                    // folder.
                    SendToPrinter(myFilePath);
                    //COPIA
                
                    System.IO.File.Copy(myFilePath,myFilePathTo,true);
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine("Error: " + ex.Message);
                    
                    // A file that can't be copied, e.g. still locked by its writer, stays for the
                    // next pass.
                    try { System.IO.File.Copy(myFilePath,myFilePathBk,true); }
                    catch (System.Exception exBk) { System.Console.WriteLine("Error: " + exBk.Message); continue; }
                }
                              
                //ELIMINADO
	            try { System.IO.File.Delete(myFilePath); }
	            catch (System.Exception ex) { System.Console.WriteLine("Error: " + ex.Message); }
            }
        }
        else
        {
            System.Console.WriteLine("El directorio está vacío...");
        }

    }

    private  void SendToPrinter(string NameFile)
    {
        string   namePrinter = "EPSON L3210 Series (Copiar 1)";

        //RUTA COMPLETA
        string command = "C:\\pr\\PDFtoPrinter.exe \"" + NameFile + "\" \"" + namePrinter + "\"";
        // This string is only logged. The process below is started with separate arguments.
        System.Console.WriteLine(command);

        ProcessStartInfo info = new ProcessStartInfo(@"C:\pr\PDFtoPrinter.exe");
        // ArgumentList quotes each argument itself, so paths and printer names with spaces arrive
        // intact.
        info.ArgumentList.Add(NameFile);
        info.ArgumentList.Add(namePrinter);
        using (Process proceso = Process.Start(info))
        {
            // Process.Start can return null, hence the null check. Waiting keeps the printing of
            // files one after another.
            proceso?.WaitForExit();
            if (proceso != null && proceso.ExitCode != 0) throw new System.Exception("PDFtoPrinter exit code " + proceso.ExitCode);
        }
            
    }

    public void empezar(){
            hilo.Start();
        }
    public void Cerrar(){
            detener = true;
        }





}
