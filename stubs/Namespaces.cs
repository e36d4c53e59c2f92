/*
 * Namespaces that the game's scripts import (HUDScreen, MainScreen, SpiritGate, LeaderboardsScreen)
 * but take nothing from. The stand-ins are a separate assembly, and an empty namespace is not emitted
 * into an assembly, so each one holds one tiny placeholder type to make it exist.
 */
namespace SocialPlatforms { public static class Placeholder { } }
namespace SocialPlatforms.Internals { public static class Placeholder { } }
namespace Rateboo { public static class Placeholder { } }
namespace QL { public static class Placeholder { } }
namespace ObneRen.Data { public static class Placeholder { } }
