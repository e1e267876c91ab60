/*
 * Describes a resource by key, path and index, with an empty prefix and suffix by default.
 */
using System;

namespace GarreLix.Resources.Shared
{
    public class ResourceDescriptor
    {
        public string Key;
        public string Path;
        public int Index;

        public string Prefix = "";
        public string Suffix = "";
        public bool global = true;
    }
}
