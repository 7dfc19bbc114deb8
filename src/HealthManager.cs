/*
 * Holds the player's health in a static field, so static calls such as HurtPlayer and HealPlayer
 * can change it without a reference. The instance plays sounds, mirrors health onto its slider and
 * starts respawn when health runs out. The static audio sources are assigned in Start, so the
 * static calls rely on it having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour
{
    public float maxPlayerHealth;
    public static float playerHealth;

    public string levelToLoad;
    public float respawnDelay;


    //Sounds
    static AudioSource audioHealth;
    static AudioSource audioDeath;
    static AudioSource audioHurt;

    Slider healthBar;   //플레이어 hp바

    private _GameManager gameManager;
    private PlayerController playerController;
    public bool isDead;

    bool bossStage;

    GameObject boss;

    private void Awake()
    {
        healthBar = GetComponent<Slider>();
    }

    void Start() {
        playerHealth = maxPlayerHealth;

        gameManager = FindObjectOfType<_GameManager>();
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        boss = GameObject.Find("Boss");

        AudioSource[] sounds = GetComponents<AudioSource>();
        // Sounds map by component order on this object: first heal, second death, third hurt.
        audioHealth = sounds[0];
        audioDeath = sounds[1];
        audioHurt = sounds[2];

        isDead = false;

    }

    void Update()
    {
      
        // The isDead guard makes this run once per death instead of every frame while health stays
        // at or below zero.
        if (playerHealth <= 0 && !isDead)
        {
            audioDeath.Play();
            //If Player had died
            if(boss!= null)
            {
                //Respawn in Boss = Reload boss Scene
                SceneManager.LoadScene("Beta_Boss_Stage 1"); // 보스방 씬으로 로드.

            }

            gameManager.RespawnPlayer();
            isDead = true; // RespawnPlayer()에서 코루틴으로 시간과 함께 false로 전환
        }
        healthBar.value = playerHealth;
    }

    public IEnumerator Restart()
    {
        yield return new WaitForSeconds(respawnDelay); //지연후 레벨 재로드
        Application.LoadLevel(levelToLoad);
    }

    public static void HurtPlayer(int damageToGive)
    {
        audioHurt.Play();

        // No floor is applied, so health can go below zero; Update treats anything at or below
        // zero as death.
        playerHealth -= damageToGive;
    }
    
    public static void HealPlayer(int damageToGive)
    {
        //사운드 체크
        PlayHealthSound();
        playerHealth += damageToGive;
    }

    //await sound when we hit health items

    public static void PlayHealthSound()
    {
        audioHealth.Play();
    }

    public void FullHealth()
    {
        playerHealth = maxPlayerHealth;
    }
}
