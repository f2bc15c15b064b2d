/*
 * Mirrors the difficulty and game timing values into debug text fields every frame.
 */
using TMPro;
using UnityEngine;

public class DebugData : MonoBehaviour
{
    public TextMeshProUGUI gameDiff;
    
    public TextMeshProUGUI spawnInterval;
    public TextMeshProUGUI spawnNormalInterval;
    public TextMeshProUGUI diffCounter;
    public TextMeshProUGUI gameTimer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	    gameDiff.text = DifficultyManager.Instance.difficultyLevel.ToString();
	    spawnInterval.text = DifficultyManager.Instance.specialSpawnTimer.ToString();
	    spawnNormalInterval.text = DifficultyManager.Instance.GetSpawnDifficulty().ToString();
	    // Shows progress toward the next level as a fraction; with difficultyInterval 8 and
	    // diffCounter 4 it reads 0.5.
	    diffCounter.text = (DifficultyManager.Instance.diffCounter / DifficultyManager.Instance.difficultyInterval).ToString();
	    gameTimer.text = GameManager.Instance.currentDifficulty.ToString();
	}
}
