using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraTransition : MonoBehaviour
{
    public Transform targetOne;
    public Transform targetTwo;
    public float transitionSpeed;
    public GameObject slider;
    public GameObject playerScores;
    public GameObject playerCollectables;
    public float CameraZoomOut;

    //on loading boss stage, hide the slider and show score and collectables
    void Start()
    {
        // Matches on the exact scene name, so renaming the scene turns this setup off.
        if (SceneManager.GetActiveScene().name == "Beta_Boss_Stage 1")
        {
            if (slider.activeSelf)
            {
                slider.SetActive(false);
            }
            if ((!playerScores.activeSelf) || (!playerCollectables.activeSelf))
            {
                playerScores.SetActive(true);
                playerCollectables.SetActive(true);

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //the camera gradually changes/moves position 
        this.transform.position = Vector3.Lerp(targetOne.position, targetTwo.position, transitionSpeed);


        //specifying when the slider comes up .
        if (this.gameObject.name == "DoorTrap")
        {
            if (!slider.activeSelf)
            {
                slider.SetActive(true);
            }
            if (playerScores.activeSelf || playerCollectables.activeSelf)
            {
                playerScores.SetActive(false);
                playerCollectables.SetActive(false);
            }
        }
    }
}
