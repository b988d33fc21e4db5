// The game's audio namespace: imported by PlayFreeRoam, none of its types are used.
namespace ParkingGame.Audio
{
}
