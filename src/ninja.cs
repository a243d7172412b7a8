/*
 * Runs the player: holding Jump builds a charge that becomes an upward force on release, and
 * landings on objects tagged Building earn bonus and base points, sent to scoreGUI by SendMessage.
 * Touching an object tagged Floor freezes time and shows the gameover object. While gameover is
 * active, Jump sends Init to the enemy and score objects, then restores time. The flags isJump and
 * isSide carry what happened in the air or against a wall to the next top landing, which reads and
 * then clears them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ninja : MonoBehaviour
{
    Rigidbody2D rb;

    TextMesh text1;
    TextMesh text2;
    AudioSource seSource;

    // タメ開始中
    private bool isTame = false;
    // タメパワー
    private float tame = 0f;

    // 直前でジャンプしていたか？(ボーナススコア用)
    private bool isJump;
    // 建物の横か？(ボーナススコア用)
    private bool isSide;

    // スコア
    public GameObject scoreGUI;
    // 敵
    public GameObject enemy;
    // ジャンプ音
    public AudioClip acJump;
    // ゲームオーバー音
    public AudioClip acMiss;
    // ボーナス音
    public AudioClip acBonus;
    // ゲームオーバー画面
    public GameObject gameover;
    // ポイント表示
    public TextMesh textPoint;
    // タメパワー最大値
    private readonly float TAMEATTIME = 300f;

    // Start is called before the first frame update
    void Start()
    {
        seSource = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody2D>();
        isSide = isJump = isTame = false;
        tame = 0f;
        text1 = GameObject.Find("textDebug1").GetComponent<TextMesh>();
        text2 = GameObject.Find("textDebug2").GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameover.activeSelf)
        {
            if(Input.GetButtonDown("Jump"))
            {
                // SendMessage calls Init on every component of the target object that has it; with
                // the default options it logs an error if none does.
                this.enemy.SendMessage("Init");
                scoreGUI.SendMessage("Init");
                Vector2 pos = transform.position;
                // Puts the player back at a height of 5.5; its x is kept.
                pos.y       = 5.5f;
                transform.position = pos;
                gameover.SetActive(false);
                // Time.timeScale was set to 0 by the Floor contact, so restoring it to 1 restarts
                // physics and deltaTime.
                Time.timeScale = 1;
                // キー入力状態初期化
                isSide = isJump = isTame = false;
            }
            if(Input.GetButtonDown("Quit"))
            {
                Application.Quit();
            }
        }
        else
        {
            // Spaceを押したとき
            if(Input.GetButtonDown("Jump"))
            {
                // 溜め始める
                isTame = true;
            }
            // Spaceを押し続けていたら溜める
            if(isTame)
            {
                // Charge grows by 300 per second held. For example, holding for 0.5 s gives 150,
                // which Jump applies as an upward force.
                tame += TAMEATTIME * Time.deltaTime;
            }
            // 離したら飛ばす
            if(isTame && Input.GetButtonUp("Jump"))
            {
                Jump(tame);
                tame = 0;
                isTame = false;
            }

            // Debug readout of the current charge and velocity.
            text1.text = tame.ToString();
            text2.text = rb.velocity.ToString();
        }
    }

    /// <summary>
    /// On each physics step where vertical velocity is exactly 0, this adds 1 point and clears
    /// isSide, so standing still keeps raising the score.
    /// </summary>
    void FixedUpdate()
    {
        // 着地したらスコア加算
        if(rb.velocity.y == 0)
        {
            isSide = false;
            scoreGUI.SendMessage("AddScore", 1);
        }
    }

    // ジャンプ処理
    private void Jump(float t)
    {
        isJump = true;
        seSource.PlayOneShot(acJump);
        Vector2 power = Vector2.up * t;
        rb.AddForce(power);
    }


    /// <summary>
    /// A contact normal with a nonzero y counts as a top or bottom landing. Otherwise, a nonzero x
    /// counts as a wall touch, which sets isSide for a later RESURRECT bonus.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        // 着地
        if(coll.collider.tag == "Building")
        {
            // 足場
            var contact = coll.contacts[0];
            // normal.x or normal.yの
            if(0 != contact.normal.y)
            {
                // 壁に貼り付いているか？
                if(isSide)     { send_bonus("RESURRECT!", 300 , contact.point); }
                // 足場の端か？
                if((contact.collider.bounds.min.x - contact.point.x)*-1 <= 1.0f){ send_bonus("EDGE!", 200 , contact.point); }
                // This test and the one above each give 200 when the contact is within 1 unit of
                // the left or right bound. A building narrower than 2 units can pay both.
                if(contact.collider.bounds.max.x - contact.point.x <= 1.0f){ send_bonus("EDGE!", 200 , contact.point); }
                // 衝突時の速度
                Vector2 vel = coll.relativeVelocity;
                // 優しい着地？
                if(vel.y < 2.0f) { send_bonus("SOFT LANDING!", 500 , contact.point); }

                // ジャンプしてない？
                if(!isJump)     { send_bonus("NO JUMP!", 100 , contact.point); }
                else
                {
                    // ジャンプしていたら点
                    scoreGUI.SendMessage("AddScore", 10);
                }
                // 状態初期化
                isSide = false;
                // Clearing the flags makes the next landing judge only what happens after this
                // one. For example, a jumped, soft edge landing scores 200, 500 and 10, for 710 in
                // total.
                isJump = false;
            }
            // どちらかならば
            else if(contact.normal.x != 0)
            {
                // sideがどちらかならば，壁になった
                isSide = true;
            }
        }
        // 地面
        else if(coll.collider.tag == "Floor")
        {
            seSource.PlayOneShot(acMiss);
            Time.timeScale = 0;
            gameover.SetActive(true);
            // 止める
            rb.velocity = new Vector2(0, 0);
            // 状態初期化
            isJump = isSide = isTame = false;
            // Dropping the charge keeps a press held at the moment of the miss from carrying into
            // the next run.
            tame = 0;
        }
    }

    // ボーナススコアを出して送る
    void send_bonus(string msg, int point, Vector2 xy)
    {
        // Each bonus plays a sound and moves the popup to the contact point. If several bonuses
        // fire in one collision, the popup shows the last value, and each call adds its own
        // points.
        seSource.PlayOneShot(acBonus);
        textPoint.text = point.ToString();
        textPoint.transform.position = xy;
        textPoint.gameObject.SetActive(true);
        // The popup rises at 2 units per second until Syometsu hides it.
        textPoint.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2.0f);
        // Invoke counts in scaled time, so the hide waits if timeScale is 0.
        Invoke("Syometsu", 0.3f);
        scoreGUI.SendMessage("AddBonus", msg);
        scoreGUI.SendMessage("AddScore", point);
    }
    void Syometsu()
    {
        textPoint.gameObject.SetActive(false);
    }
}
