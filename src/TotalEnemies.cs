//Used to track how many enemies are there on current level

using UnityEngine;

public class TotalEnemies : MonoBehaviour {
	public int totalEnemies;						//Total Enemies on current level
	public static int currentEnemies;				//Current enemies left on current level. Dynamicly controlled by EnemyAI.cs
	
	void Start () {
		// totalEnemies must equal the enemies placed in the level, or completion fires early or
		// never.
		currentEnemies = totalEnemies;
	}
}
