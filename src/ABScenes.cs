/*
 * Scene identifiers with explicit values 0, 1 and 2; Init takes 0 implicitly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ABScenes
{
	Init,
	MainMenu = 1,
	Gameplay = 2
}
