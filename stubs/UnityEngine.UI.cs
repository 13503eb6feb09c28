// Stand-in for the engine's UI module (UnityEngine.UI), which cannot be had here: the two members
// that src/ calls. Nothing is drawn; the start prints what they hold.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
