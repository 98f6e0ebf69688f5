/*
 * Console entry point that passes one fixed RTF path and one PDF path to RenlaZa.ConvertFile.
 */
namespace ExampleVB
{
    using System;
    
    using PrivovanSoft;
    
    
    using Microsoft.VisualBasic;
    
    using Microsoft.VisualBasic.CompilerServices;

    [Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    internal sealed class Module1
    {
        [STAThread()]
        public static void Main()
        {
            PrivovanSoft.RenlaZa objRenlaZa = new PrivovanSoft.RenlaZa();
            // Both paths are hard-coded, so changing the input or output file means editing this
            // call.
            objRenlaZa.ConvertFile("D:\\Example.rtf", "D:\\File.pdf");
        }
    }
}
