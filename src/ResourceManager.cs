using UnityEngine;

/// <summary>
/// Holds the shared assets: the font, one gimmick icon per row of MasterData.Gimics (same order)
/// and the result icons (ids 1..17, index id - 1).
/// </summary>
public class ResourceManager : Singleton<ResourceManager> {
	[SerializeField]
	private Font m_Font;
	[SerializeField]
	private Sprite[] m_GimicIconSprites;
	[SerializeField]
	private Texture[] m_ResultIconTextures;

	public Font GetFont() {
		return m_Font;
	}

	public Sprite GetGimicIconSprite(int gimicId) {
		var gimics = MasterData.Gimics.ToArray();
		for(int i = 0; i < gimics.Length; i++) {
			if(gimics[i].id == gimicId) {
				return m_GimicIconSprites[i];
			}
		}
		return null;
	}

	public Texture LoadResultIconTexture(int id) {
		return m_ResultIconTextures[id - 1];
	}
}
