// Stand-in for Unity Standard Assets' BlurOptimized image effect: inert, nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
