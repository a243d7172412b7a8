using UnityEngine;

public class enemy : MonoBehaviour
{
    private Rigidbody2D rb;
    // Start is called before the first frame update
    // これから出現する回数
    public int WALL_COUNT = 100;
    // 移動速度
    public float speed = 4.0f;
    void Start()
    {
        Init();
    }
    // 初期化
    public void Init()
    {
        // 子が複数あれば削除しておく
        if(1 < this.transform.childCount)
        {
            // Counts down to index 1 so the template child at index 0 survives and is cloned again
            // below.
            for(int i = this.transform.childCount - 1; 1 <= i;i--)
            {
                // DestroyImmediate is used so the removed children are gone before new ones are
                // added.
                DestroyImmediate(this.transform.GetChild(i).gameObject);
            }
        }
        // 足場を生成する前に座標をスタート地点へ
        Vector2 pos = this.transform.position;
        // Resetting x before cloning keeps new buildings aligned with the scrolled-back parent.
        pos.x = 0.0f;
        this.transform.position = pos;
        // 基準となる足場。子をコピーしていく
        var obj = this.transform.GetChild(0);
        obj.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        // 最後に出現したWALL
        float x;
        // x starts at the template's right edge; each gap of 1 to 3 units then places the next
        // building's left edge.
        x = obj.position.x + obj.localScale.x / 2;
        for(int i = 0; i < WALL_COUNT; i++)
        {
            // 足場の間隔
            x += Random.Range(1.0f, 3.0f);
            // 足場の大きさ
            Vector3 scale = new Vector3(Random.Range(5.0f,9.0f), Random.Range(2.0f,8.0f), 1.0f);
            // オブジェクト作成
            Transform newObj = Instantiate(obj, new Vector3(x + scale.x/2, scale.y/2), obj.rotation, this.transform);
            newObj.localScale = scale;
            newObj.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
            // Advancing by the full width leaves x at the new building's right edge.
            x += newObj.localScale.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 速度を移動量へ
        Vector3 velocity = Vector3.left * speed * Time.deltaTime;
        // Moves the whole parent, so all building children scroll together.
        transform.position += velocity;
    }
}
