using UnityEngine;

/// <summary>
/// Spawns arrows of currentType while the speaker is scaled up by the beat, at most once per
/// castTime.
/// </summary>
public class SpeakerSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject TheGame;
	public float castTime = 1f;
	public int currentType = 1;
	private int randomChance;
	private bool isReadyToSpawn = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//Generate random spawn number
		randomChance = UnityEngine.Random.Range(0,100);
		//If spawn is above threshold start spawning
		if(gameObject.transform.localScale.x > 1.035f && randomChance > TheGame.GetComponent<GameSceneScript>().spawnThreshold)
		{
			SpawnArrow();
		}
	}

	//Spawn arrow if it's ready to spawn
	private void SpawnArrow()
	{
		if(!isReadyToSpawn)
		{
			return;
		}
		// Locked until CastRefresh runs; with castTime 1 there is at most one arrow per second
		// from each speaker.
		isReadyToSpawn = false;
		Invoke("CastRefresh",castTime);
		//Call spawn arrow function passing spawn type
		TheGame.GetComponent<GameSceneScript>().SpawnArrow(currentType);
	}

	//Allow spawning again once the cast time has passed
	void CastRefresh()
	{
		isReadyToSpawn = true;
	}
}
