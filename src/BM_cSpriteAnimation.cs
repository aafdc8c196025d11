using UnityEngine;

/// <summary>
/// Shows sprIdleSprites one after another on this object's SpriteRenderer while enabled, over and
/// over. With fMidWaitTime set it plays once: the middle frame is held that much longer, and the
/// object is destroyed after the last frame.
/// </summary>
public class BM_cSpriteAnimation : MonoBehaviour
{
	const float FRAME_TIME = 0.1f;

	public Sprite[] sprIdleSprites;
	public float fMidWaitTime = 0f;

	private SpriteRenderer m_sprrdr;
	private int m_iFrame = 0;
	private float m_fFrameTime = 0f;

	void Update()
	{
		if (sprIdleSprites == null || sprIdleSprites.Length == 0)
			return;
		if (m_sprrdr == null)
			m_sprrdr = GetComponent<SpriteRenderer>();

		float fWait = FRAME_TIME;
		if (fMidWaitTime > 0f && m_iFrame == sprIdleSprites.Length / 2)
			fWait += fMidWaitTime;

		m_fFrameTime += Time.deltaTime;
		if (m_fFrameTime < fWait)
			return;
		m_fFrameTime = 0f;

		m_iFrame++;
		if (m_iFrame >= sprIdleSprites.Length)
		{
			if (fMidWaitTime > 0f)
			{
				Destroy(gameObject);
				return;
			}
			m_iFrame = 0;
		}
		if (m_sprrdr != null)
			m_sprrdr.sprite = sprIdleSprites[m_iFrame];
	}
}
