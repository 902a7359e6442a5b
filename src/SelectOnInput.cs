/*
 * Keyboard navigation for a menu. It picks a default button among its children, selects it on the
 * first vertical input, and moves selection downward on Tab; buttonSelected records whether
 * navigation has begun and is cleared on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectOnInput : MonoBehaviour {

    [SerializeField]
    EventSystem eventSystem;
    [SerializeField]
    GameObject selectedObject;
    private bool buttonSelected;

    void Update() {
        // Found on demand when not assigned in the inspector.
        if (eventSystem == null)
            eventSystem = FindObjectOfType<EventSystem>();

        if (selectedObject == null) {
			Button[] buttons = gameObject.GetComponentsInChildren<Button>();

			Button[] preferredButtons = gameObject.GetComponentsInChildren<Button>();

			// If any child button is tagged GUI_button, the list becomes the Buttons on that
			// object, and the last tagged one found wins; with none tagged it stays all child
			// buttons, so the first child button is chosen.
			foreach (Button item in preferredButtons) {

				if (item.transform.tag == "GUI_button") {
					preferredButtons = item.GetComponents<Button> ();
				}
			}
			if (preferredButtons.Length > 0) { selectedObject = preferredButtons[0].gameObject; }	

			else if (buttons.Length > 0) { selectedObject = buttons[0].gameObject; }
        }

        // Only the first vertical input selects the default; later presses are left to the event
        // system's own navigation.
        if (Input.GetAxisRaw("Vertical") != 0) {
            if (buttonSelected == false) {
                eventSystem.SetSelectedGameObject(selectedObject);
                buttonSelected = true;
            }
        }

        if (Input.GetKeyDown(KeyCode.Tab)) {
            if (buttonSelected && eventSystem.currentSelectedGameObject != null) {
                // Moves to the selectable below the current one; an input field gets a simulated
                // click so it is activated for typing, and when nothing is below, selection wraps
                // back to the default.
                Selectable next = eventSystem.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if (next != null) {
                    InputField inputfield = next.GetComponent<InputField>();
                    if (inputfield != null)
                        inputfield.OnPointerClick(new PointerEventData(eventSystem));
                    eventSystem.SetSelectedGameObject(next.gameObject, new BaseEventData(eventSystem));
                } else {
                    eventSystem.SetSelectedGameObject(selectedObject);
                }
            }else {
                eventSystem.SetSelectedGameObject(selectedObject);
                buttonSelected = true;
            }
        }
    }

    void OnDisable() {
        // The next vertical input after re-enabling selects the default button again.
        buttonSelected = false;
    }
}
