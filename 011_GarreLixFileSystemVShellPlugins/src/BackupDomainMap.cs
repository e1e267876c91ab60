/*
 * Holds three strings that map a source domain to a sink domain host and a sink root. The class
 * has no logic, and the Serializable attribute lets instances be serialized, for example to pass
 * them by value between application domains.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using GarreLix.FileSystem;

using System.IO.Pipes;

namespace GarreLix.FileSystem.VShell.Plugins
{
    [Serializable]
    public class BackupDomainMap
    {
        string _srcDomain;

        public string SourceDomain
        {
            get { return _srcDomain; }
            set { _srcDomain = value; }
        }
        string _sinkDomainHost;

        public string SinkDomainHost
        {
            get { return _sinkDomainHost; }
            set { _sinkDomainHost = value; }
        }

        string _sinkRoot;

        public string SinkRoot
        {
            get { return _sinkRoot; }
            set { _sinkRoot = value; }
        }
    }

}
