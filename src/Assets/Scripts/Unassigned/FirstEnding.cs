/*
 * Forwards one BossUlti call to every listed cutscene character so that all of them move to their
 * next ultimate clip together; its other overrides do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteToStudio;

public class FirstEnding : OgreBehaviour 
{
	[Header("Animations")]
	[SerializeField]
	private List<CutSceneEnemy> setPiece;


	public void Awake()
	{
	}
	
	public override void Start()
	{
	}

	public override void EnableMore()
	{

	}

	public override void DisableMore()
	{

	}

	public override void Update()
	{

	}

	public void BossUlti()
	{
		foreach(CutSceneEnemy go in setPiece)
		{
			go.BossUlti();
		}
	}
}
