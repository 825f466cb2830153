/*
 * Lays out and runs one page of fifteen level slots for a world. Populate builds the slots on
 * first use and then calls ShowLevels, which fills them from the client's saved progress.
 * ChangeLevels moves to the next page and wraps back to the first. Update starts an open level
 * when the menu's finger collider lands on that slot.
 */
using UnityEngine;
using System.Collections;

// a page of 15 level slots (5 x 3) around this object
[System.Serializable]
public class Mivolor_LevelSelection : MonoBehaviour {
	private SN_2dSprite[] slots;
	private SN_2dFont[] texts;
	private Transform[] slotColliders;
	private bool[] slotOpen;
	private int world;
	private int page;
	private int counter;
	private Vector2 slotPosition;
	private Transform finger;

	public virtual void Populate (int w) {
		if (slots == null) CreateSlots();
		world = w;
		page = 0;
		ShowLevels();
	}

	public virtual void ChangeLevels () {
		page++;
		// With 20 levels, page 1 shows levels 16 to 30, and page 2 starts at 30, which is at least
		// 20, so it wraps to 0.
		if (page * 15 >= Mivolor_Client.instance.numberOfLevels) page = 0;
		ShowLevels();
	}

	public virtual void CreateSlots () {
		slots = new SN_2dSprite[15];
		texts = new SN_2dFont[15];
		slotColliders = new Transform[15];
		slotOpen = new bool[15];
		for (counter = 0; counter < 15; counter++) {
			// Columns run from -160 to 160 and rows from 80 to -80, 80 apart. The (240, 160) shift
			// gives the sprite library's coordinates, so counter 7 lands at this object's x, y
			// plus (240, 160).
			slotPosition = new Vector2(transform.position.x + (counter % 5 - 2) * 80, transform.position.y + (1 - counter / 5) * 80) + new Vector2(240, 160);
			slots[counter] = SN_2dEngine.instance.CreateSprite(slotPosition, 0, "LevelSlot", 90, false);
			slots[counter].myTransform.parent = transform;
			texts[counter] = SN_2dEngine.instance.CreateFontText(slotPosition, 0, "", 91, "center", 0f, 5);
			GameObject go = new GameObject("Level" + (counter + 1));
			go.layer = 30;
			((BoxCollider) go.AddComponent("BoxCollider")).size = new Vector3(64, 64, 10);
			slotColliders[counter] = go.transform;
			slotColliders[counter].position = new Vector3(slotPosition.x - 240, slotPosition.y - 160, transform.position.z);
			slotColliders[counter].parent = transform;
		}
	}

	// open up to the saved last level (level 1 always), with its saved stars; the rest locked
	public virtual void ShowLevels () {
		Mivolor_Client client = Mivolor_Client.instance;
		int lastLevel = client.GetStatusInt("last_level_pack_" + world);
		for (counter = 0; counter < 15; counter++) {
			int level = page * 15 + counter + 1;
			slotOpen[counter] = level <= client.numberOfLevels && (level == 1 || level <= lastLevel);
			// Slots past the last level lose their collider, so a tap cannot reach them.
			slotColliders[counter].gameObject.active = level <= client.numberOfLevels;
			if (level > client.numberOfLevels) {
				slots[counter].Hide2D();
				texts[counter].ChangeText("");
			}
			else if (slotOpen[counter]) {
				slots[counter].Show2D();
				slots[counter].SetTile("LevelSlot");
				slots[counter].RenameSprite("LevelSlot");
				// written where the slot stands now: the menu's clip moves the page on and off the screen
				slotPosition = new Vector2(slots[counter].myTransform.position.x, slots[counter].myTransform.position.y) + new Vector2(240, 160);
				// The level number, then "/n", then one '*' per saved star, so level 4 with 2
				// stars reads "4/n**".
				texts[counter].ChangeText(slotPosition, level + "/n" + new string('*', client.GetStatusInt(world + "_stars_level_" + level)));
			}
			else {
				slots[counter].Show2D();
				slots[counter].SetTile("LevelLock");
				slots[counter].RenameSprite("LevelLock");
				texts[counter].ChangeText("");
			}
			texts[counter].myTransform.parent = transform;
		}
	}

	// the menu puts its finger collider on a tapped slot (layer 30) as on its buttons
	public virtual void Update () {
		if (slots == null) return;
		finger = Mivolor_MainMenuAnim.instance.fingerCollider;
		for (counter = 0; counter < 15; counter++) {
			// The match must be exact. Moving the finger away makes each tap act once, and a
			// locked slot takes the tap without starting anything.
			if (finger.position == slotColliders[counter].position) {
				finger.position = new Vector3(1000, 1000, 1000);
				if (slotOpen[counter]) {
					Mivolor_Client.instance.levelOpen = page * 15 + counter + 1;
					Mivolor_Client.instance.InGame();
				}
			}
		}
	}
}
