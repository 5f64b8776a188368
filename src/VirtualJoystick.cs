using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick: a press or drag points inputDirection on the x/z plane, at most length 1,
/// also past its rectangle; lifting the pointer sets it back to zero, the stick at rest.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public Vector3 inputDirection = Vector3.zero;

	public void OnDrag(PointerEventData eventData) {
		RectTransform area = GetComponent<RectTransform>();
		float x = (eventData.position.x - area.anchoredPosition.x) / (area.sizeDelta.x / 2);
		float z = (eventData.position.y - area.anchoredPosition.y) / (area.sizeDelta.y / 2);
		inputDirection = new Vector3(x, 0, z);
		inputDirection = (inputDirection.magnitude > 1) ? inputDirection.normalized : inputDirection;
	}

	public void OnPointerDown(PointerEventData eventData) {
		OnDrag(eventData);
	}

	public void OnPointerUp(PointerEventData eventData) {
		inputDirection = Vector3.zero;
	}
}
