// Stand-in for Unity's UI event interfaces (namespace UnityEngine.EventSystems): the host's click
// command calls these handlers as a touch would.
namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
