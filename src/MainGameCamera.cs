// The game's own playing camera: the intro (skipped by the SkipIntro page, Escape or a tap unless paused), then a tap
// that is not on the UI fires a bubble of the chosen type from the cannon toward the tapped point; the first shot or
// spell lets the level move.
using UnityEngine;

public class MainGameCamera : MonoBehaviour {
	public enum TypeOfBBFire { normal, ice, glass }

	public bool isTapingOnUI;
	public float UpdateState; // 0 intro, 1 aiming, 2 the level moves, 3 end of the level
	public GameObject[] bbFire; // the shot of each TypeOfBBFire
	public Transform cannon;
	public float speed = 25f;
	public Vector3 introFrom;
	public float introTime = 4f;
	TypeOfBBFire typeOfBB;
	Vector3 playPosition;
	float introClock;

	void Start() {
		Time.timeScale = 1f;
		playPosition = transform.position;
		transform.position = introFrom;
	}

	void Update() {
		bool tap = Input.GetButtonUp("Fire1");
		if (UpdateState == 0f) {
			introClock += Time.deltaTime;
			transform.position = Vector3.Lerp(introFrom, playPosition, introClock / introTime);
			if (introClock >= introTime || tap && Time.timeScale > 0f) skipIntro();
			return;
		}
		if (!tap) return;
		if (isTapingOnUI) {
			isTapingOnUI = false;
			return;
		}
		if (UpdateState >= 3f || Time.timeScale == 0f) return;
		RaycastHit hit;
		Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		Vector3 target = Physics.Raycast(ray, out hit) ? hit.point : ray.GetPoint(100f);
		letTheLevelMove();
		GameObject shot = Instantiate(bbFire[(int)typeOfBB], cannon.position, Quaternion.identity);
		shot.GetComponentInChildren<Rigidbody>().velocity = (target - cannon.position).normalized * speed;
		typeOfBB = TypeOfBBFire.normal;
	}

	public void skipIntro() {
		if (UpdateState != 0f) return;
		transform.position = playPosition;
		UpdateState = 1f;
		GameManager.Instance.UIServ.ShowPage(LevelsManagerPrefab.Instance.isTuto ? "TutoPannel" : "GameUI");
	}

	// The first shot or spell lets the level move.
	public void letTheLevelMove() {
		if (UpdateState != 1f) return;
		UpdateState = 2f;
		SceneBuildingManagerPrefab.Instance.YouCanMove();
	}

	public void setTypeOfBB(TypeOfBBFire type) {
		typeOfBB = type;
	}
}
