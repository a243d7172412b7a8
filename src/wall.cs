/*
 * Reacts to the Player touching this building. A contact with a nonzero normal x plays acCollision
 * and sets the color to red; otherwise, a nonzero normal y plays acLanding and sets it to blue.
 */
using UnityEngine;

public class wall : MonoBehaviour
{
    private AudioSource seSource;
    private Rigidbody2D rb;

    // 足場音
    public AudioClip acLanding;
    //  壁の音
    public AudioClip acCollision;

    
    // Start is called before the first frame update
    void Start()
    {
        seSource = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        // プレイヤーに当たったら
        if(coll.collider.tag == "Player")
        {
            // Renderer.material gives this renderer its own material instance, so the color change
            // affects only this building.
            var mat = GetComponent<Renderer>().material;
            // 衝突面を登録
            Vector2 vec = coll.contacts[0].normal;
            // 横からの衝突
            if(vec.x != 0)
            {
                seSource.PlayOneShot(acCollision);
                mat.color = new Color(255, 0, 0);
            }
            // 縦からの衝突
            else if( coll.contacts[0].normal.y != 0)
            {
                seSource.PlayOneShot(acLanding);
                mat.color = new Color(0, 0, 255);
            }
        }
    }

    
}
