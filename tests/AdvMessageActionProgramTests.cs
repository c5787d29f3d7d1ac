/*
 * Runs the entry point and loader against a temporary registry that points at the signed action
 * list beside the test binaries, checking the printed page, exit code and error texts. The static
 * constructor registers the list once, so every test shares that registry and the static error
 * fields; a test that registers another list puts the original back afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Arellia.Data.Contracts.Agent.ApplicationControl.Actions;
using Microsoft.Win32;
using PrivilegeManager.AdvMessageAction.Helpers;
using Thycotic.Security.Cryptography.Algorithms;
using Thycotic.Serialization;
using Xunit;

namespace PrivilegeManager.AdvMessageAction.Tests
{
    /// <summary>
    /// The tests that touch the registry or the program's static error texts, run one after another against a
    /// temporary Mono registry that holds stubs/actions.xml.
    /// </summary>
    public class AdvMessageActionProgramTests
    {
        private const string SampleActionId = "15abbd9b-ebfa-4c4e-bc57-91461f9dcd76";
        private const string FilesKeyPath = @"SOFTWARE\Arellia\Agent\ApplicationControl\Actions\Files";
        private static readonly string _tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private static readonly string _listPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "actions.xml");
        private static readonly IXmlLoader _loader = new XmlLoader(new XmlDataContractSerializer(), new XmlSignatureAlgorithm());

        static AdvMessageActionProgramTests()
        {
            Directory.CreateDirectory(_tempDir);
            // Both variables are set before the first registry or event log access, so the key
            // written below and the log entries land under the temp directory.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_tempDir, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(_tempDir, "eventlog"));
            RegisterList(_listPath);
        }

        public AdvMessageActionProgramTests()
        {
            // ShortErrorMessage is static and only checked for emptiness, so it is cleared before
            // each test; DetailedError keeps growing, which is why tests only check it with
            // Contains.
            AdvMessageActionProgram.ShortErrorMessage = null;
        }

        private static void RegisterList(string path)
        {
            using (RegistryKey filesKey = Registry.LocalMachine.CreateSubKey(FilesKeyPath))
            {
                filesKey.SetValue("actions", path);
            }
        }

        private static int RunMain(string[] args, out string output)
        {
            StringWriter outWriter = new StringWriter();
            TextWriter oldOut = Console.Out;
            Console.SetOut(outWriter);
            try
            {
                return AdvMessageActionProgram.Main(args);
            }
            finally
            {
                // Output is read in finally, so the out parameter holds whatever was printed even
                // when Main throws; only standard output is captured, so the error text Main
                // writes to standard error never reaches it.
                Console.SetOut(oldOut);
                output = outWriter.ToString();
            }
        }

        [Fact]
        public void MainPrintsFilledPageOfAction()
        {
            int exitCode = RunMain(new[] { SampleActionId, "setup.exe" }, out string output);

            Assert.Equal(0, exitCode);
            Assert.Contains("needs approval", output);
            Assert.Contains("<b>setup.exe</b>", output);
        }

        [Fact]
        public void UnknownIdIsNotFoundAndMainFailsWithShortError()
        {
            string unknownId = Guid.NewGuid().ToString();
            // Asking the loader directly first shows the id is really missing; Main then catches
            // the same exception, so nothing is printed and the exit code is 1.
            Assert.Throws<ApplicationActionNotFoundException>(() => _loader.LoadAdvancedMessageAction(new Guid(unknownId)));

            int exitCode = RunMain(new[] { unknownId, "setup.exe" }, out string output);

            Assert.NotEqual(0, exitCode);
            Assert.Equal("", output);
            Assert.Contains(unknownId, AdvMessageActionProgram.ShortErrorMessage);
            Assert.Contains("Exception caught Main", AdvMessageActionProgram.DetailedError);
            // The event log entry appears as a file under the local event log directory set in the
            // static constructor.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(_tempDir, "eventlog"), "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void ListChangedAfterSigningIsRefused()
        {
            string changedPath = Path.Combine(_tempDir, "changed.xml");
            // Changing one phrase after signing leaves a signature that no longer checks, so the
            // loader refuses with an exception naming the file.
            File.WriteAllText(changedPath, File.ReadAllText(_listPath).Replace("needs approval", "is approved"));
            RegisterList(changedPath);
            try
            {
                CryptographicException refused = Assert.Throws<CryptographicException>(
                    () => _loader.LoadAdvancedMessageAction(new Guid(SampleActionId)));
                Assert.Contains(changedPath, refused.Message);
            }
            finally
            {
                // Runs even when an assertion fails, because the other tests read the same
                // registry key.
                RegisterList(_listPath);
            }
        }

        [Fact]
        public void HrefWithoutClosingBracketReturnsPartialPageAndFillsErrors()
        {
            string page = HtmlTokenReplacer.reformatHtml("<p>{{app-name}}</p><a href=\"https://example.com\"", "setup.exe");

            Assert.Equal("<p><b>setup.exe</b></p><a href=\"https://example.com\"", page);
            // Holds only because the constructor cleared the field, so this text came from
            // reformatHtml, which still filled the token.
            Assert.False(string.IsNullOrEmpty(AdvMessageActionProgram.ShortErrorMessage));
            Assert.Contains("Exception caught reformatHtml", AdvMessageActionProgram.DetailedError);
        }
    }
}
