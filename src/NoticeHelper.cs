/*
 * Caches announcement records as one JSON text file per id under the app's persistent data folder,
 * and reads them back later. WriteNotice skips id 0 and ids that already have a file, then writes
 * under Lock_Obj. LogToFile opens the shared static writer, writes a fixed set of fields as a JSON
 * object, then closes the writer and clears it. ReadNoticeByLocal takes the same lock and imports
 * the text back into a Dbase. DeleteNotice and DeleteAllNotice remove one cached file or the whole
 * folder.
 */
using System;
using UnityEngine;
using System.IO;
using Swift;
using Swift.Lib;

/// <summary>
/// 公告处理
/// </summary>
public class NoticeHelper
{
    /// <summary>
    /// Folder that holds every cached notice file. The file names are the notice ids, for example
    /// 42.txt.
    /// </summary>
    public static string LogFileDir = Application.persistentDataPath + @"/ProjectGNotice";
    public static string LogFileName = string.Empty;
    /// <summary>
    /// Holds an open writer only while LogToFile runs; it is reset to null at the end of each
    /// write.
    /// </summary>
    public static StreamWriter LogFileWriter = null;
    private static object Lock_Obj = new object();

    /// <summary>
    /// 写日志
    /// </summary>
    /// <param name="db"></param>
    public static void WriteNotice(Dbase db)
    {
        int id = db.QueryInt("id");
        // Id 0 is treated as no notice and is never cached.
        if (id == 0)
        {
            return;
        }

        if (NoticeHelper.HaveWritten(id))
        {
            //写过不写
            return;
        }

        NoticeHelper.LogToFile_Lock(db);
    }

    /// <summary>
    /// 读取本地某日志的公告
    /// </summary>
    public static Dbase ReadNoticeByLocal(int id)
    {
        lock (Lock_Obj)
        {
            Dbase noticedb = new Dbase();
            // Builds the same path as GetNoticePath, without touching the static LogFileName.
            string file = string.Format("{0}/{1}.txt", LogFileDir, id);
            if (!File.Exists(file))
            {
                // A missing file gives null. A file that exists but cannot be read gives an empty
                // Dbase, because the import is skipped.
                return null;
            }

            string json = ReadFileString(file);
            if (json != null)
            {
                noticedb.ImportJson(json);
            }

            return noticedb;
        }
    }

    /// <summary>
    /// 删除本地多余公告
    /// </summary>
    public static void DeleteNotice(int id)
    {
        string file = string.Format("{0}/{1}.txt", LogFileDir, id);
        if (!File.Exists(file))
        {
            return;
        }
        File.Delete(file);
    }

    /// <summary>
    /// 是否已经缓存过了
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool HaveWritten(int id)
    {
        // Calling GetNoticePath here also overwrites the static LogFileName.
        string file = GetNoticePath(id);

        return File.Exists(file);
    }

    /// <summary>
    /// 加锁写文件
    /// </summary>
    /// <param name="db"></param>
    static void LogToFile_Lock(Dbase db)
    {
        lock (Lock_Obj)
        {
            LogToFile(db);
        }
    }

    /// <summary>
    /// 获取文件路径
    /// </summary>
    /// <param name="id">公告id</param>
    /// <returns></returns>
    private static string GetNoticePath(int id)
    {
        // Each call replaces the shared LogFileName. For id 42 the result is LogFileDir +
        // "/42.txt".
        LogFileName = id.ToString();

        LogFileName = string.Format("/{0}.txt", LogFileName);
        return LogFileDir + LogFileName;
    }

    /// <summary>
    /// 写入公告文件
    /// </summary>
    /// <param name="db"></param>
    static void LogToFile(Dbase db)
    {
        // The writer is normally null here, since every call ends by closing it and setting it to
        // null.
        if ((null == LogFileWriter))
        {
            string logFilePath = GetNoticePath(db.QueryInt("id"));

            try
            {
                if (!Directory.Exists(LogFileDir))
                {
                    Directory.CreateDirectory(LogFileDir);
                }

                //一个公告只有一个文件
                if (File.Exists(logFilePath))
                    File.Delete(logFilePath);

                LogFileWriter = File.AppendText(logFilePath);
                // AutoFlush pushes each WriteLine straight to disk.
                LogFileWriter.AutoFlush = true;
            }
            catch (Exception ex)
            {
                // If opening or creating fails, the error is logged and nothing is written.
                LogFileWriter = null;
                UnityEngine.Debug.Log("NoticeToCache() " + ex.Message + ex.StackTrace);
                return;
            }
        }

        if (null != LogFileWriter)
        {
            try
            {
                LogFileWriter.WriteLine("{");
                // The id is written as a bare number. The other fields are quoted, escaped
                // strings, and the last one has no trailing comma, so ImportJson can parse the
                // object.
                LogFileWriter.WriteLine(string.Format("\"id\" : {0},", db.QueryInt("id")));
                LogFileWriter.WriteLine(string.Format("\"title\" : \"{0}\",", EscapeJson(db.QueryString("title"))));
                LogFileWriter.WriteLine(string.Format("\"content\" : \"{0}\",", EscapeJson(db.QueryString("content"))));
                LogFileWriter.WriteLine(string.Format("\"reward_type\" : \"{0}\",", EscapeJson(db.QueryString("reward_type"))));
                LogFileWriter.WriteLine(string.Format("\"reward_result_id\" : \"{0}\",", EscapeJson(db.QueryString("reward_result_id"))));
                LogFileWriter.WriteLine(string.Format("\"reward_count\" : \"{0}\"", EscapeJson(db.QueryString("reward_count"))));
                LogFileWriter.WriteLine("}");
            }
            catch (System.Exception)
            {
            }
        }

        LogFileWriter.Close();
        LogFileWriter = null;
    }

    private static string ReadFileString(string path)
    {
        try
        {
            return File.ReadAllText(path);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    private static string EscapeJson(string s)
    {
        // Null or empty input is returned unchanged; string.Format then writes it as an empty
        // string between the quotes.
        if (string.IsNullOrEmpty(s))
            return s;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                        sb.Append(string.Format("\\u{0:x4}", (int)c));
                    else
                        sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 删除全部本地通知
    /// </summary>
    public static void DeleteAllNotice()
    {
        try
        {
            // Deletes recursively, including every cached notice. If the folder does not exist,
            // the exception is caught and its message is logged.
            Directory.Delete(LogFileDir, true);
            LogHelper.Log(LogFileDir);
        }
        catch (System.Exception ex)
        {
            LogHelper.Log(ex.Message);
        }
    }
}
