using PrivovanSoft;
using System;
using System.Text;
using static System.Net.Mime.MediaTypeNames;

namespace FenriTo
{
    class Program
    {
        static void Main(string[] args)
        {
            FenriTo mpc = new FenriTo();

            FenriTo.Status status;
            string errorMessage;

            // Each step runs only if the previous one succeeded; the first non-Ok status
            // becomes the exit code, and later steps never run.
            if ((status = mpc.ParseCmdArgs(args, out errorMessage)) != FenriTo.Status.Ok)
            {
                Console.Error.WriteLine(errorMessage);
                Environment.ExitCode = (int)status;
                return;
            }

            if ((status = mpc.CheckParams(out errorMessage)) != FenriTo.Status.Ok)
            {
                Console.Error.WriteLine(errorMessage);
                Environment.ExitCode = (int)status;
                return;
            }

            if ((status = mpc.Convert(out errorMessage)) != FenriTo.Status.Ok)
            {
                Console.Error.WriteLine(errorMessage);
                Environment.ExitCode = (int)status;
                return;
            }

            // Zero marks success only when all three steps returned Ok.
            Environment.ExitCode = 0;
        }
    }

    /// <summary>
    /// Tri-state option where Auto is neither yes nor no.
    /// </summary>
    enum BoolWithAuto
    {
        False,
        True,
        Auto
    }
}
