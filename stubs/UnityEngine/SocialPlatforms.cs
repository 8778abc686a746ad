// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: CarProperties imports it and uses nothing from it.
namespace UnityEngine.SocialPlatforms
{
}
