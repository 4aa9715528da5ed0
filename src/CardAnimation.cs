/*
 * Moves a card by interpolating position, rotation and scale from its current pose to one, two or
 * three targets, driven each frame by Update according to m_state. Each Start method records the
 * current transform and Time.timeSinceLevelLoad and sets the state. The matching Update method
 * measures elapsed time from that start and, on completion, sets the state to Idle and destroys
 * the object if that was requested. The Ease overload of StartAnimation hands the move to DOTween
 * tweens instead and leaves m_state unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class CardAnimation : MonoBehaviour
{
	[System.Serializable]
	public enum CardAnimState
	{
		Idle,
		Animating,
		LayoutAnimating,
		RemoveAnimating,
		CardStateNum
	};

	[System.Serializable]
	public struct AnimInfo
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;

		public AnimInfo(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			this.position = position;
			this.rotation = rotation;
			this.scale = scale;
		}

		public AnimInfo(Transform trans)
		{
			position = trans.position;
			rotation = trans.rotation;
			scale = trans.localScale;
		}
	}

	// 内部変数
	private AnimInfo m_startInfo;
	private AnimInfo  m_targetInfo1;
	private AnimInfo  m_targetInfo2;
	private AnimInfo  m_targetInfo3;
	private float m_startTime;
	private float m_animTime1;
	private float m_animTime2;
	private float m_animTime3;
	private float m_pauseTime1;		//途中で移動してくるアニメーションを入れてぽーずを入れられる
	private float m_pauseTime2;		//途中で移動してくるアニメーションを入れてぽーずを入れられる
	private bool m_destroyMyselfAfterAnim = false;
	/// <summary>
	/// Starts as CardStateNum, which Update ignores, until Card.Initialize sets Idle or a Start
	/// method runs.
	/// </summary>
	public CardAnimState m_state = CardAnimState.CardStateNum;

	public bool IsAnimating()
	{
		// Only the three frame-driven states count; tweens started by the DOTween overload are not
		// reported here.
		return (m_state == CardAnimState.Animating || 
		        m_state == CardAnimState.LayoutAnimating || 
		        m_state == CardAnimState.RemoveAnimating);
	}

	void Update ()
	{
		switch( m_state )
		{
		case CardAnimState.Animating:
			// アニメーション更新処理
			UpdateAnimation();
			break;
		case CardAnimState.LayoutAnimating:
			// アニメーション更新処理
			UpdateLayoutAnimation();
			break;
		case CardAnimState.RemoveAnimating:
			// アニメーション更新処理
			UpdateRemoveAnimation();
			break;
		default:
			break;
		}
	}

	private void UpdateAnimation()
	{
		float playTime = Time.timeSinceLevelLoad - m_startTime;
		// 終了しているか判定
		if ( playTime > m_animTime1 )
		{
			// Past the duration, the transform snaps exactly to the target and the state returns
			// to Idle. Unity defers Destroy to the end of the frame, so the lines below still run
			// this frame.
			transform.position = m_targetInfo1.position;
			transform.rotation = m_targetInfo1.rotation;
			transform.localScale = m_targetInfo1.scale;
			m_state = CardAnimState.Idle;
			if ( m_destroyMyselfAfterAnim )
			{
				// 自分自身を削除予約
				Destroy( gameObject );
			}
		}
		// 位置などの更新
		float par = playTime/m_animTime1;
		// par goes above 1 after the end, but Vector3.Lerp and Quaternion.Lerp clamp it to the
		// target. With animTime1 at 0.4 and 0.1 s elapsed, par is 0.25, a quarter of the way.
		transform.position = Vector3.Lerp( m_startInfo.position, m_targetInfo1.position, par );
		transform.rotation = Quaternion.Lerp( m_startInfo.rotation, m_targetInfo1.rotation, par );
		transform.localScale = Vector3.Lerp( m_startInfo.scale, m_targetInfo1.scale, par );
	}

	private void UpdateLayoutAnimation()
	{
		// The card moves to target 1 over animTime1, holds for pauseTime1, then moves to target 2
		// over animTime2. With all three at 0.5 s, it moves until 0.5, holds until 1.0, moves
		// until 1.5 and then snaps.
		float playTime = Time.timeSinceLevelLoad - m_startTime;
		// 止まるまで
		if ( playTime < m_animTime1 )
		{
			// 位置などの更新
			float par = playTime/m_animTime1;
			transform.position = Vector3.Lerp( m_startInfo.position, m_targetInfo1.position, par );
			transform.rotation = Quaternion.Lerp( m_startInfo.rotation, m_targetInfo1.rotation, par );
			transform.localScale = Vector3.Lerp( m_startInfo.scale, m_targetInfo1.scale, par );
		}
		// 一時停止後
		else if ( playTime > m_animTime1+m_pauseTime1 )
		{
			// Time is measured from the end of the pause, so this leg starts at par 0 on target 1.
			float par = (playTime-(m_animTime1+m_pauseTime1))/m_animTime2;
			transform.position = Vector3.Lerp( m_targetInfo1.position, m_targetInfo2.position, par );
			transform.rotation = Quaternion.Lerp( m_targetInfo1.rotation, m_targetInfo2.rotation, par );
			transform.localScale = Vector3.Lerp( m_targetInfo1.scale, m_targetInfo2.scale, par );
		}
		// 中間は何もしない
		else
		{
			// 何もなし
		}
		// 終了しているか判定
		if ( playTime > m_animTime1 + m_animTime2+m_pauseTime1 )
		{
			// Snapping to target 2 fixes the end pose whatever the frame timing.
			transform.position = m_targetInfo2.position;
			transform.rotation = m_targetInfo2.rotation;
			transform.localScale = m_targetInfo2.scale;
			m_state = CardAnimState.Idle;
			if ( m_destroyMyselfAfterAnim )
			{
				// 自分自身を削除予約
				Destroy( gameObject );
			}
		}
	}

	private void UpdateRemoveAnimation()
	{
		// Three legs with two holds: start to target 1, hold pauseTime1, target 1 to target 2,
		// hold pauseTime2, then target 2 to target 3. With every time at 0.2 s, the legs end at
		// 0.2, 0.6 and 1.0 s.
		float playTime = Time.timeSinceLevelLoad - m_startTime;
		// 生成位置からのアニメーション
		if ( playTime < m_animTime1 )
		{
			// 位置などの更新
			float par = playTime/m_animTime1;
			transform.position = Vector3.Lerp( m_startInfo.position, m_targetInfo1.position, par );
			transform.rotation = Quaternion.Lerp( m_startInfo.rotation, m_targetInfo1.rotation, par );
			transform.localScale = Vector3.Lerp( m_startInfo.scale, m_targetInfo1.scale, par );
		}
		// 一時停止後に動き始める
		else if ( playTime > m_animTime1+m_pauseTime1 && playTime <= m_animTime1 + m_animTime2+m_pauseTime1 )
		{
			// The upper bound in the condition keeps this leg out of the second hold, during which
			// the card rests on target 2.
			float par = (playTime-(m_animTime1+m_pauseTime1))/m_animTime2;
			transform.position = Vector3.Lerp( m_targetInfo1.position, m_targetInfo2.position, par );
			transform.rotation = Quaternion.Lerp( m_targetInfo1.rotation, m_targetInfo2.rotation, par );
			transform.localScale = Vector3.Lerp( m_targetInfo1.scale, m_targetInfo2.scale, par );
		}
		else if ( playTime > m_animTime1 + m_animTime2+m_pauseTime1 + m_pauseTime2)
		{
			float par = (playTime-(m_animTime1 + m_animTime2+m_pauseTime1 + m_pauseTime2))/m_animTime3;
			transform.position = Vector3.Lerp( m_targetInfo2.position, m_targetInfo3.position, par );
			transform.rotation = Quaternion.Lerp( m_targetInfo2.rotation, m_targetInfo3.rotation, par );
			transform.localScale = Vector3.Lerp( m_targetInfo2.scale, m_targetInfo3.scale, par );
		}
		// 中間は何もしない
		else
		{
			// 何もなし
		}
		// 終了しているか判定
		if ( playTime > m_animTime1 + m_animTime2 +m_animTime3+m_pauseTime1+m_pauseTime2)
		{
			// There is no final snap here, so the end pose is whatever the last leg-three frame
			// wrote.
			m_state = CardAnimState.Idle;
			if ( m_destroyMyselfAfterAnim )
			{
				// 自分自身を削除予約
				Destroy( gameObject );
			}
		}
	}

	/// <summary>
	/// Only the position tween's OnComplete calls this, so destruction waits for the move tween.
	/// </summary>
	private void EndAnimationCallback(bool destroyMyself)
	{
		if ( destroyMyself )
		{
			// 自分自身を削除予約
			Destroy( gameObject );
		}
		
	}

	public void StartAnimation(AnimInfo targetInfo1, float animTime1, Ease easeType, bool destroyMyself)
	{
		//DOTweenを使う
		transform.DOLocalRotate(targetInfo1.rotation.eulerAngles, animTime1).SetEase(easeType);
		transform.DOScale(targetInfo1.scale,animTime1).SetEase(easeType);
		// Rotation is tweened in local space and position in world space. All three tweens share
		// one duration and ease, and only the move carries the completion callback.
		transform.DOMove(targetInfo1.position,animTime1).SetEase(easeType).OnComplete(() => EndAnimationCallback(destroyMyself));
	}

	public void StartAnimation(AnimInfo targetInfo1, float animTime1, bool destroyMyself)
	{
		// Each Start method captures the current transform and resets the start time, so starting
		// mid-animation restarts from wherever the card is now.
		m_startInfo = new AnimInfo(transform);
		m_animTime1 = animTime1;
		m_targetInfo1 = targetInfo1;
		m_destroyMyselfAfterAnim = destroyMyself;
		m_state = CardAnimState.Animating;
		m_startTime = Time.timeSinceLevelLoad;
	}

	public void StartLayoutAnimation(AnimInfo targetInfo1, AnimInfo targetInfo2, float animTime1, float animTime2, float pauseTime1, bool destroyMyself)
	{
		m_startInfo = new AnimInfo(transform);
		m_animTime1 = animTime1;
		m_animTime2 = animTime2;
		m_pauseTime1 = pauseTime1;
		m_targetInfo1 = targetInfo1;
		m_targetInfo2 = targetInfo2;
		m_destroyMyselfAfterAnim = destroyMyself;
		m_state = CardAnimState.LayoutAnimating;
		m_startTime = Time.timeSinceLevelLoad;
	}
	
	public void StartRemoveAnimation(AnimInfo targetInfo1, AnimInfo targetInfo2, AnimInfo targetInfo3, 
		float animTime1, float animTime2, float animTime3, float pauseTime1, float pauseTime2, bool destroyMyself)
	{
		m_startInfo = new AnimInfo(transform);
		m_animTime1 = animTime1;
		m_pauseTime1 = pauseTime1;
		m_animTime2 = animTime2;
		m_pauseTime2 = pauseTime2;
		m_animTime3 = animTime3;
		m_targetInfo1 = targetInfo1;
		m_targetInfo2 = targetInfo2;
		m_targetInfo3 = targetInfo3;
		m_destroyMyselfAfterAnim = destroyMyself;
		m_state = CardAnimState.RemoveAnimating;
		m_startTime = Time.timeSinceLevelLoad;
	}
}
