
/// <summary>
/// Posts onto the wall of a user's profile that he earned an achievement.
/// </summary>
using UnityEngine;

public class PostMessageToFBButtonController : MonoBehaviour {

	public UILabel NameLabel;

	public UILabel DescriptionLabel;

	public UISprite ImageSprite;

	public void OnClick(){
		//Call button state
		if(gameObject.GetComponent<UISprite>().isActiveAndEnabled){
			ViewModelGarage.Instance.RootGarage.ModelSocial.PostAchievementText( NameLabel.text, DescriptionLabel.text);
		}
	}
}
