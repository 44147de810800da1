// Stand-in for DOTween's namespaces DG.Tweening.Core and DG.Tweening.Plugins.Options, which game
// files name in using lines only.
namespace DG.Tweening.Core
{
    internal static class NamespaceHolder { }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceHolder { }
}
