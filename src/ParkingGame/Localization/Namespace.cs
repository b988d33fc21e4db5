// The game's localization namespace: imported by EasterEggBehaviour, none of its types are used.
namespace ParkingGame.Localization
{
}
