/*
 * Draws one playing card's rank and suit in two corners. While the guessing panel is in its
 * choosing states, it redraws a random card each frame in which that panel's counter equals its
 * speed minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuKePai : MonoBehaviour
{
	public Text NumLT;
	public Text NumRB;
	public Image HuaSeLT;
	public Image HuaSeRB;

	public void ShowNum (int num, Color c)
	{
		// Rank 1 shows as "A" in both corners, and any other rank shows as its number.
		if (num == 1) {
			NumLT.text = "A";
			NumRB.text = "A";
		} else {
			NumLT.text = "" + num;
			NumRB.text = "" + num;
		}
		NumLT.color = c;
		NumRB.color = c;
	}

	public void ShowHuaSe (int hsId)
	{
		// The sprite name is built from the suit id, and both corners get the same sprite.
		ImageUtil.SetSprite (HuaSeLT, "daxiao_pukepai_" + hsId);
		ImageUtil.SetSprite (HuaSeRB, "daxiao_pukepai_" + hsId);
	}

	public Color GetHuaSeColor (int hsId)
	{
		//0，红心，1梅花，2方块，3黑桃
		if (hsId == 0 || hsId == 2)
			return Color.red;
		else
			return Color.black;
	}

	void Update ()
	{
		int cycle = UIGuessMainPanel.SharedGuessTheSizeMain ().pukepaicount;
		int speed = UIGuessMainPanel.SharedGuessTheSizeMain ().PuKePaiSpeed;
		switch (UIGuessMainPanel.SharedGuessTheSizeMain ().guessState) {
			case GuessState.ChooseStart:
			case GuessState.Choosing:
				if (cycle == speed - 1) {
					// The integer Range excludes its upper bound, so the suit is 0 to 3 and the
					// rank is 1 to 10. A rank of 1 therefore appears as "A".
					int random1 = UnityEngine.Random.Range (0, 4);
					int random2 = UnityEngine.Random.Range (1, 11);
					
					Color c = GetHuaSeColor (random1);
					ShowNum (random2, c);
					ShowHuaSe (random1);
				}
				break;
			default:
				break;
		}
	}
}
