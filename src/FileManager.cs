/*
 * Keeps local data files in step with a server-side file index. A lazily created singleton
 * component loads the local index.bin at creation. UpdateData starts a worker thread that
 * downloads a new index, checks its version and merges it into the local index. The thread then
 * downloads each queued file into a temp folder, verifies its MD5 and moves it into the data root,
 * rewriting index.bin after every success. Progress is exposed through the state field, the shared
 * DownloadStats object and UpdateIndexError; the worker thread writes these and other code reads
 * them through the getters.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net;
using System.Text;
using System.Threading;
using System.Linq;
using UnityEngine;


public class FileManager : MonoBehaviour
{
    /// <summary>
    /// Phases reported by GetState; they are set from the worker thread as UpdateIndex and
    /// UpdateFiles advance.
    /// </summary>
    public enum State
    {
        DownloadIndex = 0,
        WaitUserConfirm,
        DownloadFiles,
        DownloadIndexError,
        Done
    };

    /// <summary>
    /// Per-file verification status kept on DownloadInfo while Download runs.
    /// </summary>
    private enum CheckState
    {
        Uncheck = 0,
        Checking,
        CheckFailed,
        CheckOK
    };

    /// <summary>
    /// Progress counters written by the worker thread during a download run and read through
    /// GetDownloadStats; they are plain public ints with no synchronisation.
    /// </summary>
    public class DownloadStats
    {
        public int TotalBytes;
        public int NowTotalBytes;

        public int OneFileBytes;
        public int NowOneFileBytes;

        public int TotalFileNum;
        public int NowFileNum;

        public int FailedFileNum;

        public void AddFile(int fileSize)
        {
            TotalFileNum++;
            TotalBytes += fileSize;
        }

        /// <summary>
        /// Counts every finished file whether it succeeded or not, so NowFileNum can reach
        /// TotalFileNum even with failures. For example, 3 queued files with one failure end with
        /// NowFileNum 3 and FailedFileNum 1.
        /// </summary>
        public void Download(int fileSize, bool ok)
        {
            NowFileNum++;
            NowTotalBytes += fileSize;

            if (!ok)
            {
                FailedFileNum++;
            }
        }

        /// <summary>
        /// Progress of the file currently streaming, refreshed after every buffer read in
        /// DownloadFile, including while the index itself downloads.
        /// </summary>
        public void UpdateInfo(int downloadSize, int fileSize)
        {
            OneFileBytes = fileSize;
            NowOneFileBytes = downloadSize;
        }

        public void Reset()
        {
            TotalBytes = 0;
            NowTotalBytes = 0;

            OneFileBytes = 0;
            NowOneFileBytes = 0;

            TotalFileNum = 0;
            NowFileNum = 0;

            FailedFileNum = 0;
        }
    }

    /// <summary>
    /// Pairs a queued index entry with its state before the download so a failed checksum can
    /// restore that state.
    /// </summary>
    private class DownloadInfo
    {
        public FileInfo FileInfo;
        public FileState OldFileState;
        public CheckState CheckState;
    }

    private static FileManager instance = null;
    private bool debugMode = false;
    /// <summary>
    /// Filled by ProcessFileInfos, consumed by Download and cleared at the end of Download so a
    /// later run starts empty.
    /// </summary>
    private List<DownloadInfo> downloadInfos;
    private string serverUri;
    private Thread thread;
    private readonly DownloadStats downloadStats = new DownloadStats();
    private State state;

    /// <summary>
    /// Expected version and byte size of the server index; set by UpdateData before the worker
    /// thread starts, and the downloaded index must match both.
    /// </summary>
    private int targetVersion;
    private int targetFileSize;

    /// <summary>
    /// Result of the last UpdateIndex run: 0 on success, 1–4 from DownloadFile, 6 or 7 from
    /// ReadIndex, or 5 when the parsed index version differs from targetVersion.
    /// </summary>
    public int UpdateIndexError = 0;

    private FileIndex fileIndex;

    public DownloadStats GetDownloadStats()
    {
        return downloadStats;
    }

    public State GetState()
    {
        return state;
    }

    public void StartDownload()
    {
        state = State.DownloadFiles;
    }

    /// <summary>
    /// The first call creates the host GameObject and runs Init, so that first call has to happen
    /// on Unity's main thread.
    /// </summary>
    public static FileManager Get()
    {
        if (instance == null)
        {
            var fmo = new GameObject("FileManager");
            instance = fmo.AddComponent<FileManager>();
            instance.Init();
        }

        return instance;
    }

    private void Init()
    {
        // Keeps the component alive across scene loads so a running update is not destroyed with
        // the scene.
        UnityEngine.Object.DontDestroyOnLoad(this);

        serverUri = GetServerUri();
        if (debugMode) Debug.Log("serverUri: " + serverUri);

        downloadInfos = new List<DownloadInfo>();
        ReadLocalIndex();
    }

    /// <summary>
    /// A missing, empty or unparsable local index is replaced by a fresh FileIndex, so later merges
    /// treat every server entry as new.
    /// </summary>
    private void ReadLocalIndex()
    {
        var data = GetBytes("index.bin");

        if (data == null || data.Length == 0)
        {
            fileIndex = new FileIndex();
        }
        else
        {
            if (ReadIndex(data, out fileIndex) != 0)
            {
                fileIndex = new FileIndex();
            }
        }
    }

    /// <summary>
    /// Keys the current index entries by path; for duplicate paths the first entry is kept and
    /// later ones are logged and skipped, which drops them when Merge rebuilds the list from this
    /// dictionary.
    /// </summary>
    private void MakeDictionary(Dictionary<string, FileInfo> fileInfos)
    {
        foreach (var fi in fileIndex.FileInfos)
        {
            if (fileInfos.ContainsKey(fi.Path))
            {
                Debug.LogError("duplicated file: " + fi.Path);
                continue;
            }

            fileInfos.Add(fi.Path, fi);
        }
    }

    public int GetVersion()
    {
        if (debugMode) Debug.Log("FileIndex.Version: " + fileIndex.Version);
        return fileIndex.Version;
    }

    /// <summary>
    /// Returns at once; the caller learns the outcome by polling GetState and UpdateIndexError.
    /// </summary>
    public void UpdateData(int version, int fileSize)
    {
        targetVersion = version;
        targetFileSize = fileSize;

        thread = new Thread(UpdateIndex);
        thread.Start();
    }

    /// <summary>
    /// Aborts the worker thread if one is running; OnDestroy calls this.
    /// </summary>
    public void Stop()
    {
        if (thread != null)
        {
            thread.Abort();
            if (debugMode) Debug.Log("stop thread");
            thread = null;
        }
    }

    /// <summary>
    /// Runs on the worker thread. The new index goes to newindex.bin, is parsed, and only when its
    /// version equals targetVersion is it merged and the file phase started. For example, a parsed
    /// version 12 against a target of 13 yields code 5 and DownloadIndexError, and the local index
    /// stays unchanged. After a successful download the temporary file is deleted whether or not
    /// parsing succeeded.
    /// </summary>
    public void UpdateIndex()
    {
        state = State.DownloadIndex;

        var newPath = GetDataPath("newindex.bin");
        var newIndexUri = serverUri + "index.bin";

        // The server response length must equal targetFileSize exactly or DownloadFile returns 3.
        var downloadReturn = DownloadFile(newIndexUri, newPath, targetFileSize);

        if (downloadReturn == 0)
        {
            FileIndex newIndex;
            var data = GetBytes("newindex.bin");
            downloadReturn = ReadIndex(data, out newIndex);

            if (downloadReturn == 0)
            {
                if (newIndex.Version != targetVersion)
                {
                    downloadReturn = 5;
                    state = State.DownloadIndexError;
                }
                else
                {
                    Merge(fileIndex, newIndex);
                    UpdateFiles();
                }
            }
            else
            {
                state = State.DownloadIndexError;
            }

            if (File.Exists(newPath))
            {
                File.Delete(newPath);
            }
        }
        else
        {
            state = State.DownloadIndexError;
        }

        UpdateIndexError = downloadReturn;
    }

    /// <summary>
    /// Runs on the worker thread, either after a merge in UpdateIndex or from ResumeUpdateData. It
    /// always ends in Done; individual failures appear only in DownloadStats and the log.
    /// </summary>
    private void UpdateFiles()
    {
        ProcessFileInfos();
        state = State.WaitUserConfirm;
        state = State.DownloadFiles;
        while (state != State.DownloadFiles)
        {
        }
        Download();
        state = State.Done;
    }

    /// <summary>
    /// Old and NotExist entries are queued only when marked ForceUpdate; other entries keep their
    /// state. Removed entries lose their file, provided the path is inside the data root, and are
    /// dropped from the index. An entry still in Download state has its partial file deleted and is
    /// queued again if ForceUpdate, or reset to NotExist otherwise.
    /// </summary>
    private void ProcessFileInfos()
    {
        var removeFiles = new List<global::FileInfo>();
        // Counters restart so totals reflect only this run's queue.
        downloadStats.Reset();

        foreach (var fi in fileIndex.FileInfos)
        {
            var path = GetDataPath(fi.Path);

            switch (fi.State)
            {
                case FileState.Old:
                case FileState.NotExist:
                    {
                        if (fi.UpdateType == UpdateType.ForceUpdate)
                        {
                            downloadInfos.Add(new DownloadInfo { FileInfo = fi, OldFileState = fi.State });
                            downloadStats.AddFile(fi.Size);
                        }
                    }
                    break;

                case FileState.Removed:
                    removeFiles.Add(fi);
                    if (IsUnderRoot(path))
                    {
                        File.Delete(path);
                    }
                    break;

                case FileState.Download:
                    Debug.LogError("state cannot be download");
                    if (File.Exists(path) && IsUnderRoot(path))
                    {
                        File.Delete(path);
                    }
                    if (fi.UpdateType == UpdateType.ForceUpdate)
                    {
                        downloadInfos.Add(new DownloadInfo { FileInfo = fi, OldFileState = fi.State });
                    }
                    else
                    {
                        fi.State = FileState.NotExist;
                    }
                    break;
            }
        }

        // Removal happens after the loop because changing a List while enumerating it with foreach
        // throws.
        foreach (var fi in removeFiles)
        {
            fileIndex.FileInfos.Remove(fi);
        }

        // Persists the removals and state resets before any download starts.
        WriteIndex();
    }

    /// <summary>
    /// Each queued file gets up to three attempts: download, MD5 check, move into the data root,
    /// then index write. Any exception is caught per file so the loop continues, but such a file is
    /// not added to DownloadStats.
    /// </summary>
    private void Download()
    {
        if (debugMode) Debug.Log("download infos: " + downloadInfos.Count);

        foreach (var info in downloadInfos)
        {
            try
            {
                if (debugMode) Debug.Log("download: " + info.FileInfo.Path);

                var fi = info.FileInfo;
                info.CheckState = CheckState.Uncheck;

                var relativePath = fi.Path;
                var url = serverUri + relativePath;
                // The temp copy mirrors the relative path under the temp folder inside the data
                // root.
                var downloadPath = Path.Combine(GetTempPath(), relativePath);

                // Rejects relative paths that resolve outside the data root. For example,
                // "../../x.bin" fails this check and is counted as a failed file without any
                // request being made.
                if (!IsUnderRoot(downloadPath) || !IsUnderRoot(GetDataPath(relativePath)))
                {
                    Debug.LogError("invalid file path: " + relativePath);
                    downloadStats.Download(fi.Size, false);
                    continue;
                }

                var retry = 0;
                //尝试3次下载
                while (retry < 3)
                {
                    // When NeedDownload is false no request is made and the existing temp file
                    // goes straight to the checksum. A nonzero DownloadFile result counts as a
                    // failed attempt, and the partial file is removed.
                    if (fi.NeedDownload() && DownloadFile(url, downloadPath, fi.Size) > 0)
                    {
                        if (File.Exists(downloadPath))
                        {
                            File.Delete(downloadPath);
                        }
                        Debug.LogError("downlaod error: " + relativePath);
                        ++retry;
                        continue;
                    }

                    if (debugMode) Debug.Log("do check");

                    // The entry is marked Download while it is being verified; a failed check
                    // restores the state it had when queued.
                    fi.State = FileState.Download;
                    info.CheckState = CheckState.Checking;
                    if (!Check(downloadPath, fi))
                    {
                        fi.State = info.OldFileState;
                        if (File.Exists(downloadPath))
                        {
                            File.Delete(downloadPath);
                        }
                        info.CheckState = CheckState.CheckFailed;
                        Debug.LogError("md5 check error: " + relativePath);
                        ++retry;
                        continue;
                    }

                    if (debugMode) Debug.Log("check ok");
                    info.CheckState = CheckState.CheckOK;

                    fi.State = FileState.Checked;

                    //move file
                    var puri = GetDataPath(relativePath);
                    if (debugMode) Debug.Log("real path: " + puri);

                    // An existing target is deleted first because File.Move throws when the
                    // destination exists; otherwise the target directory may still need creating.
                    if (File.Exists(puri))
                    {
                        if (debugMode) Debug.Log("delete old path: " + puri);
                        File.Delete(puri);
                    }
                    else
                    {
                        var dir = Path.GetDirectoryName(puri);
                        if (!Directory.Exists(dir))
                        {
                            if (debugMode) Debug.Log("create dir: " + dir);
                            Directory.CreateDirectory(dir);
                        }
                    }

                    if (debugMode) Debug.Log("src: " + downloadPath + ", dst: " + puri);
                    File.Move(downloadPath, puri);

                    if (debugMode) Debug.Log("move ok");
                    //write index.bin
                    WriteIndex();

                    // Setting retry to -1 marks success. After the loop, a value of 0 or more
                    // means all three attempts failed.
                    retry = -1;
                    break;
                }

                if (retry >= 0)
                {
                    Debug.LogError("download failed: " + relativePath);
                }
                else
                {
                    if (debugMode) Debug.Log("all done, next");
                }
                downloadStats.Download(fi.Size, retry < 0);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        downloadInfos.Clear();
    }

    /// <summary>
    /// Lowercase hex, two characters per byte; for example {0x0a, 0xff} becomes "0aff". Null gives
    /// an empty string.
    /// </summary>
    private string BytesToString(byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        for (var i = 0; i < bytes.Length; ++i)
        {
            sb.Append(bytes[i].ToString("x2"));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Compares the raw MD5 bytes of the file with the entry's MD5Hash; the hex string is only used
    /// for logging. A missing file makes File.OpenRead throw, which Download's per-file catch
    /// handles.
    /// </summary>
    private bool Check(string path, FileInfo fileInfo)
    {
        string md5;
        byte[] hash;

        CalcMd5Hash(path, out hash, out md5);
        var check = BytesEquals(hash, fileInfo.MD5Hash);
        if (debugMode) Debug.Log(string.Format("md5: {0}, md5 computed: {1}, check: {2}", BytesToString(fileInfo.MD5Hash), md5, check));
        return check;
    }

    private bool StringEquals(string a, string b)
    {
        var cmp = StringComparer.OrdinalIgnoreCase;
        return 0 == cmp.Compare(a, b);
    }

    /// <summary>
    /// A null on either side counts as unequal, so an entry without MD5Hash never passes Check.
    /// </summary>
    private bool BytesEquals(byte[] a, byte[] b)
    {
        if (a == null || b == null) return false;
        if (a.Length != b.Length) return false;

        var len = a.Length;
        for (var i = 0; i < len; ++i)
        {
            if (a[i] != b[i]) return false;
        }

        return true;
    }

    /// <summary>
    /// Hashes the file as a stream, so the whole file is never held in memory.
    /// </summary>
    private void CalcMd5Hash(string path, out byte[] hashBytes, out string hashString)
    {
        using (var md5 = MD5.Create())
        {
            using (var stream = File.OpenRead(path))
            {
                hashBytes = md5.ComputeHash(stream);

                var sb = new StringBuilder();
                for (var i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));

                }
                hashString = sb.ToString();
            }
        }
    }

    /// <summary>
    /// Entries with a higher server version get the new Version, MD5 and Size and become Old;
    /// unknown paths are added as NotExist; local paths absent from the server index become
    /// Removed. For example, local a.bin v3 with server a.bin v4 becomes Old, local b.bin missing
    /// on the server becomes Removed, and a new c.bin is added as NotExist. Other fields of
    /// existing entries keep their local values.
    /// </summary>
    private void Merge(FileIndex oldIndex, FileIndex newIndex)
    {
        oldIndex.Version = newIndex.Version;

        if (debugMode) Debug.Log(string.Format("version: {0}, old: {1}, new: {2}", oldIndex.Version, oldIndex.FileInfos.Count, newIndex.FileInfos.Count));

        var dic = new Dictionary<string, FileInfo>();
        MakeDictionary(dic);

        var updateNames = new List<string>();

        // check new & update
        foreach (FileInfo item in newIndex.FileInfos)
        {
            var path = item.Path;
            updateNames.Add(path);
            if (dic.ContainsKey(path))
            {
                //update
                var fi = dic[path];

                // An equal or newer local version leaves the entry untouched, including its
                // current State.
                if (fi.Version >= item.Version)
                {
                    //the same file
                }
                else
                {
                    fi.Version = item.Version;
                    fi.MD5 = item.MD5;
                    fi.Size = item.Size;
                    fi.State = FileState.Old;
                    if (debugMode) Debug.Log("update: " + item.Path);
                }
            }
            else
            {
                //add
                item.State = FileState.NotExist;
                dic.Add(path, item);
                if (debugMode) Debug.Log("add: " + item.Path);
            }
        }

        // check remove
        foreach (var item in dic)
        {
            if (updateNames.Contains(item.Key))
            {
                continue;
            }

            //remove
            item.Value.State = FileState.Removed;
            if (debugMode) Debug.Log("remove: " + item.Key);
        }

        // The list is rebuilt from the dictionary, so entries added by the server index are
        // included and skipped duplicates are dropped.
        fileIndex.FileInfos = dic.Values.ToList();
        WriteIndex();
    }

    /// <summary>
    /// FileMode.Create truncates any existing index.bin. Errors are logged, not thrown, so callers
    /// carry on with only the in-memory index updated.
    /// </summary>
    private void WriteIndex()
    {
        var puri = GetDataPath("index.bin");

        try
        {
            //create dir
            var dir = Path.GetDirectoryName(puri);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            //save  index.bin
            var fs = File.Open(puri, FileMode.Create);

            using (var bw = new BinaryWriter(fs))
            {
                fileIndex.Serialize(bw);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Returns null when FileIndex.Deserialize reports false or anything throws, so callers only
    /// need a null check.
    /// </summary>
    private static FileIndex Deserialize(byte[] binary)
    {
        var fileIndex = new FileIndex();

        try
        {
            //read new index.bin
            var deserializeResult = false;
            using (var m = new MemoryStream(binary))
            using (BinaryReader br = new BinaryReader(m))
            {
                deserializeResult = fileIndex.Deserialize(br);
            }
            if (!deserializeResult)
            {
                Debug.LogError("file index cannot deserialize");
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("error: " + e);
            return null;
        }

        return fileIndex;
    }

    /// <summary>
    /// Returns 7 for null or empty input, 6 when parsing fails, and 0 with fi set on success; on
    /// failure fi stays null.
    /// </summary>
    private int ReadIndex(byte[] binary, out FileIndex fi)
    {
        int downloadReturn = 0;
        fi = null;

        if (binary == null || binary.Length == 0)
        {
            //AppInfo正常情况下(开着飞行模式第一次进游戏)，也能读到index.bin
            return 7;
        }

        try
        {
            fi = Deserialize(binary);
            if (fi == null)
            {
                downloadReturn = 6;
            }
        }
        catch (Exception e)
        {
            downloadReturn = 6;
            Debug.LogError("ReadIndex: " + e);
        }

        return downloadReturn;
    }

    /// <summary>
    /// The relative paths and "index.bin" are appended to this base by plain concatenation, so it
    /// must end with a separator.
    /// </summary>
    private string GetServerUri()
    {
        // 下载地址
        string path = "http://192.168.0.227/gfdev/ExtData/";
        return path;
    }

    /// <summary>
    /// The data root is checked first; otherwise the answer comes from the static Java method
    /// existsAsset, called through AndroidJavaClass with the same name.
    /// </summary>
    public bool Exists(string filename)
    {
        string pathLocal = GetDataPath(filename);
        string pathAsset = GetAssetPath(filename);
        if (System.IO.File.Exists(pathLocal))
            return true;
        bool back = false;

        // Android上判断
        AndroidJavaClass javaClass = new AndroidJavaClass("com.lorberen.utils.Utility");
        back = javaClass.CallStatic<bool>("existsAsset", filename);
        return back;
    }


    /// <summary>
    /// Reads only from the data root, never from streaming assets, and returns null when the file
    /// is absent.
    /// </summary>
    public byte[] GetBytes(string filename)
    {
        string path = GetDataPath(filename);
        byte[] bytes = null;

        if (File.Exists(path))
        {
            bytes = File.ReadAllBytes(path);
        }
        return bytes;
    }



    private string GetDataPath(string filename)
    {
        string path = GetRootPath();
        return Path.Combine(path, filename);
    }

    private string GetAssetPath(string filename)
    {
        //在android上它是相对目录不能直接当作文件路径使用
        string path = AppInfo.Get().StreamingAssetsPath;

        string ret = Path.Combine(path, filename);
        return ret;
    }


    private string GetRootPath()
    {
        return AppInfo.Get().GetPath("data");
    }

    /// <summary>
    /// A separator is appended to the root so a sibling folder sharing its prefix does not match.
    /// For example, root "/x/data" becomes "/x/data/", so "/x/data2/f" fails. The comparison is
    /// ordinal and case-sensitive.
    /// </summary>
    private bool IsUnderRoot(string path)
    {
        var root = Path.GetFullPath(GetRootPath()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        var full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    private string GetTempPath()
    {
        return Path.Combine(GetRootPath(), "temp");
    }

    //0 成功
    //1 文件大小错误  file.size == 0
    //2 捕获到异常
    //3 filesize != totalDownloadSize
    //4 Download file size Error:
    private int DownloadFile(string uriString, string path, long fileSize)
    {
        if (debugMode) Debug.Log(string.Format("uri: {0}, path: {1}, size: {2}", uriString, path, fileSize));

        WebRequest request = null;
        Stream responseStream = null;
        System.IO.FileStream localFileStream = null;
        long totalDownloadSize = 0;
        long localFileSize = 0;
        int downloadReturn = 0;

        if (fileSize == 0)
        {
            Debug.LogError("file size is zero");
            return 1;
        }

        try
        {
            request = WebRequest.Create(uriString);
            responseStream = request.GetResponse().GetResponseStream();
            totalDownloadSize = request.GetResponse().ContentLength;

            //遇到了这样配置的路径(\assets\Texture\Coffin_A\Coffin_A_Color.png)
            {
                string dir = System.IO.Path.GetDirectoryName(path);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }

            localFileStream = new FileStream(path, FileMode.Create);
            byte[] bufferData = new byte[8192];

            int downloadLen;
            do
            {
                downloadLen = responseStream.Read(bufferData, 0, bufferData.Length);
                localFileStream.Write(bufferData, 0, downloadLen);
                downloadStats.UpdateInfo((int)localFileStream.Position, (int)totalDownloadSize);
            }
            while (downloadLen > 0);

            // The stream position after the last write equals the number of bytes written, which
            // is compared against the server length below.
            localFileSize = localFileStream.Position;
        }
        catch (Exception e)
        {
            Debug.LogError("exception catched: " + e);
            downloadReturn = 2;
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Close();
            }
            if (request != null)
            {
                request = null;
            }

            if (localFileStream != null)
            {
                localFileStream.Close();
            }
        }

        //返回不为0，说明下载未成功,将不执行后续的测试
        if (downloadReturn > 0)
        {
            return downloadReturn;
        }

        if (totalDownloadSize != fileSize)
        {
            Debug.LogError(string.Format("file size = {0}, downlaod size = {1}, not equal", fileSize, totalDownloadSize));
            downloadReturn = 3;
        }
        else if (localFileSize != totalDownloadSize)
        {
            Debug.LogError("Download file size Error:" + localFileSize + " Want:" + totalDownloadSize);
            downloadReturn = 4;
        }

        return downloadReturn;
    }

	/// <summary>
	/// Restarts only the file phase, using the current local index, when at least one entry reports
	/// NeedUpdate. It returns whether a thread was started and leaves the target version untouched.
	/// </summary>
	internal bool ResumeUpdateData()
    {
        bool flag = false;
        foreach (FileInfo fileInfo in this.fileIndex.FileInfos)
        {
            if (fileInfo.NeedUpdate())
            {
                flag = true;
                break;
            }
        }
        if (this.debugMode)
        {
            Debug.Log("resume update");
        }
        if (flag)
        {
            this.thread = new Thread(new ThreadStart(this.UpdateFiles));
            this.thread.Start();
        }
        return flag;
    }

    #region Unity Life Cycle

    /// <summary>
    /// Stops the worker thread when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Stop();
    }

    #endregion
}
