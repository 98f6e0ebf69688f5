/*
 * Converts a source file named on the command line, then prints DONE with the output path on a
 * zero result, or FAIL with the code otherwise.
 */
using System;
using PrivovanSoft;
using System.IO;

namespace BarracudaRTFtoPDFConverter
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments this throws before any output.
            string targetFile = args[0];
            string destinationFile;
            if (args.Length > 1)
                destinationFile = args[1];
            else
                destinationFile = targetFile;
            // With one argument, "a.rtf" yields "a.pdf" beside it.
            destinationFile = Path.ChangeExtension(destinationFile, ".pdf");

            int res = Convert(targetFile, destinationFile);

            if (res == 0)
                Console.Out.WriteLine("DONE:" + destinationFile);
            else
                Console.Out.WriteLine("FAIL:" + res);
        }

        private static int Convert(string targetFile, string destinationFile)
        {
            PrivovanSoft.RenlaZa p = new PrivovanSoft.RenlaZa();
            p.SetSerial("YOUR-SERIAL-NUMBER");
            // Main treats only zero as success.
            int result = p.RtfToPdfConvertFile(targetFile, destinationFile);
            return result;
        }
    }
}
