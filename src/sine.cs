using UnityEngine;

public class sine : MonoBehaviour
{
    double increment;
    double phase;

    // 周波数
    public double frequency = 440;
    // フェーダー
    public double gain = 0.05;
    // サンプリング周波数
    double sampling_frequency = 48000;

    // 演奏中フラグ
    bool playing;

    GameObject go;

    // Use this for initialization
    void Start()
    {
        go = GameObject.FindWithTag("Player");
        // Without a tagged player the tone starts off, and Play then plays it at 440 Hz.
        playing = (go != null);
    }

    // The audio thread may not touch the scene, so the height is read here on the main thread.
    void Update()
    {
        // Pitch follows height: 110 Hz per unit, so y of 4 gives 440 Hz.
        if (go != null) { frequency = go.transform.position.y * 110; }
    }

    // 連続で呼ばれる
    void OnAudioFilterRead(float[] data, int channels)
    {
        // 演奏中でなければ何もしない
        if (playing == false)
        {
            return;
        }
        // 1サンプルあたりの位相をラジアンで表す
        increment = frequency * 2 * System.Math.PI / sampling_frequency;

        // Steps one interleaved frame at a time; only the first two channels are written.
        for (int i = 0; i < data.Length; i = i + channels)
        {
            // サンプルごとに位相を設定
            phase = phase + increment;

            // サンプルデータを生成
            data[i] = (float)(gain * System.Math.Sin(phase));

            // 右（左）チャンネルがある場合
            // 左（右）チャンネルにも同じデータを設定
            if (channels == 2)
            {
                data[i + 1] = data[i];
            }

            // 1周期が終了したら位相を戻す
            if (phase > 2 * System.Math.PI)
            {
                // Resetting to zero rather than subtracting 2π drops a tiny bit of phase each
                // cycle.
                phase = 0;
            }
        }
    }

    // ボタンの表示
    void OnGUI()
    {
        // ウィンドウの左上からの座標
        int x = 10;
        int y = 10;

        // 演奏ボタンとその処理
        if (GUI.Button(new Rect(x, y, 100, 30), "Play"))
        {
            // 演奏中フラグを設定
            playing = true;
        }

        // Places the Stop button 40 pixels below Play.
        y += 40;

        // 停止ボタンとその処理
        if (GUI.Button(new Rect(x, y, 100, 30), "Stop"))
        {
            // 演奏中フラグを解除
            playing = false;
        }
    }
}
