/*
 * A generic tree node: a value called name plus an ordered list of child nodes, exposed through
 * IList so the children can be indexed, enumerated and edited directly. Trees convert both ways
 * with Windows Forms TreeNode trees. Match builds a tree of another type with the same shape by
 * pairing values whose names agree. Search, filter and flatten helpers compare values through a
 * name function the caller supplies. IndexOf, Contains and Remove on nodes use NestedItem's
 * default equality, which is reference equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;

namespace EmulatedAerofly
{
    public class NestedItem<T> : IEnumerable<NestedItem<T>>, IList<NestedItem<T>>
    {
        T name;
        List<NestedItem<T>> nodes;

        public NestedItem()
        {
            nodes = new List<NestedItem<T>>();
        }

        public NestedItem(T name) : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Uses the node text as the value and converts each child recursively, so the whole
        /// subtree is copied.
        /// </summary>
        public static NestedItem<string> FromTreeNode(TreeNode treeNode)
        {
            var item = new NestedItem<string>();
            item.name = treeNode.Text;
            foreach (TreeNode node in treeNode.Nodes)
            {
                item.nodes.Add(NestedItem<string>.FromTreeNode(node));
            }

            return item;
        }

        /// <summary>
        /// Wraps a whole TreeNodeCollection under one new root whose name the caller gives.
        /// </summary>
        public static NestedItem<string> FromTreeNodes(string name, TreeNodeCollection collection)
        {
            var item = new NestedItem<string>();
            item.name = name;
            foreach (TreeNode node in collection)
            {
                item.nodes.Add(NestedItem<string>.FromTreeNode(node));
            }

            return item;
        }

        /// <summary>
        /// Builds a T1 node whose shape copies this subtree. Each node takes the last item in items
        /// whose name equals its own, and keeps default(T1) when none matches.
        /// </summary>
        public NestedItem<T1> Match<T1>(IEnumerable<T1> items, Func<T, string> getNameFunctionT, Func<T1, string> getNameFunctionT1)
        {
            var t = new NestedItem<T1>();
            foreach (T1 item in items)
            {
                if (this.Matches(item, getNameFunctionT, getNameFunctionT1))
                {
                    t.name = item;
                }
            }

            foreach (NestedItem<T> childItem in nodes)
            {
                t.Add(childItem.Match(items, getNameFunctionT, getNameFunctionT1));
            }

            return t;
        }

        public bool Matches<T1>(T1 item, Func<T, string> getNameFunctionT, Func<T1, string> getNameFunctionT1)
        {
            // A node without a value matches nothing.
            if (this.name == null)
            {
                return false;
            }

            if (getNameFunctionT(this.name) == getNameFunctionT1(item))
            {
                return true;
            }
            return false;
        }

        public T Name { get { return name; } set { name = value; } }
        public List<NestedItem<T>> Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                // Null empties the existing list instead of storing null, so nodes never becomes
                // null through this setter.
                if (value != null)
                {
                    nodes = value;
                }
                else
                {
                    nodes.Clear();
                }
            }
        }

        public IEnumerator<NestedItem<T>> GetEnumerator()
        {
            return Nodes.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Nodes.GetEnumerator();
        }

        public void Add(T name)
        {
            nodes.Add(new NestedItem<T>(name));
        }

        public void Add(NestedItem<T> item)
        {
            nodes.Add(item);
        }

        public NestedItem<T> this[int index]
        {
            get
            {
                return Nodes[index];
            }
            set
            {
                Nodes[index] = value;
            }
        }

        public int IndexOf(NestedItem<T> item)
        {
            return Nodes.IndexOf(item);
        }

        public bool Contains(NestedItem<T> item)
        {
            return Nodes.Contains(item);
        }

        public bool Contains(NestedItem<T> item, Func<T, string> getNameFunction)
        {
            // Checks every direct child by name before descending, so a match near the top is
            // found before deeper levels are searched. This node's own name is never compared.
            var s = getNameFunction(item.name);
            foreach (NestedItem<T> child in nodes)
            {
                var t = getNameFunction(child.name);
                if (t == s)
                {
                    return true;
                }
            }

            foreach (NestedItem<T> child in nodes)
            {
                if (child.Contains(item, getNameFunction))
                {
                    return true;
                }
            }

            return false;
        }

        public void Insert(int index, NestedItem<T> item)
        {
            Nodes.Insert(index, item);
        }

        public void Clear()
        {
            Nodes.Clear();
        }

        public void RemoveAt(int index)
        {
            Nodes.RemoveAt(index);
        }

        public bool Remove(NestedItem<T> item)
        {
            return Nodes.Remove(item);
        }

        public void CopyTo(NestedItem<T>[] array, int arrayIndex)
        {
            Nodes.CopyTo(array, arrayIndex);
        }

        public int Count { get { return Nodes.Count; } }

        public bool IsReadOnly { get { return false; } }

        public override string ToString()
        {
            return name.ToString() + " (" + Count + ")";
        }

        public TreeNode[] ToTreeNodes()
        {
            // Returns only the children's TreeNodes; this node itself is left out.
            var list = new TreeNode[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                list[i] = this[i].ToTreeNode();
            }

            return list;
        }

        public TreeNode ToTreeNode()
        {
            var list = new TreeNode[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                list[i] = this[i].ToTreeNode();
            }

            // The text is also used as the key, so a TreeNodeCollection lookup by name finds the
            // node.
            return new TreeNode(name.ToString(), list){Name=name.ToString()};
        }

        /// <summary>
        /// Compares each direct child's value with Equals and returns the first matching index, or
        /// -1.
        /// </summary>
        public int Find(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].name.Equals(item))
                {
                    return i;
                }
            }

            return -1;
        }

        public bool Contains(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].name.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public List<NestedItem<T>> Filter(T filter, Func<T, string> getNameFunction)
        {
            var list = new List<NestedItem<T>>();
            // The filter becomes text through ToString, while each child is tested through the
            // name function with a substring match.
            var name = filter.ToString();

            for (int i = 0; i < Count; i++)
            {
                if (getNameFunction(this[i].name).Contains(name))
                {
                    list.Add(this[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// Prefix match on direct children only, with the culture-sensitive string StartsWith.
        /// </summary>
        public List<NestedItem<T>> FilterStarsWith(T filter, Func<T, string> getNameFunction)
        {
            var list = new List<NestedItem<T>>();
            var name = getNameFunction(filter);

            for (int i = 0; i < Count; i++)
            {
                if (getNameFunction(this[i].name).StartsWith(name))
                {
                    list.Add(this[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// The same prefix test as the overload above, with the prefix given directly as text.
        /// </summary>
        public List<NestedItem<T>> FilterStarsWith(string filter, Func<T, string> getNameFunction)
        {
            var list = new List<NestedItem<T>>();

            for (int i = 0; i < Count; i++)
            {
                if (getNameFunction(this[i].name).StartsWith(filter))
                {
                    list.Add(this[i]);
                }
            }

            return list;
        }

        public static bool IsPopulated(NestedItem<T> item)
        {
            // True only when the node has at least one child.
            return item.nodes != null && item.nodes.Count > 0;
        }

        public bool IsPopulated()
        {
            return NestedItem<T>.IsPopulated(this);
        }

        /// <summary>
        /// Pre-order: this node's value first, then each child's subtree in turn. A root A with
        /// children B (which has child C) and D gives A, B, C, D.
        /// </summary>
        public List<T> FlattenTree()
        {
            var list = new List<T>();
            list.Add(Name);
            foreach (NestedItem<T> item in nodes)
            {
                list.AddRange(item.FlattenTree());
            }

            return list;
        }

        public List<string> FlattenTree(Func<T, string> getNameFunction)
        {
            var list = new List<string>();
            list.Add(getNameFunction(Name));
            foreach (NestedItem<T> item in nodes)
            {
                list.AddRange(item.FlattenTree(getNameFunction));
            }

            return list;
        }

    }
}
