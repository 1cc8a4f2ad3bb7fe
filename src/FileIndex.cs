/*
 * Reads and writes a binary index of files, each entry holding a path, size, state, update type
 * and version. Serialize writes the magic SAR1, an Int16 version and an Int16 entry count, then
 * each FileInfo in list order. Deserialize reads the same layout back and appends the entries to
 * FileInfos.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileIndex
{
	public short Version;

    public List<FileInfo> FileInfos = new List<FileInfo>();

	public void Serialize(BinaryWriter bw)
    {
        char[] magic = { 'S', 'A', 'R', '1' };
        bw.Write(magic);
        bw.Write(Version);
        // The count is stored as Int16, and the loop uses that same cast value, so the count
        // written always matches the number of entries that follow.
        short count = (short)FileInfos.Count;
        bw.Write(count);
        for (int i = 0; i < count; ++i)
        {
            FileInfos[i].Serialize(bw);
        }
    }

    public bool Deserialize(BinaryReader br)
    {
        if (br.BaseStream.Length < 12) // 文件小于12个字节肯定不会是一个合理的索引文件
        {
            return false;
        }
        try
        {
            byte[] magic = br.ReadBytes(4);
            // Only the first three magic bytes are checked, so a fourth byte other than '1' is
            // still accepted.
            if (magic[0] != 'S' || magic[1] != 'A' || magic[2] != 'R')
            {
                return false;
            }
            Version = br.ReadInt16();
            short count = br.ReadInt16();
            // Entries are appended to any already in the list. If a read fails part way, false is
            // returned but the entries read so far stay in FileInfos.
            for (int i = 0; i < count; ++i)
            {
                FileInfo info = new FileInfo();
                info.Deserialize(br);
                FileInfos.Add(info);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}

public class FileInfo
{
    public string MD5;

    public byte[] MD5Hash;

    public string Path;

    public int Size;

    public FileState State;

    public UpdateType UpdateType;

    public short Version;

    public void Serialize(BinaryWriter bw)
    {
        // Path is written length-prefixed by BinaryWriter, and State and UpdateType as one byte
        // each. Deserialize must read the fields in this same order.
        bw.Write(Path);
        bw.Write(Size);
        bw.Write((byte)State);
        bw.Write((byte)UpdateType);
        bw.Write(Version);
    }

    public void Deserialize(BinaryReader br)
    {
        Path = br.ReadString();
        Size = br.ReadInt32();
        State = (FileState)br.ReadByte();
        UpdateType = (UpdateType)br.ReadByte();
        Version = br.ReadInt16();
    }

    public bool NeedUpdate()
    {
        return State == FileState.None || State == FileState.Old || State == FileState.Removed;
    }

    /// <summary>
    /// Removed counts as needing an update but not a download, while None and Old need both.
    /// </summary>
    public bool NeedDownload()
    {
        return State == FileState.None || State == FileState.Old;
    }
}
