/*
 * Writes the tool's console output: a prolog, tagged info, warning and error lines, and an
 * epilogue listing registered output files, elapsed time and counts. All state is static and
 * shared. WriteProlog resets the start time, both counters and the output file list, so it should
 * run before any other call, and WriteEpilogue reports what accumulated since then. Warning and
 * error lines get a coloured background that is restored right after the line. Only WriteWarning
 * and WriteError raise the counters; the Appnd continuation lines and WriteFatalError do not.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Logging
{
  public static class VConsole
  {
    #region WriteProlog

    public static void WriteProlog(string toolName, string toolVersion, string copyright, string license)
    {
      writeLine(toolName);
      writeLine("Version: {0}", toolVersion);
      writeLine(copyright);
      writeLine(license);
      writeLine();

      startTime = DateTime.Now.TimeOfDay;
      errors = 0;
      warnings = 0;
      outputFiles.Clear();
    }

    #endregion

    #region WriteEpilogue

    public static void WriteEpilogue()
    {
      DateTime now = System.DateTime.Now;
      // Elapsed time uses time-of-day values only; e.g. a start of 10:00:00.000 and now
      // 10:00:02.500 gives 2.5 seconds, printed as 2.500.
      TimeSpan etime = now.TimeOfDay - startTime;

      writeLine();
      // Files are printed in sorted order, not in the order they were added.
      outputFiles.Sort();
      foreach (string of in outputFiles)
      {
        writeLine(of);
      }
      writeLine("Elapsed time: {0:F3} seconds", etime.TotalSeconds);
      writeLine("{0} Errors", errors);
      writeLine("{0} Warnings", warnings);
    }

    #endregion

    #region WriteInfo

    public static void WriteInfo(string format, params object[] arg)
    {
      writeLine("[info] " + format, arg);
    }

    /// <summary>
    /// Continuation line for a preceding info line; the seven spaces line it up under the text that
    /// follows the "[info] " tag.
    /// </summary>
    public static void AppndInfo(string format, params object[] arg)
    {
      writeLine("       " + format, arg);
    }

    #endregion

    #region WriteWarning

    public static void WriteWarning(string format, params object[] arg)
    {
      ConsoleColor oldBackgroundColor = System.Console.BackgroundColor;
      System.Console.BackgroundColor = ConsoleColor.DarkYellow;
      writeLine("[warning] " + format, arg);
      System.Console.BackgroundColor = oldBackgroundColor;
      warnings++;
    }

    public static void AppndWarning(string format, params object[] arg)
    {
      ConsoleColor oldBackgroundColor = System.Console.BackgroundColor;
      System.Console.BackgroundColor = ConsoleColor.DarkYellow;
      writeLine("      ==> " + format, arg);
      System.Console.BackgroundColor = oldBackgroundColor;
    }

    #endregion

    #region WriteError

    public static void WriteError(string format, params object[] arg)
    {
      ConsoleColor oldBackgroundColor = System.Console.BackgroundColor;
      System.Console.BackgroundColor = ConsoleColor.DarkRed;
      writeLine("[error] " + format, arg);
      System.Console.BackgroundColor = oldBackgroundColor;
      errors++;
    }

    public static void AppndError(string format, params object[] arg)
    {
      ConsoleColor oldBackgroundColor = System.Console.BackgroundColor;
      System.Console.BackgroundColor = ConsoleColor.DarkRed;
      writeLine("    ==> " + format, arg);
      System.Console.BackgroundColor = oldBackgroundColor;
    }

    #endregion

    #region WriteFatalError

    public static void WriteFatalError(string format, params object[] arg)
    {
      ConsoleColor oldBackgroundColor = System.Console.BackgroundColor;
      System.Console.BackgroundColor = ConsoleColor.Red;
      writeLine("[fatal error] " + format, arg);
      System.Console.BackgroundColor = oldBackgroundColor;
    }

    #endregion

    #region OutputFile

    private static readonly List<string> outputFiles = new List<string>();
    public static void AddOutputFile(string outputFile)
    {
      outputFiles.Add(outputFile); 
    }

    #endregion

    #region Helpers

    static void writeLine()
    {
      System.Console.WriteLine();
    }
    /// <summary>
    /// The message is treated as a composite format string even when no arguments are given, so
    /// literal braces in it must be doubled.
    /// </summary>
    static void writeLine(string format, params object[] arg)
    {
      System.Console.WriteLine(format, arg);
    }

    #endregion Helpers

    #region Member

    private static TimeSpan startTime;

    private static long errors;
    private static long warnings;

    #endregion
  }
}
