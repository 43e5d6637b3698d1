// Stand-in for Unity UI (UnityEngine.UI) components: plain state, nothing is drawn; buttons are pressed by the host through SendMessage.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable { }

	public class ScrollRect : UIBehaviour
	{
		public bool inertia { get; set; } = true;
		public RectTransform content { get; set; }
		Vector3 pointer;

		// While enabled, a drag moves the content horizontally with the pointer, at the content's depth before the camera.
		void Update()
		{
			Camera cam = Camera.main;
			if (Input.mouseHeld && !Input.mouseDown && content != null && cam != null)
			{
				float depth = cam.WorldToScreenPoint(content.position).z;
				content.position += new Vector3(cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0, depth)).x - cam.ScreenToWorldPoint(new Vector3(pointer.x, 0, depth)).x, 0, 0);
			}
			pointer = Input.mousePosition;
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
