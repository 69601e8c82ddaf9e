// Stand-in for TextMeshPro's text component: the text the code set, nothing drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
	}
}
