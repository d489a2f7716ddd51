// Stand-in for the namespaces of three packages that the game's scripts only name in `using`
// lines and never use: DG.Tweening (the DOTween tweening plugin), UniRx (Reactive Extensions for
// Unity) and UnityEditor (Unity's editor API). Each holds a dummy class so the namespace exists.

namespace DG.Tweening
{
    internal static class NamespacePlaceholder { }
}

namespace UniRx
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEditor
{
    internal static class NamespacePlaceholder { }
}
