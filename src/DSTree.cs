/*
 * Holds a flat list of named nodes and links each node to a parent using the child names that
 * nodes list. It then walks those parent links to total ancestor lengths or to count depth.
 * CreateRelation has to run after all nodes are added and before either query, because both
 * queries read only the parent fields it sets.
 */
using UnityEngine;
using System.Collections.Generic;


public class DSTree
{
    List<DSTreeNode> tree;

    public DSTree()
    {
        tree = new List<DSTreeNode>();
    }

    /// <summary>
    /// 增加节点
    /// </summary>
    public void AddNode(DSTreeNode node)
    {
        // Contains compares references here, so two different nodes with the same name can both be
        // added, and name lookups then find the first one.
        if (!tree.Contains(node))
        {
            tree.Add(node);
        }
    }

    /// <summary>
    /// 关联树的结构
    /// </summary>
    public void CreateRelation()
    {
        foreach (DSTreeNode node in tree)
        {
            if (node.childrenName != null)
            {
                foreach (string child in node.childrenName)
                {
                    // A child name that matches no node is skipped. If several nodes list the same
                    // child, the last of them in list order becomes its parent.
                    DSTreeNode findNode = tree.Find(s => s.name == child);

                    if (findNode != null)
                    {
                        findNode.parent = node;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 查找该节点分支长度
    /// </summary>
    /// <returns>The banch length.</returns>
    public int GetBanchLength(string nodeName)
    {
        if (tree.Count == 0)
        {
            return 0;
        }

        DSTreeNode currnetNode = tree.Find(s => s.name == nodeName);
        currnetNode = currnetNode != null ? currnetNode.parent : null;   //由于该容器内的每个元素均为叶子节点，所以检索此节点无意义

        // Sums length over every ancestor but not the node itself. For example, a parent with
        // length 3 and a grandparent with length 5 give 8. An unknown name gives 0.
        int count = 0;
        do
        {
            if (currnetNode != null)
            {
                count += currnetNode.GetBanchLength();
                currnetNode = currnetNode.parent;
            }

        } while (currnetNode != null);
        

        return count;
    }

    /// <summary>
    /// 查找节点深度
    /// </summary>
    public int GetDepth(string findName) {
        if (tree.Count == 0)
        {
            return 0;
        }

        DSTreeNode scanNode = tree.Find(s => s.name == findName);

        // Counts the node plus each ancestor that has a parent. A leaf under a parent under a root
        // gives 3, and an unknown name gives 1.
        int depth = 1;

        while (scanNode != null)
        {
            if (scanNode.parent != null) {
                depth += scanNode.GetDepth();
            }
            scanNode = scanNode.parent;
        }
        return depth;
    }
}
