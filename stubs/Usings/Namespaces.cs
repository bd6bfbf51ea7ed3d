// Stands in for plugins and engine parts that the scripts only name in usings (DOTween, TextMesh Pro,
// uTools, uui, the engine's networking): none of their types is used, so their namespaces are
// declared empty here.
namespace DG.Tweening { }
namespace TMPro { }
namespace uTools { }
namespace uui { }
namespace UnityEngine.Networking { }
