// Namespaces the game's files import but never call into (DOTween, InControl, Boomlagoon JSON,
// the Facebook SDK and parts of Vexe): declared empty so the using lines resolve.
namespace DG.Tweening { }
namespace InControl { }
namespace Boomlagoon.JSON { }
namespace Facebook.Unity { }
namespace Vexe.Runtime.Extensions { }
namespace Vexe.Runtime.Serialization.Formatters.TypeSerializers { }
