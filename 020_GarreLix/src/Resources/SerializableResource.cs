/*
 * Virtual serialization hooks; by default Serialize yields zero bytes and Deserialize does
 * nothing.
 */
namespace GarreLix.Resources {
   public class SerializableResource {
      public virtual byte[] Serialize() {
	 return new byte[0];
      }
      public virtual void Deserialize() {}
   }
}
