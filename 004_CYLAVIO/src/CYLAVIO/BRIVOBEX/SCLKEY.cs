/*
 * Runs a shell command through a hidden cmd.exe and returns its standard output, and exposes this
 * partial class's boolean flags through getters and setters. checkUpdate reads bValidLicenseInfo,
 * while getValidLicenseInfo and getCheckSum both read checkSumValid.
 */
using System.IO;
using System.Diagnostics;

namespace CYLAVIO.BRIVOBEX {
    public partial class SCLKEY {
        private bool bValidLicenseInfo;

        private static string RunCommand(string cmd) {
            ProcessStartInfo start = new ProcessStartInfo();
            start.FileName = "cmd.exe";
            // The /c switch makes cmd.exe run the command and exit, which lets ReadToEnd reach the
            // end of the stream. No space is added before cmd.
            start.Arguments = "/c" + cmd;

            // Caracteristicas da Janela de Inicialização
            start.CreateNoWindow = true;
            start.ErrorDialog = false;
            // Redirecting the standard streams requires UseShellExecute to be false.
            start.UseShellExecute = false;

            // Pipeline para retorno da mensagem
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.RedirectStandardInput = true;

            using (Process process = Process.Start(start))
            using (StreamReader sReader = process.StandardOutput)
            {
                // Only standard output is returned. Standard error is redirected but not read
                // here.
                return sReader.ReadToEnd();
            }
        }

        public bool checkUpdate()
        {
            return bValidLicenseInfo;
        }

        public bool getValidLicenseInfo()
        {
            return checkSumValid;
        }

        public bool getCheckSum()
        {
            return checkSumValid;
        }
        public bool getCheckGum()
        {
            return checkGumValid;
        }
        public void setCheckSum(bool b)
        {
            checkSumValid = b;
        }
        public void setCheckGum(bool b)
        {
            checkGumValid = b;
        }
    }
}
