/*
 * Flies a gem particle along a precomputed curve and then plays a flash, for the reward that
 * GameController starts after a delay. PlayGemPath puts the gem back at its start, and Update
 * moves it point by point until the last sample, then stops the trail and runs the callback.
 * GameController's pause, resume and initialize events stop, restart or cancel a flight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GemEffect : MonoBehaviour
{
	/// <summary>
	/// Distance within which the gem counts as having reached a path point.
	/// </summary>
	private const float TOLERATE = 0.05f;
	
	public ParticleSystem gemFlash;
	
	public ParticleSystem gemTrailing;
	private List<Vector3> m_paths  = new List<Vector3>();
	
	public float vibrato = 10f;
	/// <summary>
	/// SmoothDamp's running velocity, kept between frames.
	/// </summary>
	Vector3 m_velocity = Vector3.zero;
	
	private GameController m_gameController;
	
	private Vector3 m_originPos;
	
	private int m_pathId = 0;
	
	private bool m_isMoveStart = false;
	
	private bool m_isPause = false;
	
	private Action m_OnMoveDone;
	
	private void Awake() {
		m_gameController = GameController.self;
		m_gameController.OnIntialize += Initialize;
		m_gameController.OnPlay += Resume;
		m_gameController.OnPause += Pause;
		
		m_originPos = gemTrailing.transform.localPosition;//钻石飞行起点
		
		//初始化轨迹
		InitializePath();
	}
	
	private void Update() {
		
		if (m_isMoveStart && !m_isPause) {
			//位移运动
			Move();	
		}
	}
	
	//初始化
	private void Initialize() {
		// Cancels a flight without calling its callback.
		m_isMoveStart = false;
		m_isPause = false;
	}
	
	//初始化路线
	private void InitializePath() {
		
		var points = new List<Vector3>();
		points.Add(new Vector3(-187f, -357f, 0));
		points.Add(new Vector3(-160f, 0, 0));
		points.Add(new Vector3(-160f, 0, 0));
		points.Add(new Vector3(-64f, -13f, 0));
		
		//计算贝塞尔曲线上得各个点
		var bezier = new Bezier(points[0], points[1], points[2], points[3]);
		// Samples 100 points at t = 0, 0.01, up to 0.99; m_paths is filled once, in Awake.
		for (int i = 0; i < 100; i++) {
			var pt = bezier.GetPointAtTime(i * 0.01f);//参数t前一个值是曲线上各点的间隔距离，若小，精度越高
			m_paths.Insert(i, pt);
		}
	}
	
	//匀速运动
	private void Move() {
		// smoothTime is 1 / (vibrato * 100), so the default vibrato of 10 gives 0.001 s and the
		// gem nearly snaps to each point.
		gemTrailing.transform.localPosition = Vector3.SmoothDamp(
			gemTrailing.transform.localPosition,
			m_paths[m_pathId],
			ref m_velocity,
			(1f / (vibrato * 100)));
		
		if (IsReachPoint(gemTrailing.transform.localPosition, m_paths[m_pathId])) {
			//移动下一段
			NextMove();
		}
	}
	
	//移动下一段
	private void NextMove() {
		
		// Reaching index 99 ends the flight: the callback runs once, and m_isMoveStart stops
		// further moves.
		if (IsReachDestination()) {
			
			gemTrailing.Stop();
			gemTrailing.Clear();
			//置为false，避免飞行轨迹位置偏移
			m_isMoveStart = false;
			
			if (m_OnMoveDone != null) {
				m_OnMoveDone();
			}
		}
		else {
			m_pathId++;
		}
	}
	
	//判断运动的是否达到某一个目标点
	private bool IsReachPoint(Vector3 pos, Vector3 targetPos) {
		if (Vector3.Distance(pos, targetPos) <= TOLERATE) {
			return true;
		}
		return false;
	}
	
	//判断是否真正达到终点
	private bool IsReachDestination() {
		if (m_pathId == (m_paths.Count - 1)) {
			return true;
		}
		return false;
	}
	
	//钻石展示震动
	public void PlayGemFlash() {
		if (gemFlash) {
			gemFlash.Play();
		}
		else {
			Debug.LogWarning("The FX_ZDHHW_Boom particle system is null!");
		}
	}
	
	//飞行钻石轨迹
	public void PlayGemPath(Action callback) {
		if (gemTrailing) {
			gemTrailing.Play();
			//飞行完毕的响应
			m_OnMoveDone = callback;
			//移动第一段路线
			m_pathId = 0;
			//开始移动
			m_isMoveStart = true;
			m_isPause = false;
			
			//还原飞行轨迹位置.解决多次飞行的问题
			gemTrailing.transform.localPosition = m_originPos;
		}
		else {
			Debug.LogWarning("The FX_ZDHHW_ZuanShi particle system is null!");
		}
	}
	
	public void Resume() {
		if (m_isMoveStart) {
			gemTrailing.Play();
			m_isPause = false;
		}
	}
	
	public void Pause() {
		// Stops and clears the trail even when no flight is running; Resume replays it only if a
		// flight was in progress.
		gemTrailing.Stop();
		gemTrailing.Clear();
		m_isPause = true;
	}
	
}
