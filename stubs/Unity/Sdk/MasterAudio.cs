// Stand-in for the MasterAudio plugin: only its namespace is named (a using directive). A namespace
// with no type in it does not reach other assemblies, so it holds one internal placeholder.
namespace DarkTonic.MasterAudio { static class Placeholder { } }
