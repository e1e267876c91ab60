/*
 * Keeps named parameters as a chain of nodes and renders them as text or a list. Each
 * ContextParamNode links forward strongly through Next and back weakly through Parent, and the
 * Next setter always rewires the successor's Parent, so edits go through it. Searches, inserts,
 * removal, ToList and Format all start from GetRoot, so any node can serve as the handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarreLix.FileSystem.VShell.Plugins;

namespace GarreLix.FileSystem.VShell.Parsers
{
    public class ParamValue
    {
        public string Value = null;
        public bool IsQuoted = false;
        public bool Optional = false;
    }


    public class ContextParamList
    {
        /// <summary>
        /// Starts null, so it must be assigned before Format runs; the foreach would throw on a
        /// null list.
        /// </summary>
        public List<KeyValuePair<ContextParamKey, ParamValue>> Entries = null;



        /// <summary>
        /// Appends prefix, key name, delimiter, value text and postfix per entry in list order; an
        /// empty list yields an empty string.
        /// </summary>
        public string Format(string prefix, string delimeter, string postfix)
        {
             StringBuilder sb = new StringBuilder();
             foreach (var keyvalue in this.Entries)
                 sb.Append(prefix + keyvalue.Key.Name + delimeter + keyvalue.Value.Value + postfix);
            return sb.ToString();
        }
    }


    public class ContextParamNode
    {


        /// <summary>
        /// Reads and writes through Key, so Key must be set first.
        /// </summary>
        public string Name 
        {
            set 
            {
                Key.Name = value;
            }
            get 
            {
                return Key.Name;
            }
        }

        public ContextParamNode Next 
        {
            get 
            {
                return __Next;
            }
            set 
            {
                __Next = value;
                // Assigning null only cuts the chain and leaves the old successor's Parent as it
                // was.
                if (value != null)
                    value.Parent = this;
            }
        }
        public ContextParamNode Parent 
        {
            get 
            {
                // The predecessor is held weakly, so this returns null once it is collected, and
                // the node then acts as a root.
                return __Parent == null ? null : __Parent.Target as ContextParamNode;
            }
            private set 
            {
                __Parent = new WeakReference(value);
            }
        }


        public ContextParamKey Key; // defines name
        public ParamValue Value;


        private ContextParamNode __Next = null;
        private WeakReference __Parent = null;

        /// <summary>
        /// Walks Parent links back to the node with no predecessor.
        /// </summary>
        public ContextParamNode GetRoot()
        {
            ContextParamNode _this = this;
            while (_this.Parent != null)
                _this = _this.Parent;
            return _this;
        }

        /// <summary>
        /// Returns the first node from the root whose Name equals key by ordinal comparison, or
        /// null.
        /// </summary>
        public ContextParamNode Find(string key)
        {
            for (ContextParamNode _this = GetRoot(); _this != null; _this = _this.Next)
            {
                if (_this.Name == key)
                    return _this;
            }
            return null;
        }


        #region [Modification]
        public void InsertAfter(string key, ContextParamNode p_Param) 
        {
            for (ContextParamNode _this = GetRoot(); _this != null; _this = _this.Next)
            {
                if (_this.Name == key)
                {
                    _this.InsertAfter(p_Param);
                    return;
                }
            }

            // With no match the node is inserted directly after this node, ahead of its old Next
            // chain.
            InsertAfter(p_Param);
        }

        /// <summary>
        /// Splices p_Param after this node, e.g. A-&gt;B becomes A-&gt;C-&gt;B; any chain already
        /// after p_Param is replaced.
        /// </summary>
        public void InsertAfter(ContextParamNode p_Param)
        {
            ContextParamNode _next = Next;

            Next = p_Param;
            p_Param.Next = _next;
        }


        /// <summary>
        /// With no match the chain is left unchanged.
        /// </summary>
        public void InsertBefore(string key, ContextParamNode p_Param)
        {
            for (ContextParamNode _this = GetRoot(); _this != null; _this = _this.Next)
            {
                if (_this.Name == key)
                {
                    _this.InsertBefore(p_Param);
                    return;
                }
            }
        }

        public void InsertBefore(ContextParamNode p_Param)
        {
            // Captured first because p_Param.Next = this overwrites this node's Parent.
            ContextParamNode _prev = Parent;

            p_Param.Next = this;

            if (_prev != null)
                _prev.Next = p_Param;
            else
                p_Param.Parent = null; // we are the first in the list so no Prev element is exist 
        }

        /// <summary>
        /// Bridges over the first node named key; removing the root makes the old second node the
        /// root, so a caller holding the old root must move to it.
        /// </summary>
        public void Remove(string key)
        {

            for (ContextParamNode _this = GetRoot(); _this != null; _this = _this.Next)
            {
                if (_this.Name == key)
                {
                    if (_this.Parent != null)
                        _this.Parent.Next = _this.Next;
                    else if (_this.Next != null)
                        _this.Next.Parent = null;

                    _this.Next = null;
                    return;
                }
            }
        }
        #endregion [Modification]

        public List<KeyValuePair<string, ParamValue>> ToList()
        {
            ContextParamNode _this = GetRoot();
            List<KeyValuePair<string, ParamValue>> list = new List<KeyValuePair<string, ParamValue>>();
            for (; _this != null; _this = _this.Next)
            {
                KeyValuePair<string, ParamValue> pair = new KeyValuePair<string, ParamValue>(_this.Name, _this.Value);
                list.Add(pair);
            }

            return list;
        }

        /// <summary>
        /// With "-", "=" and " ", nodes a=1 and b=2 give "-a=1 -b=2 "; every node needs a non-null
        /// Value.
        /// </summary>
        public string Format(string prefix, string delimeter, string postfix)
        {
            StringBuilder sb = new StringBuilder();
            for (ContextParamNode _this = GetRoot(); _this != null; _this = _this.Next)
                sb.Append(prefix + _this.Name + delimeter + _this.Value.Value + postfix);
            return sb.ToString();
        }
    }
}
