using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))] // This make the script works only if gameobject contains a Text component
public class Dialogue : MonoBehaviour
{
    private Text m_textComponent;
    public KeyCode DialogueInput = KeyCode.Return; // In case if you need to change your button, you can easily do it via editor;
    public string[] dialogueStrings;
    public float secondsBetweenCharacters;
    public float charSpeed;
    private bool m_isStringBeingRevealed = false; // Checking is string being revealed or not;
    private bool m_isDialoguePlaying = false; // Checking is dialogue playing;
    private bool m_isEndOfDialogue = false;
    public GameObject NextIcon;
    public GameObject EndIcon;

    // Use this for initialization
    private void Start()
    {
        m_textComponent = GetComponent<Text>(); // Get our Text component;
        m_textComponent.text = string.Empty; // Clean it up;
        HideIcons(); // Hide enter icons;
    }
    // Update is called once per frame
    private void Update()
    {
        // Detecting input key press, also checking is dialogue already playing or not;
        if (Input.GetKeyDown(DialogueInput) && !m_isDialoguePlaying)
        {
            m_isDialoguePlaying = true;
            StartCoroutine(StartDialogue());
        }
    }

    private IEnumerator StartDialogue()
    {
        // An empty array throws when indexing the first string.
        int dialogueLength = dialogueStrings.Length; // Declaring how many elements or strings must be displayed on screen;
        int currentDialogueIndex = 0; // Declaring which element we are at this calculation;

        // Checking if current dialogue element is less than last possible element and if we displayed previous strins;
        while (currentDialogueIndex < dialogueLength || !m_isStringBeingRevealed)
        {
            // if displayed = false;
            if (!m_isStringBeingRevealed)
            {
                m_isStringBeingRevealed = true; // allowing string to be revealed;
                // Post-increment: shows the current string, then moves the index on.
                StartCoroutine(DisplayString(dialogueStrings[currentDialogueIndex++])); // Starting revealing and moving onto the next element;

                if (currentDialogueIndex >= dialogueLength) // Check if it's the last element;
                {
                    m_isEndOfDialogue = true;  // Assigning true, so that it won't skip to the next dialogue after the last element before closing dialogue box;
                }
            }
            // Leaves the loop one frame at a time so the key press that finished a string isn't
            // read again in the same frame.
            yield return 0;
        }
        // The key press that closes the final string, once it is fully shown, ends the dialogue;
        // a further press is needed before the dialogue can start again.
        while (true)
        {
            if (Input.GetKeyDown(DialogueInput) && (EndIcon.activeSelf || !m_isStringBeingRevealed))
            {
                break;
            }
            yield return 0;
        }
        HideIcons();
        m_isEndOfDialogue = false;
        m_isDialoguePlaying = false;


    }
    private IEnumerator DisplayString(string stringToDisplay)
    {
        int stringLength = stringToDisplay.Length; // Assigning length of string which we displaying;
        int currentCharacterIndex = 0; // Setting Char counter to first element;

        HideIcons();
        m_textComponent.text = string.Empty; // Deleting old string;

        while (currentCharacterIndex < stringLength) // Playing until we reach the final element;
        {
            m_textComponent.text += stringToDisplay[currentCharacterIndex]; // Displaying string;

            currentCharacterIndex++; // Skipping onto the next element;

            if (currentCharacterIndex < stringLength) // Checking if it's not the final element;
            {
                // Holding the key multiplies the delay by charSpeed, so a value below 1 speeds the
                // reveal.
                if (Input.GetKey(DialogueInput))
                {
                    yield return new WaitForSeconds(secondsBetweenCharacters * charSpeed);
                }
                else
                {
                    yield return new WaitForSeconds(secondsBetweenCharacters); // Pausing between each element;
                }
            }
            else
            {
                break;
            }
        }
        ShowIcon();
        // The box clears only when the key is pressed after the icon appears.
        while (true)
        {
            if (Input.GetKeyDown(DialogueInput))
            {
                break;
            }
            yield return 0;
        }
        HideIcons();
        m_isStringBeingRevealed = false;
        m_textComponent.text = string.Empty;
    }
    private void HideIcons()
    {
        NextIcon.SetActive(false);
        EndIcon.SetActive(false);
    }
    private void ShowIcon() // Checking which icon must be shown on screen;
    {
        if (m_isEndOfDialogue)
        {
            EndIcon.SetActive(true);
        }
        else
        {
            NextIcon.SetActive(true);
        }
    }
}
