/*
 * Keeps one scene-wide instance and writes the question, answer and score texts into the assigned
 * labels, logging a warning instead of failing when a label is missing.
 */
using UnityEngine;

public class UIController : MonoBehaviour 
{
	public UILabel questionLabel;
	public UILabel answerLabel;
	public UILabel scoreLabel;
	private static UIController m_instance;
	public static UIController Instance
	{
		get
		{ 
			// Unity's bool test is false for a destroyed object, so Instance then returns null.
			if (m_instance) 
			{
				return m_instance;
			}
			return null;
		}
	}
	
	/// <summary>
	/// The first instance to wake stays; later instances never replace it.
	/// </summary>
	void Awake () 
	{
		if (m_instance == null) 
		{
			m_instance = this;
		}
	}

	private void SetQuestion(string questionStr)
	{
		if (questionLabel)
		{
			questionLabel.text = questionStr;
		}
		else
		{
			Debug.LogWarning("The question label is null!");
		}
	}
	
	private void SetAnswer(string answerStr)
	{
		if (answerLabel)
		{
			answerLabel.text = answerStr;
		}
		else
		{
			Debug.LogWarning("The answer label is null!");
		}
	}
	
	private void SetScore(int score)
	{
		if (scoreLabel)
		{
			scoreLabel.text = "得分：" + score;
		}
		else
		{
			Debug.LogWarning("The score label is null!");
		}
	}
}
