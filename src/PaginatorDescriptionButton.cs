/*
 * On press down, outside a main menu animation, plays the tap sound and selects paginator page 0,
 * 1 or 2 according to selectPage.
 */
using UnityEngine;

public class PaginatorDescriptionButton : MonoBehaviour
{
    public Paginator paginator = null;
    public int selectPage = 0;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (MainMenuGUI.isRunningAnimation())
                return;

            SoundManager.PlayButtonTapSound();

            // Any other selectPage value does nothing beyond the sound.
            switch(selectPage){
                case 0:
                    paginator.selectPage0();
                    break;
                case 1:
                    paginator.selectPage1();
                    break;
                case 2:
                    paginator.selectPage2();
                    break;
            }
        }
    }
}
