/*
 * In Awake, if the EventSystem on this object has no first selected object, the object named
 * Resume becomes it. Resume is also cached, and Update reads the current selection without acting
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SetFirstButton : MonoBehaviour
{
    private GameObject resumeButton;
    // Use this for initialization
    void Awake() {
        if (transform.GetComponent<EventSystem>().firstSelectedGameObject == null) {
            transform.GetComponent<EventSystem>().firstSelectedGameObject = GameObject.Find("Resume");
        }
        resumeButton = GameObject.Find("Resume");
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.GetComponent<EventSystem>().currentSelectedGameObject == null)
        {
        }
    }
}
