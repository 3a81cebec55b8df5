// Namespaces that the local video files import with a `using` line but whose types, if any, are not among these scripts.
namespace EvrotixSDK { }
namespace MJLocalPlayVideo { }
namespace Mogo.Util { }
namespace Valtetor.Services { }
namespace Valtetor.UI { }
namespace Valtetor.Utils { }
namespace ralrarex.localvideo.services { }
namespace ralrarex.unity.commonlibs.events { }
