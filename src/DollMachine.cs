/*
 * Runs a claw-machine screen. Dragging a handle slides the claw left or right at constant speed
 * and tilts a rocker. Releasing the handle stops the claw and arms the confirm button. Confirm
 * lowers the claw and grabs the doll whose x position is nearest and within 0.1 of the claw. It
 * then raises the claw, returns it to x 85 and drops the doll into the collect area. Dragging
 * stays disabled for the whole grab sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DollMachine : MonoBehaviour
{
	public Button btnConfirm;
	public Button btnOpen;
	public UGUIDrag drag;
	public Transform rocker;
	public Transform grippingClip;
	public Transform starLight;
	public Transform dollRoot;
	public Transform collectRoot;
	/// <summary>
	/// Last direction a claw tween was started for; a new tween starts only when the direction
	/// changes, and zero means idle.
	/// </summary>
	private Vector2 moveDirection = Vector2.zero;

	/// <summary>
	/// Music IDs returned by PlayMusic; empty or null means not playing, which keeps drag begin
	/// from starting a second copy.
	/// </summary>
	private string currentSound1;
	private string currentSound2;

	void Start()
	{
		drag.OnBeginDragAction += OnBeginDragAction;
		drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
		btnConfirm.GetComponent<Button>().onClick.AddListener(() =>
		{
			// canConfirm starts false and is set only on drag end, so each confirm needs a new
			// drag first.
			if (!canConfirm)
            {
				return;
            }
			canConfirm = false;
			drag.enabled = false;
			grippingClip.GetComponent<RectTransform>().DOSizeDelta(new Vector2(90, 290), 1f).OnComplete(() =>
			{
				int index = -1;
				// Keeps the nearest doll under 0.1 away in x; distances 0.05 and 0.08 pick the
				// first, while none below 0.1 leaves index -1 as a miss.
				float dis = 0.1f;
				for (int i = 0; i < dollRoot.childCount; i++)
				{
					float distance = Mathf.Abs(dollRoot.GetChild(i).position.x - grippingClip.position.x);
					if (distance < dis)
                    {
						dis = distance;
						index = i;
					}
				}
				if (index < 0)
				{
					grippingClip.GetComponent<RectTransform>().DOSizeDelta(new Vector2(90, 190), 1f).OnComplete(() =>
					{
						Util.PlaySoundName("fail2");
                        grippingClip.DOLocalMoveX(85, 1f).OnComplete(() => 
                        {
                            drag.enabled = true;
                        });
                    });
				}
				else
				{
					// The two claw halves rotate in opposite directions, and the doll is parented
					// to one so it rises with the claw.
					grippingClip.GetChild(1).DOLocalRotate(new Vector3(0, 0, -10), 0.1f);
					grippingClip.GetChild(0).DOLocalRotate(new Vector3(0, 0, 10), 0.1f).OnComplete(() => 
                    {
						Transform child = dollRoot.GetChild(index);
						child.SetParent(grippingClip.GetChild(0));
						grippingClip.GetComponent<RectTransform>().DOSizeDelta(new Vector2(90, 190), 1f).OnComplete(() =>
						{
							Util.PlaySoundName("success");
							grippingClip.DOLocalMoveX(85, 1f).OnComplete(() =>
							{
								drag.enabled = true;
								child.SetParent(collectRoot);
								grippingClip.GetChild(0).DOLocalRotate(Vector3.zero, 0.1f);
								grippingClip.GetChild(1).DOLocalRotate(Vector3.zero, 0.1f);
								child.DOLocalMoveY(0, 0.5f).OnComplete(() => 
                                {
									// Int Random.Range excludes the maximum, so x lands in
									// -100..-71 and the final y in -200..-191.
									child.localPosition = new Vector3(Random.Range(-100, -70), -125, 0);
									child.DOLocalMoveY(Random.Range(-200, -190), 0.5f).OnComplete(() => 
                                    {
										child.GetComponent<Image>().raycastTarget = true;
                                    });
                                });
							});
						});
					});
				}
			});
		});

		btnOpen.GetComponent<Button>().onClick.AddListener(() =>
		{
			Util.PlaySoundName("Cute Fun Buttons 1");
			// The button toggles between two states, and an active "open" child moves the button
			// to y -243.
			bool isOpen = btnOpen.transform.Find("open").gameObject.activeSelf;
			btnOpen.transform.Find("close").gameObject.SetActive(isOpen);
			btnOpen.transform.Find("open").gameObject.SetActive(!isOpen);
			btnOpen.transform.localPosition = new Vector3(0, isOpen ? -243 : -152);
		});
	}

	private bool canConfirm = false;

	void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		if (string.IsNullOrEmpty(currentSound1))
		{
			// The light flicker starts only inside the callback, because it finds the music object
			// by the ID set here.
			Util.PlayMusic("Retro Game Electronica", (str) =>
			{
				currentSound1 = str;
				StartCoroutine(LightFlicker());
			});
		}
		if (string.IsNullOrEmpty(currentSound2))
        {
			Util.PlayMusic("machine", (str) => 
            {
				currentSound2 = str;
            }, 1, true); ;
		}
	}

	void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		Vector2 move = Vector2.zero;
        // Handle positions within 10 units of center give no movement.
        if (drag.transform.localPosition.x > 10)
        {
            move = Vector2.right;
        }
        else if (drag.transform.localPosition.x < -10)
        {
            move = Vector2.left;
        }
        if (move != moveDirection)
        {
            moveDirection = move;
            if (moveDirection == Vector2.right)
            {

                grippingClip.DOKill();
                // The duration is the remaining distance divided by 100, so the speed stays 100
                // units per second; from x -15 that is (85+15)/100 = 1 s. DOKill first stops any
                // tween running the other way.
                grippingClip.DOLocalMoveX(85, (85 - grippingClip.localPosition.x) / 100).SetEase(Ease.Linear);
            }
            else if (moveDirection == Vector2.left)
            {
                grippingClip.DOKill();
                grippingClip.DOLocalMoveX(-110, (grippingClip.localPosition.x + 110) / 100).SetEase(Ease.Linear);
            }
        }

        // Tilt is handle x divided by -10, clamped to ±20 degrees; x 150 gives -15, and x 300
        // clamps to -20.
        rocker.localEulerAngles = new Vector3(0, 0, UnityEngine.Mathf.Clamp(drag.transform.localPosition.x / -10f, -20, 20));		
	}

	void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		rocker.DOLocalRotate(Vector3.zero, 0.1f);
		// Killing the tween leaves the claw where it was released.
		grippingClip.DOKill();
		canConfirm = true;

        if (!string.IsNullOrEmpty(currentSound2))
        {
			AudioManager.Instance.StopMusicByGUID(currentSound2);
			currentSound2 = null;
        }
	}

	IEnumerator LightFlicker()
    {
        starLight.GetComponent<Button>().enabled = false;
		int start = 0;
        starLight.GetChild(0).gameObject.SetActive(true);
        starLight.GetChild(1).gameObject.SetActive(false);
        starLight.GetChild(2).gameObject.SetActive(false);
        while (true)
        {
			yield return new WaitForSeconds(0.1f);
			// Every 0.1 s the coroutine checks for the music object; once it is gone, all lights
			// turn off and currentSound1 clears, so the next drag restarts the music.
			if (GameObject.Find("Music_" + currentSound1) == null)
            {
                starLight.GetComponent<Button>().enabled = true;
                starLight.GetChild(0).gameObject.SetActive(false);
                starLight.GetChild(1).gameObject.SetActive(false);
                starLight.GetChild(2).gameObject.SetActive(false);
                currentSound1 = null;
                break;
            }
            starLight.GetChild(start).gameObject.SetActive(false);
			// The lit child cycles 0, 1, 2, 0.
			start = (start + 1) % 3;
            starLight.GetChild(start).gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
		if (!string.IsNullOrEmpty(currentSound1))
        {
			AudioManager.Instance.StopMusicByGUID(currentSound1);
			currentSound1 = null;
        }
		if (!string.IsNullOrEmpty(currentSound2))
        {
			AudioManager.Instance.StopMusicByGUID(currentSound2);
			currentSound2 = null;
        }
    }
}
