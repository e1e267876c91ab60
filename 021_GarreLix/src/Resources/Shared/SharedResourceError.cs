/*
 * Declares a serializable ResourceNode subtype that adds nothing but two constructors.
 */
using System;

namespace GarreLix.Resources.Shared {
[Serializable]
public class SharedResourceError : ResourceNode {
public SharedResourceError() {
}
public SharedResourceError(ResourceNode source, string message) : base(source, message) {
}
}
}
