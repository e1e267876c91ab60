/*
 * Extends the base key type from the encoders namespace with an authentication status; both
 * constructors only forward to the base constructors.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

using EncSpace = GarreLix.Resources.Encoders;
using ExpLib = System.Diagnostics.Debug;
using PermissionItem = System.Int32;
using ValuePair = System.Collections.Generic.KeyValuePair<System.Int32, System.String>;

using GarreLix.FileSystem.VShell.DataProviders;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class AuthResult : EncSpace.SecretKey
    {
        /// <summary>
        /// Neither constructor sets this, so it stays default(AuthStatus) until a caller assigns
        /// it.
        /// </summary>
        public AuthStatus Status = default(AuthStatus);
        public AuthResult() : base()
        {

        }

        public AuthResult(string source, string key) : base( source ,  key)
        {

        }
    }
}
