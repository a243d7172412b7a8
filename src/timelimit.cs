/*
 * Shows a Text for a limited time while blinking it. SetUp starts or extends the time window, and
 * Limit switches the visible color, the component's enabled state and a repeating Tenmetsu call
 * every 0.1 s. Tenmetsu swaps the alpha between the original color and a transparent copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class timelimit : MonoBehaviour
{
    float now_time;
    float life_time;
    Color c;
    Color c2;
    Text t;
    void Start()
    {
        t = GetComponent<Text>();
        c = t.color;
        c2 = new Color(c.r, c.g, c.b, 0);
        now_time = 0;
        Limit(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Update runs only while the component is enabled, so time counts only during a display.
        now_time += Time.deltaTime;
        if(now_time > life_time)
        {
            Limit(false);
        }
    }
    void Limit(bool isStart)
    {
        if(isStart)
        {
            t.color = c;
            enabled = true;
            InvokeRepeating("Tenmetsu", 0.1f, 0.1f);
        }
        else
        {
            t.color = c2;
            enabled = false;
            CancelInvoke("Tenmetsu");
        }
    }
    void Tenmetsu()
    {
        // The exact zero test holds because c2 is built with an alpha of exactly 0.
        if(t.color.a == 0)      { t.color = c; }
        else                    { t.color = c2; }
    }
    public void SetUp(float life_time)
    {
        if(enabled)
        {
            // A call during a display extends it. For example, SetUp(1) and then SetUp(1) at 0.5 s
            // give a life_time of 2, so the text hides 2 s after the first call.
            this.life_time += life_time;
        }
        else
        {
            this.life_time = life_time;
            now_time = 0;
            Limit(true);
        }
        
    }
}
