/*
 * Wraps Unity console logging behind level flags and optionally appends text to per-name files in
 * a relative "Log" folder. EnableLog always returns true, and file logging is off because
 * mEnableFileLog is false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class MyDebug
{
    public static int CurDebugLevel = 3;

    private static Dictionary<string, StreamWriter> mFileLogs = new Dictionary<string, StreamWriter>();
    public static bool EnableLog
    {
        get
        {
            return true;
        }
    }
    private static bool mEnableFileLog = false;
    //Unity打印
    public static void Log(Object o)
    {
        if (EnableLog)
        {
            UnityEngine.Debug.Log(o.ToString());
        }
    }
    public static void Log(string s)
    {
        if (EnableLog)
        {
            UnityEngine.Debug.Log(s);
        }
    }
    /// <summary>
    /// Only logs while CurDebugLevel is at least 3, so Assert failures are subject to the same
    /// level.
    /// </summary>
    public static void LogError(string s)
    {
        if (CurDebugLevel >= 3)
        {
            UnityEngine.Debug.LogError(s);
        }
    }
    //判断是否
    public static void Assert(bool b, string msg = "Assert error!")
    {
        if (EnableLog)
        {
            if (!b)
            {
                LogError(msg);
            }
        }
    }
    //打印log到文件
    public static void LogFile(string fileName, byte[] msg, int startIdx, int length)
    {
        LogFile(fileName, Encoding.UTF8.GetString(msg, startIdx, length));
    }
    public static void LogFile(string fileName, byte[] msg)
    {
        LogFile(fileName, Encoding.UTF8.GetString(msg, 0, msg.Length));
    }
    /// <summary>
    /// Returns immediately while file logging is disabled. Otherwise one writer per name is cached
    /// and reused, and each line is flushed right away.
    /// </summary>
    public static void LogFile(string fileName, string msg)
    {
        if (!mEnableFileLog)
        {
            return;
        }
        StreamWriter writer = null;
        if (!mFileLogs.TryGetValue(fileName, out writer))
        {
            Directory.CreateDirectory("Log");
            writer = new StreamWriter(Path.Combine("Log", fileName + ".log"));
            mFileLogs.Add(fileName, writer);
        }
        writer.WriteLine(msg);
        writer.Flush();
    }
    public static void FlushLogFiles()
    {
        foreach (KeyValuePair<string, StreamWriter> pair in mFileLogs)
        {
            pair.Value.Flush();
        }
    }
    //仅在游戏启动时执行，清除LOG数据
    public static void DeleteLogFiles()
    {
        if (Directory.Exists("Log"))
        {
            Directory.Delete("Log", true);
        }
    }
}
