/*
 * Every frame, checks whether `frequency` seconds of real time have passed since the last sample.
 * If so, it divides the frames elapsed by the seconds elapsed, shows the rounded rate on fps_label
 * and starts a new sample.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    //FPSの算出間隔
	public float frequency = 0.5F;
	//1秒間のフレーム数算出
	public int FramesPerSec {get;protected set;}
	// 最後のTime.timeでの値
	float my_last_time;
	// 最後にあったフレーム数
	int my_last_frame_count;
	public TextMesh fps_label;
	
	void Update(){
		{
			//前回の判定から0.5秒経った場合
			if (Time.realtimeSinceStartup - my_last_time >= frequency)
			{
				//1秒間の回数を計算
				float tmp_time = (Time.realtimeSinceStartup - my_last_time);
				int tmp_frame_count = ((Time.frameCount - my_last_frame_count));
				// For example, 31 frames over 0.52 seconds gives 59.6, which rounds to 60.
				FramesPerSec = Mathf.RoundToInt(tmp_frame_count/tmp_time);
				//表示
				fps_label.text = FramesPerSec.ToString();
				//今回の値を更新。
				my_last_frame_count = Time.frameCount;
				my_last_time = Time.realtimeSinceStartup;
			}
		}	
	} 
}
