using UnityEngine;

public class AboutEasterEgg : MonoBehaviour
{
	public TextMesh text_label; // надпись с именем твоей возлюбленной
				                 // по этой надписи будет сделана анимация пульса сердца

	float cur_time;
	float start_time;
	bool is_init;
	public Transform[] trans_array = new Transform[3]; // ватник, снежинка, пуля.

	Vector3[] start_pos_array = new Vector3[3];
	float y_flow = 0.5f; // объекты летают вверх-вниз
	float delay_start_move = 3; // вначале они просто стоят, чтоб ты заметил надпись))0

	void OnEnable()
	{
		cur_time = 0;
		start_time = Time.time;

		// Positions are captured only on the first enable, so later enables restore the originals
		// instead of recording wherever the previous run left the objects.
		if(!is_init)
		{
			is_init = true;
			// Resized to the inspector array, so the default length of three is not required.
			start_pos_array = new Vector3[trans_array.Length];

			for(int i = 0; i < trans_array.Length; i++)
			{
				trans_array[i].gameObject.SetActive(true);
				start_pos_array[i] = trans_array[i].localPosition;
			}
		}
		else
		{
			for(int i = 0; i < trans_array.Length; i++)
			{
				trans_array[i].localPosition = start_pos_array[i];
			}
		}
	}

	void Update()
	{
		cur_time = Time.time - start_time;

		if(cur_time > delay_start_move)
		{
			for(int i = 0; i < trans_array.Length; i++)
			{
				Vector3 pos = trans_array[i].localPosition; 
				
				// Amplitude is minus twice the start x, so an object starting at x = -2 swings
				// between -2 and +2, mirrored across zero.
				float x_flow = start_pos_array[i].x * -2; // объекты летают в стороны-назад-вперед
				// PingPong runs from 0 to x_flow at 3 units per second once the initial delay has
				// passed.
				float x_flow2 = Mathf.PingPong((cur_time - delay_start_move) * 3, x_flow); // создание графика влево-вправо
				
				pos.x = start_pos_array[i].x + x_flow2; // назначение верному объекту обновленной коорданаты по X

				// Each object's phase is offset by 0.7 times its index, and subtracting half of
				// y_flow centres the bob on the start height.
				pos.y = start_pos_array[i].y + Mathf.PingPong((cur_time - delay_start_move + i * 0.7f) / 2, y_flow) - y_flow / 2; // создание графика верх-низ

				trans_array[i].localPosition = pos;

				// Near either end of the swing the sprite is flipped so it faces away from its
				// current side of centre.
				if(x_flow2 > x_flow - 0.5f || x_flow2 < 0.5f)
				{
					Vector3 scale = trans_array[i].localScale;
					Vector3 my_pos = trans_array[i].localPosition;
					scale.x = -Mathf.Sign(my_pos.x) * Mathf.Abs(scale.x);
					trans_array[i].localScale = scale;
				}
			}
		}

		// Динамическая надпись с твоим именем
		if(text_label != null)
		{
			string red = "red";
			// The heart pulses between white and yellow once per second.
			string yellow = Main.ColorToHex(Color.Lerp(Color.white, Color.yellow, Mathf.PingPong(cur_time, 1)));
			text_label.text = "Sam 'Ace' Sampleson <color=" + red + "><3</color> <color=#" + yellow + ">Jane Doeson</color>";
		}
	}
}
