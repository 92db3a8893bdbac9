/*
 * Shows one level button as active, passed or locked by comparing its itemLevel with the saved
 * Level, which is 1 when none is saved.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelItem : MonoBehaviour {

	/// <summary>
	/// 控制自身的显示状态 passed active inlocked
	/// 得知用户的关卡数，自动匹配成对应的状态
	/// </summary>

    public Sprite graySprite; //灰色
    public Sprite passedSprite; //通过
    public Sprite activeSprite; //该关卡
    public int itemLevel = 1;
    private bool isLocked = true;

    private Image image;

    void Start()
    {
        int currentLevel = PlayerPrefs.GetInt("Level",1);
        image = GetComponent<Image>();
        if (currentLevel == itemLevel)
        {
            isLocked = false;
            image.sprite = activeSprite;
        } else if (currentLevel > itemLevel)
        {
            isLocked = false;
            image.sprite = passedSprite;
        }
        else
        {
            isLocked = true;
            image.sprite = graySprite;
        }

        // Example: with Level 3, items 1 and 2 show as passed and 3 shows as active. Items 4 and
        // above are gray, and their Button is disabled.
        if (isLocked)
        {
            GetComponent<Button>().interactable = false;
        }
    }
}
