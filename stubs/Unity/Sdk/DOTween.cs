// Stand-in for the DOTween library: only its namespace is named (a using directive). A namespace
// with no type in it does not reach other assemblies, so it holds one internal placeholder.
namespace DG.Tweening { static class Placeholder { } }
