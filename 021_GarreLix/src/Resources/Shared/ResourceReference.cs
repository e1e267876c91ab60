/*
 * Identifies a resource by its id bytes, revision and priority, and provides text output and a
 * copy that owns its own id array.
 */
using System;
using System.Xml.Serialization;


namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class ResourceReference
    {
        /// <summary>
        /// resource record / resource id / bytes
        /// </summary>
        public byte[] resid = null;

        public long Revision = -1;

        public decimal Priority = new decimal(-1);


        public override string ToString()
        {
            // A null id prints as the text "null" whatever the Revision is.
            if (resid == null) return "null";
            return ResourceChainControl.BytesToHex(resid) +":"+ Revision.ToString();
        }

        public ResourceReference Clone()
        {
            ResourceReference copy = new ResourceReference();
            if (resid != null)
            {
                // The id bytes are copied into a new array, so changing the clone's bytes leaves
                // the original unchanged.
                copy.resid = new byte[resid.Length];
                Buffer.BlockCopy(resid, 0, copy.resid, 0, resid.Length);
            }
            copy.Revision = Revision;
            copy.Priority = Priority;
            return copy;
        }
    }
}
