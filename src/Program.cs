/*
 * Signs text given on the command line with an RSA key kept in a Windows key container, and writes
 * the Base64 signature to a text file. Main reads the container name, two text parts and an
 * optional output path, then signs with SHA-256 and checks the signature. Any exception writes an
 * error line to the same file instead.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace ConsoleApplication1
{
    class Program
    {
        /// <summary>
        /// Encodes the text as ISO-8859-8 and decodes those bytes as UTF-8, so the error message is
        /// written in that re-mapped form.
        /// </summary>
        public static string RemoverAcentos(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            var bytes = Encoding.GetEncoding("iso-8859-8").GetBytes(input);

            return Encoding.UTF8.GetString(bytes);
        }
        static void Main(string[] args)
        {
            int i = 0;
            string container_ = "";
            string naturezaString_ = "";
            string assinar_ = "";
            

            string arquivoSaida = "c:\\temp\\temp.txt";

            args = System.Environment.GetCommandLineArgs();
            // Index 0 is the executable path, so it is skipped. Every argument from index 4 on
            // overwrites the output path, so the last one wins.
            foreach (string arg in args)
            {

                if (i == 1)
                {
                    container_ = arg;
                }
                else if (i == 2)
                {
                    naturezaString_ = arg;
                }
                else if (i == 3)
                {
                    assinar_ = arg;

                }
                else if (i != 0)
                {
                    arquivoSaida = arg;
                }
                i++;

            }

            try
            {
                CspParameters cspParams;
                cspParams = new CspParameters(24, null, container_);
                // An empty container name selects the default key container instead of a named
                // one.
                cspParams.Flags = container_ == "" ? CspProviderFlags.UseDefaultKeyContainer : CspProviderFlags.NoFlags;
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
                string textoAssinar = naturezaString_ + assinar_;
                
                byte[] signedData = Encoding.UTF8.GetBytes(textoAssinar);
                byte[] signature = rsa.SignData(signedData, "SHA256");
                string result = Convert.ToBase64String(signature);
                // The output file is written only when verification with the same key succeeds.
                bool resultVerify = rsa.VerifyData(signedData, "SHA256", signature);
                if (resultVerify == true){
                    using (StreamWriter writer = new StreamWriter(arquivoSaida))
                    {
                        writer.WriteLine(result);
                    }
                }
               
            }
            catch (Exception e)
            {
                // If this write also fails, the exception leaves Main.
                using (StreamWriter writer = new StreamWriter(arquivoSaida))
                {
                    writer.WriteLine("Erro: "+ RemoverAcentos(e.Message));

                }
            }
            
          
        
        }
    }
}
