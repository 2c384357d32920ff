// Stand-in for 2D Toolkit (tk2d), the sprite and text plug-in: the members the scripts call. Sprites
// and text meshes are renderers here, so hiding renderers hides them; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : Renderer
{
	public string text = string.Empty;

	/// <summary>tk2d rebuilds the mesh from text here; there is no mesh to rebuild.</summary>
	public void Commit() { }
}

public class tk2dSprite : Renderer
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;
}

public class tk2dCamera : Behaviour
{
	public tk2dCameraResolutionOverride[] resolutionOverride;
}

public class tk2dCameraResolutionOverride
{
	public int width;
	public int height;
	public float scale = 1f;
}
