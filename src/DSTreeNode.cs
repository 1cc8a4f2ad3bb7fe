/*
 * Tree node record used by DSTree. It holds a unique name, the child names from which DSTree sets
 * parent, and a length that DSTree sums along a branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class DSTreeNode
{
    public string name;                 //敌人名字,唯一对应，以此作为区分节点

    public DSTreeNode parent;                                           //父节点
    public List<string> childrenName;                                   //孩子节点名
    public int length;                                                  //长度编码，查表得文件大小

    public DSTreeNode()
    {
    }

    /// <summary>
    /// 检测节点深度
    /// </summary>
    public int GetDepth()
    {
        // Returns only 1 or 0, so DSTree adds it once per ancestor to build the full depth.
        int res = 0;

        if (parent != null)
        {
            res++;
        }

        return res;
    }

    /// <summary>
    /// 获取节点分支长度
    /// </summary>
    public int GetBanchLength()
    {
        return length;
    }
}
