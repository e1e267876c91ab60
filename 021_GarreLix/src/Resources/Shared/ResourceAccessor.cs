/*
 * Exposes a single method-name string as a public constant for reuse.
 */
using System.Xml.Serialization;


namespace GarreLix.Resources.Shared
{
    public class ResourceAccessor
    {
        public const string GetResourceMethodName = "Get_UNI_STR_RES";
    }
}
