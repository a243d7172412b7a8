using UnityEngine;

public class building_cut : MonoBehaviour
{
    TextMesh text;
    Mesh m;
    // Start is called before the first frame update
    void Start()
    {
        MeshFilter mf = this.GetComponent<MeshFilter>();

        m = mf.mesh;
        // Requires a scene object named "bText" with a TextMesh, or Start throws.
        text = GameObject.Find("bText").GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        // Playerにぶつかった時
        if(coll.collider.tag == "Player")
        {
            // 自身のMeshを取得
            MeshFilter mf        = this.GetComponent<MeshFilter>();
            for(int i = 0; i < mf.mesh.vertices.Length-1; i++){
                for(int j = i+1; j < mf.mesh.vertices.Length; j++){
                }
            }
            // Only the first contact point is shown, and this assumes the collision has at least
            // one contact.
            text.text = coll.contacts[0].point.ToString();
        }
    }
    
}
