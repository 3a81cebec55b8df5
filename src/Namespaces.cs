// Namespaces that files import with a `using` line but whose types, if any, are not among these scripts.
namespace UnityCommonLibs { }
namespace ralrarex.onlinevideo.lib { }
namespace ralrarex.Panorama.List.Scripts.Utility { }
namespace OLServices { }
namespace ralrarex.Panorama.QJ.PanoVideo.PanoProBase { }
namespace LaunchMemuManager { }
namespace Calrobex.Net { }
