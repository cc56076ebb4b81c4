/*
 * At Start, copies the assigned jockey, horse and saddle textures onto each renderer's material,
 * with the jockey texture shared by both jockey renderers.
 */
using UnityEngine;

public class RacerTexturer : MonoBehaviour
{
	public Renderer jockey;
	public Renderer jockeyMisc;
	public Renderer horse;
	public Renderer saddle;

	[HideInInspector]
	public Texture jockeyTex;
	[HideInInspector]
	public Texture horseTex;
	[HideInInspector]
	public Texture saddleTex;

	void Start ()
	{
		jockey.material.mainTexture = jockeyTex;
		horse.material.mainTexture = horseTex;
		jockeyMisc.material.mainTexture = jockeyTex;
		saddle.material.mainTexture = saddleTex;
	}
}
