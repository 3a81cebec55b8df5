// Namespaces that the subscription files import with a `using` line but whose types, if any, are not among these scripts.
namespace Penny { }
namespace ralrarex.Panorama.List.Scripts.Manager { }
namespace com.velnelor.alrolia.input { }
namespace UnityEngine.UI { }
