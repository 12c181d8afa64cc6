// Stand-in for the Vectrosity line-drawing plug-in's VectorObject2D component: inert, nothing is drawn.
namespace Vectrosity
{
	public class VectorObject2D : UnityEngine.MonoBehaviour { }
}
