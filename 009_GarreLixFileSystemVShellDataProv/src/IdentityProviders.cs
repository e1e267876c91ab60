using System.Collections.Generic;
using System.Security.Principal;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// What the shell asks of identities: an identity source's path (a security domain's names from the top
	/// down joined with separator, 009's FileSystemVShellHelpers.Path), kept in Cache until the hub clears it
	/// when it reloads the domains, and the security identifier of an accessor (the one the providers keep for
	/// the domain entity, FileSystemVShellHelpers.GetSecurityIdentifier).
	/// </summary>
	public static class IdentityProviders
	{
		public static readonly Dictionary<KeyValuePair<IdentitySource, string>, string> Cache =
			new Dictionary<KeyValuePair<IdentitySource, string>, string>();

		public static string Path(IdentitySource source, string separator)
		{
			KeyValuePair<IdentitySource, string> key = new KeyValuePair<IdentitySource, string>(source, separator);
			string path;
			lock (Cache)
			{
				if (!Cache.TryGetValue(key, out path))
				{
					path = FileSystemVShellHelpers.Path(source, separator);
					Cache[key] = path;
				}
			}
			return path;
		}

		public static SecurityIdentifier GetSecurityIdentiferByGroupName(DomainEntity accessor)
		{
			return FileSystemVShellHelpers.GetSecurityIdentifier(accessor);
		}
	}
}
