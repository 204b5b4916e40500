// Stand-in for NGUI, the outside UI package that the engine draws: not rebuilt. Only the members the
// game calls; with no renderer here, nothing is drawn and a tween only keeps which way it last played.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;

	public float fillAmount = 1f;

	// Sizing to the texture is the renderer's work.
	public void MakePixelPerfect ()
	{
	}
}

public class UIInput : MonoBehaviour
{
}

public class UITweener : MonoBehaviour
{
	public float delay, duration = 1f;

	// 1 after PlayForward, -1 after PlayReverse, 0 before either.
	public int direction;

	public void PlayForward ()
	{
		direction = 1;
	}

	public void PlayReverse ()
	{
		direction = -1;
	}

	public void ResetToBeginning ()
	{
	}
}

public class TweenAlpha : UITweener
{
}

public class TweenScale : UITweener
{
}

public class TweenPosition : UITweener
{
}

public static class NGUITools
{
	// A copy of the prefab under the parent, keeping its name.
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject child = Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		return child;
	}

	public static void DestroyChildren (Transform parent)
	{
		while (parent.childCount > 0)
		{
			Object.Destroy(parent.GetChild(0).gameObject);
		}
	}
}
