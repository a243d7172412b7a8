/*
 * Holds the current score and the high score and shows both as six-digit, zero-padded text, such
 * as 1234 as "001234". Other objects change them through SendMessage calls to Init, AddScore and
 * AddBonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreScript : MonoBehaviour
{
    public Text scoreText;
    public Text hiscoreText;
    public Text bonusText;
    int score;
    int hiscore;
    // Start is called before the first frame update
    void Start()
    {
        scoreText = GetComponent<Text>();
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The high score is stored only here, before the score is cleared. AddScore merely displays a
    /// higher running score.
    /// </summary>
    public void Init()
    {
        // ハイスコア更新
        if(score > hiscore) { hiscore = score; }
        score = 0;
        AddScore(0);
        hiscoreText.text = string.Format("{0:000000}", hiscore);
    }
    
    public void AddScore(int point)
    {
        score += point;
        scoreText.text = string.Format("{0:000000}", score);
        // ハイスコア更新していたらハイスコアも表示状態
        if(score > hiscore)     { hiscoreText.text = string.Format("{0:000000}", score); }
    }

    // ボーナスの表示
    public void AddBonus(string msg)
    {
        bonusText.text = msg;
        // Passes a 1-second display time to the bonus text's SetUp receiver.
        bonusText.SendMessage("SetUp", 1.0f);
    }
}
