/*
 * Runs the round loop: it loads the saved level, spawns that level's structure and enemy groups,
 * hands the mine count to BlowThrow, and in Update decides win or loss. A round starts through
 * ActiveGameS, which starts each enemy group, requests new ads and, after one second, rebuilds the
 * nav mesh and enables mine placing. A win shows the reward screen and advances and saves the
 * level; a retry goes through DestroyEverything, which tears down and reloads the same level.
 * GetManager is set in Start so BlowThrow can reach this instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class GameManagerrs : MonoBehaviour
{
    public PlayersIn playersIn;
    public static GameManagerrs GetManager;
    public ParticleSystem[] particleSystems;
    bool Once = true;
    public Reward RewardS;
    public Transform Playerparent;
    public GameObject MainScreen;

    public Material Background;

    /// <summary>
    /// levelsEnemys and levelsEnemyPosition are paired by index, so levelsEnemyPosition needs at
    /// least as many entries as levelsEnemys.
    /// </summary>
    [System.Serializable]
    public struct EnemyWithLevels
    {
        public List<GameObject> levelsEnemys;
        public int NumberOfMines;
        public List<Transform> levelsEnemyPosition;
        public GameObject LevelStructure;
        public Color BackGround;
        public Transform LevelPositionStructure;
        public int groupSize;
    }
    public ADManager aDManager;
    public GameObject cameramain;
    public int TotalLevelsCreated;
    [Header("Levels")]
    public List<EnemyWithLevels> Levels;

    /// <summary>
    /// Mines still unused this round; set from NumberOfMines on level load and decremented by
    /// BlowThrow.
    /// </summary>
    [HideInInspector]
    public int bombthrowned;
    public NavMeshSurface surface;
    public NavMeshData navMeshData = null;

    public GameObject rewardscreen;
    GameObject LevelStructure;

    public GameObject camera2;
    bool GameActive = false;

    [HideInInspector]
    public int CharaterLeft = 3;
    public GameObject RetyScreen;
    [HideInInspector]
    public int RunnerDied = 0;

    public GameObject Shop;
    public GameObject MainGame;
    public List<Runners> runners;
    int Level;
    private void Start()
    {
        Level = Saved.LoadLevel();
        GetManager = this;
        LoadNewLevel(Level);


    }

    public void ThisPlayer(GameObject charater)
    {
        playersIn.Charater = charater;
        playersIn.LoadCharater();
    }
    public void ActiveMain()
    {
        Shop.SetActive(false);
        cameramain.SetActive(true);
        MainScreen.SetActive(true);
    }
    public void ActiveShop()
    {
        Shop.SetActive(true);
        cameramain.SetActive(false);
        MainScreen.SetActive(false);
    }
    public void ActiveGameByTry()
    {
        RetyScreen.SetActive(false);
        MainGame.SetActive(true);
        DestroyEverything();
        ActiveGameS();
    }
    public void ActiveGame()
    {
        MainScreen.SetActive(false);
        MainGame.SetActive(true);
        ActiveGameS();
    }
    public void ActiveGameByRward()
    {
        // Once keeps a second press from reloading again or showing a second interstitial.
        // WaitToStart sets it back.
        if (Once)
        {
            DestroyEverything();
            aDManager.ShowInterstitial();
            Once = false;
        }
        MainGame.SetActive(true);
        rewardscreen.SetActive(false);
    }
    public void ActiveMainByReward()
    {
        MainScreen.SetActive(true);
        rewardscreen.SetActive(false);
        DestroyEverything();
        blowThrow.Active = false;
    }
    /// <summary>
    /// i also indexes Levels, so it must lie within the list. Enemy groups are appended to runners
    /// without clearing it; DestroyEverything clears runners before calling this.
    /// </summary>
    public void LoadNewLevel(int i)
    {
        LevelStructure = Instantiate(Levels[i].LevelStructure, Levels[i].LevelPositionStructure.position, Quaternion.identity);
        blowThrow.NumberOfbombs = Levels[i].NumberOfMines;
        bombthrowned = Levels[i].NumberOfMines;
        blowThrow.BombReUse();
        blowThrow.ResetBombs();
        blowThrow.Resize();
        Background.color = Levels[i].BackGround;
        for (int x = 0; x < Levels[i].levelsEnemys.Count; x++)
        {
            GameObject enemywithlevel = Instantiate(Levels[i].levelsEnemys[x], Levels[i].levelsEnemyPosition[x].position, Quaternion.identity);
            runners.Add(enemywithlevel.GetComponent<Runners>());
        }

    }
    /// <summary>
    /// Destroys spawned enemy groups and the level structure, respawns the player characters,
    /// reloads the same Level and restores three characters and zero kills. OnceReward is reset so
    /// the rewarded ad button works again after the next win.
    /// </summary>
    public void DestroyEverything()
    {
        for (int i = 0; i < runners.Count; i++)
        {
            Destroy(runners[i].gameObject);
        }
        runners.Clear();
        OnceReward = true;
        runners.TrimExcess();
        Destroy(LevelStructure);
        playersIn.LoadCharater();
        
        LoadNewLevel(Level);

        CharaterLeft = 3;
        RunnerDied = 0;
    }

    bool OnceReward = true;
    void Update()
    {
        if (GameActive)
        {
            if (CharaterLeft <= 0)
            {
                GameActive = false;

                RetyScreen.SetActive(true);
                blowThrow.Active = false;

            }
            // GameActive is cleared at once, so this win block runs only once per round.
            if (RunnerDied == Levels[Level].groupSize || RunnerDied > Levels[Level].groupSize)
            {

                GameActive = false;
                blowThrow.Active = false;
                cameramain.SetActive(false);
                camera2.SetActive(true);
                RewardS.OnButton();
                playersIn.Victory();
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    particleSystems[i].Play();
                }
                StartCoroutine(RewardWait());

            }
            // While the round is active with no mines left this starts a coroutine each frame;
            // allbombUsed rechecks after three seconds, so a kill from the last mine within that
            // time still ends as a win.
            if (bombthrowned == 0)
            {
                StartCoroutine(allbombUsed());
            }
        }






    }
    public BlowThrow blowThrow;
    public void ActiveGameS()
    {
        for (int i = 0; i < runners.Count; i++)
        {
            // StartGame sends agents to children of Playerpos, so it is assigned first.
            runners[i].Playerpos = Playerparent;
            runners[i].StartGame();

        }
        StartCoroutine(WaitToStart());
        // GameActive turns true at once, but mine placing waits for WaitToStart.
        GameActive = true;
        aDManager.RequestReward();
        aDManager.RequestInterstitial();

    }


    public void ClickedRewardAD()
    {
        if (OnceReward)
        {
            aDManager.ShowReward();
            OnceReward = false;
        }
    }

    /// <summary>
    /// Two or three characters left give Star(4) or Star(6); one left gives Star(5). With zero left
    /// neither branch runs and only the button is hidden.
    /// </summary>
    public void AdCompleted()
    {
        RewardS.OffButton();
        if (CharaterLeft > 1)
        {
            RewardS.Star(CharaterLeft * 2);
        }
        if (CharaterLeft == 1)
        {
            RewardS.Star(5);
        }
    }
    public void AdFailed()
    {
        RewardS.OffButton();
    }
    IEnumerator WaitToStart()
    {

        yield return new WaitForSeconds(1f);
        // Rebuilds navMeshData from the surface's current geometry after the one second delay,
        // before placing is enabled.
        surface.UpdateNavMesh(navMeshData);
        Once = true;
        blowThrow.Active = true;
    }
    IEnumerator RewardWait()
    {
        yield return new WaitForSeconds(4);
        MainGame.SetActive(false);
        rewardscreen.SetActive(true);
        // After the last level the next is picked at random from all levels, the one just played
        // included; with 5 levels, finishing level 4 gives a random level from 0 to 4.
        if (Level == TotalLevelsCreated - 1)
        {
            Level = Random.Range(0, TotalLevelsCreated);
        }
        else
        {
            Level++;
        }
        Saved.SaveLevel(Level);

        // The base reward is one star per surviving character.
        RewardS.Star(CharaterLeft);
        cameramain.SetActive(true);
        camera2.SetActive(false);

    }


    IEnumerator allbombUsed()
    {
        yield return new WaitForSeconds(3f);
        if (GameActive && bombthrowned == 0 && RunnerDied < Levels[Level].groupSize)
        {
            GameActive = false;
            playersIn.Lost();
            RetyScreen.SetActive(true);
            blowThrow.Active = false;
        }
    }
}
