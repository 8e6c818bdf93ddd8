/*
 * Shows the coin count and enlarges the label to 1.5 scale for the frame in which the count
 * changes, then returns it to normal on the next frame with no change.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Coin : MonoBehaviour
{
	private Text coinText;
	private int prevCoin = -999;

	private void Awake()
	{
		coinText = GetComponentInChildren<Text>();
	}

	private void LateUpdate()
	{
		if (PlayerInfo.Instance.ShowCoin != prevCoin)
		{
			if (transform.localScale.x != 1.5f)
				transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			// N0 adds group separators and drops decimals, so 12345 shows as 12,345 in cultures
			// that group with commas.
			coinText.text = PlayerInfo.Instance.ShowCoin.ToString("N0");
		}
		else
		{
			if (transform.localScale.x != 1f)
				transform.localScale = Vector3.one;
		}
		prevCoin = PlayerInfo.Instance.ShowCoin;
	}
}
