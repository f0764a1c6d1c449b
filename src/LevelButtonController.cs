/*
 * Shows one level-select button as either unlocked, with its number and up to three earned stars,
 * or locked, with an optional stars-needed label. Both Lock and Unlock clear the selection tint
 * and switch between the "Locked" and "Unlocked" child views, which they find by name. SetSelected
 * changes only the button's own image colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonController : MonoBehaviour
{
	[SerializeField]
	private Sprite fullStar;
	[SerializeField]
	private Sprite emptyStar;
	
	public void Unlock(int number, int starsCount)
	{
		SetSelected(false);
		GetComponent<Button>().interactable = true;
		SetNumber(number);

		Text level = GetComponentInChildren<Text>();
		level.text = number.ToString();

		GameObject lockedButtonView = transform.Find("Locked").gameObject;
		lockedButtonView.SetActive(false);
		
		GameObject unlockedButtonView = transform.Find("Unlocked").gameObject;
		unlockedButtonView.SetActive(true);

		// A star icon is full when its index does not exceed starsCount, so 2 stars fill icons 1
		// and 2, while values above 3 fill all three.
		for( int i = 1; i <= 3; i++ )
		{
			Image starImage = unlockedButtonView.transform.Find("StarIcon" + i.ToString()).GetComponent<Image>();

			if( i <= starsCount )
			{
				starImage.sprite = fullStar;
			}
			else
			{
				starImage.sprite = emptyStar;
			}
		}
	}
	
	public void Lock(int number, int starsNeeded)
	{
		SetSelected(false);
		GetComponent<Button>().interactable = false;
		SetNumber(number);

		GameObject lockedButtonView = transform.Find("Locked").gameObject;
		lockedButtonView.SetActive(true);
		
		GameObject unlockedButtonView = transform.Find("Unlocked").gameObject;
		unlockedButtonView.SetActive(false);
		
		// A requirement of zero hides both the count label and its star icon.
		if (starsNeeded != 0)
		{
			lockedButtonView.transform.Find("Text").gameObject.SetActive(true);
			lockedButtonView.transform.Find("LockedStarIcon").gameObject.SetActive(true);
			lockedButtonView.transform.Find("Text").GetComponent<Text>().text = starsNeeded.ToString();
		}
		else
		{
			lockedButtonView.transform.Find("Text").gameObject.SetActive(false);
			lockedButtonView.transform.Find("LockedStarIcon").gameObject.SetActive(false);
		}
	}

	private void SetNumber(int number)
	{
		Text level = GetComponentInChildren<Text>();
		level.text = number.ToString();
	}

	/// <summary>
	/// A selected button is tinted light cyan, and deselecting restores white.
	/// </summary>
	public void SetSelected(bool selected)
	{
		Image image = GetComponent<Image>();
		if( selected )
		{
			image.color = new Color(0.4f,0.9f,0.95f,1f);
		}
		else
		{
			image.color = Color.white;
		}
	}
}
