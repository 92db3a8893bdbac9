/*
 * A tappable dot. While the GameManager is in picking mode, a tap asks CheckDot whether this dot's
 * color is wrong. A wrong dot ends the game; a right one is counted as found and fades out. The
 * last correct dot of a round starts the success coroutine for the round or for the tutorial.
 */
using UnityEngine;

public class Dot : MonoBehaviour
{

    public bool IsTouched;//拼成该颜色
    [HideInInspector]
    public bool IsInteractable = true;
    public Color dotColor;
    private bool isGameOver;//是否是致命错误
    public Sprite wrongSprite;
    [HideInInspector]
    public SpriteRenderer sp;
    public Vector2 position;
    public Vector3 dotScale = new Vector3(0.6f, 0.6f, 1f);

    private float dotTimer = 0.3f;

    // Use this for initialization
	void Start () {
        sp = GetComponent<SpriteRenderer>();
        // The renderer's color replaces any dotColor set in the inspector, and this is the value
        // CheckDot receives.
        dotColor = sp.color;
        transform.localScale = dotScale;
        IsTouched = false;

    }

    public void OnMouseDown()
    {
        if (!IsInteractable)
            return;

        // Each dot counts once, because IsTouched stays true after a correct tap.
        if (IsTouched) return;

        if (GameManager.instance.isPicking)
        {
            
            isGameOver = GameManager.instance.CheckDot(dotColor);
            if (isGameOver)
            {
                // In the tutorial a wrong tap does nothing, so the player can keep trying.
                if (!GameManager.instance.isTutorial) { 
                    SoundManager.soundInstance.PlayDotWrong();
                    sp.sprite = wrongSprite;
                    dotColor = Color.white;
                    StartCoroutine(GameManager.instance.GameOver(0, "WRONG", GameManager.GameOverType.WrongDot));    
                }
            }
            else
            {
                IsTouched = true;
                SoundManager.soundInstance.PlayDotCorrect();
                GameManager.instance.totalDotsInRound--;
                if (GameManager.instance.totalDotsInRound <= 0)
                {
                    if (!GameManager.instance.isTutorial)
                    {
                        StartCoroutine(GameManager.instance.SuccessRound(dotTimer));
                    } else
                    {
                        StartCoroutine(GameObject.Find("TutorialManager").GetComponent<TutorialManager>().TutorialSuccess());
                    }
                }
                iTween.FadeTo(gameObject, 0, dotTimer);

            }
        }
    }
}
