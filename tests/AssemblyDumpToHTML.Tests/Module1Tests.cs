/*
 * Runs the built converter as a separate dotnet process and checks the HTML file it writes or the
 * message it prints. Run starts the program with the given paths and returns everything it printed
 * to standard output. Convert writes the listing lines into a new temporary folder, runs the
 * program with that input and an output path, requires "Done." and returns the output file's text.
 * The facts cover splitting lines into field spans, HTML escaping, plain copying after the
 * assembly summary, usage text and error messages.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ConsoleApplication1.Tests
{
    public class Module1Tests
    {
        // Starts the built program as a user does: dotnet AssemblyDumpToHTML.dll <paths>.
        static string Run(params string[] paths)
        {
            // Only standard output is redirected, so anything written to standard error is not in
            // the returned text.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            // ArgumentList passes each path as one argument, so spaces in temporary paths need no
            // quoting.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AssemblyDumpToHTML.dll"));
            foreach (var path in paths) start.ArgumentList.Add(path);
            using var program = Process.Start(start);
            // Reading to the end before waiting keeps the child from blocking on a full output
            // pipe.
            string printed = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            return printed;
        }

        static string Convert(params string[] listing)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string input = Path.Combine(folder, "listing.lst"), output = Path.Combine(folder, "listing.html");
            File.WriteAllLines(input, listing);
            // Checking for "Done." first fails on the message instead of on a missing output file.
            Assert.Contains("Done.", Run(input, output));
            return File.ReadAllText(output);
        }

        [Fact]
        public void ListingLinesGetEachFieldInItsSpan()
        {
            string page = Convert(
                "0001  A000 0200 START   LI   R0,>1234   ; a<b & c",
                "0002  A004 C801         MOV  R1,@>8300",
                "0003  ; comment from column 7 on");

            Assert.StartsWith("<html><head>", page);
            Assert.Contains("<title>TurboForth V1.2 Assembler Code Dump</title>", page);
            Assert.Contains(".rem {color: #666666; font-style: italic; }", page);
            Assert.EndsWith("</pre></body></html>" + Environment.NewLine, page);
            Assert.Contains("<span class='lin'>0001  </span><span class='hex'>A000 0200</span><span class='lab'> START   </span>"
                + "<span class='ins'>LI   R0,&gt;1234   </span><span class='rem'>; a&lt;b &amp; c</span>", page);
            Assert.Contains("<span class='ins'>MOV  R1,@&gt;8300</span>", page);
            // The span is followed directly by a newline, so fields a line lacks get no empty
            // spans.
            Assert.Contains("<span class='lin'>0003  </span><span class='rem'>; comment from column 7 on</span>" + Environment.NewLine, page);
        }

        [Fact]
        public void FromAssemblyCompleteOnLinesAreCopiedPlainly()
        {
            string page = Convert(
                "0001  A000 0200 START   LI   R0,>1234",
                "Assembly Complete - 0 errors",
                "START   A000 ; <symbol>");

            Assert.Contains("<span class='ins'>LI   R0,&gt;1234</span>", page);
            // Lines from the summary on are escaped but not split into spans.
            Assert.Contains(Environment.NewLine + "Assembly Complete - 0 errors" + Environment.NewLine
                + "START   A000 ; &lt;symbol&gt;" + Environment.NewLine + "</pre>", page);
        }

        [Fact]
        public void OnePathPrintsUsageAndWritesNothing()
        {
            string folder = Directory.CreateTempSubdirectory().FullName, input = Path.Combine(folder, "listing.lst");
            File.WriteAllText(input, "0001  A000 0200 START   LI   R0,>1234");

            Assert.Contains("Usage: assemblydumptohtml.exe <input> <output>", Run(input));
            // The input file must be the only file, so no output file was created.
            Assert.Single(Directory.GetFiles(folder));
        }

        [Fact]
        public void MissingInputOrOutputFolderPrintsItsError()
        {
            string folder = Directory.CreateTempSubdirectory().FullName, input = Path.Combine(folder, "listing.lst");
            File.WriteAllText(input, "0001  A000 0200 START   LI   R0,>1234");

            Assert.Contains("Error - Can't read input file", Run(Path.Combine(folder, "missing.lst"), Path.Combine(folder, "out.html")));
            // The output path lies in a folder that does not exist.
            Assert.Contains("Error - cannot write to output file. Aborted", Run(input, Path.Combine(folder, "missing", "out.html")));
        }
    }
}
