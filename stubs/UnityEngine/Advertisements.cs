// Stand-in for Unity's Advertisements package namespace (imported by PlayFreeRoam, nothing used); not Unity's code.
namespace UnityEngine.Advertisements
{
}
