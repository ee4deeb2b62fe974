/*
 * One upgrade row in the menu. It holds the row id and the price the menu sets. It also holds a
 * popup description made from its "Text" label plus a localized suffix.
 */
using UnityEngine;
using I2.Loc;

public class CustomizationType : MonoBehaviour {
	public int custID;
	private int custPrice;
	public string custName;
	private string custDescription;
	private GameObject moneyContainer;
	private GameObject increaseButton;
	public bool custFlagFirst = true;

	void Awake () {
		// Rows with custFlagFirst false skip these lookups, so MoneyContainer and IncreaseButton
		// return null for them.
		if (custFlagFirst) {
			moneyContainer = transform.Find ("MoneyContainer").gameObject;
			increaseButton = transform.Find ("IncreaseButton").gameObject;
		}

		custDescription = transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text + " " + ScriptLocalization.Get ("Customisation Item");
	}

	#region Getter and Setters

	public int CustPrice {
		get { return custPrice; }
		set { custPrice = value; }
	}

	public string CustDescription {
		get { return custDescription; }
	}

	public GameObject MoneyContainer {
		get { return moneyContainer; }
	}

	public GameObject IncreaseButton {
		get { return increaseButton; }
	}

	#endregion
}
