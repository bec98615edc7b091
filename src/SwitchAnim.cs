/*
 * One of the options' on/off switches, for the music or the sound effects (type). Switch flips it,
 * shows it on switchSprite (onSprite or offSprite) and applies it to SoundManager, which keeps it
 * in the profile; at start the switch shows the kept state.
 */
using UnityEngine;

public class SwitchAnim : MonoBehaviour
{
	public enum SwitchType
	{
		Music,
		Sound
	}

	public SwitchType type = SwitchType.Music;
	public UISprite switchSprite;
	public string onSprite = "menu_options_switch_on";
	public string offSprite = "menu_options_switch_off";

	private bool isOn;

	void Start()
	{
		isOn = type == SwitchType.Music ? Profile.Data.playerSetup.musicOn : Profile.Data.playerSetup.soundOn;
		Show();
	}

	public void Switch()
	{
		isOn = !isOn;
		Show();
		if (type == SwitchType.Music)
			SoundManager.SetMusicMuted(!isOn);
		else
			SoundManager.SetSfxMuted(!isOn);
	}

	private void Show()
	{
		switchSprite.spriteName = isOn ? onSprite : offSprite;
	}
}
