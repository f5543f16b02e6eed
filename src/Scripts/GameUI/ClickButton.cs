/*
 * Forwards a Button click, a pointer press from IPointerListener, or a Toggle turning on to
 * UIController.OnCSCall with this object's index string. An object named GameUI with a
 * UIController must exist when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ClickButton : MonoBehaviour {
    public string index;
    public string currentSound;
    // Use this for initialization
    void Start () {
		if (transform.GetComponent<Button>())
		{
			transform.GetComponent<Button>().onClick.AddListener(() =>
			{
				GameObject.Find("GameUI").GetComponent<UIController>().OnCSCall(index, gameObject);
			});
		}
		if (transform.GetComponent<IPointerListener>())
		{
			transform.GetComponent<IPointerListener>().OnDown += (go, ped) =>
			{
				GameObject.Find("GameUI").GetComponent<UIController>().OnCSCall(index, gameObject);
			};
		}
		if (transform.GetComponent<Toggle>())
		{
			transform.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) =>
			{
                if (isOn)
                {
                    GameObject.Find("GameUI").GetComponent<UIController>().OnCSCall(index, gameObject);
                }
			});
		}
		string AppId =  GameObject.Find("GameUI").GetComponent<UIController>().AppId;
		// A saved true flag named after this object plus "_click", under the UIController's AppId,
		// replays its state through ClickEvent.OnLoadStatus.
		if (SQLiteExtension.SQLite.Instance.GetValue (AppId, transform.name + "_click", false)) {
			GameObject.Find("GameUI").GetComponent<ClickEvent>().OnLoadStatus(index, gameObject);
		}
    }
   
}
