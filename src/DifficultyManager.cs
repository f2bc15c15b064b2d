/*
 * While isDiffIncrementing is set, raises difficultyLevel by one every difficultyInterval seconds
 * and counts down specialSpawnTimer; the getters turn the level into penguin speed and spawn
 * pacing, which level off at level 20.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{

	public static DifficultyManager instance = null;

	public int difficultyLevel = 1;
	
	public float difficultyInterval = 8;
	public float diffCounter;

	public float specialSpawnTimer;


	public bool isDiffIncrementing = false;

	public static DifficultyManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = GameObject.Find("DifficultyManager");
				if (go == null)
				{
					go = new GameObject("DifficultyManager");
					instance = go.AddComponent<DifficultyManager>();
				}
				else
				{
					instance = go.GetComponent<DifficultyManager>();
				}
			}
			return instance;
		}
	}

	public void SetSpecialSpawnTime()
	{
		specialSpawnTimer = GetSpecialSpawnInterval();
	}
	
	public float GetPenguinRunningSpeed()
	{
		if (SpawnManager.Instance.currentState == SpawnManager.State.PreviewSpawning)
		{
			return 1;
		}
		
		// Level 10 gives t 0.5 and speed 1.45; Lerp clamps t, so level 20 and above stay at 2.2.
		return Mathf.Lerp(0.7f, 2.2f, ((float)difficultyLevel / 20));
	}

	public float GetSpawnDifficulty()
	{
		// The 0.625 power makes early levels drop faster: level 1 gives about 0.87, level 10 about
		// 0.45, and level 20 gives 0.15.
		return Mathf.Lerp(1f, 0.15f, Mathf.Pow(((float)difficultyLevel / 20) , 0.625f));
	}

	public float GetSpecialSpawnInterval()
	{
		return UnityEngine.Random.Range(12f, 20f);
	}

	// Update is called once per frame
	void Update () {

		if (isDiffIncrementing)
		{
			diffCounter += Time.deltaTime;
			specialSpawnTimer -= Time.deltaTime;


			if (diffCounter > difficultyInterval)
			{
				// Setting the counter to zero drops any frame time that ran past the boundary.
				diffCounter = 0;
				difficultyLevel++;
			}


		}
	}

	public void ResetDifficulty()
	{
		difficultyLevel = 1;
		diffCounter = 0;
		isDiffIncrementing = false;
	}
}
