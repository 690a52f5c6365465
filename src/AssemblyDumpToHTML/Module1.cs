/*
 * Turns a fixed-column assembly listing into a colour-coded HTML page, reading the input path from
 * the first command-line argument and writing to the second. Main wraps each line's column ranges
 * in styled spans through the begin helpers; the helpers share the static comment flag, which Main
 * resets for every line. Once a line contains "assembly complete", that line and all later ones
 * are copied only HTML-encoded, with no spans.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Net;

namespace ConsoleApplication1
{
    internal static class Module1
    {
        /// <summary>
        /// Set by beginComment and read by the other begin helpers, so that text after a ';' stays
        /// in one comment span even when it reaches a later column boundary.
        /// </summary>
        static bool inAComment;

        public static void Main()
        {
            string[] cmdArgs;
            string inLine;
            string outLine;
            StreamReader fileIn = null;

            bool EOAss = false;

            cmdArgs = Environment.GetCommandLineArgs();

            // GetCommandLineArgs puts the program path at index 0, so the input and output paths
            // need indices 1 and 2.
            if (Information.UBound(cmdArgs, 1) < 2)
            {
                Console.WriteLine("Usage: assemblydumptohtml.exe <input> <output>");
                Console.WriteLine("Where <input> and <output> are paths & filenames.");
                ProjectData.EndApp();
            }

            StreamWriter fileOut = null;

            try
            {
                fileOut = new StreamWriter(cmdArgs[2]);
                writeHTMLHeader(fileOut);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Console.WriteLine("Error - cannot write to output file. Aborted");
                ProjectData.EndApp();
                ProjectData.ClearProjectError();
            }
            try
            {
                fileIn = new StreamReader(cmdArgs[1]);
                Console.WriteLine("Converting assembly listing to HTML...");
                Console.WriteLine(" Input: " + cmdArgs[1]);
                Console.WriteLine("Output: " + cmdArgs[2]);
                int lineNumber = 1;
                // A do-while, so the first line is read before Peek is ever checked; the loop ends
                // when Peek reports no more characters.
                do
                {
                    inLine = fileIn.ReadLine();
                    outLine = "";
                    inAComment = false;
                    // The match ignores case, and the flag stays set for the rest of the file.
                    if (Strings.InStr(inLine, "assembly complete", CompareMethod.Text) > 0)
                    {
                        EOAss = true;
                    }

                    // Scan is 1-based, to match Mid. The ';' test runs before the column tests, so
                    // once a comment has begun at or before a boundary, that boundary adds no
                    // span.
                    for (int scan = 1; scan <= Strings.Len(inLine); scan++)
                    {
                        if (!EOAss)
                        {
                            if (Strings.Mid(inLine, scan, 1) == ";")
                            {
                                beginComment(ref outLine);
                            }

                            // For example, a line with a ';' at column 40 becomes a lin span at 1,
                            // hex at 7, lab at 16, ins at 25 and rem at 40, each new span closing
                            // the one before it.
                            if (scan == 1)
                            {
                                beginLineNumbers(ref outLine);
                            }

                            if (scan == 7)
                            {
                                beginHexFields(ref outLine);
                            }

                            if (scan == 16)
                            {
                                beginLabels(ref outLine);
                            }

                            if (scan == 25)
                            {
                                beginInstruction(ref outLine);
                            }
                        }


                        // Encoding one character at a time lets the span tags go between
                        // characters, while '<' and '&' in the listing can't break the pre block.
                        outLine += WebUtility.HtmlEncode(Strings.Mid(inLine, scan, 1));
                    }

                    inAComment = false;
                    if (!EOAss)
                    {
                        // Closes whichever span was opened last on this line.
                        outLine += "</span>";
                    }

                    fileOut.WriteLine(outLine);
                    lineNumber = checked(lineNumber + 1);
                }
                while (fileIn.Peek() != -1);
                return;
            }
            catch (Exception exx)
            {
                ProjectData.SetProjectError(exx);
                Console.Write("Error - Can't read input file, or input file is empty.");
                ProjectData.ClearProjectError();
                return;
            }
            finally
            {
                Console.Write("Done.");
                writeHTMLFooter(fileOut);
                fileIn?.Close();
                fileOut.Close();
            }
        }

        public static void beginComment(ref string outLine)
        {
            endclass(ref outLine);
            outLine += "<span class='rem'>";
            inAComment = true;
        }

        /// <summary>
        /// Starts the column-25 span, closing the previous one; skipped inside a comment.
        /// </summary>
        public static void beginInstruction(ref string outLine)
        {
            if (!inAComment)
            {
                endclass(ref outLine);
                outLine += "<span class='ins'>";
            }
        }

        public static void beginLabels(ref string outLine)
        {
            if (!inAComment)
            {
                endclass(ref outLine);
                outLine += "<span class='lab'>";
            }
        }

        public static void beginHexFields(ref string outLine)
        {
            if (!inAComment)
            {
                endclass(ref outLine);
                outLine += "<span class='hex'>";
            }
        }

        /// <summary>
        /// Nothing precedes this span on the line, so unlike the other helpers it closes no span.
        /// </summary>
        public static void beginLineNumbers(ref string outLine)
        {
            if (!inAComment)
            {
                outLine += "<span class='lin'>";
            }
        }

        public static void endclass(ref string outLine)
        {
            outLine += "</span>";
        }

        /// <summary>
        /// Writes the page head and a style rule for each span class; the pre block it opens keeps
        /// the listing's columns aligned and is closed by writeHTMLFooter.
        /// </summary>
        public static void writeHTMLHeader(StreamWriter theWriter)
        {
            theWriter.WriteLine("<html><head>");
            theWriter.WriteLine("<title>TurboForth V1.2 Assembler Code Dump</title>");
            theWriter.WriteLine("<style type='text/css'>");
            theWriter.WriteLine("<!--");
            theWriter.WriteLine(".rem {color: #666666; font-style: italic; }");
            theWriter.WriteLine(".ins {color: #990000 }");
            theWriter.WriteLine(".lab {color: #0000AA }");
            theWriter.WriteLine(".hex  {color: #00AA00 }");
            theWriter.WriteLine(".lin  {color: #666666 }");
            theWriter.WriteLine("-->");
            theWriter.WriteLine("</style>");
            theWriter.WriteLine("</head><body><pre>");
        }

        public static void writeHTMLFooter(StreamWriter fileOut)
        {
            fileOut.WriteLine("</pre></body></html>");
        }
    }
}
