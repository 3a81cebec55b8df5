// Namespaces that files import with a `using` line but whose types, if any, are not among these scripts.
namespace UnityCommonLibs { }
namespace ralrarex.onlinevideo.lib { }
namespace ralrarex.Panorama.List.Scripts { }
namespace ralrarex.Panorama.List.Scripts.Data { }
namespace ralrarex.Panorama.QJ.Common { }
namespace LaunchMemuManager { }
namespace Calrobex.Net { }
