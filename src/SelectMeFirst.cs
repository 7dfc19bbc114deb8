using UnityEngine;
using UnityEngine.UI;

public class SelectMeFirst : MonoBehaviour
{
    private Button selectMe;
    // Use this for initialization
    void Start()
    {
        selectMe = transform.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // Selecting every frame pulls focus back to this button whenever anything else is
        // selected.
        selectMe.Select();
    }
}
