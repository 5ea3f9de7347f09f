using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;
using UnityEngine.EventSystems;

public class GoldPanel : MonoBehaviour
{
	public Text goldText;
    //有时候加的多 有时候加的少
	public HUDText tip;
    public Animator goldAnimator;

    float oldGold;

    float newGold;

    int oldGoldInt;

    int newGoldInt;

	/// <summary>
	/// 增加钱币和数字
	/// </summary>
	/// <param name="oldGold">Old gold.</param>
	/// <param name="newGold">New gold.</param>
	public void Play(int oldGold, int newGold)
	{

		this.oldGold = oldGold;
		this.newGold = newGold;

		oldGoldInt = oldGold;

        // goldChange is positive for a gain and negative for a loss; the over-999999 branch of
        // Update spreads it over the animation.
        goldChange = newGold - oldGold;
		delta = 0;

        tip.gameObject.SetActive(true);

		// Equal values fall through to this branch and show "-0".
		if (newGold > oldGold)
		{
            tip.Add("+" + (newGold - oldGold), 0, 0, 3, true);
        }
        else
        {
            tip.Add("-" + (oldGold - newGold), 0, 1, 3, true);
        }
		goldAnimator.Play("BeBig");

		time = 0;

		play = true;
	}

    void Awake()
    {
        tip.gameObject.SetActive(false);
    }

 

    /// <summary>
    /// Call before the first Play so oldGold and newGold start at the stored gold instead of zero.
    /// </summary>
    public void Init()
    {
        newGoldInt = StrategyGameData.Instance.profile.Gold;

        newGold = newGoldInt * 1.0f;
        oldGold = newGold;

        goldText.text = StrategyGameData.Instance.profile.Gold + "";
    }
     
    float time = 0f;

    bool play = false;

    int goldChange = 0;

    float delta = 0;

    /// <summary>
    /// 一定要有渐变性，一直变化就通了
    /// </summary>
    void Update()
    {
        time += Time.deltaTime;
        if (play)
        {
            // After 0.5 s the text snaps to the stored gold, so rounding from the lerp never stays
            // on screen.
            if (time > 0.5f)
            {
                oldGold = newGold;
                oldGoldInt = StrategyGameData.Instance.profile.Gold;

                goldText.text = oldGoldInt + "";

                // The tip is hidden on the first frame after 0.7 s, and play is cleared with it.
                if (time > 0.7f) {
                    tip.gameObject.SetActive(false);
                    play = false;
                }
            }
            else {
                if (StrategyGameData.Instance.profile.Gold < 999999)
                {

                    // Moves 10% of the remaining gap per frame, so the speed depends on frame
                    // rate; for example 100 to 200 reads 110, 119, 127 over the first frames.
                    oldGold = Mathf.Lerp(oldGold, newGold, 0.1f);

                    oldGoldInt = (int)oldGold;

                    goldText.text = oldGoldInt + "";

                    tip.gameObject.SetActive(true);


                }
                //直接加上 goldChange 大概需要0.5s 每0.5s变化一次
                else {
                    // Adds the share of goldChange that one frame is of 0.5 s; at 60 fps and
                    // goldChange 600 that is 600 / 30 = 20 per frame.
                    delta += goldChange / (0.5f / Time.deltaTime);
                    oldGoldInt = (int)(StrategyGameData.Instance.profile.Gold - goldChange +  delta);
                    goldText.text = oldGoldInt + "";
                    tip.gameObject.SetActive(true);

                }
            }
        }
     }
}
