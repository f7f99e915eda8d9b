// Stands in for nothing: VipLobbyCtrl, VipLobbyOptCtrl and VipModeCtrl say `using AssemblyCSharp;`
// and all their names are global, so the namespace only has to exist.
namespace AssemblyCSharp {
}
