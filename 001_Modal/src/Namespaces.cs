// The game's namespaces that the gacha scripts import and take nothing from.
namespace Cosplayers { }
namespace Challenge { }
