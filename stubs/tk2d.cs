// Stand-in for 2D Toolkit (tk2d): its renderer is not rebuilt; each piece keeps what it shows, which the host prints.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public string shown = "";
	public void SetSprite(int spriteId) { shown = spriteId.ToString(); }
	public void SetSprite(string spriteName) { shown = spriteName; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	/// <summary>
	/// Does nothing in this stub; tk2d's Commit rebuilds the mesh.
	/// </summary>
	public void Commit() { }
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action<tk2dUIItem> OnClickUIItem;

	// The host's click on this button.
	public void Click()
	{
		if (OnClickUIItem != null) OnClickUIItem(this);
	}
}

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraResolutionOverride[] resolutionOverride;
}

public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode { FitWidth, FitHeight }
	public AutoScaleMode autoScaleMode;
}
