/*
 * Holds one PlayerPreference reference for each achievement-related setting, barrel, action, world
 * and gameplay result. Other code reaches the first live copy through the static Instance
 * accessor, so it needs no scene search.
 */
using UnityEngine;

public class BBAchievments : MonoBehaviour {
	// Settings
	public PlayerPreference social;
	public PlayerPreference share;
	public PlayerPreference games;
	public PlayerPreference news;

	// Barrels
	public PlayerPreference baril;
	public PlayerPreference rectangle;
	public PlayerPreference triangle;
	public PlayerPreference cube;
	public PlayerPreference star;

	// BB use
	public PlayerPreference bblaunched;
	public PlayerPreference bbsaved;
	public PlayerPreference enemies;
	public PlayerPreference bbonwater;
	public PlayerPreference cageonwater;
	public PlayerPreference wreck;

    // Actions
    public PlayerPreference explosion;
    public PlayerPreference chimney;
    public PlayerPreference totem;
    public PlayerPreference mast;
    public PlayerPreference train;
	public PlayerPreference cactus;
	public PlayerPreference house;

	// Levels
	public PlayerPreference world1;
	public PlayerPreference world2;
	public PlayerPreference world3;
	public PlayerPreference world4;
	public PlayerPreference world5;
	public PlayerPreference world6;
	public PlayerPreference world7;
	public PlayerPreference world8;
	public PlayerPreference world9;
	public PlayerPreference world10;

	// Gameplay
	public PlayerPreference winner;
	public PlayerPreference looser;
	public PlayerPreference eliminated;

	// Singleton
	private static BBAchievments instance = null;
	public static BBAchievments Instance {
		get { 
			return instance; 
		}
	}

	// Use this for initialization
	void Awake () {
		// A second copy, for example one that comes from reloading a scene that also contains one,
		// removes its component and its whole GameObject. The first instance and its references
		// stay in place.
		if(instance != null && instance != this) {
			Destroy(this); 
			Destroy(this.gameObject);
			Debug.Log("Destroy");
			return;
		} else {
			instance = this; 
		}
	}
}
