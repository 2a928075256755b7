/*
 * Tests a command-line program by calling its entry point in-process against a temporary folder
 * tree. The tree is a root holding "sub", which has two folders (frames, icons) and three files
 * (a.png, b.jpg, c.txt). The constructor builds the tree and makes the root the current directory,
 * and Dispose undoes both. Each test runs one argument set, then checks either the XML written
 * into "sub" or, for Help, the console text and that no XML exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace FilenameRetrival.Tests
{
    // one class, so the tests that change the process's current directory never run in parallel
    public class ProgramTests : IDisposable
    {
        private readonly string previousDirectory = Directory.GetCurrentDirectory();
        /// <summary>
        /// xUnit makes a new instance for each test, so the random name gives every test its own
        /// fresh tree.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string sub;

        public ProgramTests()
        {
            sub = Path.Combine(root, "sub");
            Directory.CreateDirectory(Path.Combine(sub, "frames"));
            Directory.CreateDirectory(Path.Combine(sub, "icons"));
            foreach (string name in new[] { "a.png", "b.jpg", "c.txt" })
                File.WriteAllText(Path.Combine(sub, name), name);
            // The "sub" case of the Folders theory only reaches the tree because the root is the
            // current directory.
            Directory.SetCurrentDirectory(root);
        }

        public void Dispose()
        {
            // The directory is restored before the delete, so the process is no longer inside the
            // root when it is removed.
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(root, true);
        }

        // runs the program as its start command does
        private static void Run(params string[] args)
        {
            // Main's string array is wrapped as the single element of the argument array;
            // exceptions from Main surface wrapped in TargetInvocationException.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Checks the root element name, that every child is a "string" element, and that the child
        /// texts match the given names.
        /// </summary>
        private void AssertXml(string fileName, string rootName, params string[] names)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(sub, fileName));
            Assert.Equal(rootName, doc.DocumentElement.Name);
            Assert.All(doc.DocumentElement.ChildNodes.Cast<XmlNode>(), n => Assert.Equal("string", n.Name));
            // Both sides are sorted, so the order the program writes entries in doesn't matter,
            // but duplicates still count.
            Assert.Equal(names.OrderBy(n => n), doc.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).OrderBy(n => n));
        }

        [Fact]
        public void Help_PrintsUsageAndWritesNoXml()
        {
            TextWriter previousOut = Console.Out;
            StringWriter output = new StringWriter();
            // Standard output is captured here; the finally block restores it even if Run throws.
            Console.SetOut(output);
            try
            {
                Run("Help");
            }
            finally
            {
                Console.SetOut(previousOut);
            }

            Assert.Contains("-l   [folder path]", output.ToString());
            // The search covers the root recursively, so no XML may be written anywhere in the
            // tree.
            Assert.Empty(Directory.GetFiles(root, "*.xml", SearchOption.AllDirectories));
        }

        [Fact]
        public void Files_WithTypes_WritesOnlyMatchingFilesIntoNamedXml()
        {
            // The type filter drops c.txt, and "-o out" names the file out.xml.
            Run("-l", "/sub", "-fi", "-t", ".png", ".jpg", "-o", "out");

            AssertXml("out.xml", "Files", "a.png", "b.jpg");
        }

        [Theory]
        [InlineData("/sub")]
        [InlineData("sub")]
        public void Folders_WritesSubFolderNamesIntoNewXml(string folder)
        {
            Run("-l", folder, "-fo");

            AssertXml("new.xml", "Folders", "frames", "icons");
        }

        [Fact]
        public void Files_WithoutTypesAndOutputName_ListsEveryFileIntoNewXml()
        {
            // "-o" with no name still yields the default new.xml, and without "-t" every file is
            // listed.
            Run("-l", "/sub", "-fi", "-o");

            AssertXml("new.xml", "Files", "a.png", "b.jpg", "c.txt");
        }
    }
}
