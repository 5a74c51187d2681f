/*
 * Animates an on-screen gun built from UI images. Pointer events wired in Awake set touch and
 * slider flags, and each frame CheckTouch rotates the trigger and runs the slider cycle while
 * CheckAnims returns the magazine and moves the silencer. A press calls Shot, which shows a flash,
 * plays a sound and starts the slider cycle, or, for gun 8 and above, a delayed bolt coroutine.
 * When the slider reaches its rear stop, SpendBullet spends a round, and an empty count calls
 * ReloadGun, which hands the magazine to 2D physics until FixedUpdate catches it below world y 0
 * and CheckAnims slides it back to refill. SetSkin must run after Awake, since it builds slider
 * targets from the start positions Awake records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Gun : MonoBehaviour
{
	// Картинки
	private Sprite magEmptyImg, magFullImg, triggerImg, sliderImg, baseImg, bodyImg, silencerImg,
		reloadImg, safeImg, boltImg, lockImg, skinsNum;

	// Массив вспышек
	private Sprite[] muzzles, muzzles2;

	// Компоненты
	private Image triggerG, bodyG, baseG, reloadG, safeG, boltG, lockG;
	/// <summary>
	/// lockL and lockLayout both refer to the child named "lock".
	/// </summary>
	private GameObject muzzleG, muzzleG2, shellPos, silencerG, sliderG, magG, glowG, glowG2, lockL, lockLayout;
	private GameObject gunLayout, gunInner;

	// Компоненты состояния
	private bool isTouched;
	/// <summary>
	/// Set by ReloadGun and cleared by CheckAnims once the magazine is back in place; while it is
	/// true, shots and round spending are skipped.
	/// </summary>
	[HideInInspector]
	public bool isReload;

	// Аниматоры
	private Vector3 triggerStartRot;
	/// <summary>
	/// Trigger rotation in degrees, kept within -35..0; the speed is in degrees per second, so a
	/// full pull takes 35/600 ≈ 0.058 s.
	/// </summary>
	private float triggerSpeed = 600f, currentTriggerAngle;
	/// <summary>
	/// magForce is the leftward impulse given to the magazine on reload and is set by SetSkin; at 0
	/// the magazine is spun instead of pushed.
	/// </summary>
	private float magSpeed = 1500f, magForce;
	private Vector3 magStartPos, sliderStartPos, sliderTargetPos, boltStartPos, boltTargetPos;
	private float sliderSpeed = 1000f;
	/// <summary>
	/// True from the start of a drag until the slider first reaches its rear stop, so one drag
	/// spends at most one round.
	/// </summary>
	private bool isSliderBullet;
	/// <summary>
	/// Pointer x in screen pixels when the drag began; the slider offset is measured from it.
	/// </summary>
	private float startSliderXPos;
	/// <summary>
	/// isSlider means the user holds the slider, sliderAnim means the automatic slider cycle runs,
	/// and isSliderLeft means the cycle is heading to the rear stop rather than back.
	/// </summary>
	private bool isSlider, sliderAnim, isSliderLeft;
	/// <summary>
	/// Targets that CheckAnims moves the silencer and gun body toward; ChangeType switches them
	/// between the start positions and shifted ones.
	/// </summary>
	private Vector3 startSilencerPos, targetSilencerPos, targetGunPos, startGunPos;
	private float gunSpeed = 1500f;

	[HideInInspector]
	public int maxBullets, currentBullets;

	// Звуки
	private List<string> sounds = new List<string>();
	/// <summary>
	/// Guns above 4 repeat fire while held, and 8 and above cycle through the delayed bolt
	/// coroutine; only gun 8 is blocked from firing until that cycle ends.
	/// </summary>
	private int currentGun = 1;

	// Затвор
	private bool isSniperReload;
	
	/// <summary>
	/// Looks up children by name, hides the flashes, registers five pointer callbacks on the parent
	/// EventTrigger and records the rest positions that later animations return to.
	/// </summary>
	void Awake ()
	{
		// Подгружаем компоненты обьекта
		if (SFun.getChildGameObject(gameObject, "mag")) {
			magG = SFun.getChildGameObject(gameObject, "mag");
		}
		triggerG = SFun.getChildGameObject(gameObject, "trigger").GetComponent<Image>();
		bodyG = SFun.getChildGameObject(gameObject, "body").GetComponent<Image>();
		if (SFun.getChildGameObject(gameObject, "slider") != null) {
			sliderG = SFun.getChildGameObject(gameObject, "slider");
		}
		if (SFun.getChildGameObject(gameObject, "base") != null) {
			baseG = SFun.getChildGameObject(gameObject, "base").GetComponent<Image>();
		}

		lockG = SFun.getChildGameObject(gameObject, "lockimg").GetComponent<Image>();
		lockL = SFun.getChildGameObject(gameObject, "lock");

		muzzleG = SFun.getChildGameObject (gameObject, "muzzle");
		muzzleG2 = SFun.getChildGameObject (gameObject, "muzzle2");
		glowG = SFun.getChildGameObject (gameObject, "glow");
		glowG2 = SFun.getChildGameObject (gameObject, "glow2");

		silencerG = SFun.getChildGameObject (gameObject, "silencer");

		if (SFun.getChildGameObject(gameObject, "reload") != null) {
			reloadG = SFun.getChildGameObject(gameObject, "reload").GetComponent<Image>();
		}
		if (SFun.getChildGameObject(gameObject, "safe") != null) {
			safeG = SFun.getChildGameObject(gameObject, "safe").GetComponent<Image>();
		}
		if (SFun.getChildGameObject(gameObject, "bolt") != null) {
			boltG = SFun.getChildGameObject(gameObject, "bolt").GetComponent<Image>();
		}
		shellPos = SFun.getChildGameObject(gameObject, "shellpos");

		lockLayout = SFun.getChildGameObject (gameObject, "lock");
		gunLayout = SFun.getChildGameObject (gameObject, "gun_game");
		gunInner = SFun.getChildGameObject (gameObject, "gun_inner");

		// Starts in the playable view with the lock overlay hidden; ShowLock reverses this.
		gunLayout.SetActive (true);
		lockLayout.SetActive (false);

		// Отключаем вспышку
		muzzleG.SetActive(false);
		if (muzzleG2 != null) {
			muzzleG2.SetActive (false);
		}
		glowG.SetActive (false);
		if (glowG2 != null) {
			glowG2.SetActive (false);
		}

		// Подключаем слушатели
		EventTrigger trigger = GetComponentInParent<EventTrigger> ();
		// Each entry forwards one event type to a handler, casting the event data to
		// PointerEventData, which pointer and drag events supply.
		EventTrigger.Entry entry1 = new EventTrigger.Entry ();
		entry1.eventID = EventTriggerType.PointerDown;
		entry1.callback.AddListener (delegate(BaseEventData eventData) {
			TouchDown ((PointerEventData)eventData);
		});
		trigger.triggers.Add (entry1);

		EventTrigger.Entry entry2 = new EventTrigger.Entry ();
		entry2.eventID = EventTriggerType.BeginDrag;
		entry2.callback.AddListener (delegate(BaseEventData eventData) {
			TouchStartDrag ((PointerEventData)eventData);
		});
		trigger.triggers.Add (entry2);

		EventTrigger.Entry entry21 = new EventTrigger.Entry ();
		entry21.eventID = EventTriggerType.EndDrag;
		entry21.callback.AddListener (delegate(BaseEventData eventData) {
			TouchEndDrag ((PointerEventData)eventData);
		});
		trigger.triggers.Add (entry21);

		EventTrigger.Entry entry3 = new EventTrigger.Entry ();
		entry3.eventID = EventTriggerType.Drag;
		entry3.callback.AddListener (delegate(BaseEventData eventData) {
			TouchDrag ((PointerEventData)eventData);
		});
		trigger.triggers.Add (entry3);

		EventTrigger.Entry entry4 = new EventTrigger.Entry ();
		entry4.eventID = EventTriggerType.PointerUp;
		entry4.callback.AddListener (delegate(BaseEventData eventData) {
			TouchUp ((PointerEventData)eventData);
		});
		trigger.triggers.Add (entry4);

		// Устанавливаем переменные для анимаций
		if(triggerG != null) {
			triggerStartRot = triggerG.transform.rotation.eulerAngles;
		}
		if (sliderG != null) {
			sliderStartPos = sliderG.transform.localPosition;
		}
		if (boltG != null) {
			boltStartPos = boltG.transform.localPosition;
		}
		if (magG != null) {
			magStartPos = magG.transform.localPosition;
		}
		if (silencerG != null) {
			startSilencerPos = silencerG.transform.localPosition;
			targetSilencerPos = silencerG.transform.localPosition;
		}

		// The magazine stays out of physics until ReloadGun releases it.
		magG.GetComponent<Rigidbody2D> ().isKinematic = true;
		if (gunInner != null) {
			targetGunPos = gunInner.transform.localPosition;
			startGunPos = targetGunPos;
		}
	}

	void Update ()
	{
		// Trigger and slider animation run before the magazine and silencer moves each frame.
		CheckTouch ();
		CheckAnims ();
	}

	void CheckAnims ()
	{
		// A magazine below its rest height while kinematic has just been caught by FixedUpdate, so
		// it is slid back up at 1500 units per second.
		if (magG.transform.localPosition.y < magStartPos.y && magG.GetComponent<Rigidbody2D> ().isKinematic) {
			magG.transform.localPosition = Vector3.MoveTowards (magG.transform.localPosition, magStartPos, Time.deltaTime * magSpeed);	

			// Если достигли позиции, перезарядка
			if (magG.transform.localPosition.y == magStartPos.y) {
				// Exact equality works because MoveTowards lands exactly on the target on its last
				// step; arrival ends the reload and refills the count.
				isReload = false;
				currentBullets = maxBullets;
				MainController.instance.UpdateBullets ();
				// Index 4 is the clip-in sound, by the order in which SetSkin adds entries.
				SoundManager.instance.Play (sounds [4], false, true);
			}
		}

		if (silencerG != null && gunInner != null) {
			// Выравнивание пистолета
			gunInner.transform.localPosition = Vector3.MoveTowards(gunInner.transform.localPosition, targetGunPos, Time.deltaTime * gunSpeed);
			// The silencer moves 1.5 times as fast as the gun body, 2250 units per second.
			silencerG.transform.localPosition = Vector3.MoveTowards(silencerG.transform.localPosition, targetSilencerPos, Time.deltaTime * gunSpeed * 1.5f);
		}

	}

	void FixedUpdate ()
	{
		// Перезарядка
		if (isReload) {
			// Once the falling magazine's world y plus its width is below 0, it is frozen, given
			// the full sprite and unrotated, which lets CheckAnims raise it.
			if (magG.transform.position.y + magG.GetComponent<RectTransform> ().GetWidth () < 0) {
				magG.GetComponent<Rigidbody2D> ().isKinematic = true;
				magG.GetComponent<Image> ().sprite = magFullImg;
				magG.transform.rotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// While the user holds the slider, the trigger and the slider cycle both pause, so the cycle
	/// does not fight the drag.
	/// </summary>
	void CheckTouch ()
	{
		// Запрет на слайдер, если тянут слайдер
		if (isSlider) {
			return;
		}

		// Зажат курок
		if (isTouched) {
			// At 60 fps each frame changes the angle by about 10 degrees.
			currentTriggerAngle -= Time.deltaTime * triggerSpeed;
		} else {
			currentTriggerAngle += Time.deltaTime * triggerSpeed;
		}
		currentTriggerAngle = Mathf.Clamp (currentTriggerAngle, -35, 0);
		if (triggerG != null) {
			triggerG.transform.rotation = Quaternion.Euler (triggerStartRot.x, triggerStartRot.y, currentTriggerAngle);
		}
		// Аниматоры слайдера
		if (sliderAnim) {
			// At the front stop the cycle heads backward; at the rear stop it plays the slide
			// sound, spends a round unless reloading and turns forward.
			if (sliderG.transform.localPosition.x == sliderStartPos.x) {
				isSliderLeft = true;
			} else if (sliderG.transform.localPosition.x == sliderTargetPos.x) {
				isSliderLeft = false;
				// Guns below 5 use the slide-back sound at index 6, others the slider sound at
				// index 9; exceptions from playback are ignored so the cycle continues.
				if (currentGun < 5) {
					try {
						SoundManager.instance.Play (sounds [6], false, true);
					} catch {
					}
				} else {
					try {
						SoundManager.instance.Play (sounds [9], false, true);
					} catch {
					}
				}

				if (!isReload) {
					SpendBullet ();
				}

			}
			if (sliderG != null) {
				if (isSliderLeft) {
					sliderG.transform.localPosition = Vector3.MoveTowards (sliderG.transform.localPosition, sliderTargetPos, Time.deltaTime * sliderSpeed);	
				} else {
					sliderG.transform.localPosition = Vector3.MoveTowards (sliderG.transform.localPosition, sliderStartPos, Time.deltaTime * sliderSpeed);	
				}
			}
			if (boltG != null) {
				if (isSliderLeft) {
					boltG.transform.localPosition = Vector3.MoveTowards (boltG.transform.localPosition, boltTargetPos, Time.deltaTime * sliderSpeed);	
				} else {
					boltG.transform.localPosition = Vector3.MoveTowards (boltG.transform.localPosition, boltStartPos, Time.deltaTime * sliderSpeed);	
				}
			}
			// Returning to the front after the rear stop ends the cycle: firing is allowed again,
			// and for gun 8 any repeat-fire coroutine left from the press is stopped.
			if (sliderG.transform.localPosition.x == sliderStartPos.x && !isSliderLeft) {
				isSniperReload = false;
				sliderAnim = false;
				if (currentGun == 8) {
					StopAllCoroutines ();
				}
				try {
					SoundManager.instance.Play (sounds [7], false, true);
				} catch {
				}
			}
		}
	}

	public void TouchStartDrag (PointerEventData eventData)
	{
		// Arms the one-time chamber sound and records where the drag began before applying the
		// first drag step.
		isSliderBullet = true;
		startSliderXPos = eventData.position.x; 
		TouchDrag (eventData);
	}

	public void TouchDrag (PointerEventData eventData)
	{
		if (isSlider) {
			// Возможность двигать только затвор
			Vector3 pos = sliderG.transform.localPosition;
			// The slider follows the pointer's horizontal travel since the drag start. Example:
			// rest x 0, rear stop -100, a drag from 500 to 420 gives -80, and dragging past 400
			// clamps to -100.
			pos.x = sliderStartPos.x - startSliderXPos + eventData.position.x;
			
			pos.x = Mathf.Clamp (pos.x, sliderTargetPos.x, sliderStartPos.x);

			// Звук затвора ( Патрон в патроннике )
			if (sliderG.transform.localPosition.x == sliderTargetPos.x && isSliderBullet) {
				isSliderBullet = false;
				try {
					SoundManager.instance.Play (sounds [6], false, true);
				} catch {
				}
				if (!isReload) {
					SpendBullet ();
				}

			}

			sliderG.transform.localPosition = pos;
			
			// A manual drag cancels any running automatic cycle.
			sliderAnim = false;
		}
	}

	/// <summary>
	/// Spends one round per slider cycle. The count is kept within 0..maxBullets. At 0 it starts a
	/// reload.
	/// </summary>
	void SpendBullet ()
	{
		// Decrementing and then clamping keeps the count from going below 0.
		currentBullets--;
		currentBullets = Mathf.Clamp (currentBullets, 0, maxBullets);

		// Тушим вспышку
		muzzleG.SetActive (false);
		// Each spent round also turns off the shot flashes.
		glowG.SetActive (false);
		if (muzzleG2 != null) {
			muzzleG2.SetActive (false);
		}
		if (glowG2 != null) {
			glowG2.SetActive (false);
		}

		// Обновляем эффекты
		MainController.instance.UpdateBullets ();
		MainController.instance.ShellShot (shellPos);

		// Проверка на перезарядку
		if (currentBullets == 0) {
			ReloadGun ();
		}
	}

	/// <summary>
	/// Hands the magazine to physics: an impulse of magForce to the left, or, when magForce is 0,
	/// only a spin of -360. CheckAnims leaves it alone until FixedUpdate makes it kinematic again.
	/// </summary>
	public void ReloadGun ()
	{
		isReload = true;
		SoundManager.instance.Play (sounds [5], false, true);
		magG.GetComponent<Rigidbody2D> ().isKinematic = false;
		magG.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-1f, 0) * magForce, ForceMode2D.Impulse);	
		if (magForce == 0) {
			magG.GetComponent<Rigidbody2D> ().AddTorque (-360, ForceMode2D.Impulse);
		}
	}

	public void TouchEndDrag (PointerEventData eventData)
	{
		// Releasing a drag snaps the slider straight back to rest with no animation and plays the
		// release sound at index 7.
		isSlider = false;
		sliderG.transform.localPosition = sliderStartPos;
		startSliderXPos = 0;
		isSliderBullet = false;
		try {
			SoundManager.instance.Play (sounds [7], false, true);
		} catch {
		}
	}

	public void TouchDown (PointerEventData eventData)
	{
		List<RaycastResult>	Result = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventData, Result);
		for (int i = 0; i < Result.Count; i++) {
			// The first UI object under the pointer whose name contains "slider" becomes sliderG,
			// and isSlider makes the following Shot do nothing.
			if (Result [i].gameObject.name.Contains ("slider")) {
				sliderG = Result [i].gameObject;
				isSlider = true;
				break;
			}
		}

		if (currentGun > 4) {
			// The coroutine's first repeat comes 0.1 s after the immediate Shot below.
			StartCoroutine (MachineGun (0.1f));
		}

		Shot ();
	}

	void Shot ()
	{

		if (currentGun == 8 && isSniperReload) {
			return;
		}

		// A shot needs the slider neither held nor cycling and no reload under way, so the slider
		// cycle limits the fire rate.
		if (!isSlider && !isReload) {
			if (!sliderAnim) {
				// Выбираем случайную вспышку
				if (currentGun < 8) {
					// Integer Random.Range excludes its upper bound, so Range(0,2) yields 0 or 1
					// and the flash is flipped vertically half the time.
					muzzleG.GetComponent<Image> ().sprite = muzzles [UnityEngine.Random.Range (0, muzzles.Length)];
					muzzleG.transform.localScale = new Vector3 (1, UnityEngine.Random.Range (0,2) == 0 ? 1 :  -1, 1);
					if (silencerG != null) {
						// With the silencer exactly at its start position, the second flash set
						// and glow are used; while it is elsewhere or still moving, the first set
						// is used.
						if (silencerG.transform.localPosition.x == startSilencerPos.x) {
							muzzleG2.GetComponent<Image> ().sprite = muzzles2 [UnityEngine.Random.Range (0, muzzles2.Length)];
							muzzleG2.transform.localScale = new Vector3 (1, UnityEngine.Random.Range (0,2) == 0 ? 1 :  -1, 1);
							muzzleG2.SetActive (true);
							glowG2.SetActive (true);
						} else {
							muzzleG.SetActive (true);
							glowG.SetActive (true);
						}
					} else {
						muzzleG.SetActive (true);
						glowG.SetActive (true);
					}
				} else {
					muzzleG.SetActive (true);
					glowG.SetActive (true);
				}
					
				// Indexes 0 or 1 are the plain shot sounds; 2 or 3 are the silenced ones, used
				// when the silencer sits at its start position.
				int shotSound = UnityEngine.Random.Range (0, 2);
				if (silencerG != null) {
				if (silencerG.transform.localPosition.x == startSilencerPos.x)
					shotSound = UnityEngine.Random.Range (2, 4);
				}

				// Выстрел
				SoundManager.instance.Play (sounds [shotSound], false, true);

				// The safe image is mirrored vertically while firing and restored in TouchUp.
				if (safeG != null)
					safeG.transform.localScale = new Vector3 (1, -1, 1);

				isTouched = true;
				// Guns below 8 start the slider cycle now; 8 and above stop every coroutine,
				// including repeat fire started in TouchDown, and begin the bolt cycle after 0.2
				// s.
				if (currentGun < 8)
					sliderAnim = true;
				else {
					StopAllCoroutines ();
					StartCoroutine (SniperBolt(0.2f));
					isSniperReload = true;
				}
			}
		}
	}

	public void ChangeType ()
	{

		// Переключение установки глушителя

		if (silencerG == null || gunInner == null)
			return;

		// From the start position the silencer heads to Screen.width minus its start x, and the
		// body shifts right by half the silencer width; otherwise both return to their start
		// positions. Example: start x 300 on a 1080-wide screen gives target x 780.
		if (silencerG.transform.localPosition.x == startSilencerPos.x) {
			targetGunPos = new Vector3 (gunInner.transform.localPosition.x + silencerG.GetComponent<RectTransform> ().GetWidth () / 2, gunInner.transform.localPosition.y, gunInner.transform.localPosition.z);
			targetSilencerPos = new Vector3 (Screen.width - startSilencerPos.x,  silencerG.transform.localPosition.y, silencerG.transform.localPosition.z);
		} else {
			targetGunPos = startGunPos;
			targetSilencerPos = startSilencerPos;
		}

		try {
			SoundManager.instance.Play (sounds [8], false, true);
		} catch {
		}
	}

	public bool isSilencer ()
	{
		if (silencerG == null)
			return false;

		// Reads false during any move, including the return to the start position.
		return silencerG.transform.localPosition.x == startSilencerPos.x;
	}

	void OnDisable ()
	{
		// Disabling the object refills the count and clears touch state, flashes and coroutines.
		ResetGun ();
	}

	public void ResetGun ()
	{
		currentBullets = maxBullets;
		MainController.instance.UpdateBullets ();

		isTouched = false;
		isSlider = false;
		isSniperReload = false;
		muzzleG.SetActive (false);
		if (muzzleG2 != null) {
			muzzleG2.SetActive (false);
		}
		glowG.SetActive (false);
		if (glowG2 != null) {
			glowG2.SetActive (false);
		}

		StopAllCoroutines ();
	}

	public void TouchUp (PointerEventData eventData)
	{
		// Releasing ends the trigger pull and slider hold, and the flashes go off at once.
		isTouched = false;
		isSlider = false;

		muzzleG.SetActive (false);
		if (muzzleG2 != null) {
			muzzleG2.SetActive (false);
		}
		glowG.SetActive (false);
		if (glowG2 != null) {
			glowG2.SetActive (false);
		}
		if (safeG != null)
			safeG.transform.localScale = new Vector3 (1, 1, 1);

		// Gun 8 keeps its bolt coroutine running after release so the bolt still cycles; the
		// cycle's end stops any automatic fire left with it.
		if (currentGun < 8 || !isSniperReload) {
			StopAllCoroutines ();
		}

	}

	/// <summary>
	/// Each run waits, fires and starts a fresh run, so fire repeats every 0.1 s until a
	/// StopAllCoroutines call ends the chain; Shot does nothing while the slider cycle runs.
	/// </summary>
	IEnumerator MachineGun (float time)
	{
		yield return new WaitForSeconds (time);
		Shot ();
		StartCoroutine (MachineGun (0.1f));
	}

	/// <summary>
	/// Starts the slider cycle after the delay; the round is spent when that cycle reaches the rear
	/// stop.
	/// </summary>
	IEnumerator SniperBolt (float time)
	{
		yield return new WaitForSeconds (time);
		sliderAnim = true;
	}

	// Применение скина к оружию
	public void SetSkin (int gun, int skin, int bullets, int magForce, float sliderDelta, float sliderSpeed)
	{
		// The parameters magForce and sliderSpeed share the fields' names, hence the this. on
		// assignment.
		this.magForce = magForce;

		currentGun = gun;
		// The rear stop lies sliderDelta slider widths left of rest, and the bolt also uses the
		// slider's width: with width 200 and sliderDelta 0.3 both move 60 units.
		sliderTargetPos = new Vector3 (sliderStartPos.x - sliderG.GetComponent<RectTransform> ().GetWidth () * sliderDelta, sliderStartPos.y, sliderStartPos.z);
		boltTargetPos = new Vector3 (boltStartPos.x - sliderG.GetComponent<RectTransform> ().GetWidth () * sliderDelta, boltStartPos.y, boltStartPos.z);

		// Guns below 5 load flash sprites 1–3, gun 3 also 4–5 for the second set; guns 5–9 load
		// 6–8, gun 7 also 9–10.
		if (gun < 5) {
			muzzles = new Sprite[3];
			for (int i = 1; i <= 3; i++) {
				muzzles [i - 1] = Resources.Load<Sprite> ("Muzzle/muzzle_" + i);
			}

			if (gun == 3) {
				muzzles2 = new Sprite[2];
				for (int i = 4; i <= 5; i++) {
					muzzles2 [i - 4] = Resources.Load<Sprite> ("Muzzle/muzzle_" + i);
				}
			}
		} else if (gun < 10) {
			muzzles = new Sprite[3];
			for (int i = 6; i <= 8; i++) {
				muzzles [i - 6] = Resources.Load<Sprite> ("Muzzle/muzzle_" + i);
			}

			if (gun == 7) {
				muzzles2 = new Sprite[2];
				for (int i = 9; i <= 10; i++) {
					muzzles2 [i - 9] = Resources.Load<Sprite> ("Muzzle/muzzle_" + i);
				}
			}
		}


		// The order of entries fixes the indexes used elsewhere: 0–1 shots, 2–3 silenced shots, 4
		// clip in, 5 clip out, 6 slide back, 7 release, 8 silencer toggle, 9 slider. Entries are
		// appended to the list.
		sounds.Add ("gun_" + gun + "/gun_1");
		sounds.Add ("gun_" + gun + "/gun_2");
		sounds.Add ("gun_" + gun + "/gun_1_s");
		sounds.Add ("gun_" + gun + "/gun_2_s");
		sounds.Add ("gun_" + gun + "/gun_clipin");
		sounds.Add ("gun_" + gun + "/gun_clipout");
		sounds.Add ("gun_" + gun + "/gun_slideback");
		sounds.Add ("gun_" + gun + "/gun_sliderelease");
		sounds.Add ("gun_" + gun + "/gun_s_off_on");
		sounds.Add ("gun_" + gun + "/gun_slider");

		magEmptyImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/1_mag_empty");
		magFullImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/2_mag_full");
		triggerImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/3_trigger");
		if (baseG != null)
			baseImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/4_base");
		bodyImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/5_gun");
		sliderImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/6_slider");
		// No lock sprite is loaded for skin 0.
		if (skin > 0)
			lockImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/0_locked");

		if (silencerG != null)
		silencerImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/7_silencer");
		if (reloadG != null)
		reloadImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/8_reload");
		if (safeG != null)
		safeImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/9_safe");
		if (boltG != null)
		boltImg = Resources.Load<Sprite> ("Skins/gun_" + gun + "/skin_" + skin + "/10_bolt");

		if (lockImg != null)
			lockG.sprite = lockImg;

		if (magG != null)
			magG.GetComponent<Image> ().sprite = magEmptyImg;

		triggerG.sprite = triggerImg;
		bodyG.sprite = bodyImg;
		if (sliderG != null)
			sliderG.GetComponent<Image> ().sprite = sliderImg;
		if (baseG != null)
			baseG.sprite = baseImg;
		if (silencerG != null)
			silencerG.GetComponent<Image> ().sprite = silencerImg;
		if (reloadG != null)
			reloadG.sprite = reloadImg;
		if (safeG != null)
			safeG.sprite = safeImg;
		if (boltG != null)
			boltG.sprite = boltImg;
		
		// The count starts full.
		maxBullets = bullets;
		currentBullets = maxBullets;

		this.sliderSpeed = sliderSpeed;
	}

	public void ShowLock ()
	{
		// Shows the lock view in place of the gun view; HideLock does the reverse.
		if (lockL != null) {
			lockL.SetActive (true);
		}
		if (gunLayout != null) {
			gunLayout.SetActive (false);
		}
	}

	public void HideLock ()
	{
		if (lockL != null) {
			lockL.SetActive (false);
		}
		if (gunLayout != null) {
			gunLayout.SetActive (true);
		}
	}
}
