using System;
using System.Linq;
using System.Text;
using System.IO;
using ApplicationUpdate.Client;

namespace UpdaterStub
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (Environment.CommandLine.Contains("-set-working-directory"))
            {
                // for some reason the process getting spawned with NW 0.12, by process.spawn does not
                // start the process with the right working directory.
                Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location);                
            }
            
            string tempPath = StubHelpers.GetTempPath();

            // parameter 0 is the first reference application to copy
            var applicationCopy = StubHelpers.CopyReferenceFileForStub(args[0]);

            // args[0] and args[1] must both exist. An empty second argument skips the config copy.
            if (!string.IsNullOrEmpty(args[1]))
            {
                StubHelpers.CopyFileForStub(args[1], applicationCopy + ".config");
            }

            // copy the rest of the necessary files
            StubHelpers.CopyFileForStub(Path.GetFileName(typeof(StubHelpers).Assembly.Location));
            StubHelpers.CopyFileForStub("patcher_lib.dll");
            StubHelpers.CopyFileForStub("patcher_lib.decode.dll");
            StubHelpers.CopyFileForStub("zlib1.dll");
            StubHelpers.CopyFileForStub("patcher_update.exe");

            // Start the process
            var exeToStart = Path.Combine(tempPath, Path.GetFileName(applicationCopy));
            // Only arguments from index 2 on are passed through, each quoted separately.
            System.Diagnostics.Process.Start(exeToStart, string.Join(" ", args.Skip(2).Select(s => QuoteArgument(s))));
        }

        /// <summary>
        /// Quotes one argument so the started process reads it back unchanged under the usual
        /// Windows command-line parsing rules; null becomes "".
        /// </summary>
        static string QuoteArgument(string s)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in s ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled plus one, so a\"b becomes "a\\\"b".
                // Elsewhere they stay literal.
                sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(ch);
            }
            // Trailing backslashes are doubled so they don't escape the closing quote: C:\dir\
            // becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
    }
}
