/*
 * Exposes a public CinematicEnd method on an OgreBehaviour-derived component.
 */
using UnityEngine;
using MiteToStudio;

public class IntroCinematciEvent : OgreBehaviour 
{
	public void CinematicEnd()
	{
	}
}
