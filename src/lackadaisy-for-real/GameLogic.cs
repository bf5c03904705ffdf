/*
 * Moves two players through levels laid out side by side. When the static door flags of p1Logic
 * and p2Logic are both set, it advances the level counter, pans the camera and puts each player on
 * that level's named spawn object. resetLevel rebuilds the current level from its prefab and
 * respawns both players.
 */
using UnityEngine;
using TMPro;

public class GameLogic : MonoBehaviour
{
    public string currentLevel = "";
    public Camera cam;
    public int levelCounter = 1;

    public GameObject p1;
    public GameObject p2;
    private GameObject p1Spawn;
    private GameObject p2Spawn;
    public int adminLevelSet = 0;
    public TMP_InputField levelSelectText;
    public GameObject mainMenu;

    public GameObject[] levelsPrefab;

    public TMP_Text levelText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Clearing both flags makes this block run once per arrival.
        if (p1Logic.atDoor && p2Logic.atDoor)
        {
            p1Logic.atDoor = false;
            p2Logic.atDoor = false;
            levelCounter = levelCounter + 1;
            // A menu pick overrides the +1 step once, then is reset.
            if (adminLevelSet != 0)
            {
                levelCounter = adminLevelSet;
            }

            adminLevelSet = 0;
            // Levels sit 25 units apart on x, so level 3 puts the camera at x = 50.
            cam.gameObject.transform.position = new Vector3(25 * (levelCounter - 1), cam.gameObject.transform.position.y, cam.gameObject.transform.position.z);

            currentLevel = "Level" + levelCounter;
            p1Spawn = GameObject.Find("p1SpawnLvl" + levelCounter);
            p1.transform.position = p1Spawn.transform.position;

            p2Spawn = GameObject.Find("p2SpawnLvl" + levelCounter);
            p2.transform.position = p2Spawn.transform.position;

            levelText.SetText("Level: " + levelCounter);

        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mainMenu.SetActive(!mainMenu.activeSelf);
            Cursor.lockState = CursorLockMode.None;
            if (!mainMenu.activeSelf)
            {
                Time.timeScale = 1f;
            }
            else
            {
                Time.timeScale = 0f;
            }

        }

        // Both flags are forced on here, after the door check above, so the picked level loads on
        // the next frame.
        if (adminLevelSet > 0)
        {
            p1Logic.atDoor = true;
            p2Logic.atDoor = true;
            levelCounter = adminLevelSet;
        }

        if (Input.GetKeyDown("r"))
        {
            resetLevel();
        }
    }

    public void resetLevel()
    {
        Destroy(GameObject.Find("Level" + levelCounter));
        // The prefab index is the level number minus one, and the clone's z sits 15 beyond the
        // camera's.
        var newLevel = Instantiate(levelsPrefab[levelCounter - 1], new Vector3(25 * (levelCounter - 1), cam.gameObject.transform.position.y, cam.gameObject.transform.position.z + 15), Quaternion.identity);
        // Removing the "(Clone)" suffix keeps the name as "Level" + N, so the next reset can find
        // and destroy it.
        newLevel.name = newLevel.name.Replace("(Clone)", "");

        p1Spawn = GameObject.Find("p1SpawnLvl" + levelCounter);
        p1.transform.position = p1Spawn.transform.position;

        p2Spawn = GameObject.Find("p2SpawnLvl" + levelCounter);
        p2.transform.position = p2Spawn.transform.position;
    }

    public void onLevelSelectChanged()
    {
        int levelSelect = 0;
        // Non-numeric text leaves the menu open.
        bool isValid = int.TryParse(levelSelectText.text, out levelSelect);
        if (isValid)
        {
            levelSelectText.text = "";
            adminLevelSet = levelSelect;
            mainMenu.SetActive(false);
            Time.timeScale = 1f;
        }
    }
}
