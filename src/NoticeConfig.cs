/*
 * Reads a notice row of six columns. Brief and Content have their escaped line breaks turned into
 * real ones, while Start and End stay as raw text.
 */
using System;
/// <summary>
/// 公告条目
/// <para>1.ID</para>
/// <para>2.标题</para>
/// <para>3.一级标题，简要信息有两行</para>
/// <para>4.二级标题，简要信息有四行</para>
/// <para>5.开始时间</para>
/// <para>6.结束时间</para>
/// </summary>
public class NoticeConfig
{
    public int ID;
    public string Title;
    public string Brief;
    public string Content;
    public string Start;
    public string End;

    public NoticeConfig()
    {

    }

    
    public NoticeConfig(DataConfig gc)
    {
        int startIndex = 0;
        ID = int.Parse(gc.data[startIndex++]);
        Title = gc.data[startIndex++];
        
        Brief = WrapStr(gc.data[startIndex++]);
        Content = WrapStr(gc.data[startIndex++]);
        Start = gc.data[startIndex++];
        End = gc.data[startIndex++];
    }

    string WrapStr(string str)
    {
        // The table stores a line break as a backslash followed by n, so that two-character pair
        // is replaced with a single newline.
        return str.Replace("\\n", "\n");
    }

    
}
