/*
 * Restores each listed renderer's lightmap index and scale-offset at Awake, and the context menu
 * can copy the current values back into the list. With lm_new_index at -1, each renderer keeps its
 * saved index; any other value moves all renderers to that index.
 */
#pragma warning disable 168
#pragma warning disable 219
using UnityEngine;

public class LightingSetting : MonoBehaviour
{
	public LMSetting[] baked_objects;

	public int lm_new_index = -1;
	public Texture2D additional_lm_texture;

	void Awake()
	{
		this.LoadLightMapSettings();

		// With index 1 and an extra texture, the lightmap array is rebuilt with two slots: the
		// scene's first lightmap at 0 and the extra texture at 1. At least one existing lightmap
		// is needed.
		if(this.lm_new_index == 1 && this.additional_lm_texture != null)
		{
			LightmapData[] lightmaps = LightmapSettings.lightmaps;

			LightmapData main_lm = lightmaps[0];
			LightmapData[] result_lm = new LightmapData[2];

			
			for(int i = 0; i < result_lm.Length; i ++)
			{
				if(i == 0)
					result_lm[i] = main_lm;
				else
				{
					result_lm[i] = new LightmapData();
					result_lm[i].lightmapColor = this.additional_lm_texture;
				}
			}

			LightmapSettings.lightmaps = result_lm;
		}
	}

	[ContextMenu("Load Lightmap settings")]
	void LoadLightMapSettings()
	{
		foreach(LMSetting setting in this.baked_objects)
		{
			if(setting.ren != null)
			{
				setting.ren.lightmapIndex = this.lm_new_index == -1 ? setting.lm_index : this.lm_new_index;
				setting.ren.lightmapScaleOffset = setting.lm_offset;
			}
		}
	}

	[ContextMenu("Save Lightmap settings")]
	public void SaveLightMapSetting()
	{
		foreach(LMSetting setting in this.baked_objects)
		{
			if(setting.ren != null)
			{
				setting.lm_index = setting.ren.lightmapIndex;
				setting.lm_offset = setting.ren.lightmapScaleOffset;
			}
		}
	}
}
